/*
 * A grab point at one location of a drawing object, identified by its index. Moving the handle
 * updates its own location and forwards the same move to the owner with that index. Hit testing
 * uses a square of 5 pixels around the location, converted into world units.
 */
using Syrofen.Support.Support;
using System;

namespace Syrofen.Drawing
{
    public class DrawingObjectHandle : IDrawingObjectHandle
    {
        public DrawingObjectHandle(IDrawingObject owner, GeometryPoint location, int index)
        {
            m_location = location;
            m_owner = owner;
            m_index = index;
        }

        public GeometryPoint Location
        {
            get { return m_location; }

            // Stores the new coordinates, then asks the owner to move the part at Index there, so
            // the handle and its owner stay in step.
            set
            {
                m_location.X = value.X;
                m_location.Y = value.Y;

                Owner.MoveTo(value.X, value.Y, Index);
            }
        }

        public IDrawingObject Owner { get { return m_owner; } }

        public int Index { get { return m_index; } }

        public bool ContainsPoint(double x, double y, IDrawingControl drawingControl)
        {
            GeometryPoint location = Location;

            GeometryPoint offset = drawingControl.DeviceToWorld(GeometryPoint.Empty);

            // The buffer in world units is the difference between two converted device points, 0
            // and 5 pixels. The absolute value keeps it positive when an axis is flipped. Example:
            // if 5 pixels map to -2.5 world units in y, the y tolerance is 2.5.
            GeometryPoint point = drawingControl.DeviceToWorld(new GeometryPoint(BUFFER, BUFFER));

            point.X = Math.Abs(point.X - offset.X);
            point.Y = Math.Abs(point.Y - offset.Y);

            // The comparisons are strict, so a point exactly on the buffer edge is a miss.
            if ((x > location.X - point.X) && (x < location.X + point.X) &&
                (y > location.Y - point.Y) && (y < location.Y + point.Y))
            {
                return true;
            }

            return false;
        }

        public void MoveBy(double x, double y)
        {
            m_location.X += x;
            m_location.Y += y;

            Owner.MoveBy(x, y, Index);
        }

        public void MoveTo(double x, double y)
        {
            Location = new GeometryPoint(x, y);
        }

        public bool IntersectsWith(GeometryRectangle rectangle)
        {
            return rectangle.Contains(Location);
        }

        /// <summary>
        /// Same test as IntersectsWith: a handle is a single point, so overlap and containment
        /// coincide.
        /// </summary>
        public bool IsContainedBy(GeometryRectangle rectangle)
        {
            return rectangle.Contains(Location);
        }

        private GeometryPoint m_location;

        private IDrawingObject m_owner;

        private int m_index;

        private const double BUFFER = 5.0;
    }
} //#End Namespace
