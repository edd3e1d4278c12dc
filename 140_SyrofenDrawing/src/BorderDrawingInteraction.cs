/*
 * Runs a rubber-band box in world coordinates. It keeps five points that all start at the press
 * point. Each redraw moves three of them to follow the pointer and hands the array to the control
 * as one temporary polyline. A left press fixes the final corner and completes the interaction,
 * and a drawing-offset change re-maps the stored points.
 */
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Drawing.Resources;

namespace Syrofen.Drawing
{
	/// <summary>
	/// Summary description for BorderDrawingInteraction.
	/// </summary>
	public class BorderDrawingInteraction : DrawingInteractionBase
	{
		/// <summary>
		/// The start point is converted to world coordinates once, so the control's device-to-world
		/// mapping must already be valid when the interaction is constructed.
		/// </summary>
		public BorderDrawingInteraction(IDrawingControl drawingControl, Point startPoint) : base(drawingControl, startPoint)
		{
			m_geometry = new GeometryPoint[5];
			GeometryPoint startDevice = new GeometryPoint(StartPoint.X, StartPoint.Y);
			GeometryPoint startDrawing = drawingControl.DeviceToWorld(startDevice);
			for (int i = 0; i < 5; ++i)
				Points[i] = startDrawing;
		}

		#region Properties
		public override string Name
		{
			get { return "Border Interaction"; }
		}

		public override Cursor Cursor
		{
			get { return new CursorFactory().Cross; }
		}

		protected GeometryPoint[] Points
		{
			get { return m_geometry as GeometryPoint[]; }
		}
		#endregion

		/// <summary>
		/// Only pt2 is used, because the box always runs from the fixed start corner to the current
		/// pointer.
		/// </summary>
		protected override void DrawInteraction(IDrawingControl drawingControl, Point pt1, Point pt2)
		{
			UpdateGeometry(drawingControl, pt2);
			drawingControl.TemporaryPolylinePoints = new GeometryPoint[1][];
			drawingControl.TemporaryPolylinePoints[0] = Points;
			drawingControl.Restore();
		}

		/// <summary>
		/// With start (0,0) and pointer (10,5), the points become (0,0),(0,5),(10,5),(10,0),(0,0).
		/// Points 0 and 4 stay at the start, which closes the outline.
		/// </summary>
		protected virtual void UpdateGeometry(IDrawingControl drawingControl, Point point)
		{
			GeometryPoint endDevice = new GeometryPoint(point.X, point.Y);
			GeometryPoint endDrawing = drawingControl.DeviceToWorld(endDevice);
			Points[2] = endDrawing;
			Points[1].Y = endDrawing.Y;
			Points[3].X = endDrawing.X;
		}

		public override void HandleMouseDown(IDrawingControl drawingControl, MouseEventArgs e, Keys modifierKeys)
		{
			switch(e.Button)
			{
				case MouseButtons.Left:
					// The geometry is refreshed from the press position before completion, so the
					// result matches where the user clicked rather than the last move.
					UpdateGeometry(drawingControl, new Point(e.X, e.Y));
					HandleInteractionCompleted(drawingControl, e);
					drawingControl.Restore();
					break;

				case MouseButtons.Right:
					break;
			}
		}

		public override void HandleDrawingOffsetChanged(IDrawing drawing, DrawingOffsetChangedEventArgs e)
		{
			base.HandleDrawingOffsetChanged (drawing, e);
			// The stored world points are replaced by copies re-mapped from the old offset to the
			// new one.
			m_geometry = UpdateCoordinatesToNewDrawingOffset(m_geometry as GeometryPoint[], drawing, 
				e.OldDrawingOffset, e.NewDrawingOffset);
		}
	}
}
