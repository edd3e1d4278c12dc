/*
 * Turns a depth–width table (X is depth, Y is width) into two station–elevation profiles centred
 * on the widest row. Channel covers the rows up to the widest one, and Cover covers the rows from
 * it onward. Convert must run before the properties are read. Its steps set shared fields in
 * order, and each step uses the results of the one before.
 */
using System;
using System.Linq;
using Syrofen.Support.Support;

namespace Syrofen.FenleLix.Domain.Bentley2
{
    public class DepthWidthsToStatElevationsConverter
    {

        #region Conversion operations

        /// <summary>
        /// Always returns true. A null array is not handled; an empty one yields two lists of 11
        /// zero points each.
        /// </summary>
        public bool Convert(GeometryPoint[] depthWidthPoints)
        {
            _SourceDepthWidthPoints = depthWidthPoints;
            FindCurveCharacteristics();
            SplitSourcePoints();
            BuildChannelPoints();
            BuildCoverPoints();
            return true;
        }

        /// <summary>
        /// Both maxima start at double.MinValue, so MaxRise ends as the largest depth and MaxWidth
        /// as the largest width. Because the test is a strict &gt;, the first of several rows with
        /// equal maximum width becomes the split.
        /// </summary>
        private void FindCurveCharacteristics()
        {
            _MaxWidth = double.MinValue;
            _MaxRise = double.MinValue;
            _SplitIndex = -1;

            for (int pointIndex = 0; pointIndex < _SourceDepthWidthPoints.Length; pointIndex++)
            {
                GeometryPoint depthWidthPoint = _SourceDepthWidthPoints[pointIndex];

                _MaxRise = Math.Max(_MaxRise, depthWidthPoint.X);

                if (depthWidthPoint.Y > _MaxWidth)
                {
                    _SplitIndex = pointIndex;
                    _MaxWidth = depthWidthPoint.Y;
                }
            }
        }



        private void SplitSourcePoints()
        {
            // The split row belongs to both halves. For rows (0,0),(0.5,1),(1,2),(1.5,1),(2,0) the
            // split is 2, so the bottom half holds rows 0–2 and the top half holds rows 2–4.
            _BottomDepthWidths = _SourceDepthWidthPoints.Take(_SplitIndex + 1).ToArray();
            _TopDepthWidths = _SourceDepthWidthPoints.Skip(_SplitIndex).ToArray();
        }

        private void BuildChannelPoints()
        {
            if (_BottomDepthWidths.Length > 0)
            {
                // A nonzero width on the first row means that end of the profile is flat, so both
                // of its edges are kept as separate points.
                bool isFlatSoffit = _BottomDepthWidths[0].Y > 0;
                // Reversed so that the profile runs from the widest row down to the invert (a reversed
                // copy: the array's own Reverse now binds to the in-place span one, which returns nothing).
                _ChannelPoints = BuildGeometryPoints(Enumerable.Reverse(_BottomDepthWidths).ToArray(), isFlatSoffit);
            }
            else
            {
                _ChannelPoints = EmptyPointList();
            }
        }

        

        private void BuildCoverPoints()
        {
            if (_TopDepthWidths.Length > 0)
            {
                // Same flatness test as for the channel, applied to the last row.
                bool isFlatCover = _TopDepthWidths[_TopDepthWidths.Length - 1].Y > 0;
                _CoverPoints = BuildGeometryPoints(_TopDepthWidths, isFlatCover);
            }
            else
            {
                _CoverPoints = EmptyPointList();
            }
        }

        private GeometryPoint[] EmptyPointList()
        {
            return Enumerable.Repeat(new GeometryPoint(0,0), 11).ToArray();
        }

        /// <summary>
        /// Centres each row on MaxWidth/2. For example, with MaxWidth 2, a width of 1 at depth 0.5
        /// gives dWidth 1, a left point of (0.5,0.5) and a right point of (1.5,0.5).
        /// </summary>
        private void GetBoundingStationElevationsForDepthWidth(GeometryPoint depthWidth, out GeometryPoint leftPoint, out GeometryPoint rightPoint)
        {
            double dWidth = _MaxWidth - depthWidth.Y;
            leftPoint = new GeometryPoint(dWidth / 2, depthWidth.X);
            rightPoint = new GeometryPoint(_MaxWidth - (dWidth / 2), depthWidth.X);
        }

        private GeometryPoint[] BuildGeometryPoints(GeometryPoint[] depthWidthPoints, bool isFlat)
        {
            // Create an entry for each point, as well as for 
            // the centerline between each point.
            // So, 5 points should yield 9 entries.
            int arraySize = (isFlat)
                ? 2 * depthWidthPoints.Length
                : 2 * depthWidthPoints.Length - 1;

            GeometryPoint leftPoint, rightPoint;

            // Left points fill the array from the start and right points from the end, so the
            // first row forms the outermost pair.
            int leftIndex = 0;
            int rightIndex = arraySize - 1;
            var points = new GeometryPoint[arraySize];

            // When the end is not flat, the last row's left and right points land in the same
            // middle slot, with the right one overwriting the left. For a last row of width 0 both
            // points are (MaxWidth/2, depth) anyway. In the example, the reversed rows
            // (1,2),(0.5,1),(0,0) give (0,1),(0.5,0.5),(1,0),(1.5,0.5),(2,1).
            for (int pointCounter = 0; pointCounter < depthWidthPoints.Length; pointCounter++)
            {
                GetBoundingStationElevationsForDepthWidth(depthWidthPoints[pointCounter], out leftPoint, out rightPoint);
                points[leftIndex++] = leftPoint;
                points[rightIndex--] = rightPoint;
            }

            return points;
        }

        #endregion

        #region Convenience properties

        public GeometryPoint[] Channel
        {
            get
            {
                return _ChannelPoints;
            }
        }

        public GeometryPoint[] Cover
        {
            get
            {
                return _CoverPoints;
            }
        }

        public double MaxRise
        {
            get
            {
                return _MaxRise;
            }
        }

        public double MaxWidth
        {
            get
            {
                return _MaxWidth;
            }
        }

        #endregion

        #region status

        private double _MaxRise;
        private double _MaxWidth;
        private int _SplitIndex ;
        private GeometryPoint[] _SourceDepthWidthPoints;
        private GeometryPoint[] _BottomDepthWidths;
        private GeometryPoint[] _TopDepthWidths;
        private GeometryPoint[] _ChannelPoints;
        private GeometryPoint[] _CoverPoints;

        #endregion
    }
}
