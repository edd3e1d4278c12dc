/*
 * Exposes the statistics of one StatisticsElement as a single-element editor model with seven
 * read-only numeric fields. Each field is a disconnected attribute definition bound by name to the
 * matching property on the element. The constructor stores the formatter name and storage unit
 * before building the fields, because the min, max, mean, standard deviation and sum fields use
 * both for unit-aware display. AreaUnderCurve and Count are plain fields with no unit handling.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.EditorModel
{
	public class StatisticsElementEditorModel : SingleElementEditorModelBase
	{
		#region Constructors/Initialization
		public StatisticsElementEditorModel(NumericPresentationManager npm, StatisticsElement statistics
			,string formatterName, Unit storageUnit)
			: base("StatisticsElementEditorModel", npm, statistics)
		{
			m_storageUnit = storageUnit;
			m_stringFormatterName = formatterName;
			InitializeFieldDefinitions();
		}
		#endregion
 
		#region SingleElementEditorModelBase overrides

		/// <summary>
		/// List of property names of the element whose values need to be read and written
		/// by the field definitions initialized in <see cref="InitializeFieldDefinitions"/>
		/// </summary>
		protected override string[] ElementProperties
		{
			// These names must match the properties that the ObjectAttributeModel instances built
			// below read from the element.
			get{return new string[]{
				"AreaUnderCurve"
				,"Count"
				,"Maximum"
				,"Mean"
				,"Minimum"
				,"StandardDeviation"
				,"Sum"
				};}
		}

		/// <summary>
        /// Initialize field definitions
        /// </summary>
        /// <remarks>
        /// Initialized field definitions must read and write either properties or fields on the
        /// element specified in <see cref="ElementProperties"/> (member variable Element in SingleElementEditorModelBase)
        /// </remarks>
		protected override void InitializeFieldDefinitions()
		{
            // A null formatter name leaves the model with no field definitions at all. The
            // constructor stores the name before calling this, so the check sees the passed value.
            if (FormatterName == null)
            {
                return;
            }

			IField field = null;
			IAttributeDefinition attributeDefinition = null;

			// AreaUnderCurve uses the short attribute constructor, with no formatter name, unit or
			// label key, and gets a plain field definition.
			attributeDefinition = new DisconnectedAttributeDefinition("AreaUnderCurve", typeof(double));
			field = new ObjectAttributeModel(attributeDefinition, this.Element, "AreaUnderCurve");
			this.FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

			// Count is declared as a double but given the None formatter and Unit.None, so it goes
			// into a plain field definition and no unit conversion applies.
			attributeDefinition = new DisconnectedAttributeDefinition("Count", typeof(double),
				NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.None), Unit.None, ChoiceValidaterFactory.Current.None(), 
				"CountLabel", string.Empty, string.Empty, 0);
			field = new ObjectAttributeModel(attributeDefinition, this.Element, "Count");
			this.FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

			// The remaining four statistics share the caller's formatter name and storage unit.
			// Each is wrapped in a UnitizedFieldDefinition, which is given the formatter looked up
			// under that name from the numeric presentation manager.
			attributeDefinition = new DisconnectedAttributeDefinition("Maximum", typeof(double), this.FormatterName, this.StorageUnit, ChoiceValidaterFactory.Current.None(), 
				"MaximumLabel", string.Empty, string.Empty, 0);
			field = new ObjectAttributeModel(attributeDefinition, this.Element, "Maximum");
			this.FieldDefinitions.Add(new UnitizedFieldDefinition(this, field, field.Name, this.NumericPresentationManager[this.FormatterName]));

			attributeDefinition = new DisconnectedAttributeDefinition("Mean", typeof(double), this.FormatterName, this.StorageUnit, ChoiceValidaterFactory.Current.None(),
				"MeanLabel", string.Empty, string.Empty, 0);
			field = new ObjectAttributeModel(attributeDefinition, this.Element, "Mean");
			this.FieldDefinitions.Add(new UnitizedFieldDefinition(this, field, field.Name, this.NumericPresentationManager[this.FormatterName]));

			attributeDefinition = new DisconnectedAttributeDefinition("Minimum", typeof(double), this.FormatterName, this.StorageUnit, ChoiceValidaterFactory.Current.None(),
				"MinimumLabel", string.Empty, string.Empty, 0);
			field = new ObjectAttributeModel(attributeDefinition, this.Element, "Minimum");
			this.FieldDefinitions.Add(new UnitizedFieldDefinition(this, field, field.Name, this.NumericPresentationManager[this.FormatterName]));

			attributeDefinition = new DisconnectedAttributeDefinition("StandardDeviation", typeof(double), this.FormatterName, this.StorageUnit, ChoiceValidaterFactory.Current.None(),
				"StandardDeviationLabel", string.Empty, string.Empty, 0);
			field = new ObjectAttributeModel(attributeDefinition, this.Element, "StandardDeviation");
			this.FieldDefinitions.Add(new UnitizedFieldDefinition(this, field, field.Name, this.NumericPresentationManager[this.FormatterName]));

			attributeDefinition = new DisconnectedAttributeDefinition("Sum", typeof(double), this.FormatterName, this.StorageUnit, ChoiceValidaterFactory.Current.None(),
				"SumLabel", string.Empty, string.Empty, 0);
			field = new ObjectAttributeModel(attributeDefinition, this.Element, "Sum");
			this.FieldDefinitions.Add(new UnitizedFieldDefinition(this, field, field.Name, this.NumericPresentationManager[this.FormatterName]));

			// Every definition in the list is set to read-only after all are added, so the values
			// can be displayed but never edited.
			for(int i=0;i<FieldDefinitions.Count;i++)
			{
				((FieldDefinitionBase)this.FieldDefinitions[i]).ReadOnly=true;
			}
		}
		#endregion SingleElementEditorModelBase overrides

		#region Member Variables
		/// <summary>
		/// These are set once in the constructor and only read afterwards through the private
		/// properties below.
		/// </summary>
		private Unit m_storageUnit = null;
		private string m_stringFormatterName = string.Empty;
		#endregion Member Variables

		#region properties
		private Unit StorageUnit
		{
			get{return m_storageUnit;}
		}

		private string FormatterName
		{
			get{return m_stringFormatterName;}
		}
		#endregion properties
	}
}
