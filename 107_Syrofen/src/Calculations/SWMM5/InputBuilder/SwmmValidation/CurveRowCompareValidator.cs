/*
 * Checks the (x, y) pair from each curve row against the rule that ValidateImpl supplies. The
 * first row that fails is reported through the validator registered under this instance's message
 * key.
 */
using Syrofen.Support.User;

namespace Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation
{
    public abstract class CurveRowCompareValidator : CurveRowValidatorBase
    {
        private bool _IsCurrentlyValid = true;
        private string _YField;

        public CurveRowCompareValidator(MessageKeys messageKey, string collectionName, string xField, string yField, int elementID, int elementType)
            : base(messageKey, collectionName, xField, elementID, elementType)
        {
            _YField = yField;
        }

        /// <summary>
        /// The x field name is stored in the base class as CollectionField.
        /// </summary>
        public string XField
        {
            get
            {
                return CollectionField;
            }
        }
    
        public bool Validate(double xVal, double yVal)
        {
            // After the first failure, later rows are not checked and Validate keeps returning
            // false, so each instance reports at most one row; checking another curve needs a new
            // instance.
            if (_IsCurrentlyValid && !ValidateImpl(xVal, yVal))
            {
                _IsCurrentlyValid = false;
                SwmmValidatorLibrary.Instance[MessageKey].ApplyUserNotificationWithoutValidating(GetCurveRowArgs(xVal, yVal));
            }
            return _IsCurrentlyValid;
        }

        private CurveRowCompareValidatorArgs GetCurveRowArgs(double xVal, double yVal)
        {
            return new CurveRowCompareValidatorArgs(CollectionName, XField, _YField, ElementID, ElementType, xVal, yVal);
        }

        protected abstract bool ValidateImpl(double xVal, double yVal);
    }
}
