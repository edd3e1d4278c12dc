/*
 * Zooms a drawing control out, either centred on a clicked point or relative to a dragged
 * rectangle. A left press creates a ZoomDrawingInteraction, and its completion event runs
 * Handle_InteractionCompleted and then HandleZoomInteractionCompleted. A gesture with no movement
 * on either axis is treated as a click, and any other gesture as a window. After the zoom the
 * selection offset is cleared and the tool finishes unless the palette is sticky or Shift is held.
 * The context menu offers Pan, which only raises PanSelected, and Done; Escape also ends the tool.
 */
using System;
using System.Drawing;

using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Drawing.Resources;

namespace Syrofen.Drawing.Tools
{
	#region ZoomOutTool
	public class ZoomOutTool : DrawingToolBase
	{
		#region Events
		/// <summary>
		/// Raised when Pan is picked from the context menu; any panning is left to subscribers.
		/// </summary>
		public event EventHandler PanSelected;
		#endregion
			
		#region Constructors
		public ZoomOutTool(string name) : base(name) {}
		#endregion

		#region IDrawingTool Overrides
		//==============================================================
		public override bool IsNavigation
		//--------------------------------------------------------------
		{
			get {return true;}
		}
		//--------------------------------------------------------------

		//--------------------------------------------------------------
		public override bool ClearSelectionOnFinish
		{
			get {return false;}	// This is a navigation tool, so it can't clear selection.
		}
		//--------------------------------------------------------------

		//--------------------------------------------------------------
		public override void HandleMouseDown(IDrawingControl drawingControl, System.Windows.Forms.MouseEventArgs e, System.Windows.Forms.Keys modifierKeys)
		//--------------------------------------------------------------
		{
			// Every press clears the offset, whichever button was used.
			drawingControl.SelectionOffset = GeometryPoint.Empty;

			switch (e.Button)
			{
                case System.Windows.Forms.MouseButtons.Left: 
					//--------------------------------------------------------------
					// Start a Zoom Drawing Interaction.
					//--------------------------------------------------------------

					//=======================================================================
					GeometryPoint mousePoint = new GeometryPoint(e.X, e.Y);
					// The press point is converted from device to world coordinates.
					GeometryPoint worldPoint = drawingControl.DeviceToWorld(mousePoint);
					//=======================================================================

					IDrawingInteraction zoomInteraction = 
						new ZoomDrawingInteraction(drawingControl, new Point(e.X, e.Y));
					
					// Only the completed event is handled, so the zoom is applied when the drag or
					// click finishes.
					zoomInteraction.InteractionCompleted += new DrawingInteractionEventHandler(Handle_InteractionCompleted);
					
					break;
                case System.Windows.Forms.MouseButtons.Right: 
					//--------------------------------------------------------------
					// Bring up a context menu
					//--------------------------------------------------------------
					break;
                default:
					break;
			}
		}
		//--------------------------------------------------------------

		//--------------------------------------------------------------
		public override void HandleKeyDown(IDrawingControl drawingControl, System.Windows.Forms.KeyEventArgs e)
		//--------------------------------------------------------------
		{
			// Escape ends the tool with no zoom; all other keys fall through to the base class.
			switch (e.KeyCode)
			{
                case System.Windows.Forms.Keys.Escape: 
					//--------------------------------------------------------------
					// Done
					this.OnToolCompleted(drawingControl);
					//--------------------------------------------------------------
					return;
                default:
					break;
			}

			base.HandleKeyDown(drawingControl, e);
		}
		//--------------------------------------------------------------

		//==============================================================
        public override System.Windows.Forms.ContextMenu GetContextMenu(IDrawingControl drawingControl, System.Windows.Forms.MouseEventArgs e)
        //==============================================================
        {
            // Items are added as Pan, a separator and Done, in that order.
            System.Windows.Forms.ContextMenu contextMenu = new System.Windows.Forms.ContextMenu();

			//=======================================================================
			TaggedMenuItem pan = new TaggedMenuItem();
			pan.Text = TextManager.Current["pan"];
			pan.Tag = drawingControl;
            pan.Click += new EventHandler(this.HandleMenuItemPan_Click);
			contextMenu.MenuItems.Add(pan);

			// In WinForms a MenuItem with the text "-" renders as a separator.
			contextMenu.MenuItems.Add(new System.Windows.Forms.MenuItem("-"));

			TaggedMenuItem item = new TaggedMenuItem();
			item.Text = TextManager.Current["done"];
			// The control is kept in the Tag because the click handler receives only the menu
			// item.
			item.Tag = drawingControl;
            item.Click += new EventHandler(this.HandleMenuItemDone_Click);
			contextMenu.MenuItems.Add(item);
			//=======================================================================

			return contextMenu;
		}
		//=======================================================================

		//--------------------------------------------------------------
        public override System.Windows.Forms.Cursor Cursor
		{
			get 
            {
                // Each read of the cursor creates a fresh CursorFactory.
                return new CursorFactory().ZoomOut;
			}
		}
		//=======================================================================

		#endregion

		#region Protected Methods

		//==============================================================
		protected virtual void OnToolCompleted(IDrawingControl drawingControl)
		//--------------------------------------------------------------
		{
			// Used by Escape and the Done item; completion of a zoom calls the control's
			// OnToolCompleted directly, so overriding this does not change that path.
			drawingControl.OnToolCompleted(this);
		}
		//==============================================================

		#endregion

		#region Private Methods

		//==============================================================
		private void Handle_InteractionCompleted(object sender, DrawingInteractionEventArgs e)
		//--------------------------------------------------------------
		{
			// The cast is valid because HandleMouseDown attaches this handler only to
			// ZoomDrawingInteraction objects.
			HandleZoomInteractionCompleted((ZoomDrawingInteraction)sender, e);
			// The offset is reset after the zoom as well as at the press.
			e.DrawingControl.SelectionOffset = GeometryPoint.Empty;
			
            // The tool is finished only when the palette is not sticky and Shift is not held at
            // completion; holding Shift keeps it active for another zoom.
            if (!e.DrawingControl.StickyToolPalette && (e.DrawingControl.ModifierKeys & System.Windows.Forms.Keys.Shift) == 0)
			{
				e.DrawingControl.OnToolCompleted(this);
			}
		}
		//==============================================================
		
		//==============================================================
		private void Handle_InteractionCancelled(object sender, DrawingInteractionEventArgs e)
		//--------------------------------------------------------------
		{
			// Applies the same offset reset and finishing rule as completion, without zooming.
			e.DrawingControl.SelectionOffset = GeometryPoint.Empty;

            if (!e.DrawingControl.StickyToolPalette && (e.DrawingControl.ModifierKeys & System.Windows.Forms.Keys.Shift) == 0)
			{
				e.DrawingControl.OnToolCompleted(this);
			}
		}
		//==============================================================
		
		//==============================================================
		protected virtual void HandleZoomInteractionCompleted(ZoomDrawingInteraction zoomInteraction, DrawingInteractionEventArgs e)
		{
			// The gesture counts as a click if either axis has zero movement: start (20, 40) and
			// stop (60, 40) have a Y difference of 0, so the view zooms out centred on the stop
			// point.
			if (System.Math.Abs(zoomInteraction.StartMousePoint.X - zoomInteraction.StopMousePoint.X) == 0
				|| System.Math.Abs(zoomInteraction.StartMousePoint.Y - zoomInteraction.StopMousePoint.Y) == 0)
			{
				// Zoom out and center at click position.
				//=======================================================================
				GeometryPoint worldPoint = e.DrawingControl.DeviceToWorld(new GeometryPoint(zoomInteraction.StopMousePoint.X, zoomInteraction.StopMousePoint.Y));
				// The stop point is turned into world coordinates and the control zooms out around
				// it.
				e.DrawingControl.ZoomOutAndCenterOn(worldPoint.X, worldPoint.Y);
			}
			else
			{
				// Zoom out and window.
				//=======================================================================
				GeometryRectangle rect = (GeometryRectangle) e.Geometry;

				// e.Geometry must be a GeometryRectangle; negative sizes are made positive before
				// the edges are read.
				rect.Width = System.Math.Abs(rect.Width);
				rect.Height = System.Math.Abs(rect.Height);

				double height = rect.Height;
				// Y becomes the old Bottom and the height turns negative. If Bottom is Y plus
				// Height, then Y 0 and Height 8 become Y 8 and Height -8, the same vertical span
				// seen from the other edge.
				rect.Y = rect.Bottom;
				rect.Height = -height;

				// The adjusted edges go to ZoomOutWindow, which decides the resulting view.
				e.DrawingControl.ZoomOutWindow(rect.Left, rect.Top, rect.Right, rect.Bottom);
			}
		}
		//==============================================================

		//=======================================================================
		private void HandleMenuItemDone_Click(object sender, EventArgs e)
		{
			TaggedMenuItem menuItem = (TaggedMenuItem)sender;
			// Throws if the Tag is not a drawing control; GetContextMenu always stores one there.
			IDrawingControl drawingControl = (IDrawingControl)menuItem.Tag;

            this.OnToolCompleted(drawingControl);
		}
		//=======================================================================

		//=======================================================================
		private void HandleMenuItemPan_Click(object sender, EventArgs e)
		{
            // Picking Pan does nothing beyond raising PanSelected.
            this.OnPanSelected();
		}
		//=======================================================================

		//==============================================================
		private void OnPanSelected()
		//--------------------------------------------------------------
		{
            // Without subscribers the Pan item has no visible effect.
            if ( PanSelected != null )
			{
				PanSelected(this, EventArgs.Empty);
			}
		}
		//==============================================================

		#endregion
	}
	#endregion
}
