/*
 * Pans the view while the left button is held, turning each mouse step into a world-space delta
 * and passing its negation to the control's Pan. Zoom state capturing is suspended when the
 * interaction is created. It is resumed, followed by one PushZoomState, when the interaction
 * completes on a left release or is cancelled.
 */
using System.Windows.Forms;
using System.Drawing;
using Syrofen.Support.Support;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Resources.Cursors;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Interactions
{
    public class PanCanvasInteraction : CanvasInteractionBase<GeometryPoint>
    {
        #region Constructors

        public PanCanvasInteraction(ICanvasDrawingControl canvasDrawingControl, Point startPoint)
            : base("PanCanvasInteraction", canvasDrawingControl, startPoint, false, false)
        {
            Geometry = GeometryPoint.Empty;
            // Paired with ResumeZoomStateCapturing and PushZoomState in both ending hooks.
            canvasDrawingControl.SuspendZoomStateCapturing();
        }

        #endregion Constructors
 
        #region Properties

        public override Cursor Cursor
        {
            get { return CanvasCursorManager.Current.GrabHand; }
        }

        public override bool IsNavigation
        {
            get { return true; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Replaces the base mouse move without calling it, and ignores moves made without the left
        /// button held.
        /// </summary>
        public override void HandleMouseMove(ICanvasDrawingControl canvasDrawingControl, MouseEventArgs mouseArgs, Keys modifierKeys)
        {
            if (mouseArgs.Button == MouseButtons.Left)
            {
                Point newStopPoint = new Point(mouseArgs.X, mouseArgs.Y);

                if (StopPoint != newStopPoint)
                {
                    // StopPoint is Point.Empty only before the first move, so the first step
                    // starts at the press point and each later step starts at the previous stop.
                    // Example: a press at (50,50) followed by moves to (60,50) and (65,50) gives
                    // the steps (50,50)-(60,50) and (60,50)-(65,50).
                    if (!StopPoint.IsEmpty)
                        StartPoint = StopPoint;

                    StopPoint = newStopPoint;
                    DrawInteraction(canvasDrawingControl, StartPoint, StopPoint);
                }                
            }
        }

        public override void HandleMouseUp(ICanvasDrawingControl canvasDrawingControl, MouseEventArgs mouseArgs, Keys modifierKeys)
        {
            base.HandleMouseUp(canvasDrawingControl, mouseArgs, modifierKeys);

            if (mouseArgs.Button == MouseButtons.Left)
            {
                HandleInteractionCompleted(canvasDrawingControl, mouseArgs);
            }
        }

        protected override void DrawInteraction(ICanvasDrawingControl canvasDrawingControl, Point startPoint, Point stopPoint)
        {
            // Both points are converted with the view as it stands before this step's Pan, which
            // is why each call handles only one step.
            GeometryPoint worldStartPoint = 
                canvasDrawingControl.TransformWindowToWorld(startPoint);

            GeometryPoint worldStopPoint = 
                canvasDrawingControl.TransformWindowToWorld(stopPoint);

            double dx = worldStopPoint.X - worldStartPoint.X;
            double dy = worldStopPoint.Y - worldStartPoint.Y;

            canvasDrawingControl.Pan(-dx, -dy);

            // Geometry is moved by the same delta, without negation.
            Geometry.MoveBy(dx, dy);
        }

        protected override void HandleInteractionCompletedCore(ICanvasDrawingControl canvasDrawingControl, MouseEventArgs mouseArgs)
        {
            base.HandleInteractionCompletedCore(canvasDrawingControl, mouseArgs);
            canvasDrawingControl.ResumeZoomStateCapturing();
            canvasDrawingControl.PushZoomState();
        }

        protected override void HandleInteractionCancelledCore(ICanvasDrawingControl canvasDrawingControl)
        {
            base.HandleInteractionCancelledCore(canvasDrawingControl);
            canvasDrawingControl.ResumeZoomStateCapturing();
            canvasDrawingControl.PushZoomState();
        }

        #endregion Methods
    }
}
