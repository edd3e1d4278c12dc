// Stand-in for the IceLink SDK's peer connection (FM.IceLink core), a plain stand-in: no
// network peer is ever connected. A connection holds its streams and ICE servers, makes offers
// and answers describing its streams, keeps the descriptions and remote candidates it is given,
// and moves New -> Connecting (once a local description is set) -> Closing -> Closed, raising
// OnStateChange at each step; it never reaches Connected. Data channels send nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;

namespace FM.IceLink
{
    public enum ConnectionState
    {
        New = 1,
        Initializing = 2,
        Connecting = 3,
        Connected = 4,
        Failing = 5,
        Failed = 6,
        Closing = 7,
        Closed = 8
    }

    public enum DataChannelState
    {
        New,
        Connecting,
        Connected,
        Closing,
        Closed,
        Failed
    }

    internal static class Json
    {
        public static string Write<T>(T value)
        {
            using (var stream = new MemoryStream())
            {
                new DataContractJsonSerializer(typeof(T)).WriteObject(stream, value);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static T Read<T>(string json)
        {
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(stream);
            }
        }
    }

    [DataContract]
    public class SessionDescription
    {
        public SessionDescription(string type, string sdp)
        {
            Type = type;
            Sdp = sdp;
        }

        [DataMember(Name = "type")]
        public string Type { get; private set; }

        [DataMember(Name = "sdp")]
        public string Sdp { get; private set; }

        public string ToJson()
        {
            return Json.Write(this);
        }

        public static SessionDescription FromJson(string json)
        {
            return Json.Read<SessionDescription>(json);
        }
    }

    [DataContract]
    public class Candidate
    {
        public Candidate(string sdpCandidateAttribute, int sdpMediaIndex)
        {
            SdpCandidateAttribute = sdpCandidateAttribute;
            SdpMediaIndex = sdpMediaIndex;
        }

        [DataMember(Name = "candidate")]
        public string SdpCandidateAttribute { get; private set; }

        [DataMember(Name = "sdpMLineIndex")]
        public int SdpMediaIndex { get; private set; }

        public string ToJson()
        {
            return Json.Write(this);
        }

        public static Candidate FromJson(string json)
        {
            return Json.Read<Candidate>(json);
        }
    }

    public class IceServer
    {
        public IceServer(string url)
            : this(url, null, null)
        {
        }

        public IceServer(string url, string username, string password)
        {
            Url = url;
            Username = username;
            Password = password;
        }

        public string Url { get; private set; }

        public string Username { get; private set; }

        public string Password { get; private set; }
    }

    public interface ILocalMedia { }

    public interface IRemoteMedia { }

    public abstract class Stream
    {
        protected Stream(string mediaType)
        {
            MediaType = mediaType;
            LocalSend = true;
            LocalReceive = true;
        }

        public string MediaType { get; private set; }

        public bool LocalSend { get; set; }

        public bool LocalReceive { get; set; }

        public bool UseDtls { get; set; }

        internal string Direction
        {
            get { return LocalSend ? (LocalReceive ? "sendrecv" : "sendonly") : (LocalReceive ? "recvonly" : "inactive"); }
        }
    }

    public class AudioStream : Stream
    {
        public AudioStream(ILocalMedia localMedia, IRemoteMedia remoteMedia)
            : base("audio")
        {
            LocalMedia = localMedia;
            RemoteMedia = remoteMedia;
        }

        public ILocalMedia LocalMedia { get; private set; }

        public IRemoteMedia RemoteMedia { get; private set; }
    }

    public class VideoStream : Stream
    {
        public VideoStream(ILocalMedia localMedia, IRemoteMedia remoteMedia)
            : base("video")
        {
            LocalMedia = localMedia;
            RemoteMedia = remoteMedia;
        }

        public ILocalMedia LocalMedia { get; private set; }

        public IRemoteMedia RemoteMedia { get; private set; }
    }

    public class DataChannelReceiveArgs
    {
        public DataChannelReceiveArgs(string dataString, DataBuffer dataBytes)
        {
            DataString = dataString;
            DataBytes = dataBytes;
        }

        public string DataString { get; private set; }

        public DataBuffer DataBytes { get; private set; }
    }

    public class DataChannel
    {
        public DataChannel(string label, bool ordered)
        {
            Label = label;
            Ordered = ordered;
            State = DataChannelState.New;
        }

        public string Label { get; private set; }

        public bool Ordered { get; private set; }

        public DataChannelState State { get; internal set; }

        public Action1<DataChannelReceiveArgs> OnReceive { get; set; }

        public Future<object> SendDataString(string dataString)
        {
            return Send();
        }

        public Future<object> SendDataBytes(DataBuffer dataBytes)
        {
            return Send();
        }

        private Future<object> Send()
        {
            return Promise<object>.RejectNow(new InvalidOperationException("Data channel " + Label + " is not connected."));
        }
    }

    public class DataStream : Stream
    {
        public DataStream(DataChannel channel)
            : base("application")
        {
            Channel = channel;
        }

        public DataChannel Channel { get; private set; }
    }

    public class Connection
    {
        private readonly object m_lock = new object();
        private readonly List<Candidate> m_remoteCandidates = new List<Candidate>();

        public Connection(Stream stream)
            : this(new[] { stream })
        {
        }

        public Connection(Stream[] streams)
        {
            Streams = streams;
            Id = Guid.NewGuid().ToString("N");
            State = ConnectionState.New;
            IceServers = new IceServer[0];
        }

        public string Id { get; set; }

        public Stream[] Streams { get; private set; }

        /// <summary>
        /// Stored but never read in this stub, unlike IceLink, which uses these STUN and TURN
        /// servers when it gathers candidates.
        /// </summary>
        public IceServer[] IceServers { get; set; }

        public ConnectionState State { get; private set; }

        public SessionDescription LocalDescription { get; private set; }

        public SessionDescription RemoteDescription { get; private set; }

        public Candidate[] RemoteCandidates
        {
            get { lock (m_lock) { return m_remoteCandidates.ToArray(); } }
        }

        public event Action1<Connection> OnStateChange;

        /// <summary>
        /// Never raised in this stub, since it gathers no local candidates; IceLink raises it for
        /// each local candidate it finds.
        /// </summary>
        public event Action2<Connection, Candidate> OnLocalCandidate;

        public Future<SessionDescription> CreateOffer()
        {
            return Describe("offer");
        }

        public Future<SessionDescription> CreateAnswer()
        {
            if (RemoteDescription == null)
            {
                return Promise<SessionDescription>.RejectNow(new InvalidOperationException("An answer needs the remote offer first."));
            }
            return Describe("answer");
        }

        public Future<SessionDescription> SetLocalDescription(SessionDescription description)
        {
            if (State >= ConnectionState.Closing)
            {
                return Promise<SessionDescription>.RejectNow(new InvalidOperationException("The connection is " + State + "."));
            }
            LocalDescription = description;
            SetState(ConnectionState.Connecting);
            return Promise<SessionDescription>.ResolveNow(description);
        }

        public Future<SessionDescription> SetRemoteDescription(SessionDescription description)
        {
            if (State >= ConnectionState.Closing)
            {
                return Promise<SessionDescription>.RejectNow(new InvalidOperationException("The connection is " + State + "."));
            }
            RemoteDescription = description;
            return Promise<SessionDescription>.ResolveNow(description);
        }

        public Future<Candidate> AddRemoteCandidate(Candidate candidate)
        {
            lock (m_lock)
            {
                m_remoteCandidates.Add(candidate);
            }
            return Promise<Candidate>.ResolveNow(candidate);
        }

        public void Close()
        {
            if (State >= ConnectionState.Closing)
            {
                return;
            }
            SetState(ConnectionState.Closing);
            SetState(ConnectionState.Closed);
        }

        private Future<SessionDescription> Describe(string type)
        {
            var sdp = new StringBuilder();
            // The description holds only the version, origin, session and timing lines, plus one
            // media line and one direction line per stream; an IceLink description also carries
            // ICE credentials, codec lines and, when DTLS is used, a certificate fingerprint.
            sdp.Append("v=0\r\no=- ").Append(Id).Append(" 1 IN IP4 0.0.0.0\r\ns=-\r\nt=0 0\r\n");
            foreach (var stream in Streams)
            {
                sdp.Append("m=").Append(stream.MediaType).Append(" 9 ").Append(stream.UseDtls ? "UDP/TLS/RTP/SAVPF" : "RTP/AVP").Append("\r\n");
                sdp.Append("a=").Append(stream.Direction).Append("\r\n");
            }
            return Promise<SessionDescription>.ResolveNow(new SessionDescription(type, sdp.ToString()));
        }

        private void SetState(ConnectionState state)
        {
            State = state;
            var handler = OnStateChange;
            if (handler != null)
            {
                handler(this);
            }
        }
    }

    public class ConnectionCollection
    {
        private readonly List<Connection> m_connections = new List<Connection>();

        public void Add(Connection connection)
        {
            lock (m_connections)
            {
                m_connections.Add(connection);
            }
        }

        public bool Remove(Connection connection)
        {
            lock (m_connections)
            {
                return m_connections.Remove(connection);
            }
        }

        public Connection GetById(string id)
        {
            lock (m_connections)
            {
                return m_connections.FirstOrDefault(c => c.Id == id);
            }
        }

        public Connection[] Values
        {
            get { lock (m_connections) { return m_connections.ToArray(); } }
        }
    }
}

namespace FM.IceLink.XirSys.V3
{
    /// <summary>
    /// The XirSys TURN service's client, a plain sign-in stand-in: no account is signed in here,
    /// so asking for ICE servers is refused.
    /// </summary>
    public class Client
    {
        public Client(string ident, string secret, string channel)
        {
            Ident = ident;
            Secret = secret;
            Channel = channel;
        }

        public string Ident { get; private set; }

        public string Secret { get; private set; }

        public string Channel { get; private set; }

        public Future<IceServer[]> GetIceServers()
        {
            return Promise<IceServer[]>.RejectNow(new UnauthorizedAccessException("XirSys: nobody is signed in (ident '" + Ident + "', channel '" + Channel + "')."));
        }
    }
}
