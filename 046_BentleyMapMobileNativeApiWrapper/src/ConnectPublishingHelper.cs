namespace Bentley.Map.Mobile.NativeApiWrapper
{
    public static partial class ConnectPublishingHelper
    {
        /// <summary>
        /// Publishes with an empty Guid; the two-argument overload decides what that means.
        /// </summary>
        public static int PublishFileAsync (string fileName)
        {
            return PublishFileAsync (fileName, System.Guid.Empty);
        }
    }
}
