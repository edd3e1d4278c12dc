/*
 * Builds a read-only summary of the calculation options that the active scenario uses for one
 * engine. The constructor narrows ElementIds to that single options record.
 * InitializeFieldDefinitions then adds a label and nine option fields, each paired with a numeric
 * formatter. Option fields are resolved through the calculation-options manager, and both result
 * lookups return null because the view shows no results. No columns are defined, so the content is
 * exposed only through ReportFieldDefinitions, which returns the field definition list itself.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.EditorModel
{
	public class CalculationOptionsCalculationSummaryViewerModel : CalculationSummaryViewerModelBase
	{
		public CalculationOptionsCalculationSummaryViewerModel(int aintActiveScenarioId, ICalculationOptionsManager amanagerCalculationOptions, NumericPresentationManager anpm, DomainElementEventChannel achannelDomainElements, UndoManager amanagerUndo, Application.IDomainProject project) :
			base(aintActiveScenarioId, string.Empty, "CalculationOptionsCalculationSummaryViewerModel", 5, amanagerCalculationOptions, anpm, achannelDomainElements, amanagerUndo, project)
		{
			// Clearing first means that, once the constructor finishes, the list holds only the
			// options-record ID, whatever the base constructor put there.
			this.ElementIds.Clear();
			this.ElementIds.Add(this.ActiveCalculationOptionsId);
			
		}
			/// <summary>
			/// This is evaluated on every read, so it follows the scenario's current options
			/// assignment for the named engine rather than a value captured once.
			/// </summary>
			private int ActiveCalculationOptionsId
			{
			get
			{
				return this.ActiveScenario.CalculationOptionsID("CivilStormDynamicEngine");
			}
		}
		public override IList ReportFieldDefinitions()	
		{
			// This returns the live FieldDefinitions list, not a copy made for reporting.
			return this.FieldDefinitions;
		}
		public override string ElementLabel
		{
			get 
			{
				// ElementId comes from the base class; the only ID this view lists is the options
				// record.
				IField lfieldLabel = this.Manager.ModelingElementField("Label");
				return (string)lfieldLabel.GetValue(this.ElementId);
			}
		}
		#region Override Methods
		protected override void InitializeFieldDefinitions()
		{
			// Nothing is added until the base class has set IsInitialized, so an early call leaves
			// FieldDefinitions unchanged.
			if(this.IsInitialized)
			{
				IEditField lfieldAttribute = null; 

				// Label is taken from the modeling-element fields directly, because AttributeNamed
				// here resolves only calculation-options fields.
				lfieldAttribute = (IEditField)Manager.ModelingElementField("Label");
				this.FieldDefinitions.Add(new DomainFieldDefinition(this, lfieldAttribute, lfieldAttribute.Name, lfieldAttribute.DefaultValue));

				lfieldAttribute = AttributeNamed("CivilStormDynamicEngine_CalcTimeStep");
				// The four time-valued options that follow share the Time_Extended formatter.
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, lfieldAttribute, lfieldAttribute.Name, lfieldAttribute.DefaultValue, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Extended)]));							 
				
				lfieldAttribute = AttributeNamed("CivilStormDynamicEngine_OutputIncrement");
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, lfieldAttribute, lfieldAttribute.Name, lfieldAttribute.DefaultValue, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Extended)]));

				lfieldAttribute = AttributeNamed("CivilStormDynamicEngine_HydrologicCalcTimeStep");
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, lfieldAttribute, lfieldAttribute.Name, lfieldAttribute.DefaultValue, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Extended)]));

				lfieldAttribute = AttributeNamed("CivilStormDynamicEngine_TotalSimulationTime");
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, lfieldAttribute, lfieldAttribute.Name, lfieldAttribute.DefaultValue, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Extended)]));

				lfieldAttribute = AttributeNamed("CivilStormDynamicEngine_VirtualFlowDepth");
				// Unlike its neighbours, this formatter is chosen from the field's own type, so
				// the edit field must also be an IDomainField. If it is not, the as-cast yields
				// null and reading FieldType throws.
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, lfieldAttribute, lfieldAttribute.Name, lfieldAttribute.DefaultValue, this.NumericPresentationManager[(lfieldAttribute as IDomainField).FieldType.NumericFormatterName]));
				
				lfieldAttribute = AttributeNamed("FloodwaveOptionsType_YIterationTolerance");
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, lfieldAttribute, lfieldAttribute.Name, lfieldAttribute.DefaultValue, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation)]));

				lfieldAttribute = AttributeNamed("FloodwaveOptionsType_LPICoefficient");
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, lfieldAttribute, lfieldAttribute.Name, lfieldAttribute.DefaultValue, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Coefficient)]));

				lfieldAttribute = AttributeNamed("FloodwaveOptionsType_NRWeightingCoefficient");
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, lfieldAttribute, lfieldAttribute.Name, lfieldAttribute.DefaultValue, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Coefficient)]));

				lfieldAttribute = AttributeNamed("FloodwaveOptionsType_RelaxationWeightingCoefficient");
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, lfieldAttribute, lfieldAttribute.Name, lfieldAttribute.DefaultValue, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Coefficient)]));

				lfieldAttribute = AttributeNamed("FloodwaveOptionsType_ComputationDistance");
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, lfieldAttribute, lfieldAttribute.Name, lfieldAttribute.DefaultValue, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation)]));

				
				
				// All definitions are marked read-only, so the summary can display the options but
				// not edit them.
				this.SetReadOnly(this.FieldDefinitions);
			}
		}
		protected override IEditField AttributeNamed(string astringFieldName)
		{
			// The cast relies on the manager being an ICalculationOptionsManager, which the
			// constructor's parameter type guarantees.
			return (IEditField)((ICalculationOptionsManager)this.Manager).CalculationOptionsField(astringFieldName);
		}
		protected override IResultField ResultAttributeNamed(string astringResultFieldName, string astringRecordTypeName)
		{
			// This view shows no result fields, so both result lookups return null.
			return null;
		}
		protected override IResultField ResultAttributeNamed(string astringResultFieldName, string astringEngineTypeName, string astringRecordTypeName)
		{
			return null;
		}

		/// <summary>
		/// No columns are built, so the view is not laid out as a table.
		/// </summary>
		protected override void InitializeColumnDefinitions()
		{
			//empty
		}
		#endregion

	}
}
