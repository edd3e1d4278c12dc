/*
 * Passes when a row's y is less than or equal to its x, so equal values such as (2, 2) pass.
 */
using Syrofen.Support.User;

namespace Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation
{
    public class CurveRowYValueMustBeLessThanXValueValidator : CurveRowCompareValidator
    {
        public CurveRowYValueMustBeLessThanXValueValidator(string collectionName, string xField, string yField, int elementID, int elementType)
            : base(MessageKeys._20190, collectionName, xField, yField, elementID, elementType)
        {
        }

        protected override bool ValidateImpl(double xVal, double yVal)
        {
            return yVal <= xVal;
        }
    }
}
