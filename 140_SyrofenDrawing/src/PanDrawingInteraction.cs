using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Drawing.Resources;

namespace Syrofen.Drawing
{
	/// <summary>
	/// Summary description for PanDrawingInteraction.
	/// </summary>
	public class PanDrawingInteraction: DrawingInteractionBase
	{
		/// <summary>
		/// Total world-space distance panned since the start, built up one mouse-move step at a
		/// time.
		/// </summary>
		private GeometryPoint m_offsetToStart;

		/// <summary>
		/// Initializes a new instance of the <see cref="PanDrawingInteraction"/> class.
		/// </summary>
		/// <param name="drawingControl">The drawing control.</param>
		/// <param name="startPoint">The start point.</param>
		public PanDrawingInteraction(IDrawingControl drawingControl, Point startPoint): base(drawingControl, startPoint)
		{
			m_offsetToStart = GeometryPoint.Empty;
		}

		#region Properties
		public GeometryPoint OffsetToStart
		{
			get { return m_offsetToStart; }
		}
		#endregion

		#region DrawingInteractionBase Members
		public override string Name
		{
			get { return "Pan Interaction"; }
		}

		public override Cursor Cursor
		{
			get { return new CursorFactory().GrabHand; }
		}

		/// <summary>
		/// Marks this interaction as navigation.
		/// </summary>
		public override bool IsNavigation
		{
			get { return true; }
		}

		/// <summary>
		/// Each move pans only by the step since the previous event, because StartPoint is moved to
		/// the last StopPoint before StopPoint takes the new position.
		/// </summary>
		public override void HandleMouseMove(IDrawingControl drawingControl, MouseEventArgs e, Keys modifierKeys)
		{
			switch (e.Button)
			{
				case MouseButtons.Left:
					Point pt = new Point(e.X, e.Y);
					// Repeated events at the same pixel are skipped, so they never pan by zero.
					if (StopPoint != pt)
					{
						// int.MinValue in X means no move has been recorded yet, so the first step
						// is measured from the original start point.
						if (StopPoint.X != int.MinValue)
							StartPoint = StopPoint;
						
						StopPoint = pt;
						DrawInteraction(drawingControl, StartPoint, StopPoint);
					}
					break;
				case MouseButtons.Right:
					break;
			}
		}

		public override void HandleMouseUp(IDrawingControl drawingControl, MouseEventArgs e, Keys modifierKeys)
		{
			switch (e.Button)
			{
				case MouseButtons.Left:
					HandleInteractionCompleted(drawingControl, e);
					break;

				case MouseButtons.Right:
					break;
			}
		}

		/// <summary>
		/// The view is panned by the negated world delta so the content follows the cursor; e.g.
		/// dragging 5 world units right pans by -5 and adds +5 to OffsetToStart.
		/// </summary>
		protected override void DrawInteraction(IDrawingControl drawingControl, Point pt1, Point pt2)
		{
			GeometryPoint gptPrev = PointLibrary.ToGeometryPoint(pt1);
			GeometryPoint gptCurr = PointLibrary.ToGeometryPoint(pt2);

			GeometryPoint gwptPrev = drawingControl.DeviceToWorld(gptPrev);
			GeometryPoint gwptCurr = drawingControl.DeviceToWorld(gptCurr);

			double dx = gwptCurr.X - gwptPrev.X;
			double dy = gwptCurr.Y - gwptPrev.Y;
			
			drawingControl.Pan(-dx, -dy, false);
			m_offsetToStart.MoveBy(dx, dy);
		}

		/// <summary>
		/// Handles all functionality for stopping an interaction and superclasses should override this method rather than in
		/// HandleInteractionCompleted since this method will be called before the drawing is refreshed.
		/// </summary>
		protected override void HandleInteractionCompletedCore(IDrawingControl drawingControl, MouseEventArgs e)
		{
			base.HandleInteractionCompletedCore (drawingControl, e);
		}
		#endregion
	}
}
