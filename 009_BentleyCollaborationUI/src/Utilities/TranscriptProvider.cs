using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

using Bentley.Collaboration.UI.Models;
using Bentley.Collaboration.UI.Globals;
using Bentley.Collaboration.UI.Properties;
using Bentley.Collaboration.Core.Models;
using System.Windows;

namespace Bentley.Collaboration.UI.Utilities
{
    /// <summary>
    /// Represents a transcript provider that is unique to each application 
    /// and uses the singletons pattern to ensure only once instance exist per application
    /// </summary>
    sealed class TranscriptProvider
    {
        #region Fields
        // The lock object
        static readonly object padlock = new object();

        // The instance object
        static TranscriptProvider instance = null;

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the transcript provider instance
        /// </summary>
        public static TranscriptProvider Instance
        {
            get
            {
                // Same lazy, locked creation as the other providers; only the first call
                // constructs the instance.
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new TranscriptProvider();
                    }

                    return instance;
                }
            }
        }

        /// <summary>
        /// Sends the transcript to the server
        /// </summary>
        /// <param name="conversationBaseItem">The conversation item</param>
        public void SendServerTranscript(ConversationBaseItem conversationBaseItem)
        {
            try
            {
                // Only file and call items are sent to the server; text, whiteboard and
                // screenboard items are ignored here, and a null item matches neither test.
                if (conversationBaseItem is ConversationFileItem)
                {
                    var file = conversationBaseItem as ConversationFileItem;

                    // A file counts as sent when its sender's bare JID equals the current user's,
                    // so a different resource on the same account still matches; the comparison is
                    // ordinal and case-sensitive. Otherwise it is reported as composed.
                    var transcriptItemType = TranscriptItemType.UserComposed;

                    if (string.Equals(file.Sender.Jid.Bare, ExpertAdvisorInformation.CurrentUser.Jid.Bare))
                    {
                        transcriptItemType = TranscriptItemType.UserSent;
                    }

                    ExpertAdvisorInformation.CurrentClient.SendTranscript(new TranscriptItem { Subject = file.Sender.Jid, Type = transcriptItemType });
                }
                else if (conversationBaseItem is ConversationCallItem)
                {
                    var call = conversationBaseItem as ConversationCallItem;

                    ExpertAdvisorInformation.CurrentClient.SendTranscript(new TranscriptItem { Subject = call.Sender.Jid, Type = TranscriptItemType.SessionControl, AppendedText = call.DisplayText });
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute method SendServerTranscript () in TranscriptProvider", ex);
            }
        }

        /// <summary>
        /// Saves the transcript as a text file to a local directory
        /// </summary>
        /// <param name="conversationMessages">List of conversation items</param>
        /// <param name="directory">Directory path</param>
        /// <returns>Returns true if successful otherwise returns false</returns>
        public bool SaveLocal(ObservableCollection<ConversationBaseItem> conversationMessages, string directory = null)
        {
            try
            {
                // An empty list returns false and writes nothing; a null list throws here and also
                // ends as false through the catch.
                if (conversationMessages.Count <= 0) return false;

                var transcriptContents = GenerateTranscript(conversationMessages);

                // Null or empty falls back to a Transcripts folder under the user's local
                // application data.
                if (string.IsNullOrEmpty(directory))
                {
                    directory = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                        "Bentley", "Transcripts");
                }

                // Named after the last item's time in UTC, with hyphens in place of colons, which
                // Windows file names do not allow; 14:05:09 UTC gives "... 14-05-09 UTC.txt". A
                // time of unspecified kind is treated as local before conversion. Two saves whose
                // last items share a second get the same name.
                var fileName = conversationMessages.Last().Time.ToUniversalTime().ToString("yyyy-MM-dd HH-mm-ss UTC") + ".txt";
                var filePath = System.IO.Path.Combine(directory, fileName);

                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                // Replaces any existing file of the same name; text is written as UTF-8.
                File.WriteAllText(filePath, transcriptContents);

                return true;
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute method SaveLocal () in TranscriptProvider", ex);
                return false;
            }
        }

        /// <summary>
        /// Generates an html transcript from a list of conversation items
        /// </summary>
        /// <param name="conversationMessages">List of conversation items</param>
        /// <returns>Returns the generated html</returns>
        public string GenerateTranscript(ObservableCollection<ConversationBaseItem> conversationMessages)
        {
            // Each helper catches its own errors and returns an empty string, so a bad item is
            // left out instead of cutting the transcript short.
            var transcriptContents = string.Empty;

            try
            {
                // Items keep the collection's order; types not listed below add nothing.
                foreach (var conversationBaseItem in conversationMessages)
                {
                    if (conversationBaseItem is ConversationTextItem)
                    {
                        transcriptContents += GetTextItemLocalTranscript((ConversationTextItem)conversationBaseItem);
                    }
                    else if (conversationBaseItem is ConversationFileItem)
                    {
                        transcriptContents += GetFileItemLocalTranscript((ConversationFileItem)conversationBaseItem);
                    }
                    else if (conversationBaseItem is ConversationCallItem)
                    {
                        transcriptContents += GetCallItemLocalTranscript((ConversationCallItem)conversationBaseItem);
                    }
                    else if (conversationBaseItem is ConversationWhiteboardItem)
                    {
                        transcriptContents += GetWhiteboardItemLocalTranscript((ConversationWhiteboardItem)conversationBaseItem);
                    }
                    else if (conversationBaseItem is ConversationScreenboardItem)
                    {
                        transcriptContents += GetScreenboardItemLocalTranscript((ConversationScreenboardItem)conversationBaseItem);
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute method GenerateTranscript () in TranscriptProvider", ex);
            }

            // Every entry begins with two line breaks; trimming removes those before the first
            // entry and any trailing whitespace.
            return transcriptContents.Trim();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Gets the local transcript for the specified conversation text item
        /// </summary>
        /// <param name="message">Conversation text item</param>
        /// <returns>Returns the transcript contents</returns>
        private string GetTextItemLocalTranscript(ConversationTextItem message)
        {
            try
            {
                // Sender and time are wrapped in <b> tags and the body follows on its own line.
                // This entry uses "\n" rather than Environment.NewLine. Times use the invariant
                // culture so the text does not change with regional settings.
                return string.Format("\n\n<b>{0} {1}</b>:\n{2}",
                               message.Sender.Name,
                               message.Time.ToString(Constants.EA_TimeFormat, CultureInfo.InvariantCulture),
                               message.Message.Body);
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute method GetTextItemLocalTranscript () in TranscriptProvider", ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the local transcript for the specified conversation file item
        /// </summary>
        /// <param name="file">Conversation file item</param>
        /// <returns>Returns the transcript contents</returns>
        private string GetFileItemLocalTranscript(ConversationFileItem file)
        {
            try
            {
                // The resource format takes {0} sender name, {1} file name, {2} time; a
                // placeholder past {2} throws FormatException, which drops this entry.
                return Environment.NewLine + Environment.NewLine +
                string.Format(Resources.TranscriptFileItemFormat,
                               file.Sender.Name,
                               file.FileTransferArguments.FileName,
                               file.Time.ToString(Constants.EA_TimeFormat, CultureInfo.InvariantCulture));
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute method GetFileItemLocalTranscript () in TranscriptProvider", ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the local transcript for the specified conversation call item
        /// </summary>
        /// <param name="call">Conversation call item</param>
        /// <returns>Returns the transcript contents</returns>
        private string GetCallItemLocalTranscript(ConversationCallItem call)
        {
            try
            {
                // The resource format receives only the call's display text, as {0}.
                return Environment.NewLine + Environment.NewLine +
                       string.Format(Resources.TranscriptCallItemFormat, call.DisplayText);
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute method GetCallItemLocalTranscript () in TranscriptProvider", ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the local transcript for the specified conversation whiteboard item
        /// </summary>
        /// <param name="whiteboard">Conversation whiteboard item</param>
        /// <returns>Returns the transcript contents</returns>
        private string GetWhiteboardItemLocalTranscript(ConversationWhiteboardItem whiteboard)
        {
            try
            {
                return Environment.NewLine + Environment.NewLine +
                       string.Format(Resources.TranscriptWhiteboardItemFormat, whiteboard.DisplayText);
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute method GetWhiteboardItemLocalTranscript () in TranscriptProvider", ex);
                return string.Empty;
            }
        }
        /// <summary>
        /// Gets the local transcript for the specified conversation screenboard item
        /// </summary>
        /// <param name="screenboard">Conversation screenboard item</param>
        /// <returns>Returns the transcript contents</returns>
        private string GetScreenboardItemLocalTranscript(ConversationScreenboardItem screenboard)
        {
            try
            {
                return Environment.NewLine + Environment.NewLine +
                       string.Format(Resources.TranscriptScreenboardItemFormat, screenboard.DisplayText);
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute method GetScreenboardItemLocalTranscript () in TranscriptProvider", ex);
                return string.Empty;
            }
        }

        #endregion
    }
}
