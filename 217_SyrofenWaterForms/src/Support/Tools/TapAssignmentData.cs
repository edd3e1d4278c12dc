/*
 * Records one tap's move from an old link to a new one for undo and redo. The old id is an object
 * so it can hold null, while the new id is always an int.
 */
#region using directives

using System;

#endregion

namespace Syrofen.Water.Forms.Support.Tools
{
    [Serializable()] 
    public class TapAssignmentData
    {
        private int m_ElementID;
        private object m_OldLinkID;
        private int m_NewLinkID;

        public TapAssignmentData(int elementID, object oldLinkID, int newLinkID)
        {
            m_ElementID = elementID;
            m_OldLinkID = oldLinkID;
            m_NewLinkID = newLinkID;
        }

        public int ElementID { get { return m_ElementID; } }
        public object OldLinkID { get{ return m_OldLinkID; } }
        public int NewLinkID { get { return m_NewLinkID; } }
    }
}
