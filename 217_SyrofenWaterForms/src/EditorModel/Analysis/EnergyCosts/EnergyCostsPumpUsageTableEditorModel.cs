/*
 * Builds a non-time-variant table model of energy-cost summary results for a supplied set of
 * elements in the current scenario. The constructor forwards most arguments to the base class and
 * then sets ElementIds from the caller's collection. InitializeFieldDefinitions looks up summary
 * result fields by name through Manager and wraps each one through FieldDefinitionFactory. The
 * carbon emission field is added only when the energy-cost metadata says it is supported.
 * ReportFieldDefinitions hands back that same list, so the report and the table share fields and
 * order.
 */
using System.Collections;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts;

namespace Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts
{
	//*********************************************************************
	public class EnergyCostsPumpUsageTableEditorModel : EnergyCostsNonTimeVariantTableEditorModelBase
    {
        //*********************************************************************
        public EnergyCostsPumpUsageTableEditorModel( string aname, int elementTypeID, IModelingElementManager amanager,
            NumericPresentationManager anpm, Framework.Support.DomainElementEventChannel achannel, Framework.Support.UndoManager aundomanager,  
			IDomainProject project, IApplicationModel appModel, HmIDCollection ids )
            : base(
                aname, elementTypeID, amanager, anpm, achannel, aundomanager, project, appModel )
        {
            // Assigned after the base constructor has finished, so the caller's ids replace any
            // value the base set up.
            ElementIds = ids;            
        }

        //*************************************************************
        public override IList ReportFieldDefinitions()
        {
            // Returns the FieldDefinitions list itself, not a copy, so the report shows the same
            // fields in the same order as the table, and a change to one shows in the other.
            return FieldDefinitions;
        }

        //*************************************************************
        protected override void InitializeElementIds()
        {
            // Starts with an empty collection; the ids actually shown come from the constructor
            // argument.
            ElementIds = new HmIDCollection();
        }

        //*****************************************************************
        public override string ElementLabel
        {
            get
            {
                // Joins the scenario label, a " - " separator and the text found under the
                // PumpUsage key. For a scenario labelled Base, the result is "Base - " followed by
                // that text.
                return Scenario.Label + " - " + TextManager.Current["PumpUsage"];
            }
        }

        //*****************************************************************
		protected override void InitializeFieldDefinitions()
		{
			// With no scenario manager, neither the base fields nor the summary fields are added.
			if (ScenarioManager != null)
			{
				base.InitializeFieldDefinitions();

				// Declared as IResultField rather than a time-variant field, because these are
				// per-run summary values with one value per element.
				IResultField resultField = null;

				// All lookups below share this engine type and one record type name; only the
				// field name changes.
				const string EnergyCostsEngineType = "EnergyCostEngine";

				// Manager.ResultField takes the field name, engine type and record type name. A
				// null result would throw on the ResultRecordType read in the next statement.
				resultField = (IResultField)Manager.ResultField( "IdahoPumpEnergyCostSummaryResults_TimeOfUse", 
					EnergyCostsEngineType, "IdahoPumpEnergyCostSummaryResults" );
			
				// These definitions come from FieldDefinitionFactory, which receives this model
				// and Manager, rather than from the unitized time-variant definitions used by the
				// time-detail tables. The formatter is again named by the field type that the
				// record type reports for the field.
				FieldDefinitions.Add( FieldDefinitionFactory.NewResultsFieldDefinition( resultField, 
					NumericPresentationManager[ resultField.ResultRecordType.FieldType( resultField.Name ).NumericFormatterName], this, Manager));

				// Twelve fields are added unconditionally, from time of use through cost per unit
				// volume, in the order written here.
				resultField = (IResultField)Manager.ResultField( "IdahoPumpEnergyCostSummaryResults_Utilization", 
					EnergyCostsEngineType, "IdahoPumpEnergyCostSummaryResults" );
			
				FieldDefinitions.Add( FieldDefinitionFactory.NewResultsFieldDefinition( resultField, 
					NumericPresentationManager[ resultField.ResultRecordType.FieldType( resultField.Name ).NumericFormatterName], this, Manager));

				resultField = (IResultField)Manager.ResultField( "IdahoPumpEnergyCostSummaryResults_TotalVolumePumped", 
					EnergyCostsEngineType, "IdahoPumpEnergyCostSummaryResults" );
			
				FieldDefinitions.Add( FieldDefinitionFactory.NewResultsFieldDefinition( resultField, 					
					NumericPresentationManager[ resultField.ResultRecordType.FieldType( resultField.Name ).NumericFormatterName], this, Manager));
							
				resultField = (IResultField)Manager.ResultField( "IdahoPumpEnergyCostSummaryResults_AverageWaterPower", 
					EnergyCostsEngineType, "IdahoPumpEnergyCostSummaryResults" );
			
				FieldDefinitions.Add( FieldDefinitionFactory.NewResultsFieldDefinition( resultField, 						
					NumericPresentationManager[ resultField.ResultRecordType.FieldType( resultField.Name ).NumericFormatterName], this, Manager));
				
				resultField = (IResultField)Manager.ResultField("IdahoPumpEnergyCostSummaryResults_AveragePumpEfficiency", 
					EnergyCostsEngineType, "IdahoPumpEnergyCostSummaryResults" );
			
				FieldDefinitions.Add( FieldDefinitionFactory.NewResultsFieldDefinition( resultField, 					
					NumericPresentationManager[ resultField.ResultRecordType.FieldType( resultField.Name ).NumericFormatterName], this, Manager));
				
				resultField = (IResultField)Manager.ResultField( "IdahoPumpEnergyCostSummaryResults_AverageWireWaterEfficiency", 
					EnergyCostsEngineType, "IdahoPumpEnergyCostSummaryResults" );
			
				FieldDefinitions.Add( FieldDefinitionFactory.NewResultsFieldDefinition( resultField, 						
					NumericPresentationManager[ resultField.ResultRecordType.FieldType( resultField.Name ).NumericFormatterName], this, Manager));
				
				resultField = (IResultField)Manager.ResultField( "IdahoPumpEnergyCostSummaryResults_AverageWirePower", 
					EnergyCostsEngineType, "IdahoPumpEnergyCostSummaryResults" );
			
				FieldDefinitions.Add( FieldDefinitionFactory.NewResultsFieldDefinition( resultField, 					
					NumericPresentationManager[ resultField.ResultRecordType.FieldType( resultField.Name ).NumericFormatterName], this, Manager));
				
				resultField = (IResultField)Manager.ResultField( "IdahoPumpEnergyCostSummaryResults_TotalEnergyUsage", 
					EnergyCostsEngineType, "IdahoPumpEnergyCostSummaryResults" );
			
				FieldDefinitions.Add( FieldDefinitionFactory.NewResultsFieldDefinition( resultField, 					
					NumericPresentationManager[ resultField.ResultRecordType.FieldType( resultField.Name ).NumericFormatterName], this, Manager));
							
				resultField = (IResultField)Manager.ResultField( "IdahoPumpEnergyCostSummaryResults_TotalEnergyUseCost", 
					EnergyCostsEngineType, "IdahoPumpEnergyCostSummaryResults" );
			
				FieldDefinitions.Add( FieldDefinitionFactory.NewResultsFieldDefinition( resultField, 					
					NumericPresentationManager[ resultField.ResultRecordType.FieldType( resultField.Name ).NumericFormatterName], this, Manager));
						
				resultField = (IResultField)Manager.ResultField( "IdahoPumpEnergyCostSummaryResults_DailyEnergyUsage", 
					EnergyCostsEngineType, "IdahoPumpEnergyCostSummaryResults" );
			
				FieldDefinitions.Add( FieldDefinitionFactory.NewResultsFieldDefinition( resultField, 					
					NumericPresentationManager[ resultField.ResultRecordType.FieldType( resultField.Name ).NumericFormatterName], this, Manager));
				
				resultField = (IResultField)Manager.ResultField( "IdahoPumpEnergyCostSummaryResults_DailyEnergyUseCost", 
					EnergyCostsEngineType, "IdahoPumpEnergyCostSummaryResults" );
			
				FieldDefinitions.Add( FieldDefinitionFactory.NewResultsFieldDefinition( resultField, 					
					NumericPresentationManager[ resultField.ResultRecordType.FieldType( resultField.Name ).NumericFormatterName], this, Manager));
				
				resultField = (IResultField)Manager.ResultField( "IdahoPumpEnergyCostSummaryResults_CostPerUnitVolume", 
					EnergyCostsEngineType, "IdahoPumpEnergyCostSummaryResults" );
			
				FieldDefinitions.Add( FieldDefinitionFactory.NewResultsFieldDefinition( resultField,
					NumericPresentationManager[ resultField.ResultRecordType.FieldType( resultField.Name ).NumericFormatterName], this, Manager));

                // When the energy-cost metadata does not report carbon emission support, the list
                // ends at cost per unit volume with twelve fields; otherwise a thirteenth field is
                // appended.
                if ( WaterApplicationModel.EnergyCostMetaData.SupportsCarbonEmmisions )
                {
                    resultField = (IResultField)Manager.ResultField( "IdahoPumpEnergyCostSummaryResults_CarbonEmission",
                        EnergyCostsEngineType,  "IdahoPumpEnergyCostSummaryResults");

                    // Like the other fields, the formatter name is read through the result record type.
                    FieldDefinitions.Add( FieldDefinitionFactory.NewResultsFieldDefinition( resultField,
                        NumericPresentationManager[ resultField.ResultRecordType.FieldType( resultField.Name ).NumericFormatterName ], this, Manager ) );	
                }
			}
		}
    }
}
