using System;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Domain
{
    /// <summary>
    /// Draws links one after another for the layout tool. Outside bend mode a left click ends the
    /// link at the click; in bend mode clicks add bends, and a double click ends it. Unless a
    /// handler cancels the completion, the next link starts where the last one stopped (see
    /// SetNextStartPoint); InteractionDone is raised when the chain ends.
    /// </summary>
    public class LayoutDrawingInteraction : PolylineDrawingInteraction
    {
        private bool m_bendMode;
        private bool m_cancelled;
        private bool m_chain;
        private GeometryPoint m_nextStartPoint;

        /// <summary>
        /// Where, in device coordinates, the last context menu was asked for.
        /// </summary>
        protected Point m_lastContextMenuPoint;

        public LayoutDrawingInteraction(IDrawingControl drawingControl, Point startPoint)
            : base(drawingControl, startPoint)
        {
            m_nextStartPoint = (GeometryPoint)Points[0];
        }

        public override string Name
        {
            get { return "Layout Interaction"; }
        }

        public bool BendMode
        {
            get { return m_bendMode; }
            set { m_bendMode = value; }
        }

        /// <summary>
        /// The world point at which the next chained link starts.
        /// </summary>
        public void SetNextStartPoint(GeometryPoint worldPoint)
        {
            m_nextStartPoint = worldPoint;
        }

        public override void HandleMouseDown(IDrawingControl drawingControl, MouseEventArgs e, Keys modifierKeys)
        {
            if (e.Button != MouseButtons.Left)
                return;

            if (BendMode && e.Clicks < 2)
            {
                base.HandleMouseDown(drawingControl, e, modifierKeys);
                return;
            }

            if (!BendMode)
                Points.Add(drawingControl.DeviceToWorld(new GeometryPoint(e.X, e.Y)));

            m_chain = false;
            m_cancelled = false;
            Complete(drawingControl);
            if (!m_isDone)
                return;

            if (m_chain && !m_cancelled)
            {
                // The same interaction goes on from the end of the link just made.
                Points.Clear();
                Points.Add(m_nextStartPoint);
                GeometryPoint start = drawingControl.WorldToDevice(m_nextStartPoint);
                StartPoint = new Point((int)start.X, (int)start.Y);
                ResetStopPoint();
                m_isDone = false;
                RestoreInteraction();
            }
            else if (!m_cancelled)
            {
                OnInteractionDone();
            }
        }

        protected override bool OnInteractionCompleted(IDrawingControl drawingControl)
        {
            m_chain = base.OnInteractionCompleted(drawingControl);
            return m_chain;
        }

        protected override void HandleInteractionCancelledCore(IDrawingControl drawingControl)
        {
            m_cancelled = true;
            base.HandleInteractionCancelledCore(drawingControl);
        }

        /// <summary>
        /// Done ends the layout: the interaction is cancelled.
        /// </summary>
        protected void HandleMenuItemDone_Click(object sender, EventArgs e)
        {
            CancelInteraction(m_drawingControl);
        }
    }
}
