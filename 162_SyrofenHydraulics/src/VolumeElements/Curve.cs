/*
 * Holds an ordered list of (X, Y) points, each with an optional void-space factor, and answers
 * linear interpolation queries. Interpolation only works if points are added in ascending X. Each
 * lookup walks the list from the start.
 */
using System.Collections.Generic;

namespace Syrofen.Hydraulics.VolumeElements
{
    public class Curve
    {
        public void AddPoint(double x, double y)
        {
            CurvePoint point = new CurvePoint(x, y);
            _points.Add(point);
        }
        public void AddPoint(double x, double y, double voidSpace)
        {
            CurvePoint point = new CurvePoint(x, y, voidSpace);
            _points.Add(point);
        }
        public void InsertPoint(int index, double x, double y)
        {
            CurvePoint point = new CurvePoint(x, y);
            _points.Insert(index, point);
        }
        /// <summary>
        /// On an exact X match the stored point is returned, keeping its VoidSpace. Otherwise a new
        /// point is interpolated between its neighbours, and its VoidSpace is NaN. An X below the
        /// first point is extrapolated from the first two points. An X past the last point returns
        /// the last point, and an empty curve throws. For example, points (0,0),(2,4) and x = 1
        /// give (1,2).
        /// </summary>
        public CurvePoint GetInterpolatedPointForX(double x)
        {
            int i = 0;
            CurvePoint point = _points[i];
            if (x == point.X)
            {
                return point;
            }

            for (i = 1; i < _points.Count; i++)
            {
                point = _points[i];
                if (point.X == x)
                {
                    return point;
                }
                else if (x < point.X)
                {
                    return GetInterpolatedPoint(x, _points[i - 1], _points[i]);
                }

            }

            return point;

        }

        public int Count
        {
            get { return _points.Count; }
        }

        public CurvePoint this[int index]
        {
            get
            {
                return _points[index];
            }
        }

        private CurvePoint GetInterpolatedPoint(double x, CurvePoint point1, CurvePoint point2)
        {
            // On a curve with ascending X the divisor is positive.
            double slope = (point2.Y - point1.Y) / (point2.X - point1.X);
            double deltaX = x - point1.X;

            double deltaY = slope * deltaX;

            return new CurvePoint(x, point1.Y + deltaY);
        }

        #region CurvePoint Class

        public class CurvePoint
        {
            private double _x;
            private double _y;

            public CurvePoint(double x, double y)
                : this(x, y, double.NaN)
            {
            }
            /// <summary>
            /// NaN means no void-space factor was given; ElevationArea and ElevationVolume skip
            /// scaling when they find NaN.
            /// </summary>
            private double _voidSpace = double.NaN;
            public CurvePoint(double x, double y, double voidSpace)
            {
                _x = x;
                _y = y;
                _voidSpace = voidSpace;
            }
            public double X
            {
                get { return _x; }
                set { _x = value; }
            }
            public double Y
            {
                get { return _y; }
                set { _y = value; }
            }
            public double VoidSpace
            {
                get { return _voidSpace; }
                set { _voidSpace = value; }
            }
        }
        #endregion

        List<CurvePoint> _points = new List<CurvePoint>();
    }
}
