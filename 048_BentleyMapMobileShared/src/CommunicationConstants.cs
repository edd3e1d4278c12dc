/*
 * Endpoint address and pipe name that both ends of the local named-pipe WCF channel must share.
 */
namespace Bentley.Map.Mobile.Shared
{
    public class CommunicationConstants
    {
        public const string SERVICE_URI = @"net.pipe://localhost/Bentley.Map.Mobile.CommunicationService";
        public const string PIPE_NAME = "Communication1";
    }
}
