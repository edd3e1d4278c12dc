
/*
 * Plain record of session data for one remote user: a JSON payload, its data type and the media
 * type. The empty constructor allows the properties to be set one by one.
 */
namespace Bentley.Collaboration.RealTime.Models
{
    public class SessionInfo
    {
        public SessionInfo() { }
        public SessionInfo(string remoteUserId, string dataJson, SessionInfoDataType type, MediaType mediaType)
        {
            RemoteUserId = remoteUserId;
            DataJson = dataJson;
            DataType = type;
            MediaType = mediaType;
        }

        public string RemoteUserId { get; set; }
        public string DataJson { get; set; }
        public SessionInfoDataType DataType { get; set; }
        public MediaType MediaType { get; set; }
    }
}
