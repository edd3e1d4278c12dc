/*
 * Collects a polyline in world coordinates: the press that creates the interaction adds the first
 * point, and each later left mouse down adds another. While the mouse moves, the base class calls
 * DrawInteraction, which XOR-draws the committed points plus a rubber-band segment to the cursor
 * and remembers what it drew so the next draw can remove it. A context menu offers Done and, when
 * there are at least three points, Close, which marks the line as closed before completing.
 * Completion appends the final stop point and erases the preview, while cancellation only erases
 * it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Resources.Cursors;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Interactions
{
    public class LinePrimitiveCanvasInteraction : CanvasInteractionBase<List<GeometryPoint>>
    {
        #region Fields

        /// <summary>
        /// Set only through the Close menu item and exposed to completion handlers through
        /// IsClosed.
        /// </summary>
        private bool m_isClosed;
        /// <summary>
        /// Exactly what was last XOR-drawn, or null when no preview is on screen; used to remove
        /// that drawing.
        /// </summary>
        private GeometryPoint[] m_lastWorldPolylinePoints;

        #endregion Fields

        #region Constructors

        public LinePrimitiveCanvasInteraction(
            ICanvasDrawingControl canvasDrawingControl, Point startPoint)
            : base("LinePrimitiveCanvasInteraction", canvasDrawingControl, startPoint, false, false)
        {
            GeometryPoint worldStartPoint = canvasDrawingControl.TransformWindowToWorld(startPoint);

            Geometry = new List<GeometryPoint>();
            // The start point is committed here, so Geometry is never empty once the interaction
            // has been constructed.
            AddPoint(worldStartPoint);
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

        public bool IsClosed
        {
            get { return m_isClosed; }
            protected set { m_isClosed = value; }
        }

        public GeometryPoint[] Points
        {
            // ToArray copies the list into a new array, so callers cannot change Geometry through
            // this property.
            get { return Geometry.ToArray(); }
        }
 
        #endregion Properties

        #region Methods

        public override void HandleMouseDown(ICanvasDrawingControl canvasDrawingControl, MouseEventArgs mouseArgs, Keys modifierKeys)
        {
            base.HandleMouseDown(canvasDrawingControl, mouseArgs, modifierKeys);

            if (mouseArgs.Button == MouseButtons.Left)
            {
                GeometryPoint worldPoint = canvasDrawingControl.TransformWindowToWorld(new Point(mouseArgs.X, mouseArgs.Y));
                // Only the left button commits a vertex; the preview segment follows on the next
                // mouse move.
                AddPoint(worldPoint);
            }
        }

        protected void AddPoint(GeometryPoint point)
        {
            Geometry.Add(point);
        }

        protected override void DrawInteraction(ICanvasDrawingControl canvasDrawingControl, Point startPoint, Point stopPoint)
        {
            // startPoint is ignored, because the line always runs through the committed points to
            // stopPoint.
            DrawPolylines(canvasDrawingControl, stopPoint, true);
        }

        protected override void HandleInteractionCompletedCore(ICanvasDrawingControl canvasDrawingControl, MouseEventArgs mouseArgs)
        {
            base.HandleInteractionCompletedCore(canvasDrawingControl, mouseArgs);

            // StopPoint was set from the mouse args by HandleInteractionCompleted just before this
            // hook runs.
            GeometryPoint worldStopPoint = canvasDrawingControl.TransformWindowToWorld(StopPoint);
            AddPoint(worldStopPoint);
            EraseLastPolyline(canvasDrawingControl);
        }

        protected override void HandleInteractionCancelledCore(ICanvasDrawingControl canvasDrawingControl)
        {
            base.HandleInteractionCancelledCore(canvasDrawingControl);
            EraseLastPolyline(canvasDrawingControl);
        }

        protected override void HandleCanvasDrawingControlRedrawn(ICanvasDrawingControl canvasDrawingControl)
        {
            // Passes false, so only the current polyline is drawn and the stored one is not drawn
            // again; nothing happens before the first preview.
            if (LastWorldPolylinePoints != null)
                DrawPolylines(canvasDrawingControl, StopPoint, false);
        }

        protected override void HandleCanvasDrawingControlViewChanged(ICanvasDrawingControl canvasDrawingControl)
        {
            if (LastWorldPolylinePoints != null && canvasDrawingControl != null)
                DrawPolylines(canvasDrawingControl, StopPoint, false);
        }

        protected override ContextMenu GetContextMenu(ICanvasDrawingControl canvasDrawingControl, MouseEventArgs mouseArgs)
        {
            ContextMenu contextMenu = new ContextMenu();
                  

            // Close is offered only with at least three points; with fewer, the menu holds just
            // Done.
            if (Geometry.Count >= 3)
            {
                MenuItem menuItemClose = new MenuItem();
                menuItemClose.Text = TextManager.Current["canvasInteractionClose"];
                menuItemClose.Click += new System.EventHandler(MenuItemClose_Click);
                contextMenu.MenuItems.Add(menuItemClose);
                contextMenu.MenuItems.Add(new MenuItem("-") ) ;
            }

            MenuItem menuItemDone = new MenuItem();
            menuItemDone.Text = TextManager.Current["canvasInteractionDone"];
            menuItemDone.Click += new System.EventHandler(MenuItemDone_Click);
            contextMenu.MenuItems.Add(menuItemDone);           
            
            return contextMenu;
        }

        #endregion Methods

        #region Private Properties

        private GeometryPoint[] LastWorldPolylinePoints
        {
            get { return m_lastWorldPolylinePoints; }
            set { m_lastWorldPolylinePoints = value; }
        }

        #endregion Private Properties

        #region Helper Methods

        private void DrawPolylines(ICanvasDrawingControl canvasDrawingControl, Point stopPoint, bool eraseOldPolyline)
        {
            GeometryPoint worldStopPoint = 
                canvasDrawingControl.TransformWindowToWorld(stopPoint);

            GeometryPoint[] worldPoints = Points;
            // Example: Geometry holds A and B and the cursor maps to C, so this array becomes [A,
            // B, C] with length 3.
            GeometryPoint[] lastWorldPolylinePoints = new GeometryPoint[worldPoints.Length + 1];

            Array.Copy(worldPoints, lastWorldPolylinePoints, worldPoints.Length);
            lastWorldPolylinePoints[lastWorldPolylinePoints.Length - 1] = worldStopPoint;

            GeometryPoint[][] worldPolylines;
            // The previous array is passed first so the XOR draw clears it before the new one
            // appears; when there is no previous drawing, only the new polyline is drawn.
            if (eraseOldPolyline && LastWorldPolylinePoints != null)
            {
                worldPolylines = new GeometryPoint[][] { LastWorldPolylinePoints, lastWorldPolylinePoints };
            }
            else
            {
                worldPolylines = new GeometryPoint[][] { lastWorldPolylinePoints };
            }

            canvasDrawingControl.DrawXORPolylines(worldPolylines);
            // Stored so that the next call, or EraseLastPolyline, can remove exactly this drawing.
            LastWorldPolylinePoints = lastWorldPolylinePoints;
        }

        private void EraseLastPolyline(ICanvasDrawingControl canvasDrawingControl)
        {
            if (LastWorldPolylinePoints != null)
                canvasDrawingControl.DrawXORPolylines(
                    new GeometryPoint[][] { LastWorldPolylinePoints });
            // Cleared unconditionally, so a second call draws nothing.
            LastWorldPolylinePoints = null;
        }
        #endregion Helper Methods

        #region Events Handling

        void MenuItemDone_Click(object sender, EventArgs e)
        {
            // Uses the last committed vertex, converted back to window coordinates, as the stop
            // point and builds a left-button click so the normal completion path can run from the
            // menu.
            Point stopPoint = 
                CanvasDrawingControl.TransformWorldToWindow(Geometry[Geometry.Count-1]);
            HandleInteractionCompleted(CanvasDrawingControl, new MouseEventArgs(
                MouseButtons.Left, 1,stopPoint.X, stopPoint.Y, 0));
            
        }

        void MenuItemClose_Click(object sender, EventArgs e)
        {            
            // With fewer than three points, this returns without closing or completing.
            if (Geometry.Count < 3)
                return;            

            // Set before completion so that InteractionCompleted subscribers see the closed state.
            IsClosed = true;
            MenuItemDone_Click(sender, e);
        }

        #endregion Events Handling
    }
}
