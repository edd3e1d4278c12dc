/*
 * Checks single values from the rows of one curve field against the rule in ValidateImpl. The
 * first value that fails is reported through the validator registered under the message key, and
 * after that Validate returns false without checking anything.
 */
using Syrofen.Support.User;

namespace Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation
{
    public abstract class CurveRowValidator : CurveRowValidatorBase
    {
        private bool _IsCurrentlyValid = true;

        public CurveRowValidator(MessageKeys messageKey, string collectionName, string collectionField, int elementID, int elementType) 
            : base (messageKey, collectionName, collectionField, elementID, elementType)
        {
        }

        public bool Validate(double val)
        {
            // Because of the short-circuit, ValidateImpl gets no more values after a failure, so
            // rules that keep state stop updating their previous value.
            if (_IsCurrentlyValid && !ValidateImpl(val))
            {
                _IsCurrentlyValid = false;
                SwmmValidatorLibrary.Instance[MessageKey].ApplyUserNotificationWithoutValidating(GetCurveRowArgs(val));
            }
            return _IsCurrentlyValid;
        }

        private CurveRowValidatorArgs GetCurveRowArgs(double val)
        {
            return new CurveRowValidatorArgs(CollectionName, CollectionField, ElementID, ElementType, val);
        }

        protected abstract bool ValidateImpl(double val);
    }
}
