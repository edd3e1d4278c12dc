/*
 * Carries the CompactOperationContext of a finished cache update to UpdateCachesCompleted
 * handlers; the constructor sets the context once and the property exposes it read-only.
 */
using System;
using Syrofen.Domain;

namespace Syrofen.Domain.DataObjects.Water
{
    public delegate void CompactOperationEventHandler(object sender, CompactOperationEventArgs e); 

    public class CompactOperationEventArgs : EventArgs
    {
        private CompactOperationContext context;
        public CompactOperationEventArgs(CompactOperationContext context)
        {
            this.context = context;
        }

        public CompactOperationContext Context
        {
            get { return context; }
        }
    }
}
