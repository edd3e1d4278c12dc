using System.Collections;
using Syrofen.Framework.Windows.Forms.Components;

namespace Syrofen.Drawing.Control.Support
{
    /// <summary>
    /// A request for a graph or data table of the selected elements that carries the message to show
    /// when none is selected (the GIS host plug-in's graph and table commands, 219, hand the core the
    /// elements selected in the host's map, which may be none).
    /// </summary>
    public class MessageGraphRequestedEventArgs : GraphRequestedEventArgs
    {
        public MessageGraphRequestedEventArgs(IDictionary selectedElementIDsElementTypeIDs, string message)
            : base(selectedElementIDsElementTypeIDs)
        {
            Message = message;
        }

        /// <summary>The warning shown when the request holds no element.</summary>
        public string Message { get; private set; }
    }
}
