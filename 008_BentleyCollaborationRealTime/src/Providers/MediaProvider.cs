/*
 * Manages the IceLink connections of a real-time collaboration session: audio and screen-share
 * media for each remote user, plus peer-to-peer file transfer over data channels. Local audio and
 * screen media are started and stopped through the async Start/Stop methods, and AudioConnection
 * and ScreenConnection pair that local media with new remote media, so the local media should be
 * started before those connections are built. Each audio or screen connection is recorded in a
 * dictionary keyed by remote user and media type. The DeviceManager handlers walk that dictionary
 * when the chosen output device changes, and the state-change handlers remove entries when a
 * connection closes or fails. File transfer sends a start marker, 16 KB chunks and an end marker
 * over one data channel, while the receiver echoes "sid:bytes" progress on a second channel; both
 * sides track the transfer through items in FileItemsList and report it through
 * OnFileStatusChanged.
 */
#region Usings
using Bentley.Collaboration.RealTime.EventModels;
using Bentley.Collaboration.RealTime.Media;
using Bentley.Collaboration.RealTime.Models;
using Bentley.Collaboration.RealTime.Properties;
using FM.IceLink;
using FM.IceLink.XirSys.V3;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using MediaType = Bentley.Collaboration.RealTime.Models.MediaType;
using LocalMedia = Bentley.Collaboration.RealTime.Media.LocalMedia;
using RemoteMedia = Bentley.Collaboration.RealTime.Media.RemoteMedia;
using AecContext = Bentley.Collaboration.RealTime.Media.AecContext;
using WPanel = System.Windows.Controls.Panel;
#endregion
namespace Bentley.Collaboration.RealTime.Providers
{
    /// <summary>
    /// Class MediaProvider
    /// </summary>
    /// <seealso cref="System.IDisposable" />
    internal class MediaProvider : IDisposable
    {
        #region private Fields
        /// <summary>
        /// Canvas handed to every LayoutManager this class creates, so it must be set before screen
        /// media is shown.
        /// </summary>
        private Canvas m_videoCanvas;
        /// <summary>
        /// Shared layout for screen views. It is created by StartScreenLocalMedia when the local
        /// screen is shown, or by ScreenConnection while none exists, and StopLocalScreenMedia
        /// clears and drops it.
        /// </summary>
        private FM.IceLink.Wpf.LayoutManager m_layoutManager;
        /// <summary>
        /// Created by StartLocalAudioMedia and passed to each audio RemoteMedia built afterwards,
        /// so local and remote audio share one context.
        /// </summary>
        private AecContext m_aecContext;
        /// <summary>
        /// Pause in milliseconds used before the end marker of an outgoing file is sent.
        /// </summary>
        private const int c_intervalBetweenChunks = 5;
        /// <summary>
        /// One entry per remote user and media type. The value pairs the connection with its
        /// RemoteMedia, so the sink-change handler can reach every remote media and the close
        /// handlers can destroy it.
        /// </summary>
        private Dictionary<PeerInfo, Tuple<Connection, RemoteMedia>> m_remoteMediasAndConnetions = new Dictionary<PeerInfo, Tuple<Connection, RemoteMedia>>();
        /// <summary>
        /// Despite its name, this holds one lock object per remote file id, created on the first
        /// payload received for that id, so that id's chunks are handled one at a time.
        /// </summary>
        private Dictionary<string, object> byteCountDictionary = new Dictionary<string, object>();
        #endregion
        #region Properties

        /// <summary>
        /// Gets or sets the ice servers.
        /// </summary>
        /// <value>The ice servers.</value>
        public IceServerItem[] IceServers
        {
            // When null, each connection method fetches ICE servers from the XirSys client instead
            // and blocks until they arrive.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the video canvas.
        /// </summary>
        /// <value>The video canvas.</value>
        public Canvas VideoCanvas
        {
            get { return m_videoCanvas; }
            set { m_videoCanvas = value; }
        }

        /// <summary>
        /// Backing list for FileItemsList, created on first access.
        /// </summary>
        private List<RtpFileItemEventArgs> m_fileItemList;


        /// <summary>
        /// Gets the file items.
        /// </summary>
        /// <value>The file items.</value>
        public List<RtpFileItemEventArgs> FileItemsList
        {
            // Callers add transfer items here. The file handlers find an item by matching its Sid
            // against either the remote file id or the connection id. First() throws when nothing
            // matches, and the surrounding try blocks log that exception.
            get
            {
                if (m_fileItemList == null)
                {
                    m_fileItemList = new List<RtpFileItemEventArgs>();
                }
                return m_fileItemList;
            }
        }

        /// <summary>
        /// Set by StartLocalAudioMedia and used as the sending side of every audio stream;
        /// StopLocalAudioMedia clears it.
        /// </summary>
        private LocalMedia m_audioLocalMedia;
        /// <summary>
        /// Set on the UI dispatcher by StartScreenLocalMedia and used as the sending side of every
        /// screen stream; StopLocalScreenMedia clears it.
        /// </summary>
        private LocalMedia m_screenLocalMedia;

        #endregion Properties

        #region Events

        /// <summary>
        /// Called when [on connection state changed].
        /// </summary>
        public event EventHandler<ConnectionItem> OnConnectionStateChanged;

        /// <summary>
        /// Called when [on file status changed].
        /// </summary>
        public event EventHandler<RtpFileItemEventArgs> OnFileStatusChanged;

        #endregion
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="MediaProvider"/> class.
        /// </summary>
        public MediaProvider()
        {
            // Subscribes to the DeviceManager singleton so that device choices made later reach
            // the live media. Exceptions are logged, and the instance is still constructed.
            try
            {
                DeviceManager.Instance.OnDesiredAudioSourceChanged += DeviceManager_OnDesiredAudioSourceChanged;
                DeviceManager.Instance.OnDesiredAudioSinkChanged += DeviceManager_OnDesiredAudioSinkChanged;
                DeviceManager.Instance.OnDesiredVideoSourceChanged += DeviceManager_OnDesiredVideoSourceChanged;
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in constructor of MediaProvider.", ex);
            }
        }
        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            // Detaches the audio source and audio sink handlers from the DeviceManager singleton;
            // failures are logged rather than thrown.
            try
            {
                DeviceManager.Instance.OnDesiredAudioSourceChanged -= DeviceManager_OnDesiredAudioSourceChanged;
                DeviceManager.Instance.OnDesiredAudioSinkChanged -= DeviceManager_OnDesiredAudioSinkChanged;
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in Dispose method of MediaProvider.", ex);
            }
        }

        /// <summary>
        /// Audios the connection.
        /// </summary>
        /// <returns>Connection.</returns>
        public Connection AudioConnection(string remoteUserId)
        {
            // Stays null if anything before its assignment throws. Because exceptions are logged
            // and not rethrown, callers then receive null.
            Connection connection = null;

            try
            {
                #region Audio Media
                // The remote media shares m_aecContext with the local audio media; both fields are
                // set only after StartAudioLocalMedia has run.
                var remoteMedia = new RemoteMedia(false, true, m_aecContext);
                var audioStream = new AudioStream(m_audioLocalMedia, remoteMedia);
                // Both directions are enabled, and the stream is secured with DTLS.
                audioStream.LocalSend = true;
                audioStream.LocalReceive = true;
                audioStream.UseDtls = true;

                connection = new Connection(audioStream);
                // Configured servers take priority. Otherwise servers are requested from the
                // XirSys service synchronously, which blocks the calling thread until the request
                // completes.
                if (IceServers != null)
                {
                    connection.IceServers = IceServers.Select(item => { return item.ToIceLink(); }).ToArray();
                }
                else
                {
                    var client = new Client(Constants.XirSysIdent, Constants.XirSysSecret, Constants.XirSysChannel);
                    var iceServers = client.GetIceServers().WaitForResult();
                    connection.IceServers = iceServers;
                }

                // Routes incoming audio to the user's chosen output device, after waiting for
                // DeviceManager to settle which device that is.
                if (!remoteMedia.AudioDisabled)
                {
                    DeviceManager.Instance.EnsureDesiredAudioSink().Wait();
                    SetAudioSinkOutput(remoteMedia, DeviceManager.Instance.DesiredAudioSink);
                }
                // Registered so that the sink-change handler can redirect this peer's audio and
                // the state handler below can find and remove it.
                m_remoteMediasAndConnetions.Add(new PeerInfo(remoteUserId, MediaType.Audio), new Tuple<Connection, RemoteMedia>(connection, remoteMedia));
                #endregion

                // Every state change is forwarded with MediaType.Audio. On Closing or Failing, the
                // entry is removed and its remote media destroyed.
                connection.OnStateChange += c =>
                {
                    if (OnConnectionStateChanged != null)
                    {
                        OnConnectionStateChanged(this, new ConnectionItem(c, MediaType.Audio));
                    }
                    if (c.State == ConnectionState.Closing || c.State == ConnectionState.Failing)
                    {
                        // When no entry matches, for example on a second Closing or Failing change
                        // after removal, FirstOrDefault returns a default pair whose Key is null,
                        // so nothing is removed again.
                        var peerInfo = m_remoteMediasAndConnetions.Where(item => item.Key.RemoteUserId == remoteUserId && item.Key.MediaType == MediaType.Audio).FirstOrDefault().Key;
                        if (peerInfo != null)
                        {
                            m_remoteMediasAndConnetions.Remove(peerInfo);
                            remoteMedia.Destroy();
                        }

                    }
                };
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in AudioConnection method of MediaProvider.", ex);
            }
            return connection;
        }

        /// <summary>
        /// Screens the connection.
        /// </summary>
        /// <returns>Connection.</returns>
        public Connection ScreenConnection(string remoteUserId)
        {
            Connection connection = null;
            try
            {
                // The setup runs synchronously on the WPF dispatcher because the remote media's
                // view is placed on m_videoCanvas. Invoke returns only after the whole block has
                // run, so connection is assigned by the time it is returned.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    #region Screen Media

                    // No AEC context is passed for screen media, unlike the audio path.
                    var remoteMedia = new RemoteMedia(true, false, null);
                    var screenStream = new VideoStream(m_screenLocalMedia, remoteMedia);
                    screenStream.LocalSend = true;
                    screenStream.LocalReceive = true;
                    screenStream.UseDtls = true;
                    connection = new Connection(screenStream);


                    // Same ICE server choice as AudioConnection: configured servers first,
                    // otherwise a blocking fetch from XirSys.
                    if (IceServers != null)
                    {
                        connection.IceServers = IceServers.Select(item => { return item.ToIceLink(); }).ToArray();
                    }
                    else
                    {
                        var client = new Client(Constants.XirSysIdent, Constants.XirSysSecret, Constants.XirSysChannel);
                        var iceServers = client.GetIceServers().WaitForResult();
                        connection.IceServers = iceServers;
                    }
                    // The remote view is added only when no layout manager exists yet. If
                    // StartScreenLocalMedia already created one for the local screen, this view is
                    // not placed on it.
                    var image = remoteMedia.View;
                    if (image != null && m_layoutManager == null)
                    {
                        m_layoutManager = new FM.IceLink.Wpf.LayoutManager(m_videoCanvas);
                        m_layoutManager.AddRemoteView(remoteMedia.Id, remoteMedia.View);
                    }
                    // Keyed with MediaType.Screen, so the same user can hold both an audio entry
                    // and a screen entry.
                    m_remoteMediasAndConnetions.Add(new PeerInfo(remoteUserId, MediaType.Screen), new Tuple<Connection, RemoteMedia>(connection, remoteMedia));
                    #endregion
                    // On Closing or Failing, the view is removed first. The entry is dropped and
                    // the remote media destroyed only when a layout manager exists and reports
                    // that the view was removed.
                    connection.OnStateChange += c =>
                    {
                        if (OnConnectionStateChanged != null)
                        {
                            OnConnectionStateChanged(this, new ConnectionItem(c, MediaType.Screen));
                        }
                        if (c.State == ConnectionState.Closing || c.State == ConnectionState.Failing)
                        {
                            var peerInfo = m_remoteMediasAndConnetions.Where(item => item.Key.RemoteUserId == remoteUserId && item.Key.MediaType == MediaType.Screen).FirstOrDefault().Key;
                            if (peerInfo != null)
                            {
                                if (m_layoutManager != null)
                                {
                                    if (m_layoutManager.RemoveRemoteView(remoteMedia.Id))
                                    {
                                        m_remoteMediasAndConnetions.Remove(peerInfo);
                                        remoteMedia.Destroy();
                                    }
                                }

                            }
                        }
                    };
                });

            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in ScreenConnection method of MediaProvider.", ex);
            }
            return connection;
        }

        /// <summary>
        /// Files the connection.
        /// </summary>
        /// <param name="remoteFileId">The remote file identifier.</param>
        /// <returns>Connection.</returns>
        public Connection FileConnection(string remoteFileId)
        {
            Connection connection = null;
            try
            {
                #region "Control & Data Channel"
                // Second channel that carries progress back to the sender as "sid:bytes" text.
                var statusChannel = new DataChannel("FileTransferStatusChannel", true);
                // Sender side of the status channel. For example, "abc:32768" gives Sid "abc" and
                // 32768 bytes; the matching outgoing item takes that count and becomes Ended once
                // the count equals FileSize. Incoming items are ignored here.
                statusChannel.OnReceive = args =>
                {
                    if (!string.IsNullOrEmpty(args.DataString))
                    {
                        var item = args.DataString.Split(':');
                        string fileSid = item[0];
                        long bytesTransmitted = long.Parse(item[1]);
                        var fileItem = FileItemsList.Where(item1 => item1 != null && item1.Sid.Equals(fileSid)).First();
                        if ((fileItem != null) && (fileItem.Direction == RtpFileDirection.Outgoing))
                        {
                            fileItem.BytesTransmitted = bytesTransmitted;
                            if (fileItem.FileSize == fileItem.BytesTransmitted)
                            {
                                fileItem.Status = RtpFileTransferStatus.Ended;
                            }
                            OnFileStatusChanged(this, fileItem);
                        }
                    }
                };

                // Carries the file itself: a start marker, then the content chunks, then an end
                // marker.
                var dataChannel = new DataChannel("FileTransferDataChannel", true);
                var dataStream = new DataStream(dataChannel);
                dataStream.UseDtls = true;
                var statusStream = new DataStream(statusChannel);
                dataStream.UseDtls = true;
                // Both streams share one connection, so a single ICE negotiation serves both data
                // and status.
                connection = new Connection(new FM.IceLink.Stream[] { dataStream, statusStream });
                if (IceServers != null)
                {
                    connection.IceServers = IceServers.Select(item => { return item.ToIceLink(); }).ToArray();
                }
                else
                {
                    var client = new Client(Constants.XirSysIdent, Constants.XirSysSecret, Constants.XirSysChannel);
                    var iceServers = client.GetIceServers().WaitForResult();
                    connection.IceServers = iceServers;
                }
                // Receiver side. Each payload is decoded as ASCII and compared with the two
                // markers; any other payload is treated as file content.
                dataChannel.OnReceive = delegate (DataChannelReceiveArgs args)
                {
                    try
                    {
                        // The lock object for this file id is created on the first payload and
                        // reused for every later one.
                        if (!byteCountDictionary.ContainsKey(remoteFileId))
                        {
                            byteCountDictionary.Add(remoteFileId, new object());
                        }
                        object lockObject = null;
                        byteCountDictionary.TryGetValue(remoteFileId, out lockObject);

                        lock (lockObject)
                        {
                            if (args.DataBytes != null)
                            {
                                // Incoming data is matched to an item by remoteFileId, whereas the
                                // state handler below matches items by connection.Id.
                                var fileItem = FileItemsList.Where(item => item.Sid.Equals(remoteFileId)).First();
                                // Accept decides whether payloads are written. When it is false,
                                // every payload only reports the item as Canceled.
                                if (fileItem.Accept)
                                {
                                    var startFlag = "##file#started##";
                                    var endFlag = "##file#finished##";
                                    if (System.Text.Encoding.ASCII.GetString(args.DataBytes.Data).Equals(startFlag))
                                    {
                                        // File.Create truncates any existing file at the resolved
                                        // path, so the start marker always begins with an empty
                                        // file. GetIncomingFilePath throws if the name escapes the
                                        // target directory.
                                        System.IO.File.Create(GetIncomingFilePath(fileItem)).Dispose();
                                        if (OnFileStatusChanged != null)
                                        {
                                            fileItem.Status = RtpFileTransferStatus.Started;
                                            fileItem.BytesTransmitted = 0;
                                            // Echoes a count of zero so the sender's status
                                            // handler sees that the transfer has started.
                                            statusChannel.SendDataString(fileItem.Sid + ":" + fileItem.BytesTransmitted);
                                            OnFileStatusChanged(this, fileItem);
                                        }
                                        Log.Info("File ##file#started## bytes recieved.");
                                    }
                                    else if (System.Text.Encoding.ASCII.GetString(args.DataBytes.Data).Equals(endFlag))
                                    {
                                        // Ended is reported with the byte count set to FileSize.
                                        // The echoed count therefore matches FileSize, and the
                                        // sender's handler marks its own item Ended too.
                                        if (OnFileStatusChanged != null)
                                        {
                                            fileItem.Status = RtpFileTransferStatus.Ended;
                                            fileItem.BytesTransmitted = fileItem.FileSize;
                                            statusChannel.SendDataString(fileItem.Sid + ":" + fileItem.FileSize);
                                            OnFileStatusChanged(this, fileItem);
                                        }
                                        Log.Info("File ##file#finished## bytes recieved.");
                                    }
                                    else
                                    {
                                        // Each chunk reopens the file in Append mode, so chunks
                                        // are written in the order they arrive. For example, after
                                        // two 16384-byte chunks, BytesTransmitted is 32768 and
                                        // "sid:32768" is echoed.
                                        using (var fs = new System.IO.FileStream(GetIncomingFilePath(fileItem), System.IO.FileMode.Append))
                                        {
                                            fs.Write(args.DataBytes.Data, 0, args.DataBytes.Data.Length);
                                            // Progress is updated and echoed only when
                                            // OnFileStatusChanged has a subscriber; the bytes are
                                            // written either way.
                                            if (OnFileStatusChanged != null)
                                            {
                                                fileItem.Status = RtpFileTransferStatus.InProgress;
                                                fileItem.BytesTransmitted += args.DataBytes.Data.Length;
                                                statusChannel.SendDataString(fileItem.Sid + ":" + fileItem.BytesTransmitted);
                                                OnFileStatusChanged(this, fileItem);
                                            }
                                            Log.Info("File chunk bytes recieved. Length = " + args.DataBytes.Data.Length);
                                        }
                                    }
                                }
                                else
                                {
                                    // A declined receive still consumes every payload; each one
                                    // repeats the Canceled report.
                                    Log.Info("File recieve terminate requested = " + fileItem.Accept);
                                    if (OnFileStatusChanged != null)
                                    {
                                        fileItem.Status = RtpFileTransferStatus.Canceled;
                                        OnFileStatusChanged(this, fileItem);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Logging.OperationError("Exception in OnRecieve () event of DataChannel in FileConnection method of MediaProvider.", ex);
                    }
                };
                // Drives the sending side. On Connected, an outgoing item starts the transfer on a
                // pool thread; on Failed, the item is marked Error.
                connection.OnStateChange += c =>
                {
                    try
                    {
                        Action action = null;
                        if (c.State == ConnectionState.Connected)
                        {
                            Log.Info("File Connection succeed to connected.");
                            // The item whose Sid equals this connection's Id is the one being
                            // transferred. Incoming items take no action here, because the data
                            // channel handler handles them.
                            var connectedFileItem = FileItemsList.Where(item => item != null && item.Sid.Equals(connection.Id)).First();
                            if (connectedFileItem.Direction == RtpFileDirection.Outgoing)
                            {
                                if (action == null)
                                {
                                    action = new Action(() =>
                                    {
                                        Log.Info("File buffer started creating.");
                                        // The whole file is read into memory as 16 KB buffers
                                        // before anything is sent.
                                        DataBuffer[] bufferArray = FileToBufferByteArray(connectedFileItem);
                                        Log.Info("File buffer created successfully.");

                                        var startFlag = "##file#started##";
                                        var endFlag = "##file#finished##";
                                        var startBytes = System.Text.Encoding.ASCII.GetBytes(startFlag);
                                        var endbytes = System.Text.Encoding.ASCII.GetBytes(endFlag);
                                        var startDataBuffer = DataBuffer.Allocate(startBytes.Length);
                                        var endDataBuffer = DataBuffer.Allocate(endbytes.Length);
                                        startDataBuffer.WriteBytes(startBytes);
                                        endDataBuffer.WriteBytes(endbytes);
                                        // Status may be set to Canceled, Declined or Error
                                        // elsewhere while sending. It is checked before the start
                                        // marker, before each chunk and before the end marker, and
                                        // each check reports Canceled and stops the loop.
                                        if (connectedFileItem.Status == RtpFileTransferStatus.Canceled || connectedFileItem.Status == RtpFileTransferStatus.Declined || connectedFileItem.Status == RtpFileTransferStatus.Error)
                                        {
                                            //terminate
                                            if (OnFileStatusChanged != null)
                                            {
                                                connectedFileItem.Status = RtpFileTransferStatus.Canceled;
                                                OnFileStatusChanged(this, connectedFileItem);
                                            }
                                            return;
                                        }
                                        // A send is skipped, not queued, whenever the data channel
                                        // is not Connected at that moment.
                                        if (dataChannel.State == DataChannelState.Connected)
                                        {
                                            Log.Info("File started transferring");
                                            dataChannel.SendDataBytes(startDataBuffer);
                                            Log.Info("File ##file#started## bytes sent.");
                                            connectedFileItem.Status = RtpFileTransferStatus.Started;
                                        }
                                        foreach (var buffer in bufferArray)
                                        {
                                            if (connectedFileItem.Status == RtpFileTransferStatus.Canceled || connectedFileItem.Status == RtpFileTransferStatus.Declined || connectedFileItem.Status == RtpFileTransferStatus.Error)
                                            {
                                                //terminate
                                                if (OnFileStatusChanged != null)
                                                {
                                                    connectedFileItem.Status = RtpFileTransferStatus.Canceled;
                                                    OnFileStatusChanged(this, connectedFileItem);
                                                }
                                                return;
                                            }
                                            Task.Delay(c_intervalBetweenChunks);
                                            if (dataChannel.State == DataChannelState.Connected)
                                            {
                                                dataChannel.SendDataBytes(buffer);
                                                Log.Info("File chunk bytes sent.");
                                                // InProgress is set after each chunk. A Canceled,
                                                // Declined or Error status written elsewhere in the
                                                // meantime is then caught at the next check.
                                                connectedFileItem.Status = RtpFileTransferStatus.InProgress;
                                            }
                                        }
                                        if (connectedFileItem.Status == RtpFileTransferStatus.Canceled || connectedFileItem.Status == RtpFileTransferStatus.Declined || connectedFileItem.Status == RtpFileTransferStatus.Error)
                                        {
                                            //terminate
                                            if (OnFileStatusChanged != null)
                                            {
                                                connectedFileItem.Status = RtpFileTransferStatus.Canceled;
                                                OnFileStatusChanged(this, connectedFileItem);
                                            }
                                            return;
                                        }
                                        // Blocks the pool thread for c_intervalBetweenChunks
                                        // milliseconds before the end marker goes out.
                                        Thread.Sleep(c_intervalBetweenChunks);
                                        if (dataChannel.State == DataChannelState.Connected)
                                        {
                                            dataChannel.SendDataBytes(endDataBuffer);
                                            Log.Info("File ##file#finished## bytes sent.");
                                        }
                                    });
                                }
                                Task.Run(action);
                            }
                        }
                        // A failed connection is reported by marking the matching item Error,
                        // looked up by connection.Id as on Connected.
                        if (c.State == ConnectionState.Failed)
                        {
                            Log.Info("File Connection failed to connect.");
                            var fileItem = FileItemsList.Where(item => item != null && item.Sid.Equals(connection.Id)).First();
                            if (OnFileStatusChanged != null)
                            {
                                fileItem.Status = RtpFileTransferStatus.Error;
                                OnFileStatusChanged(this, fileItem);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Logging.OperationError("Exception in FileConnection OnStateChange event in MediaProvider.", ex);
                    }
                };


                #endregion
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in FileConnection method of MediaProvider.", ex);
            }
            // Null when setup threw before the connection was assigned. Otherwise the connection
            // is returned with both streams and its handlers attached.
            return connection;
        }

        /// <summary>
        /// Starts the audio local media.
        /// </summary>
        public async Task StartAudioLocalMedia()
        {
            try
            {
                // Task.Run unwraps the Task returned by the async StartLocalAudioMedia, so this
                // awaits the whole start, including device setup. Failures are logged, not
                // rethrown.
                await Task.Run(() => StartLocalAudioMedia());
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in StartAudioLocalMedia () method of MediaProvider.", ex);
            }
        }

        /// <summary>
        /// Starts the screen local media.
        /// </summary>
        /// <param name="showLocalScreen">if set to <c>true</c> [show local screen].</param>
        public async Task StartScreenLocalMedia(bool showLocalScreen)
        {

            try
            {
                // Runs on the UI dispatcher because the local screen media and its view are WPF
                // objects. The await completes once the queued action has finished.
                await Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Screen connections built after this point send from this instance.
                    m_screenLocalMedia = new LocalScreenMedia(true, false, null);
                    DeviceManager.Instance.EnsureDesiredVideoSource();
                    // Picks the input that matches the desired screen. If none matches, the
                    // media's default input is kept.
                    ChangeVideoSourceInput(DeviceManager.Instance.DesiredVideoSource);
                    // When the local screen is shown, a new layout manager replaces any existing
                    // one, and the local view is added under the id "myScreen".
                    if (showLocalScreen)
                    {
                        m_layoutManager = new FM.IceLink.Wpf.LayoutManager(m_videoCanvas);
                        var image = m_screenLocalMedia.View;
                        if (image != null)
                        {
                            m_layoutManager.AddRemoteView("myScreen", m_screenLocalMedia.View);
                        }
                    }
                    // Blocks the dispatcher until capture has started.
                    m_screenLocalMedia.Start().WaitForResult();
                }));
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in StartScreenLocalMedia () method of MediaProvider.", ex);
            }

        }

        /// <summary>
        /// Stops the local audio.
        /// </summary>
        public async Task StopAudioLocalMedia()
        {
            try
            {
                // The stop runs on a pool thread, so its blocking waits do not hold the caller;
                // failures are logged.
                await Task.Run(() => StopLocalAudioMedia());
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in StopAudioLocalMedia () method of MediaProvider.", ex);
            }
        }

        /// <summary>
        /// Stops the local screen.
        /// </summary>
        public async Task StopScreenLocalMedia()
        {
            try
            {
                // The stop runs on a pool thread, and that includes removing views from the layout
                // manager.
                await Task.Run(() => StopLocalScreenMedia());
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in StopScreenLocalMedia () method of MediaProvider.", ex);
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Changes the video source input.
        /// </summary>
        /// <param name="device">The device.</param>
        private void ChangeVideoSourceInput(ScreenInfo device)
        {
            // Selects the IceLink video input whose Name equals the ScreenInfo's DeviceName.
            // Nothing changes when there is no screen media, when its video is disabled, or when
            // no input matches.
            try
            {
                if (m_screenLocalMedia != null && !m_screenLocalMedia.VideoDisabled)
                {
                    var videoSources = m_screenLocalMedia.GetVideoSourceInputs().WaitForResult();
                    if (videoSources != null && videoSources.Length > 0)
                    {
                        var sourceDevice = videoSources.Where(dev => dev.Name.Equals(device.DeviceName)).FirstOrDefault();
                        if (sourceDevice != null)
                        {
                            m_screenLocalMedia.ChangeVideoSourceInput(sourceDevice).WaitForResult();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in ChangeVideoSourceInput method of MediaProvider.", ex);
            }
        }

        /// <summary>
        /// Sets the audio sink output.
        /// </summary>
        /// <param name="remoteMedia">The remote media.</param>
        /// <param name="device">The device.</param>
        private void SetAudioSinkOutput(RemoteMedia remoteMedia, AudioSinkDeviceInfo device)
        {
            // Looks up the output whose Name equals the device's Name and switches to it, blocking
            // until the change completes. If nothing matches, the current output is kept.
            try
            {
                var audioSinks = remoteMedia.GetAudioSinkOutputs().WaitForResult();
                if (audioSinks != null && audioSinks.Length > 0)
                {
                    var sinkDevice = audioSinks.Where(dev => dev.Name.Equals(device.Name)).FirstOrDefault();
                    if (sinkDevice != null)
                    {
                        remoteMedia.ChangeAudioSinkOutput(sinkDevice).WaitForResult();
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in SetAudioSinkOutput method of MediaProvider.", ex);
            }
        }

        /// <summary>
        /// Resolves the incoming file path and requires it to lie strictly inside the item's
        /// directory. With Directory "C:\In", the name "..\x.txt" resolves to "C:\x.txt", which
        /// lacks the "C:\In\" prefix and throws. An empty name resolves to "C:\In\" itself, whose
        /// length equals the base length, and also throws.
        /// </summary>
        private static string GetIncomingFilePath(RtpFileItemEventArgs fileItem)
        {
            var baseDirectory = System.IO.Path.GetFullPath(fileItem.Directory + "\\");
            var fullPath = System.IO.Path.GetFullPath(fileItem.Directory + "\\" + fileItem.FileName);
            if (!fullPath.StartsWith(baseDirectory, StringComparison.OrdinalIgnoreCase) || fullPath.Length == baseDirectory.Length)
            {
                throw new UnauthorizedAccessException("File name '" + fileItem.FileName + "' does not resolve to a file inside the target directory.");
            }
            return fullPath;
        }

        /// <summary>
        /// Splits the file into DataBuffers of at most 16384 bytes, using the item's FileSize
        /// rather than the length on disk. For 40000 bytes, 40000 / 16384 is 2 remainder 7232, so
        /// there are three buffers: 16384, 16384 and 7232. For exactly 32768 bytes there are two
        /// full buffers.
        /// </summary>
        private DataBuffer[] FileToBufferByteArray(RtpFileItemEventArgs fileIem)
        {
            var bufferList = new List<DataBuffer>();
            try
            {
                var chunkSize = 16384;// 16 KB
                byte[] buffer = null;
                using (var stream = new System.IO.FileStream(System.IO.Path.Combine(fileIem.Directory, fileIem.FileName), System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    using (var reader = new System.IO.BinaryReader(stream))
                    {
                        DataBuffer bfr = null;
                        // Files of 16384 bytes or fewer are read as a single buffer of FileSize
                        // bytes.
                        if (fileIem.FileSize > chunkSize)
                        {
                            long limitCount = 0;
                            if (fileIem.FileSize % chunkSize == 0)
                            {
                                limitCount = fileIem.FileSize / chunkSize;
                            }
                            else
                            {
                                limitCount = fileIem.FileSize / chunkSize + 1;
                            }
                            // When FileSize is an exact multiple of chunkSize, the last chunk is a
                            // full chunk rather than zero bytes.
                            int lastChunkSize = (fileIem.FileSize % chunkSize == 0) ? chunkSize : (int)(fileIem.FileSize % chunkSize);
                            for (int i = 0; i < limitCount; i++)
                            {
                                buffer = reader.ReadBytes((i == (limitCount - 1)) ? lastChunkSize : chunkSize);
                                bfr = DataBuffer.Allocate(((i == (limitCount - 1)) ? lastChunkSize : chunkSize));
                                bfr.WriteBytes(buffer);
                                bufferList.Add(bfr);
                            }
                        }
                        else
                        {
                            buffer = reader.ReadBytes((int)fileIem.FileSize);
                            bfr = DataBuffer.Allocate((int)fileIem.FileSize);
                            bfr.WriteBytes(buffer);
                            bufferList.Add(bfr);
                        }

                        reader.Close();
                        reader.Dispose();
                    }
                    stream.Close();
                    stream.Dispose();
                }
            }
            catch (Exception e1)
            {
                Logging.OperationError("execute FileToBufferByteArray () in MediaProvider", e1);
            }
            // On a read error, the exception is logged and the buffers read so far are returned,
            // possibly none.
            return bufferList.ToArray();
        }

        /// <summary>
        /// Handles the OnDesiredAudioSourceChanged event of the DeviceManager control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="AudioSourceDeviceInfo"/> instance containing the event data.</param>
        private async void DeviceManager_OnDesiredAudioSourceChanged(object sender, AudioSourceDeviceInfo e)
        {
            // Applies a new desired input to the running local audio media on a pool thread.
            // Nothing happens before StartAudioLocalMedia or after StopAudioLocalMedia, while the
            // field is null.
            try
            {
                await Task.Run(() =>
                {
                    if (m_audioLocalMedia != null)
                    {
                        if (!m_audioLocalMedia.AudioDisabled)
                        {
                            m_audioLocalMedia.ChangeAudioSourceInput(e.ToIceLink()).WaitForResult();
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in DeviceManager_OnDesiredAudioSourceChanged event of MediaProvider.", ex);
            }
        }

        /// <summary>
        /// Handles the OnDesiredAudioSinkChanged event of the DeviceManager control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="AudioSinkDeviceInfo"/> instance containing the event data.</param>
        private async void DeviceManager_OnDesiredAudioSinkChanged(object sender, AudioSinkDeviceInfo e)
        {
            try
            {
                // Moves every registered remote media whose audio is enabled to the new output,
                // whatever its media type.
                await Task.Run(() =>
                {
                    if (m_remoteMediasAndConnetions != null)
                    {
                        foreach (var conn_Media in m_remoteMediasAndConnetions.Values)
                        {
                            if (conn_Media.Item2 != null)
                            {
                                if (!conn_Media.Item2.AudioDisabled)
                                {
                                    SetAudioSinkOutput(conn_Media.Item2, e);
                                }
                            }
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in DeviceManager_OnDesiredAudioSinkChanged event of MediaProvider.", ex);
            }
        }

        /// <summary>
        /// Handles the OnDesiredVideoSourceChanged event of the DeviceManager control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ScreenInfo"/> instance containing the event data.</param>
        private void DeviceManager_OnDesiredVideoSourceChanged(object sender, ScreenInfo e)
        {
            // Runs on the thread that raised the event and applies the newly selected screen to
            // the local screen media.
            try
            {
                ChangeVideoSourceInput(e);
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in DeviceManager_OnDesiredVideoSourceChanged event of MediaProvider.", ex);
            }
        }

        /// <summary>
        /// Starts the local audio media.
        /// </summary>
        private async Task StartLocalAudioMedia()
        {
            // The context is created before the local media, so audio connections built afterwards
            // share it with the local side.
            m_aecContext = new AecContext();
            m_audioLocalMedia = new LocalMotionJpegMedia(false, true, m_aecContext, string.Empty);
            // The desired input is applied before Start, so capture begins on the chosen device.
            if (!m_audioLocalMedia.AudioDisabled)
            {
                await DeviceManager.Instance.EnsureDesiredAudioSource();
                m_audioLocalMedia.ChangeAudioSourceInput(DeviceManager.Instance.DesiredAudioSource.ToIceLink()).WaitForResult();
            }
            m_audioLocalMedia.Start().WaitForResult();
        }

        /// <summary>
        /// Stops the local audio media.
        /// </summary>
        private void StopLocalAudioMedia()
        {
            // Stop, then Destroy, then clear the field, so the next StartAudioLocalMedia builds
            // fresh media. If Stop throws, Destroy is not reached, and StopAudioLocalMedia logs
            // the exception.
            if (m_audioLocalMedia != null)
            {
                m_audioLocalMedia.Stop().WaitForResult();
            }
            if (m_audioLocalMedia != null)
            {
                m_audioLocalMedia.Destroy();
                m_audioLocalMedia = null;
            }

        }

        /// <summary>
        /// Stops the local screen media.
        /// </summary>
        private void StopLocalScreenMedia()
        {
            // Order: stop capture, then clear every view from the layout manager (local and
            // remote) and drop it so the next ScreenConnection creates a new one, then destroy the
            // media.
            if (m_screenLocalMedia != null)
            {
                m_screenLocalMedia.Stop().WaitForResult();
            }
            if (m_layoutManager != null)
            {
                m_layoutManager.RemoveRemoteViews();
                m_layoutManager = null;
            }
            if (m_screenLocalMedia != null)
            {
                m_screenLocalMedia.Destroy();
                m_screenLocalMedia = null;
            }
        }
        #endregion Private Methods
    }
}
