/*
 * Event data that carries the selected drawing tool, which is set once at construction and exposed
 * read-only.
 */
using System;

namespace Syrofen.Drawing.Domain
{
    public class ToolSelectedEventArgs : EventArgs
    {
        private IDrawingTool m_tool;

        public ToolSelectedEventArgs(IDrawingTool atool)
        {
            m_tool = atool;
        }

        public IDrawingTool SelectedTool
        {
            get
            {
                return m_tool;
            }
        }
    }
}
