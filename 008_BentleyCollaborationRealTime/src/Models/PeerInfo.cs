
/*
 * Plain record naming a remote user and the media type exchanged with them; the empty constructor
 * allows the properties to be set one by one.
 */
namespace Bentley.Collaboration.RealTime.Models
{
    public class PeerInfo
    {
        public PeerInfo()
        {
        }

        public PeerInfo(string remoteUserId, MediaType mediaType)
        {
            RemoteUserId = remoteUserId;
            MediaType = mediaType;
        }

        public string RemoteUserId { get; set; }
        public MediaType MediaType { get; set; }
    }
}
