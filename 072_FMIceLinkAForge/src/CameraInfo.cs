namespace FM.IceLink.AForge
{
    /// <summary>
    /// Camera info.
    /// </summary>
    public class CameraInfo
    {
        /// <summary>
        /// Name.
        /// </summary>
        public string Name
        {
            // Display name of the device; the camera source matches on the moniker string, not on
            // this.
            get;
            set;
        }

        /// <summary>
        /// Moniker string.
        /// </summary>
        public string MonikerString
        {
            get;
            set;
        }
    }
}
