/*
 * Drags the current selection, or a single object handle when one is given, and reports the drag
 * as a world-space offset. The base class tracks the mouse and calls DrawInteraction, which
 * previews the move either through the canvas SelectionOffset or by moving the handle temporarily.
 * A left mouse release ends the interaction: it completes only when more than 300 ms have passed
 * since construction and the pointer has moved, and otherwise it cancels. Both endings clear
 * SelectionOffset, and completion stores the offset in Geometry for InteractionCompleted
 * subscribers.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Resources.Cursors;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Interactions
{
    public class CanvasObjectSelectionCanvasInteraction : CanvasInteractionBase<GeometryPoint>
    {
        #region Constants

        /// <summary>
        /// Minimum press duration before a release counts as a move; for example, a release after
        /// 250 ms cancels even if the mouse travelled.
        /// </summary>
        private const double TIME_THREASHOLD_IN_MILLISECONDS = 300;

        #endregion Constants

        #region Fields

        private DateTime m_startTime;
        private ICanvasObjectHandle m_canvasObjectHandle = null;

        #endregion Fields

        #region Constructors

        public CanvasObjectSelectionCanvasInteraction(
            ICanvasDrawingControl canvasDrawingControl, Point startPoint)
            : this(canvasDrawingControl, startPoint, null) { }
 
        public CanvasObjectSelectionCanvasInteraction(
            ICanvasDrawingControl canvasDrawingControl, Point startPoint, 
            ICanvasObjectHandle canvasObjectHandle) :
            base("CanvasObjectSelectionCanvasInteraction", canvasDrawingControl, startPoint, false, false)
        {
            Geometry = GeometryPoint.Empty;
            // Measured from construction, which is the moment the drag began.
            m_startTime = DateTime.Now;
            m_canvasObjectHandle = canvasObjectHandle;
        }

        #endregion Constructors

        #region Properties
 
        public override Cursor Cursor
        {
            get { return CanvasCursorManager.Current.Cross; }
        }

        public override bool IsNavigation
        {
            get { return false; }
        }

        public ICanvasObjectHandle Handle
        {
            get { return m_canvasObjectHandle; }
        }
        #endregion Properties

        #region Methods

        public override void HandleMouseUp(ICanvasDrawingControl canvasDrawingControl, MouseEventArgs mouseArgs, Keys modifierKeys)
        {
            base.HandleMouseUp(canvasDrawingControl, mouseArgs, modifierKeys);

            if (mouseArgs.Button == MouseButtons.Left)
            {
                TimeSpan totalSpan = DateTime.Now - StartTime;
                // Any non-zero distance counts, so releasing on the press pixel always cancels.
                bool sufficientlyMoved = GeometryLibrary.GetDistance(StartPoint.X, StartPoint.Y, mouseArgs.X, mouseArgs.Y) > 0;
                
                if (totalSpan.TotalMilliseconds > TIME_THREASHOLD_IN_MILLISECONDS && sufficientlyMoved)
                {
                    HandleInteractionCompleted(canvasDrawingControl, mouseArgs);
                }
                else
                {
                    HandleInteractionCancelled(canvasDrawingControl);
                }
            }
        }

        protected override void DrawInteraction(ICanvasDrawingControl canvasDrawingControl, Point startPoint, Point stopPoint)
        {
            // The base mouse move keeps StartPoint fixed, so offset is the total drag in world
            // units rather than the last step.
            GeometryPoint worldStartPoint = canvasDrawingControl.TransformWindowToWorld(startPoint);
            GeometryPoint worldStopPoint = canvasDrawingControl.TransformWindowToWorld(stopPoint);
            GeometryPoint offset = worldStopPoint - worldStartPoint;

            // The handle is moved by offset, the control is redrawn, and the handle is then moved
            // back by the negated offset, so the redraw shows the move while the net MoveBy total
            // stays zero.
            if (Handle != null)
                Handle.MoveBy(offset, true);
            else
                canvasDrawingControl.Canvas.SelectionOffset = offset;

            canvasDrawingControl.Redraw();

            if (Handle != null)
                Handle.MoveBy(new GeometryPoint(-offset.X, -offset.Y), true);
        }

        protected override void HandleInteractionCompletedCore(ICanvasDrawingControl canvasDrawingControl, MouseEventArgs mouseArgs)
        {
            base.HandleInteractionCompletedCore(canvasDrawingControl, mouseArgs);
            
            // The preview offset is cleared here; after completion the final offset is kept only
            // in Geometry.
            canvasDrawingControl.Canvas.SelectionOffset = GeometryPoint.Empty;
            GeometryPoint worldStartPoint = canvasDrawingControl.TransformWindowToWorld(StartPoint);
            GeometryPoint worldStopPoint = canvasDrawingControl.TransformWindowToWorld(StopPoint);
            // Example: a press at window (10,10) and a release at (40,30) store the world-space
            // difference between those two points.
            Geometry = worldStopPoint - worldStartPoint;
        }

        protected override void HandleInteractionCancelledCore(ICanvasDrawingControl canvasDrawingControl)
        {
            base.HandleInteractionCancelledCore(canvasDrawingControl);
            canvasDrawingControl.Canvas.SelectionOffset = GeometryPoint.Empty;
        }

        #endregion Methods

        #region Private Properties

        private DateTime StartTime
        {
            get { return m_startTime; }
        }

        #endregion Private Properties
    }
}
