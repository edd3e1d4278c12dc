using System;
using System.Windows.Forms;
using System.ComponentModel;
using StringLib = Syrofen.Support.Library.StringLibrary;
using System.Drawing;

namespace Syrofen.Framework.Windows.Forms.Components
{
    /// <summary>
    /// Handles displaying items on a StatusStrip.
    /// </summary>
    public class StatusStripItemToolTipHandler
    {
        ToolTip m_statusStripToolTip;
        int m_toolTipOffset;

        /// <summary>
        /// Initializes a new instance of the <see cref="StatusStripItemToolTipHandler"/> class.
        /// </summary>
        /// <param name="statusStrip">The status strip.</param>
        public StatusStripItemToolTipHandler(StatusStrip statusStrip, IContainer components)
        {
            // Places the tooltip two font heights above the cursor. For example, a font height of
            // 15 gives a 30 pixel offset.
            m_toolTipOffset = statusStrip.Font.Height * 2;
            // The built-in item tooltips are turned off so they do not appear alongside this one.
            statusStrip.ShowItemToolTips = false;
            m_statusStripToolTip = new ToolTip(components);
            // Only items present at construction get handlers. Items added later show no tooltip.
            foreach (ToolStripItem item in statusStrip.Items)
            {
                item.MouseHover += statusStripItem_MouseHover;
                item.MouseLeave += statusStripItem_MouseLeave;
            }
        }
        /// <summary>
        /// Handles the MouseHover event of the statusStripItem control.
        /// </summary>
        private void statusStripItem_MouseHover(object sender, EventArgs e)
        {
            ToolStripItem item = sender as ToolStripItem;
            // Items with blank tooltip text show nothing.
            if (StringLib.IsBlank(item.ToolTipText))
            {
                return;
            }

            Point mousePoint = item.Owner.PointToClient(Cursor.Position);
            // The tooltip hides itself after 5000 ms.
            m_statusStripToolTip.Show(item.ToolTipText, item.Owner, mousePoint.X, mousePoint.Y - m_toolTipOffset, 5000);
        }
        /// <summary>
        /// Handles the MouseLeave event of the statusStripItem control.
        /// </summary>
        private void statusStripItem_MouseLeave(object sender, EventArgs e)
        {
            ToolStripItem item = sender as ToolStripItem;
            m_statusStripToolTip.Hide(item.Owner);
        }
    }
}
