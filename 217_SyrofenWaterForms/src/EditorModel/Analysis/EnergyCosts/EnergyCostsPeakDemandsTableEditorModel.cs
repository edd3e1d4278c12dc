/*
 * Table of peak demand energy cost results for one scenario. After the base Id and Label fields it
 * adds six fields from the IdahoPeakEnergyCostResults record of the EnergyCostEngine: peak power,
 * time of peak, demand charge, demand charge period, peak power cost and daily peak power cost.
 * Each field gets the formatter named by its result record type. The element Ids come from the
 * constructor argument, and reports use the same field list as the table.
 */
using System.Collections;

using Syrofen.Domain;
using Syrofen.Drawing.Control.Application;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts;

namespace Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts
{
	/// <summary>
	/// Summary description for EnergyCostsPeakDemandsTableEditorModel.
	/// </summary>
	public class EnergyCostsPeakDemandsTableEditorModel : EnergyCostsNonTimeVariantTableEditorModelBase
	{
		public EnergyCostsPeakDemandsTableEditorModel(string aname, int elementTypeID, IModelingElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel achannel, UndoManager aundomanager, IDomainProject project, IApplicationModel model, HmIDCollection ids)
			: base(aname, elementTypeID, amanager, anpm, achannel, aundomanager, project, model)
		{
			// Runs only after the base constructor has built fields and columns, so the given Ids
			// are in place once construction ends.
			ElementIds = ids;
		}

		#region Overrides
		/// <summary>
		/// Returns the live FieldDefinitions list itself, so the report shows the same fields in
		/// the same order as the table.
		/// </summary>
		public override System.Collections.IList ReportFieldDefinitions()
		{
			return FieldDefinitions;
		}
        /// <summary>
        /// Example: a scenario labelled Base gives "Base - " followed by the current language's
        /// text for the peakDemands key.
        /// </summary>
        public override string ElementLabel {get { return Scenario.Label +" - "+Syrofen.Support.Support.TextManager.Current["peakDemands"]; } }

		protected override void InitializeElementIds()
		{
			// Starts with an empty Id collection; the constructor sets the real Ids afterwards.
			ElementIds = new HmIDCollection();
		}
		protected override void InitializeFieldDefinitions()
		{
			// This override runs from the base constructor, after the scenario manager is stored.
			// When the project has no scenario manager, no fields are added, not even Id and
			// Label.
			if (ScenarioManager != null)
			{
				base.InitializeFieldDefinitions();
				IResultField field = null;
                string enginename = "EnergyCostEngine";


                // Each lookup names the field, the engine and the result record type. The cast to
                // IResultField is what gives access to ResultRecordType for the formatter.
                field = (IResultField)Manager.ResultField("IdahoPeakEnergyCostResults_PeakPower", enginename, "IdahoPeakEnergyCostResults");
                FieldDefinitions.Add(FieldDefinitionFactory.NewResultsFieldDefinition(field, NumericPresentationManager[field.ResultRecordType.FieldType(field.Name).NumericFormatterName], this, Manager));

                field = (IResultField)Manager.ResultField("IdahoPeakEnergyCostResults_TimeOfPeak", enginename, "IdahoPeakEnergyCostResults");
                FieldDefinitions.Add(FieldDefinitionFactory.NewResultsFieldDefinition(field, NumericPresentationManager[field.ResultRecordType.FieldType(field.Name).NumericFormatterName], this, Manager));

                field = (IResultField)Manager.ResultField("IdahoPeakEnergyCostResults_DemandCharge", enginename, "IdahoPeakEnergyCostResults");
                FieldDefinitions.Add(FieldDefinitionFactory.NewResultsFieldDefinition(field, NumericPresentationManager[field.ResultRecordType.FieldType(field.Name).NumericFormatterName], this, Manager));

                field = (IResultField)Manager.ResultField("IdahoPeakEnergyCostResults_DemandChargePeriod", enginename, "IdahoPeakEnergyCostResults");
                FieldDefinitions.Add(FieldDefinitionFactory.NewResultsFieldDefinition(field, NumericPresentationManager[field.ResultRecordType.FieldType(field.Name).NumericFormatterName], this, Manager));

                field = (IResultField)Manager.ResultField("IdahoPeakEnergyCostResults_PeakPowerCost", enginename, "IdahoPeakEnergyCostResults");
                FieldDefinitions.Add(FieldDefinitionFactory.NewResultsFieldDefinition(field, NumericPresentationManager[field.ResultRecordType.FieldType(field.Name).NumericFormatterName], this, Manager));

                field = (IResultField)Manager.ResultField("IdahoPeakEnergyCostResults_DailyPeakPowerCost", enginename, "IdahoPeakEnergyCostResults");
                FieldDefinitions.Add(FieldDefinitionFactory.NewResultsFieldDefinition(field, NumericPresentationManager[field.ResultRecordType.FieldType(field.Name).NumericFormatterName], this, Manager));

			}
		}


		#endregion // Overrides
	}
}
