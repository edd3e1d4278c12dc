using System;
using Syrofen.Domain;

namespace Syrofen.Framework.Windows.Forms.Grid.Components
{
    /// <summary>
    /// Tells which alternative the user asked to edit, and of which type.
    /// </summary>
    public class AlternativeEditedEventArgs : EventArgs
    {
        public AlternativeEditedEventArgs(AlternativeType alternativeType, int alternativeId)
        {
            AlternativeType = alternativeType;
            AlternativeId = alternativeId;
        }

        public AlternativeType AlternativeType { get; private set; }

        public int AlternativeId { get; private set; }
    }
}
