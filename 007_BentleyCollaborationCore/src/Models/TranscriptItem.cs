using System;
using System.Linq;

namespace Bentley.Collaboration.Core.Models
{
    /// <summary>
    /// Definition of a Transcript/Chat model to apply from delegate
    /// </summary>
    public class TranscriptItem
    {
        /// <summary>
        /// Type of the data (stateData or appendedText)
        /// </summary>
        public TranscriptItemType Type { get; set; }

        /// <summary>
        /// New text for object stat for incremental addition
        /// </summary>
        public string AppendedText { get; set; }

        /// <summary>
        /// Message owner jid
        /// </summary>
        public JidItem Subject { get; set; }

        /// <summary>
        /// Construtor of the class.
        /// </summary>
        public TranscriptItem()
        {
        }
    }
}
