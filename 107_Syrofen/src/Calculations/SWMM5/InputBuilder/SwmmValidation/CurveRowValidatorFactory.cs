/*
 * Turns a message key into a new curve-row validator, with one concrete class for each supported
 * key. Every call returns a new object, so its state (whether it has failed, its previous value)
 * starts fresh.
 */
using Syrofen.Support.User;

namespace Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation
{
    public static class CurveRowValidatorFactory
    {
        public static CurveRowValidator GetCurveRowValidator(MessageKeys messageKey, string collectionLabel, string collectionField, int elementID, int elementType)
        {
            // The supported single-value keys stand for these rules, in order: strictly
            // increasing, strictly decreasing, not negative, greater than zero, and not
            // decreasing.
            switch (messageKey)
            {
                case MessageKeys._20179:
                    return new CurveRowMustBeIncreasingValidator(collectionLabel, collectionField, elementID, elementType);
                case MessageKeys._20180:
                    return new CurveRowMustBeDecreasingValidator(collectionLabel, collectionField, elementID, elementType);
                case MessageKeys._20188:
                    return new CurveRowValueCannotBeNegative(collectionLabel, collectionField, elementID, elementType);
                case MessageKeys._20189:
                    return new CurveRowValueMustBeGreaterThanZero(collectionLabel, collectionField, elementID, elementType);
                case MessageKeys._800042:
                    return new CurveRowCannotDecrease(collectionLabel, collectionField, elementID, elementType);
                default:
                    // Any other key throws; the single string given here is the exception's
                    // parameter-name argument.
                    throw new System.ArgumentOutOfRangeException("Invalid Curve Row Validator");
            }
        }

        public static CurveRowCompareValidator GetCurveRowCompareValidator(MessageKeys messageKey, string collectionLabel, string xField, string yField, int elementID, int elementType)
        {
            // Only the rule that y must not exceed x is supported here.
            switch (messageKey)
            {
                case MessageKeys._20190:
                    return new CurveRowYValueMustBeLessThanXValueValidator(collectionLabel, xField, yField, elementID, elementType);
                default:
                    throw new System.ArgumentOutOfRangeException("Invalid Curve Row Validator");
            }
        }
    }
}
