/*
 * Zooms a drawing control into a rectangle the user drags. A left press creates a
 * RectangleDrawingInteraction and keeps it, together with its control, in two fields. Completion
 * zooms into the normalized rectangle and always finishes the tool, while cancellation only drops
 * the references. Deactivate uses the same fields to cancel a rectangle still being drawn when the
 * tool is switched away, so the fields are set only between a press and the end of that
 * interaction. The context menu offers Pan, which raises PanSelected, and Done; Escape also
 * finishes the tool.
 */
using System;
using System.Drawing;

using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Drawing.Resources;

namespace Syrofen.Drawing.Tools
{
	#region ZoomWindowTool
	public class ZoomWindowTool : DrawingToolBase
	{
		#region Private Members
		/// <summary>
		/// Set together with m_rectangleDrawingControl on a left press and cleared together on
		/// completion, cancellation or Deactivate.
		/// </summary>
		private RectangleDrawingInteraction m_rectangleDrawingInteraction;
		/// <summary>
		/// The control the pending interaction runs on; it is needed because CancelInteraction
		/// takes the control as an argument.
		/// </summary>
		private IDrawingControl m_rectangleDrawingControl;
		#endregion

		#region Events
		/// <summary>
		/// Raised when Pan is chosen from the context menu; the tool leaves panning to its
		/// subscribers.
		/// </summary>
		public event EventHandler PanSelected;
		#endregion
			
		#region Constructors
		public ZoomWindowTool(string name) : base(name) {}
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
			// Any mouse button clears the offset before the button is examined.
			drawingControl.SelectionOffset = GeometryPoint.Empty;

			switch (e.Button)
			{
                case System.Windows.Forms.MouseButtons.Left: 
					//--------------------------------------------------------------
					// Start a Rectangle Drawing Interaction.
					//--------------------------------------------------------------

					//=======================================================================
					GeometryPoint mousePoint = new GeometryPoint(e.X, e.Y);
					GeometryPoint worldPoint = drawingControl.DeviceToWorld(mousePoint);
					//=======================================================================

					m_rectangleDrawingInteraction = 
						new RectangleDrawingInteraction(drawingControl, 
							                            new Point(e.X, e.Y),
							                            false, 
						                                true);
					
					// Both completion and cancellation are handled, so the stored fields are
					// cleared however the rectangle ends.
					m_rectangleDrawingInteraction.InteractionCompleted += new DrawingInteractionEventHandler(Handle_InteractionCompleted);
					m_rectangleDrawingInteraction.InteractionCancelled += new DrawingInteractionEventHandler(Handle_InteractionCancelled);
					// Kept so that Deactivate can cancel the interaction on the control where it
					// started.
					m_rectangleDrawingControl = drawingControl;
					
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
			// Escape finishes the tool without zooming; other keys go to the base class.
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
            // The menu holds Pan, a separator and Done, in that order.
            System.Windows.Forms.ContextMenu contextMenu = new System.Windows.Forms.ContextMenu();

			//=======================================================================
			TaggedMenuItem pan = new TaggedMenuItem();
			pan.Text = TextManager.Current["pan"];
			pan.Tag = drawingControl;
            pan.Click += new EventHandler(this.HandleMenuItemPan_Click);
			contextMenu.MenuItems.Add(pan);

			// A WinForms MenuItem with the text "-" is shown as a separator line.
			contextMenu.MenuItems.Add(new System.Windows.Forms.MenuItem("-"));

			TaggedMenuItem item = new TaggedMenuItem();
			item.Text = TextManager.Current["done"];
			// The Tag lets the Done handler recover the control from the menu item alone.
			item.Tag = drawingControl;
            item.Click += new EventHandler(this.HandleMenuItemDone_Click);
			contextMenu.MenuItems.Add(item);
			//=======================================================================

			return contextMenu;
		}
		//=======================================================================

		//--------------------------------------------------------------
		public override void Deactivate()
		//--------------------------------------------------------------
		{
			// The base class deactivates first; then any rectangle still being drawn is cancelled
			// on the control it started on.
			base.Deactivate ();

			// Cancel if the interaction is active
			//	For example: if the tool is active and a line is displayed,
			//	click MapExporer then click the map again before double-clicking,
			//	the m_rectangleDrawingInteraction will not be null.
			if (m_rectangleDrawingInteraction != null &&
				m_rectangleDrawingControl != null)
			{
				// Both fields are also cleared here, whether or not cancelling raises
				// InteractionCancelled, so a second Deactivate finds nothing to cancel.
				m_rectangleDrawingInteraction.CancelInteraction(m_rectangleDrawingControl);
				m_rectangleDrawingInteraction = null;
				m_rectangleDrawingControl = null;
			}
		}

		//--------------------------------------------------------------
        public override System.Windows.Forms.Cursor Cursor
		{
			get 
            {
                // A new CursorFactory is created on each read.
                return new CursorFactory().Cross;
			}
		}
        //=======================================================================

		#endregion

		#region Protected Methods

		//==============================================================
		protected virtual void OnToolCompleted(IDrawingControl drawingControl)
		//--------------------------------------------------------------
		{
			// Escape and the Done item finish the tool through this virtual method; completion of
			// a rectangle calls the control directly instead.
			drawingControl.OnToolCompleted(this);
		}
		//==============================================================

		#endregion

		#region Private Methods

		//==============================================================
		private void Handle_InteractionCompleted(object sender, DrawingInteractionEventArgs e)
		//--------------------------------------------------------------
		{
			// The cast holds because this handler is attached only to RectangleDrawingInteraction
			// objects.
			HandleRectangleInteractionCompleted((RectangleDrawingInteraction)sender, e);
			e.DrawingControl.SelectionOffset = GeometryPoint.Empty;
			// Unlike the zoom-in and zoom-out tools, this tool finishes after every rectangle,
			// whatever the sticky-palette setting or Shift key.
			e.DrawingControl.OnToolCompleted(this);

			// Cleared after the zoom so that a later Deactivate does not try to cancel an
			// interaction that has already finished.
			m_rectangleDrawingInteraction = null;
			m_rectangleDrawingControl = null;
		}
		//==============================================================
		
		//==============================================================
		private void Handle_InteractionCancelled(object sender, DrawingInteractionEventArgs e)
		//--------------------------------------------------------------
		{
			// A cancelled rectangle causes no zoom and leaves the tool active; only the stored
			// references are dropped.
			m_rectangleDrawingInteraction = null;
			m_rectangleDrawingControl = null;
		}
		//==============================================================
		
		//==============================================================
		protected virtual void HandleRectangleInteractionCompleted(RectangleDrawingInteraction rectangleInteraction, DrawingInteractionEventArgs e)
		{
			// e.Geometry must be a GeometryRectangle; its width and height are then made
			// non-negative.
			GeometryRectangle rect = (GeometryRectangle)e.Geometry;

			rect.Width = System.Math.Abs(rect.Width);
			rect.Height = System.Math.Abs(rect.Height);

			double height = rect.Height;
			// The origin moves to the old Bottom and the height is negated. If Bottom is Y plus
			// Height, then Y 30 and Height 12 become Y 42 and Height -12, the same span described
			// from the opposite edge.
			rect.Y = rect.Bottom;
			rect.Height = -height;

			// This tool always zooms in, into the window bounded by the adjusted edges.
			e.DrawingControl.ZoomInWindow(rect.Left, rect.Top, rect.Right, rect.Bottom);
		}
		//==============================================================

		//=======================================================================
		private void HandleMenuItemDone_Click(object sender, EventArgs e)
		{
			TaggedMenuItem menuItem = (TaggedMenuItem)sender;
			// The cast throws if the Tag is not a drawing control; GetContextMenu always sets it
			// to one.
			IDrawingControl drawingControl = (IDrawingControl)menuItem.Tag;

            this.OnToolCompleted(drawingControl);
		}
		//=======================================================================

		//=======================================================================
		private void HandleMenuItemPan_Click(object sender, EventArgs e)
		{
            // Pan only notifies PanSelected subscribers and performs no navigation here.
            this.OnPanSelected();
		}
		//=======================================================================

		//==============================================================
		private void OnPanSelected()
		//--------------------------------------------------------------
		{
            // With no subscribers, choosing Pan has no effect.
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
