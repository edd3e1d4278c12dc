/*
 * Handles user clicks and transport events for file transfers, calls, whiteboard and screenboard
 * sessions in a conversation with one subject contact. The click handlers read a session id from
 * the clicked element's Tag and look up the matching ConversationFileItem with
 * GetConversationFileItem. Each call then takes one of three paths: the IceLink file manager when
 * the discovery info advertises Filesharing_v1, the real-time manager's RTP provider when
 * IdsResourceAdoptor.UseIdsConfig() is true, or the ExpertAdvisorInformation file provider
 * otherwise. Transport events mostly rewrite FileTransferArguments.Status, the same shared field
 * the click handlers write. Real-time events are filtered to the subject contact, rebuilt from
 * their JSON and passed to the process methods or to the whiteboard and screenboard controls. Most
 * handlers catch and log exceptions instead of letting them escape.
 */
using Bentley.Collaboration.Core.Models;
using Bentley.Collaboration.UI.UIControls;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using Bentley.Collaboration.UI.EventModels;
using Bentley.Collaboration.UI.Properties;
using Bentley.Collaboration.UI.Utilities;
using Bentley.Collaboration.UI.Models;
using Bentley.Collaboration.UI.Managers;
using Bentley.Collaboration.UI.Common;
using Process = System.Diagnostics.Process;
using TrackingAPI = Bentley.Connect.Advisor.FeatureTracking;
using FileInfo = System.IO.FileInfo;
using Directory = System.IO.Directory;
using Path = System.IO.Path;
using File = System.IO.File;
using Bentley.Collaboration.UI.Globals;
using Bentley.Collaboration.Core.EventModels;
using Bentley.Collaboration.RealTime.Models;
using Bentley.Collaboration.RealTime.EventModels;
using Bentley.Collaboration.Core;
using System.Runtime.CompilerServices;

namespace Bentley.Collaboration.UI.Controls
{
    /// <summary>
    /// Interaction logic for ConversationControl.xaml
    /// </summary>
    public partial class ConversationControl : System.Windows.Controls.UserControl, INotifyPropertyChanged
    {
        #region Private Methods

        /// <summary>
        /// Cancels the transfer whose sid is stored in the clicked TextBlock's Tag. A null Tag
        /// throws and is logged. An unknown sid returns early, before the feature is tracked.
        /// Because the method is async void, this try block is the only place that catches a
        /// failure from the awaited IceLink send.
        /// </summary>
        private async void CancelFile_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                string sid = ((TextBlock) sender).Tag.ToString();
                ConversationFileItem conversationFileItem = GetConversationFileItem(sid);
                if (conversationFileItem == null)
                {
                    return;
                }

                // On the Filesharing_v1 path the peer is sent an Abort message. Canceled is set
                // only after the send completes, so a send that throws leaves the status
                // unchanged.
                if (m_DiscoInformation != null && m_DiscoInformation.HasFeature(Constants.Disco_Filesharing_v1))
                {
                    await IceLinkFileManager.Send(conversationFileItem.FileTransferArguments.Sid, conversationFileItem.Sender.Jid, IceLinkFileItemType.Abort);
                    conversationFileItem.FileTransferArguments.Status = FileUITransferStatus.Canceled;
                }
                else
                {
                    // Under IDS config, a transfer with no send in progress is cancelled through
                    // the manager and marked Canceled here. An active send is stopped through the
                    // RTP provider, and its status is left to RealTimeManager_OnFileStatusChanged,
                    // which maps a Cancelled report to Canceled.
                    if (IdsResourceAdoptor.UseIdsConfig())
                    {
                        if (!m_RealTimeManager.RtpProvider.IsFileSendInProgress(conversationFileItem.FileTransferArguments.FileName))
                        {
                            m_RealTimeManager.CancelFileTransfers(conversationFileItem.FileTransferArguments.FileName);
                            conversationFileItem.FileTransferArguments.Status = FileUITransferStatus.Canceled;
                        }
                        else
                        {
                            m_RealTimeManager.RtpProvider.CancelFileSend(conversationFileItem.FileTransferArguments.FileName);
                        }
                    }
                    else
                    {
                        // The legacy provider is asked to cancel only when a send is in progress,
                        // and no status is set here. FileTransferProvider_OnAbortEvent sets
                        // Canceled if the provider reports an abort for this sid.
                        if (ExpertAdvisorInformation.CurrentFileProvider.IsFileSendInProgress(conversationFileItem.FileTransferArguments.FileName))
                        {
                            ExpertAdvisorInformation.CurrentFileProvider.CancelFileSend(conversationFileItem.FileTransferArguments.FileName);
                        }
                    }
                }

                // Reached only when the item was found, because the early return above skips it.
                FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.CancelFileMouseDown);
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event CancelFile_MouseDown () in ConversationControl", ex);
            }
        }

        /// <summary>
        /// Accepts an incoming file without asking where to save it. ReceiveFile is given a null
        /// path, whereas SaveAsFile_MouseDown passes the location the user picked in a dialog.
        /// </summary>
        private void SaveFile_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                string sid = ((TextBlock) sender).Tag.ToString();
                ConversationFileItem conversationFileItem = GetConversationFileItem(sid);
                if (conversationFileItem == null)
                {
                    return;
                }

                // On the IceLink path the item is marked accepted and Started before ReceiveFile
                // runs, so the status reads Started before any transport event arrives. The other
                // paths leave the status to events such as FileTransferProvider_OnStartEvent or
                // RealTimeManager_OnFileStatusChanged.
                if (m_DiscoInformation != null && m_DiscoInformation.HasFeature(Constants.Disco_Filesharing_v1))
                {
                    conversationFileItem.FileTransferArguments.Accept = true;
                    conversationFileItem.FileTransferArguments.Status = FileUITransferStatus.Started;
                }

                ReceiveFile(conversationFileItem, null);

                // The size is reported in whole kilobytes by integer division. A 5000-byte file
                // gives 5000 / 1024 = 4, and any file under 1024 bytes reports 0.
                StringDictionary dict = new StringDictionary();
                dict.Add(Constants.SaveFileMouseDown_filename, conversationFileItem.FileTransferArguments.FileName);
                dict.Add(Constants.SaveAsFileMouseDown_filesize, (conversationFileItem.FileTransferArguments.FileSize/1024).ToString());
                FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.SaveFileMouseDown, dict);
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event SaveFile_MouseDown () in ConversationControl", ex);
            }
        }

        /// <summary>
        /// Works like SaveFile_MouseDown, but first asks for a destination through a save dialog.
        /// </summary>
        private void SaveAsFile_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                string sid = ((TextBlock) sender).Tag.ToString();
                ConversationFileItem conversationFileItem = GetConversationFileItem(sid);
                if (conversationFileItem == null)
                {
                    return;
                }

                FileInfo dialogPath = Dialogs.OpenSaveFileDialog(conversationFileItem.FileTransferArguments.FileName);
                // A null result from the dialog ends the handler before anything is accepted,
                // received or tracked, so the item stays as it was.
                if (dialogPath == null)
                {
                    return;
                }

                if (m_DiscoInformation != null && m_DiscoInformation.HasFeature(Constants.Disco_Filesharing_v1))
                {
                    conversationFileItem.FileTransferArguments.Accept = true;
                    conversationFileItem.FileTransferArguments.Status = FileUITransferStatus.Started;
                }

                // The chosen FileInfo is passed to ReceiveFile in place of the null that
                // SaveFile_MouseDown passes.
                ReceiveFile(conversationFileItem, dialogPath);

                // The kilobyte figure uses the same integer division as SaveFile_MouseDown, so
                // partial kilobytes are dropped.
                StringDictionary dict = new StringDictionary();
                dict.Add(Constants.SaveAsFileMouseDown_filename, conversationFileItem.FileTransferArguments.FileName);
                dict.Add(Constants.SaveAsFileMouseDown_filesize, (conversationFileItem.FileTransferArguments.FileSize/1024).ToString());
                FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.SaveAsFileMouseDown, dict);
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event SaveAsFile_MouseDown () in ConversationControl", ex);
            }
        }

        /// <summary>
        /// Refuses an offered file. Unlike the cancel and save handlers, the tracking call sits
        /// outside the null check, so the feature is marked even when no item matches the sid.
        /// </summary>
        private void DeclineFile_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                string sid = ((TextBlock) sender).Tag.ToString();
                ConversationFileItem conversationFileItem = GetConversationFileItem(sid);
                if (conversationFileItem != null)
                {
                    // On the IceLink path the status is set to Declined before the Deny message
                    // goes to the sender's Jid. The task returned by Send is not awaited, so the
                    // handler finishes without waiting for the message.
                    if (m_DiscoInformation != null && m_DiscoInformation.HasFeature(Constants.Disco_Filesharing_v1))
                    {
                        conversationFileItem.FileTransferArguments.Accept = false;
                        conversationFileItem.FileTransferArguments.Status = FileUITransferStatus.Declined;
                        IceLinkFileManager.Send(conversationFileItem.FileTransferArguments.Sid, conversationFileItem.Sender.Jid, IceLinkFileItemType.Deny);
                    }
                    else
                    {
                        // The legacy provider receives the transfer converted by ToMatrix.
                        // Declined is set only if DenyFile returns without throwing, because an
                        // exception skips straight to the log.
                        ExpertAdvisorInformation.CurrentFileProvider.DenyFile(conversationFileItem.FileTransferArguments.ToMatrix());
                        conversationFileItem.FileTransferArguments.Status = FileUITransferStatus.Declined;
                    }
                }

                FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.DeclineFileMouseDown);
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event DeclineFile_MouseDown () in ConversationControl", ex);
            }
        }

        /// <summary>
        /// Opens the folder that holds a received file. The directory must be non-empty and must
        /// exist on disk. Otherwise nothing is started and the feature is not tracked.
        /// </summary>
        private void OpenFolderFile_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                string sid = ((TextBlock) sender).Tag.ToString();
                ConversationFileItem conversationFileItem = GetConversationFileItem(sid);
                if (conversationFileItem != null && conversationFileItem.FileTransferArguments != null && !string.IsNullOrEmpty(conversationFileItem.FileTransferArguments.Directory) && Directory.Exists(conversationFileItem.FileTransferArguments.Directory))
                {
                    // Process.Start is given the folder path itself rather than a program, so the
                    // shell decides how to open it.
                    Process.Start(conversationFileItem.FileTransferArguments.Directory);

                    FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.OpenFileFolderMouseDown);
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event OpenFolderFile_MouseDown () in ConversationControl", ex);
            }
        }

        /// <summary>
        /// Opens a received file, but only when both the directory and the name are set and the
        /// combined path exists. The feature is tracked whether or not the file was opened.
        /// </summary>
        private void OpenFile_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                string sid = ((TextBlock) sender).Tag.ToString();
                ConversationFileItem conversationFileItem = GetConversationFileItem(sid);

                // For example, Directory "C:\Downloads" and FileName "plan.dgn" combine to
                // "C:\Downloads\plan.dgn", and that path must exist on disk before anything is
                // started.
                if (conversationFileItem != null && conversationFileItem.FileTransferArguments != null &&
                    !string.IsNullOrEmpty(conversationFileItem.FileTransferArguments.Directory) &&
                    !string.IsNullOrEmpty(conversationFileItem.FileTransferArguments.FileName) &&
                    File.Exists(Path.Combine(conversationFileItem.FileTransferArguments.Directory, conversationFileItem.FileTransferArguments.FileName)))
                {
                    Process.Start(Path.Combine(conversationFileItem.FileTransferArguments.Directory, conversationFileItem.FileTransferArguments.FileName));
                }
                FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.OpenFileMouseDown);
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event OpenFile_MouseDown () in ConversationControl", ex);
            }
        }

        /// <summary>
        /// Handles clicks on the file row itself. The row is a StackPanel whose Tag holds the sid,
        /// so the cast differs from the TextBlock handlers. Only a double click, with ClickCount 2,
        /// opens the file, using the same checks as OpenFile_MouseDown; a single or triple click
        /// opens nothing.
        /// </summary>
        private void File_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.ClickCount == 2)
                {
                    string sid = ((StackPanel) sender).Tag.ToString();
                    ConversationFileItem conversationFileItem = GetConversationFileItem(sid);

                    if (conversationFileItem != null && conversationFileItem.FileTransferArguments != null &&
                        !string.IsNullOrEmpty(conversationFileItem.FileTransferArguments.Directory) &&
                        !string.IsNullOrEmpty(conversationFileItem.FileTransferArguments.FileName) &&
                        File.Exists(Path.Combine(conversationFileItem.FileTransferArguments.Directory, conversationFileItem.FileTransferArguments.FileName)))
                    {
                        Process.Start(Path.Combine(conversationFileItem.FileTransferArguments.Directory, conversationFileItem.FileTransferArguments.FileName));
                    }
                }
                // Tracking runs on every mouse-down, including single clicks that open nothing.
                FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.FileMouseDown);
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event File_MouseDown () in ConversationControl", ex);
            }
        }

        /// <summary>
        /// Legacy provider callback that marks the item matching e.Sid as accepted and Started. A
        /// null argument or an unknown sid is ignored.
        /// </summary>
        private void FileTransferProvider_OnStartEvent(object sender, FileTransferItemEventArgs e)
        {
            try
            {
                if (e == null)
                    return;

                //Get Conversation File Item
                ConversationFileItem conversationFileItem = GetConversationFileItem(e.Sid);
                if (conversationFileItem != null)
                {
                    //Set Relative File Item Properties
                    conversationFileItem.FileTransferArguments.Accept = true;
                    conversationFileItem.FileTransferArguments.Status = FileUITransferStatus.Started;
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event FileTransferProvider_OnStartEvent () in ConversationControl", ex);
            }
        }

        /// <summary>
        /// Copies the provider's byte count onto the item, then reconciles the status with the fact
        /// that data is still flowing.
        /// </summary>
        private void FileTransferProvider_OnProgressEvent(object sender, FileTransferItemEventArgs e)
        {
            try
            {
                if (e == null)
                    return;

                //Get Conversation File Item
                ConversationFileItem conversationFileItem = GetConversationFileItem(e.Sid);
                if (conversationFileItem != null)
                {
                    //Set Relative File Item Properties
                    conversationFileItem.FileTransferArguments.BytesTransmitted = e.BytesTransmitted;
                    // If the item is already Canceled when progress arrives, the provider is asked
                    // to Abort that transfer. This repeats on every progress event that still
                    // comes in, and the status stays Canceled.
                    if (conversationFileItem.FileTransferArguments.Status == Bentley.Collaboration.UI.EventModels.FileUITransferStatus.Canceled)
                    {
                        ExpertAdvisorInformation.CurrentFileProvider.Abort(conversationFileItem.FileTransferArguments.ToMatrix());
                        conversationFileItem.FileTransferArguments.Status = Bentley.Collaboration.UI.EventModels.FileUITransferStatus.Canceled;
                    }
                    else if (conversationFileItem.FileTransferArguments.Status != FileUITransferStatus.InProgress
                        && conversationFileItem.FileTransferArguments.Status != FileUITransferStatus.Canceled)
                    {
                        conversationFileItem.FileTransferArguments.Status = FileUITransferStatus.InProgress;
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event FileTransferProvider_OnProgressEvent () in ConversationControl", ex);
            }
        }

        /// <summary>
        /// Marks the transfer Ended. This handler and the abort, deny and error handlers below
        /// overwrite whatever status the item had, so the last event to arrive decides the final
        /// state.
        /// </summary>
        private void FileTransferProvider_OnEndEvent(object sender, FileTransferItemEventArgs e)
        {
            try
            {
                if (e == null)
                    return;

                //Set Conversation File Item State
                ConversationFileItem fileItem = GetConversationFileItem(e.Sid);
                if (fileItem != null)
                {
                    fileItem.FileTransferArguments.Status = FileUITransferStatus.Ended;
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event FileTransferProvider_OnEndEvent () in ConversationControl", ex);
            }
        }

        /// <summary>
        /// Maps the provider's abort event to Canceled for the item with that sid.
        /// </summary>
        private void FileTransferProvider_OnAbortEvent(object sender, FileTransferItemEventArgs e)
        {
            try
            {
                if (e == null)
                    return;

                //Set Conversation File Item State
                ConversationFileItem fileItem = GetConversationFileItem(e.Sid);
                if (fileItem != null)
                {
                    fileItem.FileTransferArguments.Status = FileUITransferStatus.Canceled;
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event FileTransferProvider_OnAbortEvent () in ConversationControl", ex);
            }
        }

        /// <summary>
        /// Maps the provider's deny event to Declined for the item with that sid.
        /// </summary>
        private void FileTransferProvider_OnDenyEvent(object sender, FileTransferItemEventArgs e)
        {
            try
            {
                if (e == null)
                    return;

                //Set Conversation File Item State
                ConversationFileItem fileItem = GetConversationFileItem(e.Sid);
                if (fileItem != null)
                {
                    fileItem.FileTransferArguments.Status = FileUITransferStatus.Declined;
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event FileTransferProvider_OnDenyEvent () in ConversationControl", ex);
            }
        }

        /// <summary>
        /// Maps the provider's error event to Error. The exception carried by the arguments is not
        /// used here.
        /// </summary>
        private void FileTransferProvider_OnErrorEvent(object sender, FileTransferItemExceptionEventArgs e)
        {
            try
            {
                if (e == null)
                    return;

                //Set Conversation File Item State
                ConversationFileItem fileItem = GetConversationFileItem(e.Sid);
                if (fileItem != null)
                {
                    fileItem.FileTransferArguments.Status = FileUITransferStatus.Error;
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event FileTransferProvider_OnErrorEvent () in ConversationControl", ex);
            }
        }

        /// <summary>
        /// Accepts an incoming audio call by sending an Accept item with an empty sid to the
        /// subject contact's Jid. The message is addressed only by that Jid.
        /// </summary>
        private void ConversationWindowCallPopup_OnAccept(object sender, RoutedEventArgs e)
        {
            try
            {
                IceLinkManager.Send("", m_subjectContact.Jid, IceLinkItemType.Accept, IceLinkMediaType.Audio);
                FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.ConversationWindowCallPopupOnAccept);
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event ConversationWindowCallPopup_OnAccept () in ConversationControl", ex);
            }
        }

        /// <summary>
        /// Declines the call by sending a Deny item for audio with an empty sid to the subject
        /// contact.
        /// </summary>
        private void ConversationWindowCallPopup_OnDecline(object sender, RoutedEventArgs e)
        {
            try
            {
                IceLinkManager.Send("", m_subjectContact.Jid, IceLinkItemType.Deny, IceLinkMediaType.Audio);
                FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.ConversationWindowCallPopupOnDecline);
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event ConversationWindowCallPopup_OnDecline () in ConversationControl", ex);
            }
        }

        /// <summary>
        /// Closing the popup is treated the same as declining: a Deny item goes to the contact, but
        /// the action is tracked under its own feature name.
        /// </summary>
        private void ConversationWindowCallPopup_OnClose(object sender, RoutedEventArgs e)
        {
            try
            {
                IceLinkManager.Send("", m_subjectContact.Jid, IceLinkItemType.Deny, IceLinkMediaType.Audio);
                FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.ConversationWindowCallPopupOnClose);
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event ConversationWindowCallPopup_OnClose () in ConversationControl", ex);
            }
        }

        /// <summary>
        /// Routes call signalling for this conversation. Events already marked handled are dropped,
        /// and so are events whose sender differs from the subject contact. The comparison uses
        /// bare Jids, so different resources of the same contact still match.
        /// </summary>
        private async void IceLinkManager_OnIceLinkCallItemReceivedEvent(object sender, ConversationCallEventArgs e)
        {
            try
            {
                if (e.Handled || !e.MediaItem.Sender.Jid.Bare.Equals(SubjectContact.Jid.Bare))
                    return;

                // Every type except None, UpEye and DownEye is rebuilt from its JSON by
                // GetIceLinkItemMedia. The switch below then reads the type from the rebuilt
                // arguments.
                if (e.MediaItem.IceLinkArguments.IceLinkItem.Type != IceLinkItemType.None
                    && e.MediaItem.IceLinkArguments.IceLinkItem.Type != IceLinkItemType.UpEye
                    && e.MediaItem.IceLinkArguments.IceLinkItem.Type != IceLinkItemType.DownEye)
                {
                    e.MediaItem.IceLinkArguments = m_RealTimeManager.GetIceLinkItemMedia(e.MediaItem.IceLinkArguments.IceLinkItem.Json);
                }

                // The ten listed types go to ProcessMediaIcelinkItemReceived. RefuseDisco,
                // Conflict, None and any type not listed do nothing.
                switch (e.MediaItem.IceLinkArguments.IceLinkItem.Type)
                {
                    case IceLinkItemType.Start:
                    case IceLinkItemType.UpEye:
                    case IceLinkItemType.DownEye:
                    case IceLinkItemType.Accept:
                    case IceLinkItemType.Deny:
                    case IceLinkItemType.Pause:
                    case IceLinkItemType.Resume:
                    case IceLinkItemType.Completed:
                    case IceLinkItemType.Close:
                    case IceLinkItemType.Error:
                        await ProcessMediaIcelinkItemReceived(e.MediaItem);
                        break;
                    case IceLinkItemType.RefuseDisco:
                    case IceLinkItemType.Conflict:
                    case IceLinkItemType.None:
                        break;
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event IceLinkManager_OnIceLinkCallItemReceivedEvent () in ConversationControl", ex);
            }
        }

        /// <summary>
        /// Mirrors the received call handler for the sent event. It uses the same Sender filter and
        /// the same JSON rebuild, then forwards the item to ProcessMediaIcelinkItemSent.
        /// </summary>
        private async void IceLinkManager_OnIceLinkCallItemSentEvent(object sender, ConversationCallEventArgs e)
        {
            try
            {
                if (e.Handled || !e.MediaItem.Sender.Jid.Bare.Equals(SubjectContact.Jid.Bare))
                    return;

                if (e.MediaItem.IceLinkArguments.IceLinkItem.Type != IceLinkItemType.None
                    && e.MediaItem.IceLinkArguments.IceLinkItem.Type != IceLinkItemType.UpEye
                    && e.MediaItem.IceLinkArguments.IceLinkItem.Type != IceLinkItemType.DownEye)
                {
                    e.MediaItem.IceLinkArguments = m_RealTimeManager.GetIceLinkItemMedia(e.MediaItem.IceLinkArguments.IceLinkItem.Json);
                }

                switch (e.MediaItem.IceLinkArguments.IceLinkItem.Type)
                {
                    case IceLinkItemType.Start:
                    case IceLinkItemType.UpEye:
                    case IceLinkItemType.DownEye:
                    case IceLinkItemType.Accept:
                    case IceLinkItemType.Deny:
                    case IceLinkItemType.Pause:
                    case IceLinkItemType.Resume:
                    case IceLinkItemType.Completed:
                    case IceLinkItemType.Close:
                    case IceLinkItemType.Error:
                        await ProcessMediaIcelinkItemSent(e.MediaItem);
                        break;
                    case IceLinkItemType.RefuseDisco:
                    case IceLinkItemType.Conflict:
                    case IceLinkItemType.None:
                        break;
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event IceLinkManager_OnIceLinkCallItemSentEvent () in ConversationControl", ex);
            }
        }

        /// <summary>
        /// Drops handled events and events from other contacts, then passes the whiteboard item to
        /// WhiteboardControl. None and Resize keep their arguments as they arrived. Every other
        /// type is rebuilt from JSON by GetIceLinkItemWhiteboard.
        /// </summary>
        private async void WhiteboardManager_OnWhiteboardItemReceivedEvent(object sender, ConversationWhiteboardEventArgs e)
        {
            try
            {
                if (e.Handled || !e.WhiteboardItem.Sender.Jid.Bare.Equals(SubjectContact.Jid.Bare))
                    return;

                if (e.WhiteboardItem.WhiteboardArguments.IceLinkItem.Type != IceLinkItemType.None &&
                    e.WhiteboardItem.WhiteboardArguments.IceLinkItem.Type != IceLinkItemType.Resize)
                {
                    e.WhiteboardItem.WhiteboardArguments =
                        m_RealTimeManager.GetIceLinkItemWhiteboard(e.WhiteboardItem.WhiteboardArguments.IceLinkItem.Json);
                }

                switch (e.WhiteboardItem.WhiteboardArguments.IceLinkItem.Type)
                {
                    case IceLinkItemType.Start:
                    case IceLinkItemType.Accept:
                    case IceLinkItemType.Deny:
                    case IceLinkItemType.Close:
                    case IceLinkItemType.Line:
                    case IceLinkItemType.Rectangle:
                    case IceLinkItemType.Ellipse:
                    case IceLinkItemType.Erasor:
                    case IceLinkItemType.Text:
                    case IceLinkItemType.Resize:
                        // Resize is the one case whose WhiteboardItem is parsed separately from
                        // the JSON, because its arguments were not rebuilt above.
                        if (e.WhiteboardItem.WhiteboardArguments.IceLinkItem.Type == IceLinkItemType.Resize)
                        {
                            e.WhiteboardItem.WhiteboardArguments.WhiteboardItem =
                                m_RealTimeManager.GetWhiteboardItem(e.WhiteboardItem.WhiteboardArguments
                                    .IceLinkItem.Json);
                        }

                        WhiteboardControl.ProcessReceiveItem(e.WhiteboardItem.WhiteboardArguments.WhiteboardItem);
                        break;
                    // None is ignored, and any type not listed also does nothing.
                    case IceLinkItemType.None:

                        break;
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError(
                    "execute event WhiteboardManager_OnWhiteboardItemReceivedEvent () in ConversationControl", ex);
            }
        }

        /// <summary>
        /// Follows the same steps as the received whiteboard handler and also ends in
        /// WhiteboardControl.ProcessReceiveItem, so sent and received items reach the control
        /// through one path.
        /// </summary>
        private async void WhiteboardManager_OnWhiteboardItemSentEvent(object sender,
            ConversationWhiteboardEventArgs e)
        {
            try
            {
                if (e.Handled || !e.WhiteboardItem.Sender.Jid.Bare.Equals(SubjectContact.Jid.Bare))
                    return;

                if (e.WhiteboardItem.WhiteboardArguments.IceLinkItem.Type != IceLinkItemType.None &&
                    e.WhiteboardItem.WhiteboardArguments.IceLinkItem.Type != IceLinkItemType.Resize)
                {
                    e.WhiteboardItem.WhiteboardArguments =
                        m_RealTimeManager.GetIceLinkItemWhiteboard(e.WhiteboardItem.WhiteboardArguments.IceLinkItem.Json);
                }

                switch (e.WhiteboardItem.WhiteboardArguments.IceLinkItem.Type)
                {
                    case IceLinkItemType.Start:
                    case IceLinkItemType.Accept:
                    case IceLinkItemType.Deny:
                    case IceLinkItemType.Close:
                    case IceLinkItemType.Line:
                    case IceLinkItemType.Rectangle:
                    case IceLinkItemType.Ellipse:
                    case IceLinkItemType.Erasor:
                    case IceLinkItemType.Text:
                    case IceLinkItemType.Resize:
                        if (e.WhiteboardItem.WhiteboardArguments.IceLinkItem.Type == IceLinkItemType.Resize)
                        {
                            e.WhiteboardItem.WhiteboardArguments.WhiteboardItem =
                                m_RealTimeManager.GetWhiteboardItem(e.WhiteboardItem.WhiteboardArguments
                                    .IceLinkItem.Json);
                        }

                        WhiteboardControl.ProcessReceiveItem(e.WhiteboardItem.WhiteboardArguments.WhiteboardItem);
                        break;
                    case IceLinkItemType.None:

                        break;
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError(
                    "execute event WhiteboardManager_OnWhiteboardItemSentEvent () in ConversationControl", ex);
            }
        }

        /// <summary>
        /// Processes screenboard items from the subject contact. Four types skip the full rebuild:
        /// None, plus Resize, Zoom and Capture, which instead have their specific item parsed from
        /// the JSON in the switch.
        /// </summary>
        private async void ScreenboardManager_OnScreenboardItemReceivedEvent(object sender,
            ConversationScreenboardEventArgs e)
        {
            try
            {
                if (e.Handled || !e.ScreenboardItem.Sender.Jid.Bare.Equals(SubjectContact.Jid.Bare))
                    return;

                // Every other type has its whole ScreenboardArguments replaced by
                // GetIceLinkItemScreenboard.
                if ((e.ScreenboardItem.ScreenboardArguments.IceLinkItem.Type != IceLinkItemType.None &&
                     e.ScreenboardItem.ScreenboardArguments.IceLinkItem.Type != IceLinkItemType.Resize) &&
                    (e.ScreenboardItem.ScreenboardArguments.IceLinkItem.Type != IceLinkItemType.Zoom &&
                     e.ScreenboardItem.ScreenboardArguments.IceLinkItem.Type != IceLinkItemType.Capture))
                {
                    e.ScreenboardItem.ScreenboardArguments =
                        m_RealTimeManager.GetIceLinkItemScreenboard(e.ScreenboardItem.ScreenboardArguments.IceLinkItem
                            .Json);
                }

                switch (e.ScreenboardItem.ScreenboardArguments.IceLinkItem.Type)
                {
                    case IceLinkItemType.Start:
                    case IceLinkItemType.Accept:
                    case IceLinkItemType.Deny:
                    case IceLinkItemType.Right:
                    case IceLinkItemType.Left:
                    case IceLinkItemType.Zoom:
                    case IceLinkItemType.Capture:
                    case IceLinkItemType.Mouse:
                    case IceLinkItemType.Push:
                    case IceLinkItemType.Snip:
                    case IceLinkItemType.Resize:
                        // Zoom and Capture parse a ScreenboardItem, and Resize parses a
                        // ScreenBoardResizeItem. The other listed types use whatever the rebuild
                        // above produced.
                        if (e.ScreenboardItem.ScreenboardArguments.IceLinkItem.Type == IceLinkItemType.Zoom ||
                            e.ScreenboardItem.ScreenboardArguments.IceLinkItem.Type == IceLinkItemType.Capture)
                        {
                            e.ScreenboardItem.ScreenboardArguments.ScreenboardItem =
                                m_RealTimeManager.GetScreenboardItem(e.ScreenboardItem.ScreenboardArguments
                                    .IceLinkItem.Json);
                        }

                        if (e.ScreenboardItem.ScreenboardArguments.IceLinkItem.Type == IceLinkItemType.Resize)
                        {
                            e.ScreenboardItem.ScreenboardArguments.ScreenBoardResizeItem =
                                m_RealTimeManager.GetScreenboardResizeItem(e.ScreenboardItem.ScreenboardArguments
                                    .IceLinkItem.Json);
                        }

                        // Records this contact's Jid as the control's CurrentZoomSource before the
                        // item is processed. The value is written only when it is unset or
                        // different.
                        if (ScreenboardControl != null && (ScreenboardControl.CurrentZoomSource == null ||
                                                           ScreenboardControl.CurrentZoomSource != m_subjectContact.Jid))
                        {
                            ScreenboardControl.CurrentZoomSource = m_subjectContact.Jid;
                        }

                        // Both the item and the resize item are passed. For a type that parsed
                        // only one of them, the other argument is whatever the arguments already
                        // held.
                        ScreenboardControl.ProcessReceiveItem(e.ScreenboardItem.ScreenboardArguments.ScreenboardItem,
                            e.ScreenboardItem.ScreenboardArguments.ScreenBoardResizeItem);
                        break;
                    case IceLinkItemType.None:

                        break;
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError(
                    "execute event ScreenboardManager_OnScreenboardItemReceivedEvent () in ConversationControl", ex);
            }
        }

        /// <summary>
        /// Follows the same steps as the received screenboard handler for the sent event. It ends
        /// in the same zoom-source update and the same ProcessReceiveItem call.
        /// </summary>
        private async void ScreenboardManager_OnScreenboardItemSentEvent(object sender, ConversationScreenboardEventArgs e)
        {
            try
            {
                if (e.Handled || !e.ScreenboardItem.Sender.Jid.Bare.Equals(SubjectContact.Jid.Bare))
                    return;

                if ((e.ScreenboardItem.ScreenboardArguments.IceLinkItem.Type != IceLinkItemType.None &&
                     e.ScreenboardItem.ScreenboardArguments.IceLinkItem.Type != IceLinkItemType.Resize) &&
                    (e.ScreenboardItem.ScreenboardArguments.IceLinkItem.Type != IceLinkItemType.Zoom &&
                     e.ScreenboardItem.ScreenboardArguments.IceLinkItem.Type != IceLinkItemType.Capture))
                {
                    e.ScreenboardItem.ScreenboardArguments =
                        m_RealTimeManager.GetIceLinkItemScreenboard(e.ScreenboardItem.ScreenboardArguments.IceLinkItem
                            .Json);
                }

                switch (e.ScreenboardItem.ScreenboardArguments.IceLinkItem.Type)
                {
                    case IceLinkItemType.Start:
                    case IceLinkItemType.Accept:
                    case IceLinkItemType.Deny:
                    case IceLinkItemType.Right:
                    case IceLinkItemType.Left:
                    case IceLinkItemType.Zoom:
                    case IceLinkItemType.Capture:
                    case IceLinkItemType.Mouse:
                    case IceLinkItemType.Push:
                    case IceLinkItemType.Snip:
                    case IceLinkItemType.Resize:
                        if (e.ScreenboardItem.ScreenboardArguments.IceLinkItem.Type == IceLinkItemType.Zoom ||
                            e.ScreenboardItem.ScreenboardArguments.IceLinkItem.Type == IceLinkItemType.Capture)
                        {
                            e.ScreenboardItem.ScreenboardArguments.ScreenboardItem =
                                m_RealTimeManager.GetScreenboardItem(e.ScreenboardItem.ScreenboardArguments
                                    .IceLinkItem.Json);
                        }

                        if (e.ScreenboardItem.ScreenboardArguments.IceLinkItem.Type == IceLinkItemType.Resize)
                        {
                            e.ScreenboardItem.ScreenboardArguments.ScreenBoardResizeItem =
                                m_RealTimeManager.GetScreenboardResizeItem(e.ScreenboardItem.ScreenboardArguments
                                    .IceLinkItem.Json);
                        }

                        if (ScreenboardControl != null && (ScreenboardControl.CurrentZoomSource == null ||
                                                           ScreenboardControl.CurrentZoomSource != m_subjectContact.Jid))
                        {
                            ScreenboardControl.CurrentZoomSource = m_subjectContact.Jid;
                        }

                        ScreenboardControl.ProcessReceiveItem(e.ScreenboardItem.ScreenboardArguments.ScreenboardItem,
                            e.ScreenboardItem.ScreenboardArguments.ScreenBoardResizeItem);
                        break;
                    case IceLinkItemType.None:

                        break;
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError(
                    "execute event ScreenboardManager_OnScreenboardItemSentEvent () in ConversationControl", ex);
            }
        }

        /// <summary>
        /// For file signalling, a non-None item has its FileTransferArguments rebuilt from the JSON
        /// by GetCurrentProcessingFileItem before ProcessFileIcelinkItemSent takes over. Unlike the
        /// received handler, the rebuilt value is stored without a null check.
        /// </summary>
        private void IceLinkFileManager_OnIceLinkFileItemSentEvent(object sender, ConversationFileItemEventArgs e)
        {
            try
            {
                if (e.Handled || !e.ConversationFileItem.Sender.Jid.Bare.Equals(SubjectContact.Jid.Bare))
                    return;

                if (e.ConversationFileItem.IceLinkFileArguments.IceLinkFileItem.Type != IceLinkFileItemType.None)
                {
                    e.ConversationFileItem.FileTransferArguments =
                        m_RealTimeManager.GetCurrentProcessingFileItem(e.ConversationFileItem.IceLinkFileArguments.IceLinkFileItem.Json);
                }

                ProcessFileIcelinkItemSent(e.ConversationFileItem);
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event IceLinkFileManager_OnIceLinkFileItemSentEvent () in ConversationControl", ex);
            }
        }

        /// <summary>
        /// Uses the same Sender filter as the sent handler. If the JSON yields no
        /// FileItemEventArgs, the event is dropped before ProcessFileIcelinkItemReceived runs, and
        /// the item keeps its previous arguments.
        /// </summary>
        private void IceLinkFileManager_OnIceLinkFileItemReceivedEvent(object sender,
            ConversationFileItemEventArgs e)
        {
            try
            {
                if (e.Handled || !e.ConversationFileItem.Sender.Jid.Bare.Equals(SubjectContact.Jid.Bare))
                    return;

                if (e.ConversationFileItem.IceLinkFileArguments.IceLinkFileItem.Type != IceLinkFileItemType.None)
                {
                    FileItemEventArgs fileTransferItemArugment =
                        m_RealTimeManager.GetCurrentProcessingFileItem(e.ConversationFileItem.IceLinkFileArguments.IceLinkFileItem.Json);
                    if (fileTransferItemArugment == null)
                    {
                        return;
                    }

                    e.ConversationFileItem.FileTransferArguments = fileTransferItemArugment;
                }

                ProcessFileIcelinkItemReceived(e.ConversationFileItem);
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event IceLinkFileManager_OnIceLinkFileItemReceivedEvent () in ConversationControl", ex);
            }
        }

        /// <summary>
        /// Reacts only when the changed connection belongs to the subject contact, which is checked
        /// by comparing e.Id with the manager's subject contact bare Jid.
        /// </summary>
        private void RealTimeManager_OnConnectionStateChanged(object sender, ConnectionItem e)
        {
            try
            {
                if (!e.Id.Equals(m_RealTimeManager.SubjectContact.Jid.Bare))
                    return;

                // Dispatcher.Invoke runs HealthStateChanged on the thread that owns the control,
                // as WPF elements require, and waits for it to finish.
                Dispatcher.Invoke(() =>
                {
                    HealthStateChanged();
                });
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event RealTimeManager_OnConnectionStateChanged () in ConversationControl", ex);
            }
        }

        /// <summary>
        /// Maps RTP file status reports onto the UI status of the item with that sid. There is no
        /// try block here, so an exception propagates to the code that raised the event.
        /// </summary>
        private void RealTimeManager_OnFileStatusChanged(object sender, RtpFileItemEventArgs e)
        {
            string sid = e.Sid;
            ConversationFileItem conversationFileItem = GetConversationFileItem(sid);
            if (conversationFileItem != null)
            {
                if (e.Status == RtpFileTransferStatus.Started)
                {
                    conversationFileItem.FileTransferArguments.Status = FileUITransferStatus.Started;
                }
                else if (e.Status == RtpFileTransferStatus.Transfer)
                {
                    conversationFileItem.FileTransferArguments.Status = FileUITransferStatus.InProgress;

                    // Progress is counted per report: each Transfer report adds 16384 bytes,
                    // capped at what remains. For a 40000-byte file, three reports give 16384,
                    // then 32768, then 32768 + 7232 = 40000, and later reports add 0.
                    long length = conversationFileItem.FileTransferArguments.FileSize -
                                      conversationFileItem.FileTransferArguments.BytesTransmitted;
                    if (length > 16384)
                    {
                        conversationFileItem.FileTransferArguments.BytesTransmitted += 16384;
                    }
                    else
                    {
                        conversationFileItem.FileTransferArguments.BytesTransmitted += length;
                    }
                }
                else if (e.Status == RtpFileTransferStatus.Stopped)
                {
                    conversationFileItem.FileTransferArguments.Status = FileUITransferStatus.Ended;
                }
                else if (e.Status == RtpFileTransferStatus.Cancelled)
                {
                    conversationFileItem.FileTransferArguments.Status = FileUITransferStatus.Canceled;
                }
                else if (e.Status == RtpFileTransferStatus.Error)
                {
                    conversationFileItem.FileTransferArguments.Status = FileUITransferStatus.Error;
                }
            }
        }

        /// <summary>
        /// Handles presence changes. A connected presence, from any contact, reconfigures
        /// IceLinkDataManager and refreshes the health state. A disconnected presence matters only
        /// when its Id is the subject contact's, and then the real-time controls are switched off.
        /// </summary>
        private async void CurrentClient_OnPresenceEvent(object sender, PresenceItemEventArgs e)
        {
            try
            {
                if (e == null)
                    return;

                if (e.IsConnected)
                {
                    IceLinkDataManager.Configure();

                    if (!IdsResourceAdoptor.UseIdsConfig())
                    {
                        // Each handler is removed before it is added, so repeated connect events
                        // do not stack subscriptions. Removing a handler that is not attached has
                        // no effect.
                        ExpertAdvisorInformation.CurrentMediaProvider.OnHealthStateChangedEvent -= MediaProvider_OnHealthStateChangedEvent;
                        ExpertAdvisorInformation.CurrentMediaProvider.OnUpEyeExceptionEvent -= MediaProvider_OnUpEyeExceptionEvent;
                        ExpertAdvisorInformation.CurrentMediaProvider.OnUpEyeExceptionEvent -= MediaProvider_OnUpEyeExceptionEvent;
                        ExpertAdvisorInformation.CurrentMediaProvider.OnDownEyeExceptionEvent -= MediaProvider_OnDownEyeExceptionEvent;
                        ExpertAdvisorInformation.CurrentMediaProvider.OnDownEyeExceptionEvent -= MediaProvider_OnDownEyeExceptionEvent;

                        ExpertAdvisorInformation.CurrentMediaProvider.OnHealthStateChangedEvent += MediaProvider_OnHealthStateChangedEvent;
                        ExpertAdvisorInformation.CurrentMediaProvider.OnUpEyeExceptionEvent += MediaProvider_OnUpEyeExceptionEvent;
                        ExpertAdvisorInformation.CurrentMediaProvider.OnDownEyeExceptionEvent += MediaProvider_OnDownEyeExceptionEvent;
                    }

                    // Runs under both configurations once connected, after any handler rewiring is
                    // done.
                    HealthStateChanged();
                }
                else
                {
                    // The null check covers the case where no subject contact is set. The match
                    // here is by Id, whereas the other handlers compare Jids.
                    if (m_subjectContact != null && m_subjectContact.Id == e.Id)
                    {
                        ToggleRealTimeControls(false);
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event CurrentClient_OnPresenceEvent () in ConversationControl", ex);
            }
        }

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the name of the calling member, so a property setter can call
        /// RaisePropertyChanged() with no argument and report its own name.
        /// </summary>
        protected void RaisePropertyChanged([CallerMemberName]string name = null)
        {
            // Copying the delegate first means that a handler removed on another thread between
            // the null check and the call cannot cause a NullReferenceException.
            var handle = PropertyChanged;
            if (handle != null)
            {
                handle(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion
    }
}
