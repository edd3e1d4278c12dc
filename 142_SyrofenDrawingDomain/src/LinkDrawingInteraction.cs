/*
 * Link-drawing interaction whose right-click menu puts a "Done" command first and then, if the
 * drawing control has its own context menu items, a separator followed by those items merged in.
 * The drawing tool is told about the menu request before the menu is built, and the click position
 * is recorded.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Domain
{
    public class LinkDrawingInteraction : LayoutDrawingInteraction
    {
        #region Fields (1)

        private IDrawingTool m_drawingTool;

        #endregion Fields

        #region Constructors (1)

        public LinkDrawingInteraction(IDrawingControl drawingControl, Point startPoint, IDrawingTool drawingTool)
            : base(drawingControl, startPoint)
        {
            m_drawingTool = drawingTool;
        }

        #endregion Constructors

        #region Methods (1)

        // Public Methods (1) 

        public override ContextMenu GetContextMenu(IDrawingControl drawingControl, MouseEventArgs e)
        {
            // The tool handles the request first, before the control's menu is read for merging.
            m_drawingTool.HandleMenuRequest(drawingControl, e);

            ContextMenu hmiMenu = ((Control)drawingControl).ContextMenu;
            ContextMenu menu = new ContextMenu();

            MenuItem menuItem = new MenuItem(TextManager.Current["PaletteDone"]);
            menuItem.Click += new EventHandler(HandleMenuItemDone_Click);
            menuItem.Index = 0;
            // Enabled when not in bend mode, or in bend mode with exactly one point.
            menuItem.Enabled = !this.BendMode || this.Points.Count == 1;
            menu.MenuItems.Add(menuItem);

            // The separator is added only when there are control items to follow it.
            if (hmiMenu.MenuItems.Count > 0)
            {
                MenuItem separator = new MenuItem("-");
                separator.Index = 1;
                menu.MenuItems.Add(separator);

                menu.MergeMenu(hmiMenu);
            }

            // Keeps the click position in control coordinates for handling after a menu choice.
            m_lastContextMenuPoint = new Point(e.X, e.Y);
            return menu;
        }

        #endregion Methods
    }
}
