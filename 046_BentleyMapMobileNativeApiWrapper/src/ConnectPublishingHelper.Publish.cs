using System;

namespace Bentley.Map.Mobile.NativeApiWrapper
{
    // The rest of ConnectPublishingHelper (the one-argument overload is in ConnectPublishingHelper.cs):
    // written here because the native module's publishing entry is the part's own glue.
    public static partial class ConnectPublishingHelper
    {
        /// <summary>
        /// Hands the file to the native CONNECT publishing for the given project (Guid.Empty: the
        /// publisher picks the project); 0 on success, otherwise the native failure code.
        /// </summary>
        public static int PublishFileAsync (string fileName, Guid projectGuid)
        {
            if (fileName == null)
                throw new ArgumentNullException ("fileName");
            return Module1.publishToConnect (fileName, projectGuid);
        }
    }
}
