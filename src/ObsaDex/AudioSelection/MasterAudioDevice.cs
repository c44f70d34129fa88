namespace ObsaDex.AudioSelection
{
    ///<summary>All the fun metadata about a device.
    ///</summary>
    public class MasterAudioDevice
    {
        /// <summary>
        /// Raised from UpdateVolume, possibly on the listener's background thread, so subscribers
        /// touching UI must marshal back themselves.
        /// </summary>
        public virtual event VolumeUpdatedDelegate VolumeUpdated;
        /// <summary>
        /// Public flag, not read by any code in this class.
        /// </summary>
        public bool Canceled;

        public MasterAudioDevice(int deviceIndex)
        {
            _deviceIndex = deviceIndex;
        }

        /// <summary>
        /// Returns at once; the listener runs on a BackgroundWorker and reports back through
        /// UpdateVolume.
        /// </summary>
        public void RunVolumeListener()
        {
            DeviceVolumeListener listener = new DeviceVolumeListener(_deviceIndex, this);

            listener.RunListener();
        }

        public string DeviceName
        {
            get
            {
                return _deviceName;
            }
            set
            {
                _deviceName = value;
            }
        }

        public string SelectedSourceName
        {
            get
            {
                return _selectedSourceName;
            }
            set
            {
                _selectedSourceName = value;
            }
        }

        public string DeviceKey
        {
            get
            {
                return _deviceKey;
            }
            set
            {
                _deviceKey = value;
            }
        }

        /// <summary>
        /// The volume is a percentage of full scale, 0 to 100, from DeviceVolumeListener.
        /// </summary>
        public void UpdateVolume(int newVolume)
        {
            raise_VolumeUpdated(newVolume);
        }

        protected virtual void raise_VolumeUpdated(int newVolume)
        {
            VolumeUpdatedDelegate handler = VolumeUpdated;
            if (handler != null)
            {
                handler(newVolume);
            }
        }

        ///<summary>The name of this device, i.e. "Microphone (ADLink...)."
        ///</summary>
        private string _deviceName;

        ///<summary>The name of the particular audio input on this device we're listening
        ///to, i.e. "Microphone."
        ///</summary>
        private string _selectedSourceName;

        ///<summary>The key used in the user settings to store this device in the list of remembered devices.
        ///</summary>
        private string _deviceKey;

        private int _volumeLevel;
        /// <summary>
        /// waveIn device index, matching the indexes enumerated by AudioSystemHelper.
        /// </summary>
        private int _deviceIndex = 0;
    }
}
