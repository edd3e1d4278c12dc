/*
 * Tracks running minimum and maximum x and y values, fed one at a time as the curve mapper does
 * for each point.
 */
using System;

namespace Syrofen.SwmmInputBuilder
{
    /// <summary>
    /// Keeps track of the smallest and largest x and y values of a curve
    /// </summary>
    public class CurveStatistics
    {
        #region private fields
        /// <summary>
        /// Each extreme starts at the far end of the double range, so the first tested value
        /// replaces it; before any test, each Max is below its Min.
        /// </summary>
        private double _MaxX = double.MinValue;
        private double _MaxY = double.MinValue;
        private double _MinX = double.MaxValue;
        private double _MinY = double.MaxValue;
        #endregion

        public CurveStatistics()
        { }

        public void TestX(double val)
        {
            // Example: TestX(3) then TestX(-1) leaves MaxX at 3 and MinX at -1.
            _MaxX = Math.Max(_MaxX, val);
            _MinX = Math.Min(_MinX, val);
        }

        public void TestY(double val)
        {
            _MaxY = Math.Max(_MaxY, val);
            _MinY = Math.Min(_MinY, val);
        }

        public double MaxX
        {
            get { return _MaxX; }
        }

        public double MaxY
        {
            get { return _MaxY; }
        }

        public double MinX
        {
            get { return _MinX; }
        }

        public double MinY
        {
            get { return _MinY; }
        }
    }
}
