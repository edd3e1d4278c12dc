/*
 * Drags the current drawing-object selection. While the pointer moves, the world offset between
 * the two device points is given to the selection as its handle offset and the selection is
 * redrawn. Presses are ignored. A left release completes only if the pointer moved and more than
 * 300 ms have passed since construction; otherwise it cancels with drawing suspended. On
 * completion the result is one world-space delta point from StartPoint to StopPoint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Drawing.Resources;

namespace Syrofen.Drawing
{
	/// <summary>
	/// Summary description for DrawingObjectSelectionInteraction.
	/// </summary>
	public class DrawingObjectSelectionInteraction: DrawingInteractionBase
	{
		/// <summary>
		/// Set when the interaction is constructed and used as the press time for the 300 ms test
		/// on release.
		/// </summary>
		private DateTime m_startTime;

		public DrawingObjectSelectionInteraction(IDrawingControl drawingControl, Point startPoint): base(drawingControl, startPoint)

		{
			m_startTime = DateTime.Now;
		}
		
		#region Properties
		public override string Name
		{
			get
			{
				return "DrawingObject Selection Interaction";
			}
		}

		public override Cursor Cursor
		{
			get
			{
				return new CursorFactory().Cross;
			}
		}

		#endregion

		protected override void DrawInteraction(IDrawingControl drawingControl, Point apt1, Point apt2)
		{
			Point ptPrev = apt1;
			GeometryPoint preStart = new GeometryPoint(ptPrev.X, ptPrev.Y);
			GeometryPoint preStartDrawing = drawingControl.DeviceToWorld(preStart);
			Point ptCurr = apt2;
			GeometryPoint currStart = new GeometryPoint(ptCurr.X, ptCurr.Y);
			GeometryPoint currStartDrawing = drawingControl.DeviceToWorld(currStart);
			// If apt1 maps to (2,3) and apt2 maps to (5,7), the handle offset is (3,4).
			GeometryPoint offset = currStartDrawing - preStartDrawing;
			
			drawingControl.DrawingObjectSelection.HandleOffset = offset;
			drawingControl.DrawSelection(drawingControl.DrawingObjectSelection);
		}

		protected override void HandleInteractionCompletedCore(IDrawingControl drawingControl, MouseEventArgs e)
		{
			// The base runs first, then the result geometry is replaced by the move delta.
			base.HandleInteractionCompletedCore (drawingControl, e);

			GeometryPoint startDevice = new GeometryPoint(StartPoint.X, StartPoint.Y);
			GeometryPoint stopDevice = new GeometryPoint(StopPoint.X, StopPoint.Y);

			GeometryPoint startDrawing = drawingControl.DeviceToWorld(startDevice);
			GeometryPoint stopDrawing = drawingControl.DeviceToWorld(stopDevice);

			GeometryPoint delta = new GeometryPoint(stopDrawing.X - startDrawing.X, 
				stopDrawing.Y - startDrawing.Y);

			m_geometry = delta;
		}

		/// <summary>
		/// Both buttons fall through with no action; this interaction reacts only to moves and
		/// release.
		/// </summary>
		public override void HandleMouseDown(IDrawingControl drawingControl, MouseEventArgs e, Keys modifierKeys)
		{
			switch(e.Button)
			{
				case MouseButtons.Left:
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

					TimeSpan mouseDownMouseUpTimeSpan = DateTime.Now - m_startTime;
					double distanceBetween = GeometryLibrary.GetDistance(StartPoint.X, StartPoint.Y, e.X, e.Y);

					// A release after 200 ms is cancelled even if the pointer moved, and a release
					// at the exact start pixel is cancelled however long it was held.
					if (distanceBetween > 0 && mouseDownMouseUpTimeSpan.TotalMilliseconds > 300)
					{
						HandleInteractionCompleted(drawingControl, e);
					}
					else
					{
						// Cancelling happens inside suspended drawing, and the finally block makes
						// sure drawing is resumed even if cancelling throws.
						drawingControl.SuspendDrawing();

						try
						{
							HandleInteractionCancelled(drawingControl);
						}
						finally
						{
							drawingControl.ResumeDrawing(true);
						}
					}

					break;
			}
		}
	}
}
