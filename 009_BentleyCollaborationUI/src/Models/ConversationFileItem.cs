using Bentley.Collaboration.Core.EventModels;
using Bentley.Collaboration.RealTime.EventModels;
using Bentley.Collaboration.UI.EventModels;

namespace Bentley.Collaboration.UI.Models
{
    /// <summary>
    /// A file-transfer entry of a conversation: the IceLink signal that announced it and the
    /// transfer it shows.
    /// </summary>
    public class ConversationFileItem : ConversationBaseItem
    {
        public ConversationFileItem(IceLinkFileItemEventArgs iceLinkFileArguments, RtpFileItemEventArgs rtpFileItem)
        {
            IceLinkFileArguments = iceLinkFileArguments;
            FileTransferArguments = new FileItemEventArgs(rtpFileItem);
        }

        public IceLinkFileItemEventArgs IceLinkFileArguments { get; set; }

        public FileItemEventArgs FileTransferArguments { get; set; }
    }
}
