namespace ObsaDex.AudioSelection
{
    ///<summary>Defines the method signature for a function that will be called when
    ///the volume level of a device has been updated.
    ///</summary>
    public delegate void VolumeUpdatedDelegate(int newVolume);
}
