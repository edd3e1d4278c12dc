/*
 * Wraps a Matrix FileTransferManager bound to the shared XmppClient, so callers can send, accept,
 * deny and abort file transfers and receive the manager's callbacks as FileTransferItemEventArgs
 * events. The constructor wires the client's OnIq and the manager's callbacks. The public methods
 * act on a transfer through its Sid, and Abort and DenyFile also send a FileTransferExtension in
 * an IQ set straight to the peer. Client_OnIq listens for that same extension arriving from the
 * other side and raises OnAbortEvent or OnDenyEvent. Every method catches and logs its exceptions
 * instead of throwing them to the caller.
 */
using Bentley.Collaboration.Core.EventModels;
using Bentley.Collaboration.Core.Models;
using Matrix;
using Matrix.Xmpp;
using Matrix.Xmpp.Client;
using System;
using System.IO;

namespace Bentley.Collaboration.Core.Providers
{
    /// <summary>
    /// FileTransfer Provider
    /// </summary>
    public class FileTransferProvider
    {
        #region Private Variables
        /// <summary>
        /// Created once in the constructor and left null if the constructor throws before creating
        /// it; later calls then fail inside their own try blocks and are only logged.
        /// </summary>
        FileTransferManager m_fileTransferManager;
        /// <summary>
        /// The same XmppClient the manager uses, kept here to check StreamActive and to send the
        /// cancel and deny IQs directly.
        /// </summary>
        XmppClient m_client;

        #endregion
        #region Public Events

        /// <summary>
        /// Raised when the manager reports an incoming file offer; the args built from the offer
        /// are what AcceptFile or DenyFile expect, since those methods need its Sid.
        /// </summary>
        public event EventHandler<FileTransferItemEventArgs> OnFileEvent;

        public event EventHandler<FileTransferItemEventArgs> OnStartEvent;

        public event EventHandler<FileTransferItemEventArgs> OnProgressEvent;

        public event EventHandler<FileTransferItemEventArgs> OnEndEvent;

        /// <summary>
        /// Raised from two sources: the manager's abort callback and a Cancel extension received
        /// over IQ, so subscribers may see a cancellation from either.
        /// </summary>
        public event EventHandler<FileTransferItemEventArgs> OnAbortEvent;

        /// <summary>
        /// Raised only from Client_OnIq on a received Deny extension, because none of the manager's
        /// callbacks are mapped to it.
        /// </summary>
        public event EventHandler<FileTransferItemEventArgs> OnDenyEvent;

        /// <summary>
        /// Carries the manager's exception cast to FileTransferException, which is null when the
        /// exception is of another type.
        /// </summary>
        public event EventHandler<FileTransferItemExceptionEventArgs> OnErrorEvent;

        #endregion
        #region Constructor
        /// <param name="clientManager"></param>
        public FileTransferProvider(ClientManager clientManager)
        {
            try
            {
                m_client = clientManager.Client;
                // Needed so cancel and deny IQs sent by the peer's Abort or DenyFile reach this
                // instance.
                m_client.OnIq += Client_OnIq;

                m_fileTransferManager = new FileTransferManager();
                m_fileTransferManager.XmppClient = clientManager.Client;
                m_fileTransferManager.Blocking = false;

                // Must run after the manager is created, because InitializeEvents skips all wiring
                // while the manager is null.
                InitializeEvents();
                Bentley.Collaboration.Logging.Logging.Info("FileTransferProvider initialized");
            }
            catch (Exception ex)
            {
                Bentley.Collaboration.Logging.Logging.OperationError("execute constructor FileTransferProvider () in FileTransferProvider", ex);
            }
        }
        #endregion

        #region Initialization
        private void InitializeEvents()
        {
            try
            {
                if (m_fileTransferManager != null)
                {
                    // Each of the six manager callbacks maps to one handler below that re-raises
                    // it with this provider as the sender.
                    m_fileTransferManager.OnFile += Client_OnFile;
                    m_fileTransferManager.OnError += Client_OnError;
                    m_fileTransferManager.OnStart += Client_OnStart;
                    m_fileTransferManager.OnProgress += Client_OnProgress;
                    m_fileTransferManager.OnAbort += Client_OnAbort;
                    m_fileTransferManager.OnEnd += Client_OnEnd;
                }
            }
            catch (Exception ex)
            {
                Bentley.Collaboration.Logging.Logging.OperationError("execute method InitializeEvents () in FileTransferProvider", ex);
            }
        }
        #endregion

        #region File Transfer

        /// <param name="jid"></param>
        /// <param name="file"></param>
        /// <param name="description"></param>
        public FileTransferItemEventArgs Send(JidItem jid, FileInfo file, string description = "")
        {
            // Returned as-is after an exception: null if creation itself failed, otherwise a
            // partly filled object; for example, a failing manager Send leaves Sid and Jid unset,
            // so Abort, AcceptFile and DenyFile will ignore it.
            FileTransferItemEventArgs fileTransferItemEventArgs = null;
            try
            {
                fileTransferItemEventArgs = new FileTransferItemEventArgs();
                // Starts as Pending; in this class only Abort changes the status of an object it
                // was given, setting it to Canceled.
                fileTransferItemEventArgs.Status = FileTransferStatus.Pending;
                fileTransferItemEventArgs.Directory = file.DirectoryName;
                fileTransferItemEventArgs.FileName = file.Name;
                // FileInfo.Length throws when the file does not exist; that exception is caught
                // below before any transfer has started.
                fileTransferItemEventArgs.FileSize = file.Length;
                // The session id returned by the manager is the key that Abort, AcceptFile,
                // DenyFile and the peer's cancel or deny extension all use to refer to this
                // transfer.
                fileTransferItemEventArgs.Sid = m_fileTransferManager.Send(jid.ToMatrix(), file.FullName, description);
                fileTransferItemEventArgs.Jid = jid;

                Bentley.Collaboration.Logging.Logging.Info("File sending to the server");
            }
            catch (Exception ex)
            {
                Bentley.Collaboration.Logging.Logging.OperationError("execute method Send (JidItem, FileInfo, string) in FileTransferProvider", ex);
            }
            return fileTransferItemEventArgs;
        }

        /// <param name="subjectContact"></param>
        /// <param name="fileTransferExtension"></param>
        private void Send(JidItem subjectContact, FileTransferExtension fileTransferExtension)
        {
            try
            {
                // Without an active stream the IQ is dropped without logging, so the peer is not
                // told even though the local manager has already acted.
                if (!m_client.StreamActive) return;

                // Sent as a Set IQ because the receiving Client_OnIq only reacts to Set IQs that
                // carry this extension.
                var iq = new Iq
                {
                    Type = IqType.Set,
                    To = subjectContact.ToMatrix()
                };
                iq.Add(fileTransferExtension);
                m_client.Send(iq);
            }
            catch (Exception ex) { Bentley.Collaboration.Logging.Logging.OperationError("execute method Send (JidItem, FileTransferExtension) in FileTransferProvider", ex); }
        }

        public void Abort(FileTransferItemEventArgs fileTransferItemEventArgs)
        {
            try
            {
                // Null args or an empty Sid make the call do nothing, as with a result from Send
                // whose manager call threw.
                if (fileTransferItemEventArgs != null && !string.IsNullOrEmpty(fileTransferItemEventArgs.Sid))
                {
                    m_fileTransferManager.Abort(fileTransferItemEventArgs.Sid);
                    // The local transfer is aborted and marked Canceled before the peer is
                    // notified.
                    fileTransferItemEventArgs.Status = FileTransferStatus.Canceled;

                    FileTransferExtension fileTransferExtensionClient = new FileTransferExtension(FileTransferExtensionItemType.Cancel);
                    fileTransferExtensionClient.Sid = fileTransferItemEventArgs.Sid;
                    // Tells the peer directly, so its Client_OnIq raises OnAbortEvent with Status
                    // Canceled and the same Sid.
                    Send(fileTransferItemEventArgs.Jid, fileTransferExtensionClient);

                    Bentley.Collaboration.Logging.Logging.Info("File sending aborted");
                }
            }
            catch (Exception ex) { Bentley.Collaboration.Logging.Logging.OperationError("execute method Abort () in FileTransferProvider", ex); }
        }

        /// <param name="fileTransferItemEventArgs"></param>
        public void AcceptFile(FileTransferItemEventArgs fileTransferItemEventArgs)
        {
            try
            {
                if (fileTransferItemEventArgs != null && !string.IsNullOrEmpty(fileTransferItemEventArgs.Sid))
                {
                    // Accept is set on the same object that ToMatrix converts for the manager.
                    fileTransferItemEventArgs.Accept = true;
                    m_fileTransferManager.AcceptFile(fileTransferItemEventArgs.ToMatrix());

                    Bentley.Collaboration.Logging.Logging.Info("File transfer accepted");
                }
            }
            catch (Exception ex) { Bentley.Collaboration.Logging.Logging.OperationError("execute method AcceptFile () in FileTransferProvider", ex); }
        }

        /// <param name="fileTransferItemEventArgs"></param>
        public void DenyFile(FileTransferItemEventArgs fileTransferItemEventArgs)
        {
            try
            {
                if (fileTransferItemEventArgs != null && !string.IsNullOrEmpty(fileTransferItemEventArgs.Sid))
                {
                    fileTransferItemEventArgs.Accept = false;
                    m_fileTransferManager.DenyFile(fileTransferItemEventArgs.ToMatrix());

                    // The peer is told the same way Abort does, and on its side this becomes
                    // OnDenyEvent with Status Declined.
                    FileTransferExtension fileTransferExtensionClient = new FileTransferExtension(FileTransferExtensionItemType.Deny);
                    fileTransferExtensionClient.Sid = fileTransferItemEventArgs.Sid;
                    Send(fileTransferItemEventArgs.Jid, fileTransferExtensionClient);

                    Bentley.Collaboration.Logging.Logging.Info("File transfer denied");
                }
            }
            catch (Exception ex) { Bentley.Collaboration.Logging.Logging.OperationError("execute method DenyFile () in FileTransferProvider", ex); }
        }
        #endregion

        #region Event Implementations

        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Client_OnFile(object sender, FileTransferEventArgs e)
        {
            try
            {
                Bentley.Collaboration.Logging.Logging.Info("File request received in core.");
                // A new FileTransferItemEventArgs is built from the library args for each
                // callback, and nothing is raised when no one has subscribed.
                if (OnFileEvent != null)
                    OnFileEvent(this, new FileTransferItemEventArgs(e));
            }
            catch (Exception ex) { Bentley.Collaboration.Logging.Logging.OperationError("execute event Client_OnFile () in FileTransferProvider", ex); }
        }

        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Client_OnStart(object sender, FileTransferEventArgs e)
        {
            try
            {
                if (OnStartEvent != null)
                {
                    OnStartEvent(this, new FileTransferItemEventArgs(e));
                    // Logged only when a subscriber exists, because the log call sits inside the
                    // null check.
                    Bentley.Collaboration.Logging.Logging.Info("File transfer started");
                }
            }
            catch (Exception ex) { Bentley.Collaboration.Logging.Logging.OperationError("execute event Client_OnStart () in FileTransferProvider", ex); }
        }

        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Client_OnProgress(object sender, FileTransferEventArgs e)
        {
            try
            {
                if (OnProgressEvent != null)
                    OnProgressEvent(this, new FileTransferItemEventArgs(e));
            }
            catch (Exception ex) { Bentley.Collaboration.Logging.Logging.OperationError("execute event Client_OnProgress () in FileTransferProvider", ex); }
        }

        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Client_OnAbort(object sender, FileTransferEventArgs e)
        {
            try
            {
                if (OnAbortEvent != null)
                {
                    OnAbortEvent(this, new FileTransferItemEventArgs(e));

                    // For incoming transfers only, the partial file is deleted after subscribers
                    // are notified, and only if OnAbortEvent has a subscriber; the path is joined
                    // with a backslash, so Directory "C:\Downloads" and Filename "a.txt" give
                    // "C:\Downloads\a.txt".
                    if (e.Direction == Direction.Incoming && File.Exists(e.Directory + "\\" + e.Filename))
                        File.Delete(e.Directory + "\\" + e.Filename);
                }
            }
            catch (Exception ex) { Bentley.Collaboration.Logging.Logging.OperationError("execute event Client_OnAbort () in FileTransferProvider", ex); }
        }

        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Client_OnEnd(object sender, FileTransferEventArgs e)
        {
            try
            {
                if (OnEndEvent != null)
                    OnEndEvent(this, new FileTransferItemEventArgs(e));
            }
            catch (Exception ex) { Bentley.Collaboration.Logging.Logging.OperationError("execute event Client_OnEnd () in FileTransferProvider", ex); }
        }

        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Client_OnError(object sender, ExceptionEventArgs e)
        {
            try
            {
                // The as cast yields null for any other exception type, and that null is passed on
                // to subscribers.
                FileTransferException fileTransferException = e.Exception as FileTransferException;
                if (OnErrorEvent != null)
                    OnErrorEvent(this, new FileTransferItemExceptionEventArgs(fileTransferException));

                Bentley.Collaboration.Logging.Logging.Info("An error occured while transferring file");
            }
            catch (Exception ex) { Bentley.Collaboration.Logging.Logging.OperationError("execute event Client_OnError () in FileTransferProvider", ex); }
        }

        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Client_OnIq(object sender, IqEventArgs e)
        {
            try
            {
                // Only Set IQs whose query is a FileTransferExtension are handled; all other IQs
                // on the shared client pass through untouched.
                if (e.Iq.Type == IqType.Set && e.Iq.Query is FileTransferExtension)
                {
                    FileTransferExtension fileTransferExtension = e.Iq.Query as FileTransferExtension;
                    // The args carry only the Sid, the IQ's sender and a status, because the
                    // extension holds no file name or size.
                    if (fileTransferExtension.Type == FileTransferExtensionItemType.Cancel && OnAbortEvent != null)
                        OnAbortEvent(this, new FileTransferItemEventArgs() { Sid = fileTransferExtension.Sid, Jid = new JidItem(e.Iq.From), Status = FileTransferStatus.Canceled });
                    else if (fileTransferExtension.Type == FileTransferExtensionItemType.Deny && OnDenyEvent != null)
                        OnDenyEvent(this, new FileTransferItemEventArgs() { Sid = fileTransferExtension.Sid, Jid = new JidItem(e.Iq.From), Status = FileTransferStatus.Declined });
                }
            }
            catch (Exception ex) { Bentley.Collaboration.Logging.Logging.OperationError("execute event Client_OnIq () in FileTransferProvider", ex); }
        }
        #endregion
    }
}
