/*
 * Builds the columns of a non-time-variant table of per-turbine energy cost summary results for
 * the current scenario. The constructor stores the caller's id collection as the rows to show.
 * InitializeFieldDefinitions adds the base columns and then one results column per summary field,
 * looked up by name through the element manager. Each column is formatted with the numeric
 * formatter named by its field's type. ReportFieldDefinitions returns that same list, so reports
 * carry the same columns as the table.
 */
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts;

namespace Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts
{
	/// <summary>
	/// Summary table whose columns are turbine energy cost results, one row per id in ElementIds.
	/// </summary>
	public class EnergyCostsTurbineUsageTableEditorModel : EnergyCostsNonTimeVariantTableEditorModelBase
	{
		public EnergyCostsTurbineUsageTableEditorModel(
			string aname,
			int elementTypeID,
			IModelingElementManager amanager,
			NumericPresentationManager anpm,
			DomainElementEventChannel achannel,
			UndoManager aundomanager,
			IDomainProject project,
			IApplicationModel appModel,
			HmIDCollection ids )
			: base( aname, elementTypeID, amanager, anpm, achannel, aundomanager, project, appModel )
		{
			// Runs after the base constructor has finished, so the caller's ids replace whatever
			// collection was set during construction, such as the empty one from
			// InitializeElementIds.
			this.ElementIds = ids;
		}

		/// <summary>
		/// Returns the table's own list object rather than a copy, so any column added to
		/// FieldDefinitions also shows up in reports.
		/// </summary>
		override public IList ReportFieldDefinitions()
		{
			return this.FieldDefinitions;
		}

		/// <summary>
		/// Gives an empty collection; the rows actually shown come from the ids the constructor
		/// assigns.
		/// </summary>
		override protected void InitializeElementIds()
		{
			this.ElementIds = new HmIDCollection();
		}

		public override string ElementLabel
		{
			get
			{
				// Needs a non-null Scenario; for a scenario labelled "Base" this yields "Base - "
				// followed by the localized text for the key TurbineUsage.
				return this.Scenario.Label + " - " + TextManager.Current["TurbineUsage"];
			}
		}

		override protected void InitializeFieldDefinitions()
		{
			// With no scenario manager, the base columns are skipped as well, so FieldDefinitions
			// gets nothing added.
			if ( this.ScenarioManager == null )
				return;

			// The base columns go in first, and the summary columns follow in the order they are
			// added below, which is their column order.
			base.InitializeFieldDefinitions();

			IResultField rf = null;

			// All lookups below share this plugin name and the same record type name; only the
			// field name changes.
			string pluginName = "EnergyCostEngine";

			// If the lookup returns null, the cast yields null and the next statement throws
			// NullReferenceException on rf.ResultRecordType; a non-IResultField result throws
			// InvalidCastException here.
			rf = ( IResultField )this.Manager.ResultField( "IdahoTurbineEnergyCostSummaryResults_TimeOfUse", pluginName, "IdahoTurbineEnergyCostSummaryResults" );
			// The formatter is picked by the name that the field's record type stores for this
			// field, so a field with a missing formatter name fails here.
			this.FieldDefinitions.Add( FieldDefinitionFactory.NewResultsFieldDefinition( rf, 
				NumericPresentationManager[rf.ResultRecordType.FieldType( rf.Name ).NumericFormatterName], this, this.Manager ) );

			rf = ( IResultField )this.Manager.ResultField( "IdahoTurbineEnergyCostSummaryResults_Utilization", pluginName, "IdahoTurbineEnergyCostSummaryResults" );
			this.FieldDefinitions.Add( FieldDefinitionFactory.NewResultsFieldDefinition( rf,
				NumericPresentationManager[rf.ResultRecordType.FieldType( rf.Name ).NumericFormatterName], this, this.Manager ) );

			rf = ( IResultField )this.Manager.ResultField( "IdahoTurbineEnergyCostSummaryResults_TotalVolumePassed", pluginName, "IdahoTurbineEnergyCostSummaryResults" );
			this.FieldDefinitions.Add( FieldDefinitionFactory.NewResultsFieldDefinition( rf,
				NumericPresentationManager[rf.ResultRecordType.FieldType( rf.Name ).NumericFormatterName], this, this.Manager ) );

			rf = ( IResultField )this.Manager.ResultField( "IdahoTurbineEnergyCostSummaryResults_AverageWaterPower", pluginName, "IdahoTurbineEnergyCostSummaryResults" );
			this.FieldDefinitions.Add( FieldDefinitionFactory.NewResultsFieldDefinition( rf,
				NumericPresentationManager[rf.ResultRecordType.FieldType( rf.Name ).NumericFormatterName], this, this.Manager ) );

			rf = ( IResultField )this.Manager.ResultField( "IdahoTurbineEnergyCostSummaryResults_AverageWaterWireEfficiency", pluginName, "IdahoTurbineEnergyCostSummaryResults" );
			this.FieldDefinitions.Add( FieldDefinitionFactory.NewResultsFieldDefinition( rf,
				NumericPresentationManager[rf.ResultRecordType.FieldType( rf.Name ).NumericFormatterName], this, this.Manager ) );

			rf = ( IResultField )this.Manager.ResultField( "IdahoTurbineEnergyCostSummaryResults_AverageWirePower", pluginName, "IdahoTurbineEnergyCostSummaryResults" );
			this.FieldDefinitions.Add( FieldDefinitionFactory.NewResultsFieldDefinition( rf,
				NumericPresentationManager[rf.ResultRecordType.FieldType( rf.Name ).NumericFormatterName], this, this.Manager ) );

			rf = ( IResultField )this.Manager.ResultField( "IdahoTurbineEnergyCostSummaryResults_TotalEnergyGenerated", pluginName, "IdahoTurbineEnergyCostSummaryResults" );
			this.FieldDefinitions.Add( FieldDefinitionFactory.NewResultsFieldDefinition( rf,
				NumericPresentationManager[rf.ResultRecordType.FieldType( rf.Name ).NumericFormatterName], this, this.Manager ) );

			rf = ( IResultField )this.Manager.ResultField( "IdahoTurbineEnergyCostSummaryResults_TotalEnergyBenefit", pluginName, "IdahoTurbineEnergyCostSummaryResults" );
			this.FieldDefinitions.Add( FieldDefinitionFactory.NewResultsFieldDefinition( rf,
				NumericPresentationManager[rf.ResultRecordType.FieldType( rf.Name ).NumericFormatterName], this, this.Manager ) );

			rf = ( IResultField )this.Manager.ResultField( "IdahoTurbineEnergyCostSummaryResults_DailyEnergyGenerated", pluginName, "IdahoTurbineEnergyCostSummaryResults" );
			this.FieldDefinitions.Add( FieldDefinitionFactory.NewResultsFieldDefinition( rf,
				NumericPresentationManager[rf.ResultRecordType.FieldType( rf.Name ).NumericFormatterName], this, this.Manager ) );

			rf = ( IResultField )this.Manager.ResultField( "IdahoTurbineEnergyCostSummaryResults_DailyEnergyBenefit", pluginName, "IdahoTurbineEnergyCostSummaryResults" );
			this.FieldDefinitions.Add( FieldDefinitionFactory.NewResultsFieldDefinition( rf,
				NumericPresentationManager[rf.ResultRecordType.FieldType( rf.Name ).NumericFormatterName], this, this.Manager ) );

			rf = ( IResultField )this.Manager.ResultField( "IdahoTurbineEnergyCostSummaryResults_BenefitPerUnitVolume", pluginName, "IdahoTurbineEnergyCostSummaryResults" );
			this.FieldDefinitions.Add( FieldDefinitionFactory.NewResultsFieldDefinition( rf,
				NumericPresentationManager[rf.ResultRecordType.FieldType( rf.Name ).NumericFormatterName], this, this.Manager ) );

			// Carbon bonus is the final column.
			rf = ( IResultField )this.Manager.ResultField( "IdahoTurbineEnergyCostSummaryResults_CarbonBonus", pluginName, "IdahoTurbineEnergyCostSummaryResults" );
			// This formatter name is read through the field's own IDomainField type rather than
			// through its record type, so the field must also implement IDomainField or the cast
			// throws.
			this.FieldDefinitions.Add( FieldDefinitionFactory.NewResultsFieldDefinition( rf,
				NumericPresentationManager[( ( IDomainField )rf ).FieldType.NumericFormatterName], this, this.Manager ) );
		}
	}
}
