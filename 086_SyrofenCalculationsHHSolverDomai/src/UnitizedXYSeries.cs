/*
 * A series of X and Y points with units, offering interpolation with optional linear extrapolation
 * and unit conversion. InterpolateValueAt caches X and Y arrays on first use, and Add, AddRange,
 * ChangeUnits and Dispose clear that cache so the next call rebuilds it. Edits made through
 * inherited List members do not clear the cache.
 */
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.NumericalMethods.Interpolation;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Domain
{
    public class UnitizedXYSeries : Series<Point>, IUnitizedXYSeries<Point>
    {
        #region Constructors

        public UnitizedXYSeries(UnitConversionManager.UnitIndex xUnitIndex, UnitConversionManager.UnitIndex yUnitIndex)
        {
            XUnitIndex = xUnitIndex;
            YUnitIndex = yUnitIndex;
        }

        public UnitizedXYSeries(int ownerId, int id, UnitConversionManager.UnitIndex xUnitIndex, UnitConversionManager.UnitIndex yUnitIndex)
            : base(ownerId, id)
        {
            XUnitIndex = xUnitIndex;
            YUnitIndex = yUnitIndex;
        }

        #endregion

        #region IUnitizedXYSeries<Point> implementation

        #region IUnitizedSeries<Point> implementation

        public UnitConversionManager.UnitIndex XUnitIndex { get; private set; }
        public UnitConversionManager.UnitIndex YUnitIndex { get; private set; }

        #region UnitizedXYSeries implementation

        public void Add(double time, double Y)
        {
            Add(new Point(time, Y));
            // Clearing after each point keeps the cache in step; AddRange clears it again after
            // its loop.
            XValues = null;
            YValues = null;
        }

        public void AddRange(double[] times, double[] yValues)
        {
            // Arrays of different lengths add nothing and leave the cache as it is.
            if (times.Length != yValues.Length)
            {
                return;
            }

            for (int index = 0; index < times.Length; ++index)
            {
                Add(times[index], yValues[index]);
            }
            XValues = null;
            YValues = null;
        }

        public override void Dispose()
        {
            XValues = null;
            YValues = null;
        }

        public double InterpolateValueAt(double x, InterpolationOptionType interpolationType)
        {
            // An empty series gives 0 for any x, and a single point gives its Y for any x.
            if (Count == 0) { return 0.0; }

            double[] xValues = XValues;
            double[] yValues = YValues;
            if (xValues == null || yValues == null)
            {
                ToArray(out xValues, out yValues);
                XValues = xValues;
                YValues = yValues;
            }

            double result = yValues[0];
            if (Count == 1) { return result; }
            // Exact hits on either end return the stored value without any arithmetic.
            if (x == xValues[0]) { return yValues[0]; }
            if (x == xValues[Count - 1]) { return yValues[Count - 1]; }

            // With NoExtrapolation, an x outside the range takes the nearest end value; any other
            // option extends the first or last segment.
            if (interpolationType == InterpolationOptionType.NoExtrapolation)
            {
                if (x < xValues[0]) { return yValues[0]; }
                if (x > xValues[Count - 1]) { return yValues[Count - 1]; }
            }
            else if (x < xValues[0])
            {
                // Example with points (1,10) and (3,20): the slope is (10-20)/(3-1) = -5, so x = 0
                // gives 10 + (-5)*(1-0) = 5, which lies on the line through both points.
                double extrapolatedSlope = (yValues[0] - yValues[1]) / (xValues[1] - xValues[0]);
                result = yValues[0] + extrapolatedSlope * (xValues[0] - x);
                return result;
            }
            else if (x > xValues[Count - 1])
            {
                // With the same points, x = 5 gives a slope of (20-10)/(3-1) = 5 and a result of
                // 20 + 5*2 = 30.
                double extrapolatedSlope = (yValues[Count - 1] - yValues[Count - 2]) / (xValues[Count - 1] - xValues[Count - 2]);
                result = yValues[Count - 1] + extrapolatedSlope * (x - xValues[Count - 1]);
                return result;
            }

            // Strictly inside the range Interpolator.Linear writes the value into result. An x
            // that fails every comparison, such as NaN, returns the first Y.
            if (x > xValues[0] && x < xValues[Count - 1])
            {
                double slope = 0;
                Interpolator.Linear(xValues, yValues, x, ref result, ref slope);
            }
            return result;
        }

        /// <summary>
        /// Converts each point from the series' current units into the requested units. The
        /// variables named old hold the requested units and those named new hold the current ones,
        /// so ConvertFrom(value, current unit) gives the value in the requested unit.
        /// </summary>
        public void ChangeUnits(UnitConversionManager.UnitIndex xUnitIndex, UnitConversionManager.UnitIndex yUnitIndex)
        {
            Unit oldUnitX = UnitConversionManager.Current.UnitAt(xUnitIndex);
            Unit oldUnitY = UnitConversionManager.Current.UnitAt(yUnitIndex);
            Unit newUnitX = UnitConversionManager.Current.UnitAt(XUnitIndex);
            Unit newUnitY = UnitConversionManager.Current.UnitAt(YUnitIndex);

            if (oldUnitX.Dimension != newUnitX.Dimension 
                || oldUnitY.Dimension != newUnitY.Dimension)
            {
                return;
            }

            for (int index = 0; index < Count; ++index)
            {
                Point p = new Point(oldUnitX.ConvertFrom(this[index].X, newUnitX), oldUnitY.ConvertFrom(this[index].Y, newUnitY));
                this[index] = p;
            }

            XUnitIndex = xUnitIndex;
            YUnitIndex = yUnitIndex;
            // The cached arrays hold values from before the conversion, so they are dropped.
            XValues = null;
            YValues = null;
        }

        /// <summary>
        /// Returns fresh arrays and does not fill the interpolation cache itself.
        /// </summary>
        public void ToArray(out double[] times, out double[] values)
        {
            times = new double[Count];
            values = new double[Count];
            for (int index = 0; index < Count; ++index)
            {
                Point p = this[index];
                times[index] = p.X;
                values[index] = p.Y;
            }
        }

        #endregion

        #endregion

        #endregion

        /// <summary>
        /// Null means InterpolateValueAt rebuilds the cache on its next call.
        /// </summary>
        private double[] XValues {  get; set; }
        private double[] YValues {  get; set; }
    }
}
