/*
 * Builds a read-only form of six fields over a CalculationOptionsSummary, so the current and
 * result calculation options of each scenario can be shown with the result field count and time
 * stamp. Each field pairs a DisconnectedAttributeDefinition with an ObjectAttributeModel tied to
 * Element under the same member name, then is wrapped by FieldDefinition.NewFieldDefinition and
 * added to FieldDefinitions in display order. Scenario names from the summary label the option
 * fields; the count and time stamp use localized labels.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.ScenarioComparison.Domain;
using Syrofen.ScenarioComparison.Application;

namespace Syrofen.ScenarioComparison.EditorModel
{
    /// <summary>
    /// Presents one CalculationOptionsSummary element, handed to the base class with the numeric
    /// presentation manager.
    /// </summary>
    public class CalculationOptionsSummaryEditorModel : SingleElementEditorModelBase
    {
        public CalculationOptionsSummaryEditorModel(CalculationOptionsSummary summary, NumericPresentationManager anpm)
            : base("CalculationOptionsSummaryEditorModel", anpm, summary)
        {
        }

        /// <summary>
        /// Typed view of Element, used only for the scenario name labels; the cast throws if
        /// Element is another type.
        /// </summary>
        private CalculationOptionsSummary Summary
        {
            get { return (CalculationOptionsSummary)Element; }
        }

        /// <summary>
        /// Display order is current options for scenario 1 and 2, result options for scenario 1 and
        /// 2, result field count, time stamp.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            IAttributeDefinition attribute = new DisconnectedAttributeDefinition("CurrentCalculationOptions1", typeof(string), null, Unit.None, null, string.Empty, null, null, string.Empty);
            // The current and the result fields for one scenario share that scenario's name as
            // label.
            attribute.Label = Summary.Scenario1;
            IField field = new ObjectAttributeModel(attribute, Element, "CurrentCalculationOptions1");
            FieldDefinition fieldDefinition = FieldDefinition.NewFieldDefinition(this, field);
            FieldDefinitions.Add(fieldDefinition);

            attribute = new DisconnectedAttributeDefinition("CurrentCalculationOptions2", typeof(string), null, Unit.None, null, string.Empty, null, null, string.Empty);
            attribute.Label = Summary.Scenario2;
            field = new ObjectAttributeModel(attribute, Element, "CurrentCalculationOptions2");
            fieldDefinition = FieldDefinition.NewFieldDefinition(this, field);
            FieldDefinitions.Add(fieldDefinition);

            attribute = new DisconnectedAttributeDefinition("ResultCalculationOptions1", typeof(string), null, Unit.None, null, string.Empty, null, null, string.Empty);
            attribute.Label = Summary.Scenario1;
            field = new ObjectAttributeModel(attribute, Element, "ResultCalculationOptions1");
            fieldDefinition = FieldDefinition.NewFieldDefinition(this, field);
            FieldDefinitions.Add(fieldDefinition);

            attribute = new DisconnectedAttributeDefinition("ResultCalculationOptions2", typeof(string), null, Unit.None, null, string.Empty, null, null, string.Empty);
            attribute.Label = Summary.Scenario2;
            field = new ObjectAttributeModel(attribute, Element, "ResultCalculationOptions2");
            fieldDefinition = FieldDefinition.NewFieldDefinition(this, field);
            FieldDefinitions.Add(fieldDefinition);

            attribute = new DisconnectedAttributeDefinition("ResultFieldCount", typeof(int), null, Unit.None, null, string.Empty, null, null, 0);
            attribute.Label = TextManager.Current["hsc.info.ResultFieldCountLabel"];
            field = new ObjectAttributeModel(attribute, Element, "ResultFieldCount");
            fieldDefinition = FieldDefinition.NewFieldDefinition(this, field);
            FieldDefinitions.Add(fieldDefinition);

            attribute = new DisconnectedAttributeDefinition("TimeStamp", typeof(string), null, Unit.None, null, string.Empty, null, null, 0);
            attribute.Label = TextManager.Current["hsc.info.TimeStampLabel"];
            field = new ObjectAttributeModel(attribute, Element, "TimeStamp");
            fieldDefinition = FieldDefinition.NewFieldDefinition(this, field);
            FieldDefinitions.Add(fieldDefinition);

            // Runs after all six fields are added so each is read-only; a field added later would
            // stay editable.
            foreach (FieldDefinition definition in FieldDefinitions)
                definition.ReadOnly = true;
        }

        /// <summary>
        /// Returns a new empty array on each read.
        /// </summary>
        protected override string[] ElementProperties
        {
            get { return new string[0]; }
        }
    }
}
