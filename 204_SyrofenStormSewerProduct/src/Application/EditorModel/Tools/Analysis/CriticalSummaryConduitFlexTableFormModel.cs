/*
 * Writes critical storm summary results for conduits into user-defined extension fields and opens
 * the per-conduit summary graph. ExportCriticalScenarios first makes sure the three extension
 * field types exist, creating them inside a schema edit. It then looks them up in the active
 * scenario's alternative and, row by row, stores the critical scenario label, the analysis type
 * label and the flow in CFS under the row's pipe id. OpenCriticalStormGraph works from the table's
 * current position, and accepting edited options recolors the table.
 */
namespace Syrofen.StormSewerProduct.Application.EditorModel.Tools.Analysis
{
	using System;
	using System.Collections.Generic;
	using Syrofen.Domain;
	using Syrofen.Domain.DataObjects;
	using Syrofen.Framework.Adapting;
	using Syrofen.Framework.Application;
	using Syrofen.Framework.Manager;
	using Syrofen.Framework.Support;
	using Syrofen.StormSewerProduct.EditorModel.Tools.Analysis;
	using Syrofen.StormSewerProduct.Support.Actions;
	using Syrofen.StormSewerProduct.Support.Tools.Analysis;
	using Syrofen.Support.Support;
	using Syrofen.Support.Units;

	public class CriticalSummaryConduitFlexTableFormModel : CriticalSummaryNodeFlexTableFormModel
	{
		#region Constants

		/// <summary>
		/// These three names are used both to create the field types and to look the fields up
		/// afterwards, so they must stay identical in both places.
		/// </summary>
		private const string UDX_FIELD_FLOW_CRITICALSCENARIO = "Flow_CriticalScenario";
		private const string UDX_FIELD_FLOW_ANALYSISTYPE = "Flow_AnalysisType";
		private const string UDX_FIELD_FLOW_ANALYSISRESULT = "Flow_AnalysisResult";
		private const string UDX_ALTERNATIVE = "HMIUserDefinedExtensions";
		private const int UDX_VERSION_INDEPENDENT_FIELD_TYPE = 100;
		/// <summary>
		/// Serves both to fetch the domain element type that receives new field types and to look
		/// up the alternative fields. This keeps creation and lookup tied to the same element type.
		/// </summary>
		private const int CONDUIT_ELEMENT_TYPE = 21;

		#endregion

		#region Constructors

		public CriticalSummaryConduitFlexTableFormModel(IApplicationModel applicationmodel, ITableEditorModel tablemodel, int[] scenarioIDs,
			FlexTableDefinitionEventChannel flexTableDefinitionEventChannel,
			ISelectionSetInteraction aselectionSetInteraction, string ahelpId, ISelectionInteraction selectionInteraction,
			FlexTableManagerElement flexTableElement, CriticalStormSummaryOptionsElement options)
			: base(applicationmodel, tablemodel, scenarioIDs, flexTableDefinitionEventChannel, aselectionSetInteraction, ahelpId, selectionInteraction, flexTableElement, options)
		{
		}

		/// <summary>
		/// Differs from the other constructor only in passing durationFieldName through to the base
		/// model.
		/// </summary>
		public CriticalSummaryConduitFlexTableFormModel(IApplicationModel applicationmodel, ITableEditorModel tablemodel, int[] scenarioIDs,
			FlexTableDefinitionEventChannel flexTableDefinitionEventChannel,
			ISelectionSetInteraction aselectionSetInteraction, string ahelpId, ISelectionInteraction selectionInteraction, string durationFieldName,
			FlexTableManagerElement flexTableElement, CriticalStormSummaryOptionsElement options)
			: base(applicationmodel, tablemodel, scenarioIDs, flexTableDefinitionEventChannel, aselectionSetInteraction, ahelpId, selectionInteraction, durationFieldName, flexTableElement, options)
		{
		}

		#endregion

		#region Overriden Methods

		public override void ExportCriticalScenarios(object ownerWindow)
		{
			IDomainProject domainProject = CurrentProject as IDomainProject;
			IDomainDataSet domainDataSet = domainProject != null ? domainProject.DomainDataSet : null;
			// Without a domain project and data set the export does nothing.
			if (domainProject != null && domainDataSet != null)
			{
				IDomainElementType conduitType = domainDataSet.DomainDataSetType().DomainElementType(CONDUIT_ELEMENT_TYPE);
				// Must run before the AlternativeField lookups below. On a first export the fields
				// do not exist until this call creates them.
				InitializeCriticalStormAnalysisFields(domainDataSet, conduitType);

				// Columns are found by name. If the PipeID or Flow column is absent, the check
				// below skips the whole export without reporting it.
				IPositioningFieldDefinition idDefinition = ((Syrofen.Framework.Adapting.IElementEditorModel)TableEditorModel).FieldDefinitionNamed("PipeID") as IPositioningFieldDefinition;
				IPositioningFieldDefinition scenarioLabelDefinition = ((Syrofen.Framework.Adapting.IElementEditorModel)TableEditorModel).FieldDefinitionNamed("ScenarioLabel") as IPositioningFieldDefinition;
				UnitizedDomainFieldDefinition flowDefinition = ((Syrofen.Framework.Adapting.IElementEditorModel)TableEditorModel).FieldDefinitionNamed("Flow") as UnitizedDomainFieldDefinition;

				if (domainDataSet != null && idDefinition != null && flowDefinition != null)
				{
					int currentScenarioID = domainDataSet.ScenarioManager.ActiveScenarioID;
					IScenario currentScenario = domainDataSet.ScenarioManager.Element(currentScenarioID) as IScenario;
					// Values are written only into the user-defined extension alternative of the
					// scenario that is active when the export runs.
					int alternativeId = currentScenario.AlternativeID(UDX_ALTERNATIVE);
					IField criticalScenarioField = domainDataSet.FieldManager.AlternativeField(UDX_FIELD_FLOW_CRITICALSCENARIO, UDX_VERSION_INDEPENDENT_FIELD_TYPE, CONDUIT_ELEMENT_TYPE, alternativeId);
					IField analysisTypeField = domainDataSet.FieldManager.AlternativeField(UDX_FIELD_FLOW_ANALYSISTYPE, UDX_VERSION_INDEPENDENT_FIELD_TYPE, CONDUIT_ELEMENT_TYPE, alternativeId);
					IField analysisResultField = domainDataSet.FieldManager.AlternativeField(UDX_FIELD_FLOW_ANALYSISRESULT, UDX_VERSION_INDEPENDENT_FIELD_TYPE, CONDUIT_ELEMENT_TYPE, alternativeId);

					IEditField criticalScenarioEditField = null;
					IEditField analysisTypeEditField = null;
					IEditField analysisResultEditField = null;
					string analysisLabel = "";

					// A field that does not implement IEditField stays null and is silently
					// skipped for every row.
					if (criticalScenarioField != null)
						criticalScenarioEditField = criticalScenarioField as IEditField;
					if (analysisTypeField != null)
						analysisTypeEditField = analysisTypeField as IEditField;
					if (analysisResultField != null)
						analysisResultEditField = analysisResultField as IEditField;

					// A FlowAnalysisType outside these three cases leaves analysisLabel as
					// initialized.
					switch (CriticalStormSummaryOptions.FlowAnalysisType)
					{
						case FlowAnalysisType.MaxFlow:
							analysisLabel = TextManager.Current["CriticalSummary_MaximumFlow"];
							break;
						case FlowAnalysisType.MeanFlow:
							analysisLabel = TextManager.Current["CriticalSummary_MeanFlow"];
							break;
						case FlowAnalysisType.MedianFlow:
							analysisLabel = TextManager.Current["CriticalSummary_MedianFlow"];
							break;
					}

					// Writes one set of values per table row, in row order, keyed by the row's
					// pipe id.
					for (int i = 0; i < TableEditorModel.Count; i++)
					{
						// An exception on a row stops the rest of that row's writes and moves on
						// to the next row. Writes already made for that row stay in place.
						try
						{
							int currentID = (int)idDefinition.GetValueAt(i);
							string currentScenarioLabel = (string)scenarioLabelDefinition.GetValueAt(i);
							// The flow is read in the column's display unit and then converted to
							// CFS, matching the storage unit given to the result field when it was
							// created. For example, a display unit already in CFS leaves the value
							// unchanged.
							double currentFlow = Convert.ToDouble(flowDefinition.GetValue(i));

							// Flows are stored in CFS.
							currentFlow = Unit.CFS.ConvertFrom(currentFlow, flowDefinition.DisplayUnit);

							if (criticalScenarioEditField != null)
								criticalScenarioEditField.SetValue(currentID, currentScenarioLabel);
							if (analysisTypeEditField != null)
								analysisTypeEditField.SetValue(currentID, analysisLabel);
							if (analysisResultEditField != null)
								analysisResultEditField.SetValue(currentID, currentFlow);
						}
						catch { }
					}
				}
			}
		}

		public override void OpenCriticalStormGraph(object ownerWindow)
		{
			// Acts on the row at the table's current position. The graph receives that conduit's
			// id and label together with all ScenarioIDs and the current options.
			int currentRecordPosition = TableEditorModel.Position;
			IPositioningFieldDefinition idDefinition = ((Syrofen.Framework.Adapting.IElementEditorModel)TableEditorModel).FieldDefinitionNamed("PipeID") as IPositioningFieldDefinition;
			IPositioningFieldDefinition labelDefinition = ((Syrofen.Framework.Adapting.IElementEditorModel)TableEditorModel).FieldDefinitionNamed("ConduitLabel") as IPositioningFieldDefinition;
			int id = (int)idDefinition.GetValueAt(currentRecordPosition);
			string label = (string)labelDefinition.GetValueAt(currentRecordPosition);
			GetActionFactory<StormSewerProductActionFactory>().GetOpenCriticalStormSummaryGraphAction(ScenarioIDs, id, label, CriticalStormSummaryOptions, ownerWindow, false).Execute();
		}

		protected override void HandleOpenCriticalStormSummaryOptions(object sender, EventArgs e)
		{
			// Recolors only when EditCriticalStormSummaryOptions returns true. The cast requires
			// TableEditorModel to be a CriticalSummaryConduitFlexTableEditorModel.
			if (EditCriticalStormSummaryOptions())
				((CriticalSummaryConduitFlexTableEditorModel)TableEditorModel).ApplyStatusColors(CriticalStormSummaryOptions);
		}

		/// <summary>
		/// Only the critical-scenario field type is checked. The other two are created in the same
		/// block, so finding that one is taken to mean all three exist.
		/// </summary>
		private void InitializeCriticalStormAnalysisFields(IDomainDataSet domainDataSet, IDomainElementType domainType)
		{
			IAlternativeType udxAlternativeType = domainDataSet.DomainDataSetType().AlternativeType(UDX_ALTERNATIVE);
			if (!udxAlternativeType.FieldTypeExists(UDX_FIELD_FLOW_CRITICALSCENARIO))
			{
				// Create fields for the UDX alternative...
				double defaultValue = 0.0;
				string fieldCategory = TextManager.Current["CriticalSummary_ExportCategory"];
				IDataSourceConnection dataSource = (IDataSourceConnection)domainDataSet.DomainDataSetManager.DataSource;
				IDictionary<string, string> paramData = SetParameters();
				try
				{
					// EndSchemaEdit in the finally block closes the schema edit even when adding a
					// field type throws.
					dataSource.BeginSchemaEdit();
					// Each field type is added to the extension alternative type and then attached
					// to the conduit element type by its id. OrderIndex 600, 601 and 602 place
					// analysis type, scenario label and flow in that order.
					IFieldType fieldType = udxAlternativeType.AddFieldType(UDX_FIELD_FLOW_ANALYSISTYPE, FieldDataType.Text);
					fieldType.Category = fieldCategory;
					fieldType.Label = TextManager.Current["toolStripLabelCSAAnalysisType"];
					fieldType.Notes = fieldType.Label;
					fieldType.OrderIndex = 600;
					fieldType.SetAssociatedAction(" ", " ", paramData); // so this shows up right.
					domainType.AddFieldType(fieldType.Id);

					fieldType = udxAlternativeType.AddFieldType(UDX_FIELD_FLOW_CRITICALSCENARIO, FieldDataType.Text);
					fieldType.Category = fieldCategory;
					fieldType.Label = TextManager.Current["CriticalSummary_ScenarioLabel"];
					fieldType.Notes = fieldType.Label;
					fieldType.OrderIndex = 601;
					fieldType.SetAssociatedAction(" ", " ", paramData); // so this shows up right.
					domainType.AddFieldType(fieldType.Id);

					fieldType = udxAlternativeType.AddFieldType(UDX_FIELD_FLOW_ANALYSISRESULT, FieldDataType.Real);
					fieldType.Category = fieldCategory;
					fieldType.Label = TextManager.Current["Flow"];
					fieldType.Notes = fieldType.Label;
					fieldType.NumericFormatterName = NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.GeneralNumbers);
					// The CFS storage unit matches the conversion done before each value is
					// written. Unset elements default to 0.0.
					fieldType.StorageUnit(UnitConversionManager.UnitIndex.CubicFeetPerSecond);
					fieldType.DefaultValue(defaultValue);
					fieldType.OrderIndex = 602;
					fieldType.SetAssociatedAction(" ", " ", paramData); // so this shows up right.
					domainType.AddFieldType(fieldType.Id);
				}
				finally
				{
					dataSource.EndSchemaEdit();
				}
			}
		}

		#endregion
	}
}
