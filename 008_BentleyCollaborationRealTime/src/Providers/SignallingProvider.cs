/*
 * Runs the offer/answer and candidate exchange for IceLink connections to remote users, keeping
 * one connection collection per media kind (audio, screen, file) keyed by remote user id. All
 * outgoing signalling leaves through OnSessionInfoEvent. SubscribeUser starts a session by raising
 * an offer, ProcessIncomingInfo routes received offers, answers and candidates, and each created
 * connection raises its own local candidates. Connections come from factory delegates given to the
 * constructor, and CreateConnectionAndWireOnLocalCandidate is the only place those factories are
 * invoked and wired. Blocking IceLink calls run inside Task.Run, and every async method here
 * catches and logs exceptions instead of rethrowing them.
 */
namespace Bentley.Collaboration.RealTime.Providers
{
    using Bentley.Collaboration.RealTime.Models;
    using FM.IceLink;
    using System;

    internal class SignallingProvider
    {
        /// <summary>
        /// Handlers receive every outgoing offer, answer and local candidate, already tagged with
        /// remote user id, data type and media type. It can be raised from inside Task.Run or from
        /// a connection's candidate callback, so handlers should not assume the caller's thread.
        /// </summary>
        public event EventHandler<SessionInfo> OnSessionInfoEvent;
        /// <summary>
        /// Each factory is called with the remote user id and must return a new Connection for that
        /// media type; a null factory throws when invoked, and that exception is caught and logged
        /// by the calling method.
        /// </summary>
        private Function1<string, Connection> m_CreateAudioConnection;
        private Function1<string, Connection> m_CreateScreenConnection;
        private Function1<string, Connection> m_CreateFileConnection;
        /// <summary>
        /// Lookups use GetById with the remote user id, which works because every connection's Id
        /// is set to that id right after it is created.
        /// </summary>
        private ConnectionCollection m_AudioConnections;
        private ConnectionCollection m_ScreenConnections;
        private ConnectionCollection m_FileConnections;

        public SignallingProvider(Function1<string, Connection> createAudioConnection, Function1<string, Connection> createScreenConnection, Function1<string, Connection> createFileConnection)
        {
            this.m_AudioConnections = new ConnectionCollection();
            this.m_ScreenConnections = new ConnectionCollection();
            this.m_FileConnections = new ConnectionCollection();
            this.m_CreateAudioConnection = createAudioConnection;
            this.m_CreateScreenConnection = createScreenConnection;
            this.m_CreateFileConnection = createFileConnection;
        }

        /// <summary>
        /// DataType values other than Candidate, Offer and Answer fall through and are silently
        /// ignored. Because exceptions are logged and swallowed, an awaiting caller always sees a
        /// completed task, even when processing failed.
        /// </summary>
        public async System.Threading.Tasks.Task ProcessIncomingInfo(SessionInfo sessionInfo)
        {
            try
            {
                if (sessionInfo.DataType == SessionInfoDataType.Candidate)
                {
                    await this.ProcessIncomingCandidate(sessionInfo);
                }
                else if (sessionInfo.DataType == SessionInfoDataType.Offer)
                {
                    await this.ProcessIncomingOffer(sessionInfo);
                }
                else if (sessionInfo.DataType == SessionInfoDataType.Answer)
                {
                    await this.ProcessIncomingAnswer(sessionInfo);
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError(string.Format("Exception in ProcessIncomingInfo method of SignallingProvider."), ex);
            }
        }

        public async System.Threading.Tasks.Task SubscribeUser(string remoteUserId, MediaType mediaType)
        {
            try
            {
                SessionInfo session = null;
                // CreateOffer and SetLocalDescription are blocked on with WaitForResult, so the
                // work runs on the thread pool; session is assigned inside the lambda and read
                // after the await.
                await System.Threading.Tasks.Task.Run(() =>
                {
                    Connection connection = this.CreateConnectionAndWireOnLocalCandidate(remoteUserId, mediaType);
                    // The Id has to match RemoteUserId so that answers and candidates for this
                    // user later find the connection through GetById.
                    connection.Id = remoteUserId;
                    // The connection is registered before the offer is made, so an answer or
                    // candidate that comes back for it finds it in the collection.
                    if (mediaType == MediaType.Audio)
                    {
                        this.m_AudioConnections.Add(connection);
                    }
                    else if (mediaType == MediaType.Screen)
                    {
                        this.m_ScreenConnections.Add(connection);
                    }
                    else if (mediaType == MediaType.File)
                    {
                        this.m_FileConnections.Add(connection);
                    }
                    // The description returned by SetLocalDescription, not the raw offer, is the
                    // one serialized and sent.
                    SessionDescription offer = connection.CreateOffer().WaitForResult();
                    SessionDescription localDesc = connection.SetLocalDescription(offer).WaitForResult();
                    session = new SessionInfo
                    {
                        RemoteUserId = remoteUserId,
                        DataJson = localDesc.ToJson(),
                        DataType = SessionInfoDataType.Offer,
                        MediaType = mediaType
                    };
                });
                // The event is raised only after Task.Run finishes, so the connection is already
                // stored and its local description is set when handlers send the offer.
                if (session != null)
                {
                    if (OnSessionInfoEvent != null)
                        OnSessionInfoEvent(this, session);
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError(string.Format("Exception in SubscribeUser method of SignallingProvider."), ex);
            }
        }

        public async System.Threading.Tasks.Task UnSubscribeUser(string remoteUserId, MediaType mediaType)
        {
            try
            {
                // Unknown user ids or media types do nothing; a found connection is removed from
                // its collection before it is closed.
                await System.Threading.Tasks.Task.Run(() =>
                {
                    Connection connection = null;
                    if (mediaType == Models.MediaType.Audio)
                    {
                        connection = m_AudioConnections.GetById(remoteUserId);
                        if (connection != null)
                        {
                            m_AudioConnections.Remove(connection);
                            connection.Close();
                        }
                    }
                    else if (mediaType == Models.MediaType.Screen)
                    {
                        connection = m_ScreenConnections.GetById(remoteUserId);
                        if (connection != null)
                        {
                            m_ScreenConnections.Remove(connection);
                            connection.Close();
                        }
                    }
                    else if (mediaType == MediaType.File)
                    {
                        connection = m_FileConnections.GetById(remoteUserId);
                        if (connection != null)
                        {
                            // Blocks this pool thread for 5000 ms, and during that time the file
                            // connection stays in its collection, so GetById still returns it and
                            // incoming answers and candidates are still applied to it.
                            System.Threading.Tasks.Task.Delay(5000).Wait();
                            m_FileConnections.Remove(connection);
                            connection.Close();
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                Logging.OperationError(string.Format("Exception in UnSubscribeUser method of SignallingProvider."), ex);
            }
        }

        /// <summary>
        /// A candidate is applied only to an existing connection of the matching media type. For
        /// example, a screen candidate for user "u1" with no screen connection for "u1" is logged
        /// as skipped and dropped.
        /// </summary>
        private async System.Threading.Tasks.Task ProcessIncomingCandidate(SessionInfo sessionInfo)
        {
            try
            {
                await System.Threading.Tasks.Task.Run(() =>
                {
                    Connection connection = null;

                    if (sessionInfo.MediaType == MediaType.Audio)
                        connection = this.m_AudioConnections.GetById(sessionInfo.RemoteUserId);
                    else if (sessionInfo.MediaType == MediaType.Screen)
                        connection = this.m_ScreenConnections.GetById(sessionInfo.RemoteUserId);
                    else if (sessionInfo.MediaType == MediaType.File)
                        connection = this.m_FileConnections.GetById(sessionInfo.RemoteUserId);

                    Log.Info("Received candidate from remote peer.");
                    // Connections in Closing, Closed, Failing or Failed state are skipped so that
                    // candidates are not added to a connection that is ending.
                    if (connection != null && connection.State != ConnectionState.Closing && connection.State != ConnectionState.Closed && connection.State != ConnectionState.Failing && connection.State != ConnectionState.Failed)
                    {
                        Log.Info("Started processing candidate recieved from remote peer.");
                        connection.AddRemoteCandidate(Candidate.FromJson(sessionInfo.DataJson)).WaitForResult();
                    }
                    else
                    {
                        Log.Info("Skipping candidate recieved from remote peer.");
                    }
                });
            }
            catch (Exception ex)
            {
                Logging.OperationError(string.Format("Exception in ProcessIncomingCandidate method of SignallingProvider."), ex);
            }
        }

        /// <summary>
        /// The answering side: an offer creates a connection only when none exists for that user
        /// and media type; an offer for an existing connection is ignored entirely, with no
        /// renegotiation.
        /// </summary>
        private async System.Threading.Tasks.Task ProcessIncomingOffer(SessionInfo sessionInfo)
        {
            try
            {
                await System.Threading.Tasks.Task.Run(() =>
                {
                    Connection connection = null;

                    if (sessionInfo.MediaType == MediaType.Audio)
                        connection = this.m_AudioConnections.GetById(sessionInfo.RemoteUserId);
                    else if (sessionInfo.MediaType == MediaType.Screen)
                        connection = this.m_ScreenConnections.GetById(sessionInfo.RemoteUserId);
                    else if (sessionInfo.MediaType == MediaType.File)
                        connection = this.m_FileConnections.GetById(sessionInfo.RemoteUserId);

                    Log.Info("Received offer from remote peer.");
                    if (connection == null)
                    {
                        connection = this.CreateConnectionAndWireOnLocalCandidate(sessionInfo.RemoteUserId, sessionInfo.MediaType);
                        connection.Id = sessionInfo.RemoteUserId;

                        // Stored before the descriptions are set, so candidates handled at the
                        // same time by ProcessIncomingCandidate can already find the connection.
                        if (sessionInfo.MediaType == MediaType.Audio)
                            this.m_AudioConnections.Add(connection);
                        else if (sessionInfo.MediaType == MediaType.Screen)
                            this.m_ScreenConnections.Add(connection);
                        else if (sessionInfo.MediaType == MediaType.File)
                            this.m_FileConnections.Add(connection);

                        // The order is required: the remote offer is set first, then the answer is
                        // created and set as the local description. Here the answer itself is
                        // serialized, unlike SubscribeUser, which sends SetLocalDescription's
                        // result.
                        connection.SetRemoteDescription(SessionDescription.FromJson(sessionInfo.DataJson)).WaitForResult();
                        SessionDescription answer = connection.CreateAnswer().WaitForResult();
                        connection.SetLocalDescription(answer).WaitForResult();

                        if (OnSessionInfoEvent != null)
                        {
                            OnSessionInfoEvent(this, new SessionInfo
                            {
                                RemoteUserId = sessionInfo.RemoteUserId,
                                DataJson = answer.ToJson(),
                                DataType = SessionInfoDataType.Answer,
                                MediaType = sessionInfo.MediaType
                            });
                        }
                    }

                });
            }
            catch (Exception ex)
            {
                Logging.OperationError(string.Format("Exception in ProcessIncomingOffer method of SignallingProvider."), ex);
            }
        }

        private async System.Threading.Tasks.Task ProcessIncomingAnswer(SessionInfo sessionInfo)
        {
            try
            {
                await System.Threading.Tasks.Task.Run(() =>
                {
                    Connection connection = null;

                    if (sessionInfo.MediaType == MediaType.Audio)
                        connection = this.m_AudioConnections.GetById(sessionInfo.RemoteUserId);
                    else if (sessionInfo.MediaType == MediaType.Screen)
                        connection = this.m_ScreenConnections.GetById(sessionInfo.RemoteUserId);
                    else if (sessionInfo.MediaType == MediaType.File)
                        connection = this.m_FileConnections.GetById(sessionInfo.RemoteUserId);

                    // Only a connection created earlier by SubscribeUser or ProcessIncomingOffer
                    // can take an answer. An answer for an unknown user is logged as an error and
                    // dropped.
                    if (connection != null)
                    {
                        Log.Info("Received answer from remote peer");
                        connection.SetRemoteDescription(SessionDescription.FromJson(sessionInfo.DataJson)).WaitForResult();
                    }
                    else
                    {
                        Log.Error("Received answer, but connection does not exist!");
                    }
                });

            }
            catch (Exception ex)
            {
                Logging.OperationError(string.Format("Exception in ProcessIncomingAnswer method of SignallingProvider."), ex);
            }
        }

        /// <summary>
        /// For a media type outside the three handled, connection stays null and the += below
        /// throws a NullReferenceException, which the calling method's catch logs.
        /// </summary>
        private Connection CreateConnectionAndWireOnLocalCandidate(string remoteUserId, MediaType mediaType)
        {
            Connection connection = null;
            if (mediaType == MediaType.Audio)
            {
                connection = this.m_CreateAudioConnection.Invoke(remoteUserId);
            }
            else if (mediaType == MediaType.Screen)
            {
                connection = this.m_CreateScreenConnection.Invoke(remoteUserId);
            }
            else if (mediaType == MediaType.File)
            {
                connection = this.m_CreateFileConnection.Invoke(remoteUserId);
            }

            // The lambda captures remoteUserId and mediaType, so each local candidate is tagged
            // for the right peer and collection. Its parameters shadow the type names, so
            // Candidate.ToJson() calls the candidate instance.
            connection.OnLocalCandidate += (Connection, Candidate) =>
            {
                // Exceptions from event handlers are caught here so they do not escape into the
                // connection's candidate callback.
                try
                {
                    if (OnSessionInfoEvent != null)
                    {
                        OnSessionInfoEvent(this, new SessionInfo
                        {
                            RemoteUserId = remoteUserId,
                            DataJson = Candidate.ToJson(),
                            DataType = SessionInfoDataType.Candidate,
                            MediaType = mediaType
                        });
                    }
                }
                catch (Exception ex)
                {
                    Logging.OperationError(string.Format("Exception in CreateConnectionAndWireOnLocalCandidate method of SignallingProvider."), ex);
                }
            };
            return connection;
        }
    }
}
