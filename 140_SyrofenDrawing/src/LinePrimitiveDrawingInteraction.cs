/*
 * Builds a polyline one vertex at a time in world coordinates. The constructor stores the start
 * point and each left press appends another. Each redraw shows the stored vertices plus the
 * current pointer as one temporary polyline. Old segments are XOR-erased and new ones drawn when
 * partial redraw is allowed; otherwise the whole view is restored. The context menu finishes the
 * line or, with at least three vertices, closes it first.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Mapping.Support;
using Syrofen.Drawing.Resources;

namespace Syrofen.Drawing
{
	/// <summary>
	/// Summary description for LinePrimitiveDrawingInteraction.
	/// </summary>
	public class LinePrimitiveDrawingInteraction : DrawingInteractionBase
	{
		/// <summary>
		/// Becomes true only through the Close menu item and is never reset.
		/// </summary>
		private bool m_isClosed;

		public LinePrimitiveDrawingInteraction(IDrawingControl drawingControl, Point startPoint)
			: base(drawingControl, startPoint)
		{
			m_geometry = new ArrayList();
			GeometryPoint startDevice = new GeometryPoint(StartPoint.X, StartPoint.Y);
			GeometryPoint startDrawing = drawingControl.DeviceToWorld(startDevice);
			AddPoint(startDrawing);
			// Kept because the menu click handlers receive no control argument.
			m_drawingControl = drawingControl;
		}

		#region Properties
		public override string Name
		{
			get { return "Line Primitive Interaction"; }
		}

		public override Cursor Cursor
		{
			get { return new CursorFactory().Cross; }
		}

		public bool IsClosed
		{
			get { return m_isClosed; }
		}

		protected ArrayList Points
		{
			get { return m_geometry as ArrayList; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Both the constructor and left presses append through this method, so an override sees
		/// every vertex.
		/// </summary>
		protected virtual void AddPoint(GeometryPoint point)
		{
			(m_geometry as ArrayList).Add(point);
		}
		#endregion

		#region DrawingInteractionBase Members
		protected override void DrawInteraction(IDrawingControl drawingControl, Point pt1, Point pt2)
		{
			if (drawingControl.AllowPartialRedraw)
			{
				drawingControl.EnsureBuffersForPartialDraw();
			}

			GeometryPoint endDevice = new GeometryPoint(pt2.X, pt2.Y);
			GeometryPoint endDrawing = drawingControl.DeviceToWorld(endDevice);
			// With three stored vertices this array holds four, and the last slot is the live
			// pointer position.
			GeometryPoint[] points = new GeometryPoint[Points.Count + 1];
			GeometryPoint[] drawingPoints = (GeometryPoint[])Points.ToArray(typeof(GeometryPoint));
			Array.Copy(drawingPoints, 0, points, 0, drawingPoints.Length);
			points[points.Length - 1] = endDrawing;

			// The old segments are XOR-drawn while the previous points are still set, which erases
			// them before the points are replaced. With no previous points there is nothing to
			// erase.
			if (drawingControl.AllowPartialRedraw && drawingControl.TemporaryPolylinePoints != null)
			{
				drawingControl.DrawTemporaryXORSegments(false);
			}

			drawingControl.TemporaryPolylinePoints = new GeometryPoint[1][];
			drawingControl.TemporaryPolylinePoints[0] = points;

			if (drawingControl.AllowPartialRedraw)
			{
				// Drawing the new points after they are assigned puts the updated rubber band on
				// screen.
				drawingControl.DrawTemporaryXORSegments(true);
			}
			else
			{
				drawingControl.Restore();
			}
		}

		public override void HandleMouseDown(IDrawingControl drawingControl, MouseEventArgs e, Keys modifierKeys)
		{
			switch (e.Button)
			{
				case MouseButtons.Left:
					// Each left press becomes a permanent vertex; the next move draws from it.
					GeometryPoint devicePoint = new GeometryPoint(e.X, e.Y);
					GeometryPoint drawingPoint = drawingControl.DeviceToWorld(devicePoint);
					AddPoint(drawingPoint);
					break;

				case MouseButtons.Right:
					break;
			}
		}

		
		public override ContextMenu GetContextMenu(IDrawingControl drawingControl, MouseEventArgs e)
		{
			ContextMenu contextMenu = new ContextMenu();

			// Close is offered only with three or more vertices, followed by a separator; Done is
			// always present.
			if (Points != null && Points.Count >= 3)
			{
				MenuItem menuItemClose = new MenuItem(TextManager.Current["close"], new EventHandler(HandleMenuItemClose_Click));
				contextMenu.MenuItems.Add(menuItemClose);
				contextMenu.MenuItems.Add(new MenuItem("-"));
			}

			MenuItem newMenuItem2 = new MenuItem(TextManager.Current["done"], new EventHandler(HandleMenuItemDone_Click));
			contextMenu.MenuItems.Add(newMenuItem2);

			return contextMenu;
		}

		public override void HandleDrawingOffsetChanged(IDrawing drawing, DrawingOffsetChangedEventArgs e)
		{
			base.HandleDrawingOffsetChanged (drawing, e);
			m_geometry = UpdateCoordinatesToNewDrawingOffset(m_geometry as ArrayList, drawing, 
				e.OldDrawingOffset, e.NewDrawingOffset);
		}
		#endregion

		private void HandleMenuItemDone_Click(object sender, EventArgs e)
		{
			// The temporary polyline is cleared before completion so it is not left on screen.
			m_drawingControl.TemporaryPolylinePoints = null;
			GeometryPoint endDrawing = (GeometryPoint)Points[Points.Count - 1];
			// The last vertex is mapped back to device space to build a synthetic left-click. The
			// int casts drop any fractional part.
			GeometryPoint endDevice = m_drawingControl.WorldToDevice(endDrawing);
			HandleInteractionCompleted(m_drawingControl, 
				new MouseEventArgs(MouseButtons.Left, 1, (int)endDevice.X, (int)endDevice.Y, 0));
		}

		private void HandleMenuItemClose_Click(object sender, EventArgs e)
		{
			// Repeats the menu's three-vertex rule, so a too-short line is neither closed nor
			// finished from here.
			if (Points == null || Points.Count < 3) return;

			m_isClosed = true;
			HandleMenuItemDone_Click(sender, e);
		}

		protected override void OnInteractionCancelled(IDrawingControl drawingControl)
		{
			// Passes the collected vertex list along with the cancellation.
			OnInteractionCancelled (drawingControl, m_geometry);
		}
	}
}
