/*
 * Carries the element type id and the id of a double-clicked element to event handlers. Both
 * values are fixed at construction and read-only.
 */
using System;

namespace Syrofen.Drawing
{
    /// <summary>
    /// Event data for a double-clicked element.
    /// </summary>
    public class ElementDoubleClickedEventArgs : System.EventArgs
    {
        int m_elementTypeId;
        int m_id;

        public ElementDoubleClickedEventArgs( int elementTypeId, int id )
        {
            m_elementTypeId = elementTypeId;
            m_id    = id;
        }

        public int ElementTypeID
        {
            get { return m_elementTypeId; }
        }

        public int ID
        {
            get { return m_id; }
        }
    }
}
