/*
 * Carries the data of one failed (x, y) row comparison. The base class holds the x field as
 * SourceField and the x value as TestValue, and this class adds the y field and the y value.
 */
using Syrofen.Support.User;

namespace Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation
{
    public class CurveRowCompareValidatorArgs : CurveRowValidatorArgs
    {
        string _YField;
        double _YVal;

        public CurveRowCompareValidatorArgs(string collectionLabel, string xField, string yField, int elementID, int elementType, double xVal, double yVal) 
            : base(collectionLabel, xField, elementID, elementType, xVal)
        {
            _YVal = yVal;
            _YField = yField;
        }

        public string XField
        {
            get
            {
                return SourceField;
            }
        }

        public string YField
        {
            get
            {
                return _YField;
            }
        }

        /// <summary>
        /// Unboxes TestValue as a double; the constructor passes the x value, which is a double, to
        /// the base class as that value.
        /// </summary>
        public double XVal
        {
            get
            {
                return (double) TestValue;
            }
        }

        public double YVal
        {
            get
            {
                return _YVal;
            }
        }
    }
}
