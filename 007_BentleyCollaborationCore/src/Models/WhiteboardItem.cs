/*
 * Wraps a Whiteboard element so callers work with type and data as plain properties, each
 * forwarding straight to the one wrapped element.
 */
using System;

namespace Bentley.Collaboration.Core.Models
{
    public class WhiteboardItem
    {
        private Whiteboard m_whiteBoard;

        /// <summary>
        /// Wraps an existing element as is; the public constructor starts from an empty one
        /// instead.
        /// </summary>
        internal WhiteboardItem(Whiteboard whiteBoard)
        {
            m_whiteBoard = whiteBoard;
        }

        public WhiteboardItem()
        {
            m_whiteBoard = new Whiteboard();
        }

        #region Public Properties

        public WhiteboardItemType Type
        {
            get { return m_whiteBoard.Type; }
            set { m_whiteBoard.Type = value; }
        }

        public string Data
        {
            get { return m_whiteBoard.Data; }
            set { m_whiteBoard.Data = value; }
        }

        #endregion
    }
}
