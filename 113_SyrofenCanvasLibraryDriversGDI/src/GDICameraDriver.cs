/*
 * Keeps the camera's world rectangle and changes it by zooming to given bounds, zooming in or out
 * by a fraction about its centre, or panning by an offset. Each of these turns four bounds into a
 * rectangle through BuildExtentsRectangle, stores it, and then raises ExtentsChanged unless
 * SuppressEvents is set. ReInitializeCamera puts back the starting rectangle without raising the
 * event. Dispose only drops the reference to the graphics wrapper.
 */
using System;
using Syrofen.CanvasLibrary.Framework;
using Syrofen.GraphicsLibrary.GDI.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Drivers.GDI
{
    internal sealed class GDICameraDriver : ICameraDriver
    {
        #region Class Data

        /// <summary>
        /// Starts as the rectangle FromLTRB builds from 0, 1, 1, 0; ReInitializeCamera restores
        /// exactly this value.
        /// </summary>
        private GeometryRectangle m_extents = GeometryRectangle.FromLTRB(0, 1, 1, 0);

        #endregion


        #region Properties

        #region ICameraDriver Implementation

        public GeometryRectangle Extents
        {
            get { return m_extents; }
        }

        public bool SuppressEvents
        {
            get { return m_suppressEvents; }
            set { m_suppressEvents = value; }
        }

        #endregion

        private GraphicsWrapper GraphicsWrapper
        {
            get { return m_graphicsWrapper; }
        }

        #endregion


        #region Construction

        public GDICameraDriver(GraphicsWrapper graphicsWrapper)
        {
            m_graphicsWrapper = graphicsWrapper;
        }

        #endregion


        #region Deterministic Finalization

        #region ICameraDriver Implementation

        public void Dispose()
        {
            m_graphicsWrapper = null;
        }

        #endregion

        #endregion


        #region Driver Methods

        #region ICameraDriver Implementation

        public void ReInitializeCamera()
        {
            // Unlike the zoom and pan methods, this reset raises no ExtentsChanged event.
            m_extents = GeometryRectangle.FromLTRB(0, 1, 1, 0);
        }

        /// <summary>
        /// Arguments come as left, right, bottom, top, an order that differs from FromLTRB's.
        /// </summary>
        public void ZoomExtents(double left, double right, double bottom, double top)
        {
            GeometryRectangle newExtents = BuildExtentsRectangle(left, right, bottom, top);
            m_extents = newExtents;
            OnExtentsChanged();
        }

        public void ZoomIn(double percent)
        {
            // A percent of 0 leaves the size unchanged but still raises the event. A percent of 1
            // would shrink the view to nothing, so it is rejected.
            if (percent < 0.0 || percent >= 1.0)
            {
                throw new ArgumentOutOfRangeException("percent", percent, "Value should be greater than or equal to zero and less than one.");
            }

            double width = this.Extents.Right - this.Extents.Left;
            double height = this.Extents.Top - this.Extents.Bottom;

            double newWidth = width - percent * width;
            double newHeight = height - percent * height;
            // Math.Abs keeps the difference positive, so each edge below moves inward by half of
            // it. Example: width 10 with percent 0.2 gives a new width of 8 and a difference of 2.
            // Left then moves right by 1 and right moves left by 1, which keeps the centre.
            double differenceWidth = Math.Abs(newWidth - width);
            double differenceHeight = Math.Abs(newHeight - height);

            double left = this.Extents.Left + 0.5 * differenceWidth;
            double right = this.Extents.Right - 0.5 * differenceWidth;

            double bottom = this.Extents.Bottom + 0.5 * differenceHeight;
            double top = this.Extents.Top - 0.5 * differenceHeight;

            GeometryRectangle newExtents = BuildExtentsRectangle(left, right, bottom, top);
            m_extents = newExtents;
            OnExtentsChanged();
        }

        public void ZoomOut(double percent)
        {
            // The upper bound matters here because percent 1 would make the divisor below zero.
            if (percent < 0.0 || percent >= 1.0)
            {
                throw new ArgumentOutOfRangeException("percent", percent, "Value should be greater than or equal to zero and less than one.");
            }

            double width = this.Extents.Right - this.Extents.Left;
            double height = this.Extents.Top - this.Extents.Bottom;

            double percentUsage = (1.0 - percent);
            // Dividing by (1 - percent) undoes a ZoomIn with the same percent. Example: width 8
            // with percent 0.2 gives 8 / 0.8 = 10, a difference of 2, so each side moves out by 1.
            double newWidth = (width / percentUsage);
            double newHeight = (height / percentUsage);

            double differenceWidth = Math.Abs(newWidth - width);
            double differenceHeight = Math.Abs(newHeight - height);

            double left = this.Extents.Left - 0.5 * differenceWidth;
            double right = this.Extents.Right + 0.5 * differenceWidth;

            double bottom = this.Extents.Bottom - 0.5 * differenceHeight;
            double top = this.Extents.Top + 0.5 * differenceHeight;

            GeometryRectangle newExtents = BuildExtentsRectangle(left, right, bottom, top);
            m_extents = newExtents;
            OnExtentsChanged();
        }

        public void Pan(double x, double y)
        {
            // Adds x and y in world units to both edges of each axis, so the size stays the same.
            GeometryRectangle newExtents = BuildExtentsRectangle(this.Extents.Left + x,
                this.Extents.Right + x, this.Extents.Bottom + y, this.Extents.Top + y);
            m_extents = newExtents;
            OnExtentsChanged();
        }

        #endregion

        private void OnExtentsChanged()
        {
            // When SuppressEvents is true the extents still change; only the notification is
            // skipped.
            if (SuppressEvents == false && ExtentsChanged != null)
            {
                ExtentsChanged(this, EventArgs.Empty);
            }
        }

        private GeometryRectangle BuildExtentsRectangle(double left, double right, double bottom, double top)
        {
            // The origin is (left, top) and the width is right - left, which keeps its sign. The
            // height is always -|top - bottom|, whichever of bottom and top is larger. Example:
            // left 0, right 1, bottom 0, top 1 gives origin (0, 1), width 1, height -1.
            return new GeometryRectangle(left, top, right - left, -1.0 * Math.Abs(top - bottom));
        }

        #endregion

        #region Class Data

        private GraphicsWrapper m_graphicsWrapper;

        private bool m_suppressEvents;

        #endregion

        #region ICameraDriver Implementation

        /// <summary>
        /// Raised only through OnExtentsChanged.
        /// </summary>
        public event System.EventHandler ExtentsChanged;

        #endregion
    }
}
