namespace Bentley.Map.Mobile.NativeApiWrapper
{
    public static partial class ConnectPublishingHelper
    {
        /// <summary>Whether a CONNECT user is signed in (written for 047, which calls it).</summary>
        public static bool IsUserSessionActive()
        {
            return Module1.connect_isUserSessionActive();
        }

        /// <summary>
        /// Publishes with an empty Guid; the two-argument overload decides what that means.
        /// </summary>
        public static int PublishFileAsync (string fileName)
        {
            return PublishFileAsync (fileName, System.Guid.Empty);
        }
    }
}
