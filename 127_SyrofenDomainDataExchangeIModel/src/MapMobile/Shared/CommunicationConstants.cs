/*
 * Shared names for a local named-pipe service endpoint, a pipe and a properties configuration
 * file.
 */
namespace Syrofen.Domain.DataExchange.IModel.MapMobile.Shared
{
    public class CommunicationConstants
    {
        public const string SERVICE_URI = "net.pipe://localhost/Bentley.Map.Mobile.CommunicationService";
        public const string PIPE_NAME = "Communication1";
        public const string CONFIG_FILE = "mapsPropertiesConfig.xml";
    }
}
