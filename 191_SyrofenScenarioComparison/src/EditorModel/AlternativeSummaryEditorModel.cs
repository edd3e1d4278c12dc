/*
 * Builds a read-only form of eight fields over an AlternativeSummary, so a comparison's current
 * and result alternatives per scenario can be shown next to the result statistics. Each field
 * pairs a DisconnectedAttributeDefinition with an ObjectAttributeModel tied to Element under the
 * same member name, is wrapped in a field definition and added to FieldDefinitions in display
 * order. Scenario names from the summary label the alternative fields, while the statistic labels
 * come from localized text. A final pass makes every field read-only.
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
    /// Presents one AlternativeSummary element; the base class receives the summary as the element
    /// and the numeric presentation manager used for formatting.
    /// </summary>
    public class AlternativeSummaryEditorModel : SingleElementEditorModelBase
    {
        public AlternativeSummaryEditorModel(AlternativeSummary alternativeSummary, NumericPresentationManager anpm)
            : base("AlternativeSummaryEditorModel", anpm, alternativeSummary)
        {
        }

        /// <summary>
        /// Typed view of Element, used only to read the scenario names for labels; the cast throws
        /// if Element is not an AlternativeSummary.
        /// </summary>
        private AlternativeSummary Summary
        {
            get { return (AlternativeSummary)Element; }
        }

        /// <summary>
        /// Field order here is display order: current alternative for scenario 1 and 2, result
        /// alternative for scenario 1 and 2, field count, domain element count, comparison time,
        /// time stamp.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            IAttributeDefinition attribute = new DisconnectedAttributeDefinition("CurrentAlternative1", typeof(string), null, Unit.None, null, string.Empty, null, null, string.Empty);
            // The current and the result fields for one scenario both get that scenario's name as
            // their label, so two fields share each label.
            attribute.Label = Summary.Scenario1;
            IField field = new ObjectAttributeModel(attribute, Element, "CurrentAlternative1");
            FieldDefinition fieldDefinition = FieldDefinition.NewFieldDefinition(this, field);
            FieldDefinitions.Add(fieldDefinition);

            attribute = new DisconnectedAttributeDefinition("CurrentAlternative2", typeof(string), null, Unit.None, null, string.Empty, null, null, string.Empty);
            attribute.Label = Summary.Scenario2;
            field = new ObjectAttributeModel(attribute, Element, "CurrentAlternative2");
            fieldDefinition = FieldDefinition.NewFieldDefinition(this, field);
            FieldDefinitions.Add(fieldDefinition);

            attribute = new DisconnectedAttributeDefinition("ResultAlternative1", typeof(string), null, Unit.None, null, string.Empty, null, null, string.Empty);
            attribute.Label = Summary.Scenario1;
            field = new ObjectAttributeModel(attribute, Element, "ResultAlternative1");
            fieldDefinition = FieldDefinition.NewFieldDefinition(this, field);
            FieldDefinitions.Add(fieldDefinition);

            attribute = new DisconnectedAttributeDefinition("ResultAlternative2", typeof(string), null, Unit.None, null, string.Empty, null, null, string.Empty);
            attribute.Label = Summary.Scenario2;
            field = new ObjectAttributeModel(attribute, Element, "ResultAlternative2");
            fieldDefinition = FieldDefinition.NewFieldDefinition(this, field);
            FieldDefinitions.Add(fieldDefinition);

            attribute = new DisconnectedAttributeDefinition("ResultFieldCount", typeof(int), null, Unit.None, null, string.Empty, null, null, 0);
            attribute.Label = TextManager.Current["hsc.info.ResultFieldCountLabel"];
            field = new ObjectAttributeModel(attribute, Element, "ResultFieldCount");
            fieldDefinition = FieldDefinition.NewFieldDefinition(this, field);
            FieldDefinitions.Add(fieldDefinition);

            attribute = new DisconnectedAttributeDefinition("ResultDomainElementCount", typeof(int), null, Unit.None, null, string.Empty, null, null, 0);
            attribute.Label = TextManager.Current["hsc.info.ResultDomainElementCountLabel"];
            field = new ObjectAttributeModel(attribute, Element, "ResultDomainElementCount");
            fieldDefinition = FieldDefinition.NewFieldDefinition(this, field);
            FieldDefinitions.Add(fieldDefinition);

            // This attribute is declared in seconds, unlike the others, because its value is a
            // duration.
            attribute = new DisconnectedAttributeDefinition("ResultComparisonTimeInSeconds", typeof(double), null, Unit.Seconds, null, string.Empty, null, null, 0);
            attribute.Label = TextManager.Current["hsc.info.ResultComparisonTimeInSecondsLabel"];
            field = new ObjectAttributeModel(attribute, Element, "ResultComparisonTimeInSeconds");
            // Uses a UnitizedFieldDefinition instead of FieldDefinition.NewFieldDefinition so the
            // value is shown through the time formatter fetched from NumericPresentationManager.
            fieldDefinition = new UnitizedFieldDefinition(this, field, "ResultComparisonTimeInSeconds",
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time)]);
            FieldDefinitions.Add(fieldDefinition);

            attribute = new DisconnectedAttributeDefinition("TimeStamp", typeof(string), null, Unit.None, null, string.Empty, null, null, 0);
            attribute.Label = TextManager.Current["hsc.info.TimeStampLabel"];
            field = new ObjectAttributeModel(attribute, Element, "TimeStamp");
            fieldDefinition = FieldDefinition.NewFieldDefinition(this, field);
            FieldDefinitions.Add(fieldDefinition);

            // Runs after every field is added, so it also covers the unitized time field; a field
            // added after this loop would stay editable.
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
