/*
 * Supplies the field and column layout for a time-variant table of one turbine's results. It keeps
 * the turbine's element manager and id, uses them to build the table's element label and localized
 * title, and passes the id on to the base. Construction builds fourteen result fields after the
 * base fields, each with a numeric formatter found through its record type. It then lets the base
 * build columns and widens eight of them by position. Field objects are read through the element
 * list manager, which must be the turbine time-details type.
 */
using System;
using System.Collections;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Support.Support;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

using Syrofen.Water.Forms.Support.Support;
using Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts;

namespace Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts
{
	public class EnergyCostsTurbineTimeDetailTableEditorModel : EnergyCostsTimeVariantTableEditorModelBase
	{
		#region Private Members

		/// <summary>
		/// Id of the turbine whose rows this table shows; also returned by ElementId.
		/// </summary>
		int m_turbineElementId;
		/// <summary>
		/// Manager used to resolve m_turbineElementId to its element when the label is read.
		/// </summary>
		IModelingElementManager m_turbineElementManager;

		#endregion //Private Members

		#region Constructors

		/// <summary>
		/// Both fields are stored before the two initialize calls. Fields are built before columns,
		/// and the column step indexes into the columns the base creates.
		/// </summary>
		public EnergyCostsTurbineTimeDetailTableEditorModel(Syrofen.Framework.Manager.TimeStepElementListManager listManager, string stringName, Syrofen.Framework.Manager.NumericPresentationManager anpm, IScenarioManager scenarioManager, IModelingElementManager turbineElementManager, int turbineElementId)
			:base(listManager, stringName, anpm, scenarioManager, turbineElementId)
		{
			m_turbineElementManager = turbineElementManager;
			m_turbineElementId = turbineElementId;
			InitializeFieldDefinitions();
			InitializeColumnDefinitions();
		}

		#endregion //Constructors
		
		#region Methods

		/// <summary>
		/// Returns null, so this table gives no report field list, while the turbine details model
		/// returns its full list.
		/// </summary>
		public override System.Collections.IList ReportFieldDefinitions()
		{
			return null;
		}

		#endregion //Methods

		#region Properties

		/// <summary>
		/// Resolved from the element manager on each read, so it reflects the element's current
		/// label.
		/// </summary>
		public override String ElementLabel
		{
			get { return m_turbineElementManager.Element(m_turbineElementId).Label; }
		}

		/// <summary>
		/// Localized text for LabelKey, with the turbine label passed as its argument.
		/// </summary>
		public override String Label
		{
			get { return TextManager.Current[LabelKey, ElementLabel]; }
		}

		/// <summary>
		/// Turbine id, the same value given to the base constructor.
		/// </summary>
		public override int ElementId
		{
			get { return m_turbineElementId; }
		}

		#endregion //Properties

		/// <summary>
		/// Skipped when there is no scenario manager. Otherwise the base fields come first, then
		/// fourteen turbine fields from time change to benefit per volume; each formatter is looked
		/// up in NumericPresentationManager by the formatter name of the field's type in its record
		/// type.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			if (ScenarioManager != null)
			{
				base.InitializeFieldDefinitions();
				// Each field is cast to IResultTimeVariantField so its ResultRecordType can be
				// read.
				IResultTimeVariantField field = (IResultTimeVariantField)EnergyCostsTurbineTimeDetailsElementListManager.TimeChangeField;
				FieldDefinitions.Add(new EnergyCostUnitizedResultTimeVariantFieldDefinition(this, field, ScenarioManager, NumericPresentationManager[field.ResultRecordType.FieldType(field.Name).NumericFormatterName]));

				field = (IResultTimeVariantField)EnergyCostsTurbineTimeDetailsElementListManager.DischargeField;
				FieldDefinitions.Add(new EnergyCostUnitizedResultTimeVariantFieldDefinition(this, field, ScenarioManager, NumericPresentationManager[field.ResultRecordType.FieldType(field.Name).NumericFormatterName]));

				field = (IResultTimeVariantField)EnergyCostsTurbineTimeDetailsElementListManager.HeadField;
				FieldDefinitions.Add(new EnergyCostUnitizedResultTimeVariantFieldDefinition(this, field, ScenarioManager, NumericPresentationManager[field.ResultRecordType.FieldType(field.Name).NumericFormatterName]));

				field = (IResultTimeVariantField)EnergyCostsTurbineTimeDetailsElementListManager.IncrementalVolumePassedField;
				FieldDefinitions.Add(new EnergyCostUnitizedResultTimeVariantFieldDefinition(this, field, ScenarioManager, NumericPresentationManager[field.ResultRecordType.FieldType(field.Name).NumericFormatterName]));

				field = (IResultTimeVariantField)EnergyCostsTurbineTimeDetailsElementListManager.CumulativeVolumePassedField;
				FieldDefinitions.Add(new EnergyCostUnitizedResultTimeVariantFieldDefinition(this, field, ScenarioManager, NumericPresentationManager[field.ResultRecordType.FieldType(field.Name).NumericFormatterName]));

				field = (IResultTimeVariantField)EnergyCostsTurbineTimeDetailsElementListManager.WaterPowerField;
				FieldDefinitions.Add(new EnergyCostUnitizedResultTimeVariantFieldDefinition(this, field, ScenarioManager, NumericPresentationManager[field.ResultRecordType.FieldType(field.Name).NumericFormatterName]));

                field = (IResultTimeVariantField)EnergyCostsTurbineTimeDetailsElementListManager.WaterToWireEfficiencyField;
				FieldDefinitions.Add(new EnergyCostUnitizedResultTimeVariantFieldDefinition(this, field, ScenarioManager, NumericPresentationManager[field.ResultRecordType.FieldType(field.Name).NumericFormatterName]));

				field = (IResultTimeVariantField)EnergyCostsTurbineTimeDetailsElementListManager.WirePowerField;
				FieldDefinitions.Add(new EnergyCostUnitizedResultTimeVariantFieldDefinition(this, field, ScenarioManager, NumericPresentationManager[field.ResultRecordType.FieldType(field.Name).NumericFormatterName]));

				field = (IResultTimeVariantField)EnergyCostsTurbineTimeDetailsElementListManager.IncrementalEnergyGeneratedField;
				FieldDefinitions.Add(new EnergyCostUnitizedResultTimeVariantFieldDefinition(this, field, ScenarioManager, NumericPresentationManager[field.ResultRecordType.FieldType(field.Name).NumericFormatterName]));

				field = (IResultTimeVariantField)EnergyCostsTurbineTimeDetailsElementListManager.CumulativeEnergyGeneratedField;
				FieldDefinitions.Add(new EnergyCostUnitizedResultTimeVariantFieldDefinition(this, field, ScenarioManager, NumericPresentationManager[field.ResultRecordType.FieldType(field.Name).NumericFormatterName]));

                // Energy price sits between the cumulative energy and incremental benefit fields;
                // moving it shifts the positions of later columns.
                field = (IResultTimeVariantField)EnergyCostsTurbineTimeDetailsElementListManager.EnergyPriceField;
				FieldDefinitions.Add(new EnergyCostUnitizedResultTimeVariantFieldDefinition(this, field, ScenarioManager, NumericPresentationManager[field.ResultRecordType.FieldType(field.Name).NumericFormatterName]));
								
				field = (IResultTimeVariantField)EnergyCostsTurbineTimeDetailsElementListManager.IncrementalEnergyBenefitField;
				FieldDefinitions.Add(new EnergyCostUnitizedResultTimeVariantFieldDefinition(this, field, ScenarioManager, NumericPresentationManager[field.ResultRecordType.FieldType(field.Name).NumericFormatterName]));

				field = (IResultTimeVariantField)EnergyCostsTurbineTimeDetailsElementListManager.CumulativeEnergyBenefitField;
				FieldDefinitions.Add(new EnergyCostUnitizedResultTimeVariantFieldDefinition(this, field, ScenarioManager, NumericPresentationManager[field.ResultRecordType.FieldType(field.Name).NumericFormatterName]));

				field = (IResultTimeVariantField)EnergyCostsTurbineTimeDetailsElementListManager.BenefitPerVolumeField;
				FieldDefinitions.Add(new EnergyCostUnitizedResultTimeVariantFieldDefinition(this, field, ScenarioManager, NumericPresentationManager[field.ResultRecordType.FieldType(field.Name).NumericFormatterName]));
			}
		}

		/// <summary>
		/// Lets the base build the columns, then adds 4 characters to columns 4, 5, 7, 9, 10, 12,
		/// 13 and 14, so a width w becomes w + 4. The indices are positions, not field names:
		/// adding, removing or reordering a field, here or in the base, changes which columns are
		/// widened, and there must be at least fifteen columns.
		/// </summary>
		protected override void InitializeColumnDefinitions()
		{
			base.InitializeColumnDefinitions();
			((ColumnDefinition)ColumnDefinitions[4]).WidthInCharacters += 4;
			((ColumnDefinition)ColumnDefinitions[5]).WidthInCharacters += 4;
			((ColumnDefinition)ColumnDefinitions[7]).WidthInCharacters += 4;
			((ColumnDefinition)ColumnDefinitions[9]).WidthInCharacters += 4;
			((ColumnDefinition)ColumnDefinitions[10]).WidthInCharacters += 4;
			((ColumnDefinition)ColumnDefinitions[12]).WidthInCharacters += 4;
			((ColumnDefinition)ColumnDefinitions[13]).WidthInCharacters += 4;
			((ColumnDefinition)ColumnDefinitions[14]).WidthInCharacters += 4;
		}

		#region Private Properties

		/// <summary>
		/// Casts ElementManager to the turbine time-details list manager; any other type makes the
		/// cast throw.
		/// </summary>
		private EnergyCostsTurbineTimeDetailsElementListManager EnergyCostsTurbineTimeDetailsElementListManager
		{
			get { return (EnergyCostsTurbineTimeDetailsElementListManager)ElementManager; }
		}

		#endregion //Private Properties
	}
}
