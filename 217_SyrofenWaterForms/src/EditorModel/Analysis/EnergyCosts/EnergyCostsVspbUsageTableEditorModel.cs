/*
 * Builds the columns of a non-time-variant summary table of pump energy cost results for the
 * current scenario. The rows are the ids handed to the constructor, which replace the empty
 * collection from InitializeElementIds. InitializeFieldDefinitions adds the base columns first and
 * then one results column per summary field, each resolved by name from the same plugin and record
 * type. Each column is formatted with the formatter named by its field's type. Reports reuse the
 * table's own column list.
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
	/// Pump counterpart of the turbine usage table: the same setup, with pump summary fields and a
	/// pump label.
	/// </summary>
	public class EnergyCostsVspbUsageTableEditorModel : EnergyCostsNonTimeVariantTableEditorModelBase
	{
		public EnergyCostsVspbUsageTableEditorModel(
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
			// Assigned once the base constructor is done, so these ids override any collection
			// created during base construction.
			this.ElementIds = ids;
		}

		override public IList ReportFieldDefinitions()
		{
			// Hands back the same list object the table uses, so table and report columns cannot
			// diverge.
			return this.FieldDefinitions;
		}

		override protected void InitializeElementIds()
		{
			// Empty placeholder collection; the constructor supplies the real ids afterwards.
			this.ElementIds = new HmIDCollection();
		}

		public override string ElementLabel
		{
			get
			{
				// Scenario must be non-null; with scenario "Base" the label reads "Base - " plus
				// the localized text for the key PumpUsage.
				return this.Scenario.Label + " - " + TextManager.Current["PumpUsage"];
			}
		}

		override protected void InitializeFieldDefinitions()
		{
			// Without a scenario manager the method adds nothing, not even the base columns.
			if ( this.ScenarioManager == null )
				return;

			// Base columns come first, and the summary columns follow in the order written below.
			base.InitializeFieldDefinitions();

			IResultField rf = null;

			// Shared by every lookup below, along with the record type name
			// "IdahoPumpEnergyCostSummaryResults".
			string pluginName = "EnergyCostEngine";

			// A null lookup result gets past the cast but throws NullReferenceException when
			// rf.ResultRecordType is read on the next statement.
			rf = ( IResultField )this.Manager.ResultField( "IdahoPumpEnergyCostSummaryResults_TimeOfUse", pluginName, "IdahoPumpEnergyCostSummaryResults" );
			// The formatter comes from the numeric formatter name that the field's record type
			// gives for this field.
			this.FieldDefinitions.Add( FieldDefinitionFactory.NewResultsFieldDefinition( rf,
				NumericPresentationManager[rf.ResultRecordType.FieldType( rf.Name ).NumericFormatterName], this, this.Manager ) );

			rf = ( IResultField )this.Manager.ResultField( "IdahoPumpEnergyCostSummaryResults_Utilization", pluginName, "IdahoPumpEnergyCostSummaryResults" );
			this.FieldDefinitions.Add( FieldDefinitionFactory.NewResultsFieldDefinition( rf,
				NumericPresentationManager[rf.ResultRecordType.FieldType( rf.Name ).NumericFormatterName], this, this.Manager ) );

			rf = ( IResultField )this.Manager.ResultField( "IdahoPumpEnergyCostSummaryResults_TotalVolumePumped", pluginName, "IdahoPumpEnergyCostSummaryResults" );
			this.FieldDefinitions.Add( FieldDefinitionFactory.NewResultsFieldDefinition( rf,
				NumericPresentationManager[rf.ResultRecordType.FieldType( rf.Name ).NumericFormatterName], this, this.Manager ) );

			rf = ( IResultField )this.Manager.ResultField( "IdahoPumpEnergyCostSummaryResults_AverageWaterPower", pluginName, "IdahoPumpEnergyCostSummaryResults" );
			this.FieldDefinitions.Add( FieldDefinitionFactory.NewResultsFieldDefinition( rf,
				NumericPresentationManager[rf.ResultRecordType.FieldType( rf.Name ).NumericFormatterName], this, this.Manager ) );

			rf = ( IResultField )this.Manager.ResultField( "IdahoPumpEnergyCostSummaryResults_AveragePumpEfficiency", pluginName, "IdahoPumpEnergyCostSummaryResults" );
			this.FieldDefinitions.Add( FieldDefinitionFactory.NewResultsFieldDefinition( rf,
				NumericPresentationManager[rf.ResultRecordType.FieldType( rf.Name ).NumericFormatterName], this, this.Manager ) );

			rf = ( IResultField )this.Manager.ResultField( "IdahoPumpEnergyCostSummaryResults_AverageWireWaterEfficiency", pluginName, "IdahoPumpEnergyCostSummaryResults" );
			this.FieldDefinitions.Add( FieldDefinitionFactory.NewResultsFieldDefinition( rf,
				NumericPresentationManager[rf.ResultRecordType.FieldType( rf.Name ).NumericFormatterName], this, this.Manager ) );

			rf = ( IResultField )this.Manager.ResultField( "IdahoPumpEnergyCostSummaryResults_AverageWirePower", pluginName, "IdahoPumpEnergyCostSummaryResults" );
			this.FieldDefinitions.Add( FieldDefinitionFactory.NewResultsFieldDefinition( rf,
				NumericPresentationManager[rf.ResultRecordType.FieldType( rf.Name ).NumericFormatterName], this, this.Manager ) );

			// The energy and cost columns follow as totals first, then daily values, then cost per
			// unit volume.
			rf = ( IResultField )this.Manager.ResultField( "IdahoPumpEnergyCostSummaryResults_TotalEnergyUsage", pluginName, "IdahoPumpEnergyCostSummaryResults" );
			this.FieldDefinitions.Add( FieldDefinitionFactory.NewResultsFieldDefinition( rf,
				NumericPresentationManager[rf.ResultRecordType.FieldType( rf.Name ).NumericFormatterName], this, this.Manager ) );

			rf = ( IResultField )this.Manager.ResultField( "IdahoPumpEnergyCostSummaryResults_TotalEnergyUseCost", pluginName, "IdahoPumpEnergyCostSummaryResults" );
			this.FieldDefinitions.Add( FieldDefinitionFactory.NewResultsFieldDefinition( rf,
				NumericPresentationManager[rf.ResultRecordType.FieldType( rf.Name ).NumericFormatterName], this, this.Manager ) );
			
			rf = ( IResultField )this.Manager.ResultField( "IdahoPumpEnergyCostSummaryResults_DailyEnergyUsage", pluginName, "IdahoPumpEnergyCostSummaryResults" );
			this.FieldDefinitions.Add( FieldDefinitionFactory.NewResultsFieldDefinition( rf,
				NumericPresentationManager[rf.ResultRecordType.FieldType( rf.Name ).NumericFormatterName], this, this.Manager ) );

			rf = ( IResultField )this.Manager.ResultField( "IdahoPumpEnergyCostSummaryResults_DailyEnergyUseCost", pluginName, "IdahoPumpEnergyCostSummaryResults" );
			this.FieldDefinitions.Add( FieldDefinitionFactory.NewResultsFieldDefinition( rf,
				NumericPresentationManager[rf.ResultRecordType.FieldType( rf.Name ).NumericFormatterName], this, this.Manager ) );

			rf = ( IResultField )this.Manager.ResultField( "IdahoPumpEnergyCostSummaryResults_CostPerUnitVolume", pluginName, "IdahoPumpEnergyCostSummaryResults" );
			this.FieldDefinitions.Add( FieldDefinitionFactory.NewResultsFieldDefinition( rf,
				NumericPresentationManager[rf.ResultRecordType.FieldType( rf.Name ).NumericFormatterName], this, this.Manager ) );

			// Carbon emission is the final column.
			rf = ( IResultField )this.Manager.ResultField( "IdahoPumpEnergyCostSummaryResults_CarbonEmission", pluginName, "IdahoPumpEnergyCostSummaryResults" );
			// Unlike the other columns, the formatter name is read from the field's IDomainField
			// type, so the field must implement that interface or the cast throws
			// InvalidCastException.
			this.FieldDefinitions.Add( FieldDefinitionFactory.NewResultsFieldDefinition( rf,
				NumericPresentationManager[( ( IDomainField )rf ).FieldType.NumericFormatterName], this, this.Manager ) );
		}
	}
}
