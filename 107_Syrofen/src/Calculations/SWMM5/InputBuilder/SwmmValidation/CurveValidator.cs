/*
 * Checks a curve stored in a field collection, one row at a time. Validate takes
 * CurveValidatorArgs, gets the collection from TestValue and looks up the x and y fields. It then
 * builds new x, y and comparison validators from the message-key arrays through the factory, and
 * runs IsValidImpl. In each row, the x value goes through the x validators, the y value through
 * the y validators, and the pair through the compare validators; each of these reports its own
 * first failure. The result is false if any x or y validator failed.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation
{
    public class CurveValidator : Validator
    {
        private ICollectionFieldListManager _Collection;
        private IField _XField;
        private IField _YField;
        private List<CurveRowValidator> _XFieldValidators;
        private List<CurveRowValidator> _YFieldValidators;
        private List<CurveRowCompareValidator> _CompareValidators;
        private int _RowCount;
        /// <summary>
        /// Holds the combined result of the run in progress; IsValidImpl sets it back to true
        /// before each run.
        /// </summary>
        bool _IsCurrentlyValid;
        private CurveValidatorArgs _CurveValidatorArgs;

        public CurveValidator() : base(MessageKeys.SwmmGenericCollectionValidations, NotificationLevel.Information)
        {
        }

        private List<CurveRowValidator> InitializeCurveValidators(MessageKeys[] keys, string fieldName)
        {
            List<CurveRowValidator> result = new List<CurveRowValidator>(keys.Length);
            foreach (MessageKeys key in keys)
            {
                // The args' SourceField becomes each row validator's collection name, and the x or
                // y field name becomes the field it checks.
                result.Add(CurveRowValidatorFactory.GetCurveRowValidator(key, _CurveValidatorArgs.SourceField, fieldName, _CurveValidatorArgs.ElementID, _CurveValidatorArgs.ElementType));
            }
            return result;
        }

        private void InitializeCurveCompareValidators()
        {
            _CompareValidators = new List<CurveRowCompareValidator>();
            foreach (MessageKeys key in _CurveValidatorArgs.CompareValidators)
            {
                _CompareValidators.Add(CurveRowValidatorFactory.GetCurveRowCompareValidator(key, _CurveValidatorArgs.SourceField, _CurveValidatorArgs.XField, _CurveValidatorArgs.YField, _CurveValidatorArgs.ElementID, _CurveValidatorArgs.ElementType));
            }
        }

        public override bool Validate(ValidatorArgs args)
        {
            // The cast throws InvalidCastException if args is of any other type.
            _CurveValidatorArgs = (CurveValidatorArgs)args;
            _Collection = (ICollectionFieldListManager)_CurveValidatorArgs.TestValue;
            // The collection must be in place before the fields are looked up and the rows are
            // checked, so these steps keep this order. The validators are rebuilt on every call,
            // so their state from an earlier curve does not carry over.
            InitializeFields();
            _XFieldValidators = InitializeCurveValidators(_CurveValidatorArgs.XRowValidators, _CurveValidatorArgs.XField);
            _YFieldValidators = InitializeCurveValidators(_CurveValidatorArgs.YRowValidators, _CurveValidatorArgs.YField); ;
            InitializeCurveCompareValidators();
            return IsValidImpl();
        }

        protected override IUserNotification GetNotification()
        {
            return NewUserNotificationWithNoParameters(ValidatorArgs.ElementType, ValidatorArgs.ElementID);
        }

        protected override bool IsValidImpl()
        {
            _IsCurrentlyValid = true;
            // The row count is read once, before the loop.
            _RowCount = _Collection.Count;
            if (ValidatePointCount())
                CycleThroughPoints();
            return _IsCurrentlyValid;
        }

        private void InitializeFields()
        {
            _XField = _Collection.Field(_CurveValidatorArgs.XField);
            _YField = _Collection.Field(_CurveValidatorArgs.YField);
        }

        private bool ValidatePointCount()
        {
            return true;
        }

        private void CycleThroughPoints()
        {
            for (int i = 0; i < _RowCount; ++i)
            {
                double xVal = (double)_XField.GetValue(i);
                CheckRowValue(xVal, _XFieldValidators);
                double yVal = (double)_YField.GetValue(i);
                CheckRowValue(yVal, _YFieldValidators);
                // For each row, the compare validators run after both of its single-value checks.
                CheckCompares(xVal, yVal);
            }
        }

        /// <summary>
        /// Every validator in the list runs even after another one fails, so each can report its
        /// own first failure.
        /// </summary>
        private void CheckRowValue(double val, List<CurveRowValidator> validators)
        {
            foreach (CurveRowValidator validator in validators)
            {
                UpdateValidity(validator.Validate(val));
            }
        }

        private void CheckCompares(double xVal, double yVal)
        {
            foreach (CurveRowCompareValidator validator in _CompareValidators)
            {
                // Their return values are not passed to UpdateValidity.
                validator.Validate(xVal, yVal);
            }
        }

        public void UpdateValidity(bool isValid)
        {
            // AND-combines results: once false, it stays false until the next IsValidImpl call.
            _IsCurrentlyValid &= isValid;
        }

        protected override System.Type ValidArgsType
        {
            get { return typeof(CurveValidatorArgs); }
        }

        /// <summary>
        /// Arguments for a curve check: the collection travels as TestValue, and the x and y field
        /// names and the three arrays of message keys choose the validators.
        /// </summary>
        public class CurveValidatorArgs : ValidatorArgs
        {
            public CurveValidatorArgs(string sourceField, int elementID, int elementType, ICollectionFieldListManager collection,
                string xField, MessageKeys[] xValidators, string yField, MessageKeys[] yValidators, int minCount) 
                : base(sourceField, elementID, elementType, collection)
            {
                XField = xField;
                YField = yField;
                MinCount = minCount;
                XRowValidators = xValidators;
                YRowValidators = yValidators;
                // An empty array means InitializeCurveCompareValidators makes no validators, and
                // needs no null check.
                CompareValidators = new MessageKeys[0];
            }

            public CurveValidatorArgs(string sourceField, int elementID, int elementType, ICollectionFieldListManager collection,
                string xField, MessageKeys[] xValidators, string yField, MessageKeys[] yValidators, MessageKeys[] compareValidators, int minCount)
                : this(sourceField, elementID, elementType, collection, xField, xValidators, yField, yValidators, minCount)
            {
                // The other constructor runs first and sets the empty array, which is then
                // replaced here.
                CompareValidators = compareValidators;
            }

            public MessageKeys[] XRowValidators{get;set;}

            public MessageKeys[] YRowValidators{get;set;}

            public MessageKeys[] CompareValidators{get;set;}

            public string XField{get;set;}

            public string YField{get;set;}

            public int MinCount{get;set;}
        }
    }
}
