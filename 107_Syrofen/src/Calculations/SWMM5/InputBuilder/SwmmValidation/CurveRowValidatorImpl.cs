/*
 * Implements the single-value curve-row rules. The rules about order keep the previous value and
 * update it on every call, so rows must come in curve order; the sign rules keep no state.
 */
using Syrofen.Support.User;

namespace Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation
{
    public class CurveRowMustBeIncreasingValidator : CurveRowValidator
    {
        /// <summary>
        /// Starting at MinValue lets the first row pass unless it is MinValue itself; 1, 3, 3 fails
        /// on the second 3.
        /// </summary>
        double _PreviousValue = double.MinValue;

        public CurveRowMustBeIncreasingValidator(string collectionName, string collectionField, int elementID, int elementType) : base(MessageKeys._20179, collectionName, collectionField, elementID, elementType)
        {
        }

        protected override bool ValidateImpl(double val)
        {
            bool result = val > _PreviousValue;
            // Stored whether or not the check passed, so each value is compared only with the one
            // just before it.
            _PreviousValue = val;
            return result;
        }
    }

    public class CurveRowCannotDecrease : CurveRowValidator
    {
        double _PreviousValue = double.MinValue;

        public CurveRowCannotDecrease(string collectionName, string collectionField, int elementID, int elementType)
            : base(MessageKeys._800042, collectionName, collectionField, elementID, elementType)
        {
        }

        protected override bool ValidateImpl(double val)
        {
            // Equal neighbours pass, so 1, 3, 3 is accepted, but 3, 2 is not.
            bool result = val >= _PreviousValue;
            _PreviousValue = val;
            return result;
        }
    }

    public class CurveRowMustBeDecreasingValidator : CurveRowValidator
    {
        /// <summary>
        /// Starting at MaxValue lets the first row pass; 5, 4, 4 fails on the second 4.
        /// </summary>
        double _PreviousValue = double.MaxValue;

        public CurveRowMustBeDecreasingValidator(string collectionName, string collectionField, int elementID, int elementType) : base(MessageKeys._20180, collectionName, collectionField, elementID, elementType)
        {
        }

        protected override bool ValidateImpl(double val)
        {
            bool result = val < _PreviousValue;
            _PreviousValue = val;
            return result;
        }
    }

    public class CurveRowValueCannotBeNegative : CurveRowValidator
    {
        public CurveRowValueCannotBeNegative(string collectionName, string collectionField, int elementID, int elementType) : base(MessageKeys._20188, collectionName, collectionField, elementID, elementType)
        {
        }

        protected override bool ValidateImpl(double val)
        {
            // Zero passes here but fails the greater-than-zero rule below; a NaN value fails both,
            // since any comparison with NaN is false.
            return val >= 0;
        }
    }

    public class CurveRowValueMustBeGreaterThanZero : CurveRowValidator
    {
        public CurveRowValueMustBeGreaterThanZero(string collectionName, string collectionField, int elementID, int elementType) : base(MessageKeys._20189, collectionName, collectionField, elementID, elementType)
        {
        }

        protected override bool ValidateImpl(double val)
        {
            return val > 0;
        }
    }
}
