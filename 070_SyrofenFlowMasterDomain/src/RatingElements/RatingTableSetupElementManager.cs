/*
 * Manages rating table setup rows, each a RatingTableSetupElement holding a FieldID together with
 * Minimum, Maximum and Increment values. SupportedFields exposes those four as double fields.
 * NewElement fills a new element from four positional arguments, or, when none are given, marks it
 * with FieldID -1. That -1 is also the default of the FieldID definition.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;
namespace Syrofen.FlowMaster.Domain.RatingElements
{
    public class RatingTableSetupElementManager : ObjectListManagerBase
    {
        #region Constructors
        public RatingTableSetupElementManager() { }
        #endregion

        #region Fields
        /// <summary>
        /// Returns the fields in the order FieldID, Minimum, Maximum, Increment, as new objects on
        /// each call.
        /// </summary>
        public override FieldCollection SupportedFields()
        {
            FieldCollection fields = new FieldCollection();

            fields.Add(NewFieldIDField());
            fields.Add(NewMinimumField());
            fields.Add(NewMaximumField());
            fields.Add(NewIncrementField());

            return fields;
        }
        #endregion

        #region Properties
        public override Type ElementType
        {
            get
            {
                return typeof(RatingTableSetupElement);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// The positional order read here differs from the field order in SupportedFields, so
        /// callers must follow this method's order.
        /// </summary>
        protected override object NewElement(object[] aarrayArgs)
        {
            RatingTableSetupElement newElement = new RatingTableSetupElement();

            // With arguments present, indexes 0 to 3 are read as FieldID, Increment, Maximum,
            // Minimum. For example, {2.0, 0.5, 10.0, 1.0} gives FieldID 2, Increment 0.5, Maximum
            // 10, Minimum 1. Fewer than four entries throws IndexOutOfRangeException. Each entry
            // must be a boxed double, since unboxing a boxed int as double throws
            // InvalidCastException.
            if (aarrayArgs.Length > 0)
            {
                newElement.FieldID = (double)aarrayArgs[0];
                newElement.Increment = (double)aarrayArgs[1];
                newElement.Maximum = (double)aarrayArgs[2];
                newElement.Minimum = (double)aarrayArgs[3];
            }
            else
            {
                // Minimum, Maximum and Increment are left as the element's constructor sets them.
                newElement.FieldID = -1;
            }

            return newElement;
        }

        /// <summary>
        /// The formatter name here is the literal "fmFieldID" rather than a library lookup. A
        /// choice validator built from a null choice delegate is attached, and the default is -1.
        /// </summary>
        private IField NewFieldIDField()
        {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("FieldID",
                typeof(double),
                "fmFieldID",
                Unit.UnitlessUnit,
                ChoiceValidaterFactory.Current.FromChoiceDelegate(null),
                "fmAttribute", null, null, -1),
                this, "FieldID");
        }

        /// <summary>
        /// Minimum, Maximum and Increment are unitless, formatted with four decimals, and default
        /// to 0.0.
        /// </summary>
        private IField NewMinimumField()
        {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("Minimum",
                typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Double4Decimal),
                Unit.UnitlessUnit, null, "fmMinimum", null, null, 0.0),
                this, "Minimum");
        }

        private IField NewMaximumField()
        {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("Maximum",
                typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Double4Decimal),
                Unit.UnitlessUnit, null, "fmMaximum", null, null, 0.0),
                this, "Maximum");
        }

        private IField NewIncrementField()
        {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("Increment",
                typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Double4Decimal),
                Unit.UnitlessUnit, null, "fmIncrement", null, null, 0.0),
                this, "Increment");
        }
        #endregion
    }
}
