/*
 * Passes a CompositeUndoableAction to event handlers. The constructor stores it in a public field,
 * and the read-only property returns that same field.
 */
using System;
using Syrofen.Framework.Support;

namespace Syrofen.Drawing.Domain
{
    public class CompositeUndoableActionEventArgs : EventArgs
    {
        public CompositeUndoableAction m_compositeUndoableAction;
        public CompositeUndoableActionEventArgs( CompositeUndoableAction compositeUndoableAction )
        {
            m_compositeUndoableAction = compositeUndoableAction;
        }
        public CompositeUndoableAction CompositeUndoableAction 
        {   
            get
            {
                return m_compositeUndoableAction;
            }
        }
    }
}
