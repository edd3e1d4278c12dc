/*
 * Gives callers one object for real-time audio calls, screen sharing and file sharing by combining
 * a media provider, which owns local media and connections, with a signalling provider, which
 * manages per-user subscriptions. The constructor builds the media provider first. It then builds
 * the signalling provider with three callbacks that route a remote user id to the media provider's
 * audio, screen or file connection method. Events from both providers are re-raised from this
 * object with itself as sender. Audio and screen start, stop and incoming-info handling are
 * serialized through two static semaphores, while file sharing runs without one. Almost all
 * failures are logged and swallowed rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Threading;
using System.Threading.Tasks;
using Bentley.Collaboration.RealTime.Providers;
using System.Windows.Controls;
using Bentley.Collaboration.RealTime.Models;
using Bentley.Collaboration.RealTime.EventModels;
namespace Bentley.Collaboration.RealTime
{
    /// <summary>
    /// Acts as a thin facade: every public member either forwards to one of the two providers or
    /// wraps such a call in logging and locking.
    /// </summary>
    public class RealTimeProvider : IDisposable
    {
        /// <summary>
        /// Owns local media and connections, and is disposed in Dispose; the ICE servers, video
        /// canvas and file list properties all read through to it.
        /// </summary>
        MediaProvider m_MediaProvider;
        /// <summary>
        /// Receives subscription and incoming-info calls, and reaches back into the media provider
        /// only through the three callbacks passed at construction.
        /// </summary>
        SignallingProvider m_Signalling;
        #region PUBLIC DELEGATES

        /// <summary>
        /// Forwards both get and set straight to the media provider, so the value seen here is
        /// always the media provider's current one.
        /// </summary>
        public IceServerItem[] IceServers
        {
            get { return m_MediaProvider.IceServers; }
            set { m_MediaProvider.IceServers = value; }
        }

        public Canvas VideoCanvas
        {
            get { return m_MediaProvider.VideoCanvas; }
            set { m_MediaProvider.VideoCanvas = value; }
        }
        /// <summary>
        /// Returns the media provider's list property as is, so callers see whatever list object
        /// that provider currently exposes.
        /// </summary>
        public List<RtpFileItemEventArgs> CurrentProcessingFileItemsList
        {
            get
            {
                return m_MediaProvider.FileItemsList;
            }
        }
        #endregion

        #region EVENTS

        #region ConnectionStateChanged
        /// <summary>
        /// Raised when the media provider reports a connection state change, with this object as
        /// sender.
        /// </summary>
        public event EventHandler<ConnectionItem> OnConnectionStateChanged;
        #endregion
        #region FileStatusChanged
        /// <summary>
        /// Raised when the media provider reports a change in a file transfer's status, with this
        /// object as sender.
        /// </summary>
        public event EventHandler<RtpFileItemEventArgs> OnFileStatusChanged;
        #endregion
        #region ProcessIncomingInfo
        /// <summary>
        /// Raised when the signalling provider reports session info, with this object as sender.
        /// </summary>
        public event EventHandler<SessionInfo> OnSessionInfoEvent;
        #endregion
        #endregion

        #region CTOR and DTOR
        /// <summary>
        /// RealTimeProvider CTOR
        /// </summary>
        public RealTimeProvider()
        {
            // A failure here is logged, not thrown, so the object can exist with either field
            // still null; InitializeEvents and Dispose both check for null.
            try
            {
                m_MediaProvider = new MediaProvider();
                // Each lambda takes a remote user id and calls the matching media provider method,
                // reading m_MediaProvider at call time, so signalling can open connections without
                // knowing the media provider type.
                m_Signalling = new SignallingProvider
                (
                    remoteUserId => m_MediaProvider.AudioConnection(remoteUserId),
                    remoteUserId => m_MediaProvider.ScreenConnection(remoteUserId),
                    remoteUserId => m_MediaProvider.FileConnection(remoteUserId)
                );
                // Must run after both fields are assigned, because it hooks only the providers
                // that are non-null.
                InitializeEvents();
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in constructor of RealTimeProvider.", ex);
            }
        }

        /// <summary>
        /// RealTimeProvider DTOR
        /// </summary>
        public void Dispose()
        {
            try
            {
                // Handlers are detached before the media provider is disposed, so nothing it
                // raises during disposal is forwarded to subscribers.
                DeInitializeEvents();
                if (m_MediaProvider != null)
                {
                    m_MediaProvider.Dispose();
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in Dispose method of RealTimeProvider.", ex);
            }
        }
        #endregion

        #region FUNCTIONS
        /// <summary>
        /// Initiates start media and MQTT subscription for audio call
        /// </summary>
        public async Task InitiateAudioCall(string remoteUserId)
        {
            // Records whether local audio started, so the catch block can tell a subscription
            // failure, which needs cleanup, from an earlier failure, which does not.
            bool localMediaStarted = false;
            try
            {
                Logging.Info("audioActionsSemaphoreSlim wait: InitiateAudioCall ()");
                // The semaphore starts at one and is static, so only one audio action runs at a
                // time across every RealTimeProvider instance.
                await audioActionsSemaphoreSlim.WaitAsync();
                Logging.Info("audioActionsSemaphoreSlim start: InitiateAudioCall ()");
                await m_MediaProvider.StartAudioLocalMedia();
                localMediaStarted = true;
                await m_Signalling.SubscribeUser(remoteUserId, MediaType.Audio);
            }
            catch (Exception ex)
            {
                // Failures are logged. A failure after local audio started stops that media and is
                // rethrown, so the returned task faults; other failures are not rethrown.
                Logging.OperationError("Exception in InitiateAudioCall method of RealTimeProvider.", ex);
                if (localMediaStarted)
                {
                    // Undoes the local audio start before rethrowing, so a failed subscription
                    // does not leave local audio running.
                    await m_MediaProvider.StopAudioLocalMedia();
                    throw;
                }
            }
            finally
            {
                // Runs after the catch block, including its awaited stop and rethrow, so the
                // semaphore is released on every path.
                audioActionsSemaphoreSlim.Release();
                Logging.Info("audioActionsSemaphoreSlim release: InitiateAudioCall ()");
            }
        }

        /// <summary>
        /// Initiates start media and MQTT subscription for screen share
        /// </summary>
        public async Task InitiateScreenShare(string remoteUserId, bool showLocalScreen)
        {
            try
            {
                Logging.Info("screenActionsSemaphoreSlim wait: InitiateScreenShare ()");
                await screenActionsSemaphoreSlim.WaitAsync();
                Logging.Info("screenActionsSemaphoreSlim start: InitiateScreenShare ()");
                // Here, unlike the audio path, a subscription failure after this start is only
                // logged, and the local screen media is left as it is.
                await m_MediaProvider.StartScreenLocalMedia(showLocalScreen);
                await m_Signalling.SubscribeUser(remoteUserId, MediaType.Screen);
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in InitiateScreenShare method of RealTimeProvider.", ex);
            }
            finally
            {
                screenActionsSemaphoreSlim.Release();
                Logging.Info("screenActionsSemaphoreSlim release: InitiateScreenShare ()");
            }
        }
        /// <summary>
        /// Initiates MQTT subscription for file sharing
        /// </summary>
        public async Task InitiateFileSharing(string remoteUserId)
        {
            try
            {
                // File sharing starts no local media and takes no semaphore, so it can overlap any
                // other action.
                await m_Signalling.SubscribeUser(remoteUserId, MediaType.File);
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in InitiateFileShare method of RealTimeProvider.", ex);
            }
        }

        /// <summary>
        /// Terminates MQTT subscription and stop media for audio call
        /// </summary>
        public async Task TerminateAudioCall(string remoteUserId)
        {
            try
            {
                await audioActionsSemaphoreSlim.WaitAsync();
                // Steps run in the reverse order of InitiateAudioCall: the subscription is removed
                // first, then local audio is stopped. The stop is skipped if unsubscribing throws.
                await m_Signalling.UnSubscribeUser(remoteUserId, MediaType.Audio);
                await m_MediaProvider.StopAudioLocalMedia();
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in TerminateAudioCall method of RealTimeProvider.", ex);
            }
            finally
            {
                audioActionsSemaphoreSlim.Release();
            }
        }

        /// <summary>
        /// Terminates MQTT subscription and stop media for screen share
        /// </summary>
        public async Task TerminateScreenShare(string remoteUserId)
        {
            try
            {
                await screenActionsSemaphoreSlim.WaitAsync();
                // Same reverse order as the audio case: unsubscribe first, then stop local screen
                // media. The stop is skipped if unsubscribing throws.
                await m_Signalling.UnSubscribeUser(remoteUserId, MediaType.Screen);
                await m_MediaProvider.StopScreenLocalMedia();
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in TerminateScreenShare method of RealTimeProvider.", ex);
            }
            finally
            {
                screenActionsSemaphoreSlim.Release();
            }
        }

        /// <summary>
        /// Terminates MQTT subscription for file sharing
        /// </summary>
        public async Task TerminateFileSharing(string remoteUserId)
        {
            try
            {
                // Only the file subscription is removed, since file sharing never started any
                // local media.
                await m_Signalling.UnSubscribeUser(remoteUserId, MediaType.File);
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in TerminateFileSharing method of RealTimeProvider.", ex);
            }
        }

        /// <summary>
        /// Processes incoming info
        /// </summary>
        public async Task ProcessIncomingInfo(SessionInfo sessionInfo)
        {
            try
            {
                // Each case takes the same semaphore as the matching initiate or terminate method.
                // A media type not listed is ignored.
                switch (sessionInfo.MediaType)
                {
                    case MediaType.Audio:
                        {
                            try
                            {
                                await audioActionsSemaphoreSlim.WaitAsync();
                                // For a notification, local audio is started before signalling
                                // handles the info. Any other data type goes straight to
                                // signalling.
                                if (sessionInfo.DataType == SessionInfoDataType.Notification)
                                {
                                    await m_MediaProvider.StartAudioLocalMedia();
                                }
                                await m_Signalling.ProcessIncomingInfo(sessionInfo);
                            }
                            catch (Exception ex)
                            {
                                Logging.OperationError("Exception in ProcessIncomingInfo method for audio of RealTimeProvider.", ex);
                            }
                            finally
                            {
                                audioActionsSemaphoreSlim.Release();
                            }
                            break;
                        }
                    case MediaType.Screen:
                        {
                            try
                            {
                                // Screen info is only serialized against other screen actions; no
                                // local screen media is started here.
                                await screenActionsSemaphoreSlim.WaitAsync();
                                await m_Signalling.ProcessIncomingInfo(sessionInfo);
                            }
                            catch (Exception ex)
                            {
                                Logging.OperationError("Exception in ProcessIncomingInfo method for screen of RealTimeProvider.", ex);
                            }
                            finally
                            {
                                screenActionsSemaphoreSlim.Release();
                            }
                            break;
                        }
                    case MediaType.File:
                        {
                            try
                            {
                                // File info is passed on without any lock, matching the other
                                // file-sharing methods.
                                await m_Signalling.ProcessIncomingInfo(sessionInfo);
                            }
                            catch (Exception ex)
                            {
                                Logging.OperationError("Exception in ProcessIncomingInfo method for file of RealTimeProvider.", ex);
                            }
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                // Catches failures outside the per-case blocks, such as a null sessionInfo
                // throwing when MediaType is read.
                Logging.OperationError("Exception in ProcessIncomingInfo method of RealTimeProvider.", ex);
            }
        }
        #endregion

        #region PRIVATE METHODS
        /// <summary>
        /// Initializes all the events
        /// </summary>
        private void InitializeEvents()
        {
            try
            {
                // Each provider is hooked only if it was built; a constructor failure can leave
                // either one null.
                if (m_MediaProvider != null)
                {
                    m_MediaProvider.OnConnectionStateChanged += MediaProvider_OnConnectionStateChanged;
                    m_MediaProvider.OnFileStatusChanged += MediaProvider_OnFileStatusChanged;
                }
                if (m_Signalling != null)
                {
                    m_Signalling.OnSessionInfoEvent += Signalling_OnSessionInfoEvent;
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in InitializeEvents method of RealTimeProvider.", ex);
            }
        }

        /// <summary>
        /// Deinitializes all the events
        /// </summary>
        private void DeInitializeEvents()
        {
            try
            {
                // Mirrors InitializeEvents, so each handler added there is removed here under the
                // same null checks.
                if (m_MediaProvider != null)
                {
                    m_MediaProvider.OnConnectionStateChanged -= MediaProvider_OnConnectionStateChanged;
                    m_MediaProvider.OnFileStatusChanged -= MediaProvider_OnFileStatusChanged;
                }
                if (m_Signalling != null)
                {
                    m_Signalling.OnSessionInfoEvent -= Signalling_OnSessionInfoEvent;
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in DeInitializeEvents method of RealTimeProvider.", ex);
            }
        }
        #endregion

        #region PRIVATE EVENTS

        private void MediaProvider_OnConnectionStateChanged(object sender, ConnectionItem e)
        {
            try
            {
                // Forwards only when at least one subscriber is attached. A subscriber's exception
                // is logged here and not passed back to the media provider.
                if (OnConnectionStateChanged != null)
                {
                    OnConnectionStateChanged(this, e);
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in MediaProvider_OnConnectionStateChanged event of RealTimeProvider.", ex);
            }
        }

        private void MediaProvider_OnFileStatusChanged(object sender, RtpFileItemEventArgs e)
        {
            try
            {
                if (OnFileStatusChanged != null)
                {
                    // Passes the same event args object through unchanged, replacing only the
                    // sender with this object.
                    OnFileStatusChanged(this, e);
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in MediaProvider_OnFileStatusChanged event of RealTimeProvider.", ex);
            }
        }

        private void Signalling_OnSessionInfoEvent(object sender, SessionInfo e)
        {
            try
            {
                if (OnSessionInfoEvent != null)
                {
                    // Re-raises signalling session info to subscribers of this object. Exceptions
                    // from their handlers are logged and stop here.
                    OnSessionInfoEvent(this, e);
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in Signalling_OnSessionInfoEvent event of RealTimeProvider.", ex);
            }
        }
        #endregion

        #region PRIVATE MEMBERS
        //To sync multiple press of rapid call start and stop actions
        private static readonly SemaphoreSlim audioActionsSemaphoreSlim = new SemaphoreSlim(1);
        /// <summary>
        /// Static with an initial count of one, like the audio semaphore, so screen actions are
        /// serialized across all instances but never block audio actions.
        /// </summary>
        private static readonly SemaphoreSlim screenActionsSemaphoreSlim = new SemaphoreSlim(1);
        #endregion

    }
}
