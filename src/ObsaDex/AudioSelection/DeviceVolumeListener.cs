/*
 * Measures the input level of one wave-in device on a BackgroundWorker. The two-argument
 * constructor stores the device index and owner and attaches RunVolumeListener to DoWork, so
 * RunListener needs that constructor; the parameterless one leaves the worker null. Helpers build
 * a fixed PCM format, open the device with retries, check that enough recording buffers are ready,
 * and reduce a filled wave header to a peak percentage.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ObsaDex.AudioSelection
{
    public partial class DeviceVolumeListener : IDisposable
    {
        private const uint DESIRED_NUM_BUFFERS = 15;
        /// <summary>
        /// Open result that ends TryOpenWaveDevice's retries early, though it still makes the
        /// method return false.
        /// </summary>
        private const uint MMSYSERR_ALLOCATED = 4;

        private int _deviceIndex;
        private MasterAudioDevice _device;
        private BackgroundWorker _volumeWorker;

        public DeviceVolumeListener(int deviceIndex, MasterAudioDevice device)
        {
            _deviceIndex = deviceIndex;
            _device = device;
            _volumeWorker = new BackgroundWorker();
            _volumeWorker.DoWork += new DoWorkEventHandler(RunVolumeListener);
        }

        public DeviceVolumeListener()
        {
        }

        public void RunListener()
        {
            _volumeWorker.RunWorkerAsync();
        }

        unsafe private tWAVEFORMATEX* GetWaveFormat()
        {
            // Fills an 18-byte WAVEFORMATEX: PCM tag, one channel, 44100 samples per second and
            // 16-bit samples; 88200 bytes per second is 44100 times the 2-byte block.
            tWAVEFORMATEX* format = (tWAVEFORMATEX*)Module1.@new(18u);
            byte* fields = (byte*)format;

            *(short*)fields = 1;
            *(short*)(fields + 2) = 1;
            *(int*)(fields + 4) = 44100;
            *(int*)(fields + 8) = 88200;
            *(short*)(fields + 12) = 2;
            *(short*)(fields + 14) = 16;
            *(short*)(fields + 16) = 22;

            return format;
        }

        unsafe private int GetMaxVolumeAsPercentage(wavehdr_tag* waveHeader)
        {
            uint currentSample;
            int max = 0;
            int currentVolume;
            // The data pointer sits at offset 0 of the wave header and the recorded byte count at
            // offset 8; halving that count gives 16-bit samples, e.g. 400 bytes gives 200 samples.
            short* samples = *(short**)waveHeader;
            currentSample = 0;
            uint numSamples = (uint)(*(int*)((byte*)waveHeader + 8)) >> 1;

            if (currentSample < numSamples)
            {
                do
                {
                    // Abs of -32768 as an int is 32768, so the final scaling by 32767 yields 100
                    // for it; a peak of 16384 gives 50, and an empty buffer gives 0.
                    currentVolume = Math.Abs((int)samples[currentSample]);
                    max = Math.Max(max, currentVolume);
                    currentSample = currentSample + 1;
                }
                while (currentSample < numSamples);
            }

            // Convert to a percentage.
            return max * 100 / 32767;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe private bool TryOpenWaveDevice(HWAVEIN__** waveInHandle, tWAVEFORMATEX* format, void* waveInEvent)
        {
            uint openCallbackResult;
            int counter = 0;

            bool openSuccess = true;

            // Tries up to 10 opens 200 ms apart, about two seconds at most; success or an
            // already-allocated device stops the loop, but only a zero result returns true.
            do
            {
                openCallbackResult = Module1.waveInOpen(waveInHandle, (uint)_deviceIndex, format, waveInEvent, 0u, 327680u);
                if (SystemCallSucceeded(openCallbackResult) || openCallbackResult == MMSYSERR_ALLOCATED)
                {
                    break;
                }
                Module1.Sleep(200u);
                counter = counter + 1;
            }
            while (counter < 10);
            if (!SystemCallSucceeded(openCallbackResult))
            {
                openSuccess = false;
            }
            return openSuccess;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private bool SystemCallSucceeded(uint result)
        {
            return (result == 0);
        }

        ///<summary>Convert from bits to bytes.
        /// #bytes = #bits / 8 IS EQUAL TO right shifting by three times.
        ///</summary>
        private ushort ToBytes(ushort bits)
        {
            return (ushort)(bits >> 3);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe private bool InitializeBuffersForRecording(WaveInHelper* waveInHelper)
        {
            uint numCreated;
            bool creatingBuffersSuccessful = true;

            numCreated = 0;
            // Calls GetWaveInStatus up to 15 times and stops at the first zero; success needs all
            // 15 calls nonzero, so a zero on the fourth call leaves numCreated at 3 and returns
            // false.
            do
            {
                if (Module1.GetWaveInStatus(waveInHelper) == 0)
                {
                    break;
                }
                numCreated = numCreated + 1;
            }
            while (numCreated < DESIRED_NUM_BUFFERS);

            if (numCreated < DESIRED_NUM_BUFFERS)
            {
                creatingBuffersSuccessful = false;
            }

            return creatingBuffersSuccessful;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
