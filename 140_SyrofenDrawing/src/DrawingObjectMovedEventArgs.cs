/*
 * Event data for a drawing object whose index changed, carrying its id together with the old and
 * new index values, which are fixed when the instance is constructed.
 */
using System;

namespace Syrofen.Drawing
{
    public class DrawingObjectMovedEventArgs : EventArgs
    {
        public DrawingObjectMovedEventArgs(int id, int oldIndex, int newIndex)
        {
            m_id = id;
            m_oldIndex = oldIndex;
            m_newIndex = newIndex;
        }

        public int ID { get { return m_id; } }

        public int OldIndex { get { return m_oldIndex; } }

        public int NewIndex { get { return m_newIndex; } }

        private int m_id;

        private int m_oldIndex;

        private int m_newIndex;
    }
} //#End Namespace
