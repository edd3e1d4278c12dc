/*
 * Lets the user drag or click out a rectangle, previewed with XOR selection rectangles and
 * reported in world coordinates. With useTwoClicks the interaction completes on the next left
 * mouse down; otherwise it completes on left mouse up. Each mouse move redraws the preview from
 * the fixed world start point to the cursor and replaces the previous rectangle. That previous
 * rectangle is kept so it can be erased on completion or cancellation, or drawn again after the
 * control refreshes.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Syrofen.Support.Support;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Resources.Cursors;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Interactions
{
    public class RectangleCanvasInteraction : CanvasInteractionBase<GeometryRectangle>
    {
        #region Fields
        
        /// <summary>
        /// Chooses whether HandleMouseDown or HandleMouseUp ends the interaction.
        /// </summary>
        private bool m_useTwoClicks;
        /// <summary>
        /// Last rectangle drawn on screen; Empty means there is nothing to erase.
        /// </summary>
        private GeometryRectangle m_lastWorldRectangle = GeometryRectangle.Empty;
        /// <summary>
        /// Converted once at construction, so later view changes do not move the start corner in
        /// world space.
        /// </summary>
        private GeometryPoint m_worldStartPoint = GeometryPoint.Empty;

        #endregion Fields

        #region Constructors

        public RectangleCanvasInteraction(
            ICanvasDrawingControl canvasDrawingControl, Point startPoint, bool useTwoClicks) :
            base("RectangleCanvasInteraction", canvasDrawingControl, startPoint, false, false)
        {
            m_useTwoClicks = useTwoClicks;
            Geometry = GeometryRectangle.Empty;
            m_worldStartPoint = 
                canvasDrawingControl.TransformWindowToWorld(startPoint);

        }

        #endregion Constructors

        #region Properties

        public override Cursor Cursor
        {
            get { return CanvasCursorManager.Current.Cross; }
        }

        public override bool IsNavigation
        {
            get { return true; }
        }

        #endregion Properties

        #region Methods

        public override void HandleMouseUp(ICanvasDrawingControl canvasDrawingControl, MouseEventArgs mouseArgs, Keys modifierKeys)
        {
            base.HandleMouseUp(canvasDrawingControl, mouseArgs, modifierKeys);

            if (!UseTwoClicks && mouseArgs.Button == MouseButtons.Left)
            {
                HandleInteractionCompleted(canvasDrawingControl, mouseArgs);
            }
        }

        public override void HandleMouseDown(ICanvasDrawingControl canvasDrawingControl, MouseEventArgs mouseArgs, Keys modifierKeys)
        {
            base.HandleMouseDown(canvasDrawingControl, mouseArgs, modifierKeys);

            if (UseTwoClicks && mouseArgs.Button == MouseButtons.Left)
            {
                HandleInteractionCompleted(canvasDrawingControl, mouseArgs);
            }
        }

        protected override void DrawInteraction(ICanvasDrawingControl canvasDrawingControl, Point startPoint, Point stopPoint)
        {
            DrawRectangles(canvasDrawingControl, stopPoint, true);
        }

        protected override void HandleInteractionCompletedCore(ICanvasDrawingControl canvasDrawingControl, MouseEventArgs mouseArgs)
        {
            base.HandleInteractionCompletedCore(canvasDrawingControl, mouseArgs);

            GeometryPoint worldStopPoint = canvasDrawingControl.TransformWindowToWorld(StopPoint);
            // Corners are normalised so left and right are the min and max X, and top and bottom
            // are the max and min Y. Example: start (8,1) and stop (2,5) give left 2, top 5, right
            // 8, bottom 1, the same result as start (2,5) and stop (8,1).
            Geometry = GeometryRectangle.FromLTRB(Math.Min(WorldStartPoint.X, worldStopPoint.X), 
                Math.Max(WorldStartPoint.Y, worldStopPoint.Y), Math.Max(WorldStartPoint.X, worldStopPoint.X),
                Math.Min(WorldStartPoint.Y, worldStopPoint.Y));
            // Erased after Geometry is set, so the preview is gone before InteractionCompleted is
            // raised.
            EraseLastRectangle(canvasDrawingControl);
        }

        protected override void HandleInteractionCancelledCore(ICanvasDrawingControl canvasDrawingControl)
        {
            base.HandleInteractionCancelledCore(canvasDrawingControl);
            EraseLastRectangle(canvasDrawingControl);
        }

        protected override void HandleCanvasDrawingControlRedrawn(ICanvasDrawingControl canvasDrawingControl)
        {
            // Draws the current rectangle without drawing the stored one again, and only once a
            // preview has been shown.
            if (!LastWorldRectangle.IsEmpty)
                DrawRectangles(canvasDrawingControl, StopPoint, false);
        }

        protected override void HandleCanvasDrawingControlViewChanged(ICanvasDrawingControl canvasDrawingControl)
        {
            // Same as after a redraw, but also skipped when the control is null.
            if (!LastWorldRectangle.IsEmpty && canvasDrawingControl != null)
                DrawRectangles(canvasDrawingControl, StopPoint, false);
        }

        #endregion Methods

        #region Private Properties

        private GeometryRectangle LastWorldRectangle
        {
            get { return m_lastWorldRectangle; }
            set { m_lastWorldRectangle = value; }
        }

        private GeometryPoint WorldStartPoint
        {
            get { return m_worldStartPoint; }
        }

        private bool UseTwoClicks
        {
            get { return m_useTwoClicks; }
        }

        #endregion Private Properties

        #region Helper Methods

        private void DrawRectangles(ICanvasDrawingControl canvasDrawingControl, Point stopPoint, bool eraseOldRectangle)
        {
            GeometryPoint worldStopPoint = 
                canvasDrawingControl.TransformWindowToWorld(stopPoint);
            // Same normalisation as in HandleInteractionCompletedCore.
            GeometryRectangle worldRectangle = GeometryRectangle.FromLTRB(Math.Min(WorldStartPoint.X, worldStopPoint.X), 
                Math.Max(WorldStartPoint.Y, worldStopPoint.Y), Math.Max(WorldStartPoint.X, worldStopPoint.X),
                Math.Min(WorldStartPoint.Y, worldStopPoint.Y));

            GeometryRectangle[] worldRectangles;
            if (eraseOldRectangle && !LastWorldRectangle.IsEmpty)
            {
                // Erasing and drawing the new selection rect...
                worldRectangles = new GeometryRectangle[] { LastWorldRectangle, worldRectangle };
            }
            else
            {
                // Nothing was drawn yet or no erase requested.  Just draw the new rectangle.
                worldRectangles = new GeometryRectangle[] { worldRectangle };
            }

            canvasDrawingControl.DrawXORSelectionRectangles(worldRectangles);
            // Remembered so that the next move, or EraseLastRectangle, clears exactly this
            // rectangle.
            LastWorldRectangle = worldRectangle;
        }

        private void EraseLastRectangle(ICanvasDrawingControl canvasDrawingControl)
        {
            if (!LastWorldRectangle.IsEmpty)
            {
                // Erasing the last selection rect...
                GeometryRectangle[] worldRectangles = new GeometryRectangle[] { LastWorldRectangle };
                canvasDrawingControl.DrawXORSelectionRectangles(worldRectangles);
                // Reset so that a second erase draws nothing.
                LastWorldRectangle = GeometryRectangle.Empty;
            }
        }

        #endregion Helper Methods
    }
}
