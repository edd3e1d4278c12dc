using System;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Support.Support;

namespace Syrofen.Drawing
{
   /// <summary>
   /// The polygon interaction of the polygon selection tool whose context menu says what the
   /// polygon does to the selection: add to it, remove from it, or (Done) select what it holds.
   /// </summary>
   public class PolygonDrawingInteractionWithMenuOptions : PolygonDrawingInteraction
   {
      private PolygonSelectionMode m_polygonSelectionMode = PolygonSelectionMode.AsSelected;

      public PolygonDrawingInteractionWithMenuOptions(IDrawingControl drawingControl, Point startPoint)
         : base(drawingControl, startPoint)
      {
      }

      public PolygonSelectionMode PolygonSelectionMode
      {
         get { return m_polygonSelectionMode; }
      }

      public override ContextMenu GetContextMenu(IDrawingControl drawingControl, MouseEventArgs e)
      {
         ContextMenu contextMenu = new ContextMenu();
         contextMenu.MenuItems.Add(new MenuItem(TextManager.Current["addToSelectionSetMenuItem"], delegate { CompleteAs(PolygonSelectionMode.Add); }));
         contextMenu.MenuItems.Add(new MenuItem(TextManager.Current["removeFromSelectionSetMenuItem"], delegate { CompleteAs(PolygonSelectionMode.Remove); }));
         contextMenu.MenuItems.Add(new MenuItem("-"));
         contextMenu.MenuItems.Add(new MenuItem(TextManager.Current["done"], delegate { CompleteAs(PolygonSelectionMode.AsSelected); }));
         return contextMenu;
      }

      private void CompleteAs(PolygonSelectionMode mode)
      {
         m_polygonSelectionMode = mode;
         Complete(m_drawingControl);
      }
   }
}
