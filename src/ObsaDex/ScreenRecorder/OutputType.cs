namespace ObsaDex.ScreenRecorder
{
    public enum OutputType
    {
        /// <summary>
        /// Produces a Flash movie.
        /// </summary>
        SWF = 0,
        /// <summary>
        /// Produces an MPEG-4 movie.
        /// </summary>
        MP4 = 1
    }
}
