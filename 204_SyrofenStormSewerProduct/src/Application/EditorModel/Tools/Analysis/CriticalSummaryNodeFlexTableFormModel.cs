/*
 * Flex table form model for the critical storm summary table, whose rows each hold a node and the
 * scenario chosen for it. It keeps the summary options and scenario ids given at construction and
 * passes them to the actions that open graphs and edit the options. ExportCriticalScenarios first
 * makes sure three user-defined extension fields exist on base nodes. It then copies each row's
 * scenario label, analysis type text and converted result into those fields for the row's node.
 * Selection sets are built by reading each row's node ID and grouping the IDs by domain element
 * type.
 */
namespace Syrofen.StormSewerProduct.Application.EditorModel.Tools.Analysis
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Syrofen.Domain;
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.Application;
    using Syrofen.Framework.EditorModel;
    using Syrofen.Framework.Manager;
    using Syrofen.Framework.Support;
    using Syrofen.Framework.Windows.Forms.Application;
    using Syrofen.StormSewerProduct.EditorModel.Tools.Analysis;
    using Syrofen.StormSewerProduct.Support.Actions;
    using Syrofen.StormSewerProduct.Support.Tools.Analysis;
    using Syrofen.Support.Library;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;
    // Both 146 and 150 declare a FlexTableFormModel; this model passes the flex table manager element that only 150's takes.
    using FlexTableFormModel = Syrofen.Framework.Windows.Forms.Application.FlexTableFormModel;

    public class CriticalSummaryNodeFlexTableFormModel : FlexTableFormModel
    {
        /// <summary>
        /// These names are used both to create the fields and to look them up. The existence check
        /// tests only the critical scenario name, so the three fields are created together or not
        /// at all.
        /// </summary>
        private const string UDX_FIELD_RENDATIA_CRITICALSCENARIO = "RENDATIA_CriticalScenario";
        private const string UDX_FIELD_RENDATIA_ANALYSISTYPE = "RENDATIA_AnalysisType";
        private const string UDX_FIELD_RENDATIA_ANALYSISRESULT = "RENDATIA_AnalysisResult";

        /// <summary>
        /// Stores the options and scenario ids after the base constructor has run; false is passed
        /// for the base flag that follows the selection interaction.
        /// </summary>
        public CriticalSummaryNodeFlexTableFormModel(IApplicationModel applicationmodel, ITableEditorModel tablemodel, int[] scenarioIDs, FlexTableDefinitionEventChannel flexTableDefinitionEventChannel, ISelectionSetInteraction aselectionSetInteraction, string ahelpId, ISelectionInteraction selectionInteraction, FlexTableManagerElement flexTableElement, CriticalStormSummaryOptionsElement options)
            : base(applicationmodel, tablemodel, flexTableDefinitionEventChannel, aselectionSetInteraction, ahelpId, selectionInteraction, false, flexTableElement)
        {
            CriticalStormSummaryOptions = options;
            ScenarioIDs = scenarioIDs;
        }

        /// <summary>
        /// Same as the first constructor, but it also forwards a duration field name to the base.
        /// </summary>
        public CriticalSummaryNodeFlexTableFormModel(IApplicationModel applicationmodel, ITableEditorModel tablemodel, int[] scenarioIDs, FlexTableDefinitionEventChannel flexTableDefinitionEventChannel, ISelectionSetInteraction aselectionSetInteraction, string ahelpId, ISelectionInteraction selectionInteraction, string durationFieldName, FlexTableManagerElement flexTableElement, CriticalStormSummaryOptionsElement options)
            : base(applicationmodel, tablemodel, flexTableDefinitionEventChannel, aselectionSetInteraction, ahelpId, selectionInteraction, durationFieldName, false, flexTableElement)
        {
            CriticalStormSummaryOptions = options;
            ScenarioIDs = scenarioIDs;
        }

        /// <summary>
        /// The same options instance feeds the caption, the export, the graph actions and the
        /// options edit action. After a successful edit, ApplyStatusColors receives it too.
        /// </summary>
        public CriticalStormSummaryOptionsElement CriticalStormSummaryOptions { get; private set; }

        /// <summary>
        /// Does nothing when there is no domain project or data set. Otherwise it creates the
        /// extension fields if needed and finds the NodeID, ScenarioLabel and HydraulicGrade
        /// columns of the table. It then writes into the active scenario's user-defined extension
        /// alternative, one table row at a time.
        /// </summary>
        public virtual void ExportCriticalScenarios(object ownerWindow)
        {
            IDomainProject currentProject = CurrentProject as IDomainProject;

            IDomainDataSet domainDataSet;
           
            // The assignment inside the condition fetches the data set only after the project is
            // known to be non-null.
            if ((currentProject != null) && ((domainDataSet = currentProject.DomainDataSet) != null))
            {
                // The base node element type is the one the new field types are attached to, so
                // every node type that shares it can carry them.
                IDomainElementType domainType = domainDataSet.DomainDataSetType().DomainElementType((int)DomainElementType.BaseNodeElementManager);
                // This runs outside the per-row try block, so a failure while creating the fields
                // propagates to the caller instead of being skipped.
                InitializeCriticalStormAnalysisFields(domainDataSet, domainType);

                // Each column is looked up by name and becomes null through the as cast if it is
                // missing or of another type. Without a NodeID or HydraulicGrade column, nothing
                // is written.
                IPositioningFieldDefinition nodeIDFd = ((Syrofen.Framework.Adapting.IElementEditorModel)TableEditorModel).FieldDefinitionNamed("NodeID") as IPositioningFieldDefinition;
                IPositioningFieldDefinition scenarioLabelFd = ((Syrofen.Framework.Adapting.IElementEditorModel)TableEditorModel).FieldDefinitionNamed("ScenarioLabel") as IPositioningFieldDefinition;
                UnitizedDomainFieldDefinition rendatiaFd = ((Syrofen.Framework.Adapting.IElementEditorModel)TableEditorModel).FieldDefinitionNamed("HydraulicGrade") as UnitizedDomainFieldDefinition;

                //ok, the work begins here.
                if (domainDataSet != null && nodeIDFd != null && rendatiaFd != null)
                {
                    var varActiveScenarioID = domainDataSet.ScenarioManager.ActiveScenarioID;
                    IScenario varActiveScenario = domainDataSet.ScenarioManager.Element(varActiveScenarioID) as IScenario;

                    // Values are written under the alternative that the active scenario uses for
                    // user-defined extensions, so they belong to that scenario's alternative.
                    int udxAlternativeID = varActiveScenario.AlternativeID("HMIUserDefinedExtensions"); //alternative id, so we can grab udxs

                    // Each field is resolved by its name for the base node element type within
                    // that alternative.
                    IField criticalScenarioField = domainDataSet.FieldManager.AlternativeField(UDX_FIELD_RENDATIA_CRITICALSCENARIO, 100, (int)DomainElementType.BaseNodeElementManager, udxAlternativeID);
                    IField analysisTypeField = domainDataSet.FieldManager.AlternativeField(UDX_FIELD_RENDATIA_ANALYSISTYPE, 100, (int)DomainElementType.BaseNodeElementManager, udxAlternativeID);
                    IField analysisResultField = domainDataSet.FieldManager.AlternativeField(UDX_FIELD_RENDATIA_ANALYSISRESULT, 100, (int)DomainElementType.BaseNodeElementManager, udxAlternativeID);

                    IEditField criticalScenarioEditField = null;
                    IEditField analysisTypeEditField = null;
                    IEditField analysisResultEditField = null;

                    string analysisTypeText = "";

                    // A field that exists but is not an IEditField stays null here, and the loop
                    // then skips writing it.
                    if (criticalScenarioField != null)
                    {
                        criticalScenarioEditField = criticalScenarioField as IEditField;
                    }

                    if (analysisTypeField != null)
                    {
                        analysisTypeEditField = analysisTypeField as IEditField;
                    }

                    if (analysisResultField != null)
                    {
                        analysisResultEditField = analysisResultField as IEditField;
                    }

                    // Only the RENDATIA analysis types have a label; for any other value the type text
                    // stays empty.
                    switch (CriticalStormSummaryOptions.RENDATIAAnalysisType)
                    {
                        case RENDATIAAnalysisType.MaxRENDATIA:
                            analysisTypeText = TextManager.Current["CriticalSummary_RENDATIA"];
                            break;
                        case RENDATIAAnalysisType.MeanRENDATIA:
                            analysisTypeText = TextManager.Current["CriticalSummary_MeanRENDATIA"];
                            break;
                        case RENDATIAAnalysisType.MedianRENDATIA:
                            analysisTypeText = TextManager.Current["CriticalSummary_MedianRENDATIA"];
                            break;
                    }

                    // Each row's values are written to the element whose id is that row's node ID,
                    // in row order.
                    for (int i = 0; i < TableEditorModel.Count; i++)
                    {
                        try
                        {
                            // A failed cast or conversion in any of these reads throws, and the
                            // catch below skips that row.
                            int nodeID = (int)nodeIDFd.GetValueAt(i);
                            string scenarioLabel = (string)scenarioLabelFd.GetValueAt(i);
                            double RENDATIA = Convert.ToDouble(rendatiaFd.GetValueAt(i));
                            // The value is converted with Unit.Feet.ConvertFrom from the column's
                            // display unit; the result field is created with feet as its storage
                            // unit.
                            RENDATIA = Unit.Feet.ConvertFrom(RENDATIA, rendatiaFd.DisplayUnit);

                            //set these fields
                            if (criticalScenarioEditField != null)
                            {
                                criticalScenarioEditField.SetValue(nodeID, scenarioLabel);
                            }

                            if (analysisTypeEditField != null)
                            {
                                analysisTypeEditField.SetValue(nodeID, analysisTypeText);
                            }

                            if (analysisResultEditField != null)
                            {
                                analysisResultEditField.SetValue(nodeID, RENDATIA);
                            }                            
                        }
                        catch
                        {
                            // Any exception from a single row, in reading or in writing, drops
                            // only that row; the export carries on and reports nothing.
                            continue;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Builds the caption text, e.g. the RENDATIA label followed by the maximum label in
        /// parentheses. If the subtype matches no case, the opening parenthesis is left unclosed.
        /// </summary>
        public string GetCSAFormText()
        {
            string analysisText = "";

            // Every analysis type other than RENDATIA takes the flow branch.
            if (CriticalStormSummaryOptions.CSAAnalysisType == Syrofen.StormSewerProduct.Support.Tools.Analysis.CSAAnalysisType.RENDATIA)
            {
                analysisText = TextManager.Current["csaanalysis_rendatia"] + " (";

                switch (CriticalStormSummaryOptions.RENDATIAAnalysisType)
                {
                    case RENDATIAAnalysisType.MaxRENDATIA:
                        analysisText += TextManager.Current["hglanalysistype_maximum"] + ")";
                        break;
                    case RENDATIAAnalysisType.MeanRENDATIA:
                        analysisText += TextManager.Current["hglanalysistype_mean"] + ")";
                        break;
                    case RENDATIAAnalysisType.MedianRENDATIA:
                        analysisText += TextManager.Current["hglanalysistype_median"] + ")";
                        break;
                }
            }
            else
            {
                // The flow branch picks its subtype label from FlowAnalysisType. For example, a
                // flow analysis with MeanFlow gives the flow label, then " (", the mean label and
                // ")".
                analysisText = TextManager.Current["csaanalysis_flow"] + " (";

                switch (CriticalStormSummaryOptions.FlowAnalysisType)
                {
                    case FlowAnalysisType.MaxFlow:
                        analysisText += TextManager.Current["flowanalysistype_maximum"] + ")";
                        break;
                    case FlowAnalysisType.MeanFlow:
                        analysisText += TextManager.Current["flowanalysistype_mean"] + ")";
                        break;
                    case FlowAnalysisType.MedianFlow:
                        analysisText += TextManager.Current["flowanalysistype_median"] + ")";
                        break;
                }   
            }

            return analysisText;
        }

        public FlexTableManagerElement NewFlexTableManagerElement()
        {
            // Unlike the polyline models, this returns the element that the base holds from
            // construction rather than looking one up in the project.
            return FlexTableElement;
        }

        public bool EditCriticalStormSummaryOptions()
        {
            // OwnerWindow is passed as it stands, so it should be set before this is called. The
            // boolean result is what HandleOpenCriticalStormSummaryOptions uses to decide whether
            // to recolor the table.
            return ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetEditCriticalStormsummaryOptions(CriticalStormSummaryOptions, OwnerWindow).Execute();
        }

        public override void LoadSelectionSetContextMenu(Syrofen.Framework.Application.ISelectionSetContextMenu contextMenu)
        {
            // The base entries come first. In Windows Forms, a "-" caption makes the added item a
            // separator, and the options item goes after it.
            base.LoadSelectionSetContextMenu(contextMenu);

            ((ContextMenu)contextMenu).MenuItems.Add("-");
            ((ContextMenu)contextMenu).MenuItems.Add(new MenuItem(TextManager.Current["CriticalStormSummaryOptionsMenuItem"], HandleOpenCriticalStormSummaryOptions));
        }

        /// <summary>
        /// Set by the caller. In this class only EditCriticalStormSummaryOptions reads it.
        /// </summary>
        public object OwnerWindow { get; set; }

        /// <summary>
        /// Reads the node ID and node label from the row at the table's current position. It then
        /// opens the summary graph for that node with the stored scenario ids and options, passing
        /// true as the last argument.
        /// </summary>
        public virtual void OpenCriticalStormGraph(object ownerWindow)
        {
            int row = TableEditorModel.Position;

            IPositioningFieldDefinition nodeIdFd = ((CriticalSummaryNodeFlexTableEditorModel)TableEditorModel).FieldDefinitionNamed("NodeID") as IPositioningFieldDefinition;
            IPositioningFieldDefinition nodeLabelFd = ((CriticalSummaryNodeFlexTableEditorModel)TableEditorModel).FieldDefinitionNamed("NodeLabel") as IPositioningFieldDefinition;

            int nodeId = (int)nodeIdFd.GetValueAt(row);
            string nodeLabel = (string)nodeLabelFd.GetValueAt(row);

            GetActionFactory<StormSewerProductActionFactory>().GetOpenCriticalStormSummaryGraphAction(ScenarioIDs, nodeId, nodeLabel, CriticalStormSummaryOptions, ownerWindow, true).Execute();
        }

        /// <summary>
        /// Same as OpenCriticalStormGraph, except that it labels the graph with the row's upstream
        /// node label and passes false as the last argument. The node ID still comes from the row's
        /// NodeID column.
        /// </summary>
        public virtual void OpenCriticalStormGraphUpstreamNode(object ownerWindow)
        {
            int row = TableEditorModel.Position;

            IPositioningFieldDefinition nodeIDFd = ((Syrofen.Framework.Adapting.IElementEditorModel)TableEditorModel).FieldDefinitionNamed("NodeID") as IPositioningFieldDefinition;
            IPositioningFieldDefinition upstreamNodeLabelFd = ((Syrofen.Framework.Adapting.IElementEditorModel)TableEditorModel).FieldDefinitionNamed("UpstreamNodeLabel") as IPositioningFieldDefinition;

            int nodeId = (int)nodeIDFd.GetValueAt(row);
            string upstreamNodeLabel = (string)upstreamNodeLabelFd.GetValueAt(row);

            GetActionFactory<StormSewerProductActionFactory>().GetOpenCriticalStormSummaryGraphAction(ScenarioIDs, nodeId, upstreamNodeLabel, CriticalStormSummaryOptions, ownerWindow, false).Execute();
        }

        //*******************************************************************
        /// <summary>
        /// Determines whether [supports flex table time status].
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if [supports flex table time status]; otherwise, <c>false</c>.
        /// </returns>
        //******************************************************************
        public override bool SupportsFlexTableTimeStatus
        {
            get
            {
                // This table never reports time status support.
                return false;
            }
        }

        public override bool SupportsEPS
        {
            get
            {
                // This table never reports EPS support.
                return false;
            }
        }

        /// <summary>
        /// The collection holds row positions, not node IDs. For example, a table of three rows
        /// yields 0, 1 and 2.
        /// </summary>
        protected override HmIDCollection GetSelectionSetCollection()
        {
            HmIDCollection newIds = new HmIDCollection(TableEditorModel.Count);

            for (int i = 0; i < TableEditorModel.Count; i++)
            {
                newIds.Add(i);
            }

            return newIds;
        }

        /// <summary>
        /// Reads each id's node ID from the NodeID column and groups the node IDs by their domain
        /// element type, producing one selection set item per type. For example, nodes 10 and 12 of
        /// type 5 and node 11 of type 7 give two items: type 5 with 10 and 12, and type 7 with 11.
        /// </summary>
        protected override SelectionSetItemCollection GetSelectionSetItemCollection(System.Collections.IList elementIds)
        {
            FlexTableEditorModel tableEditorModel = TableEditorModel as FlexTableEditorModel;

            // The capacity is the table's row count, which is enough because every row could hold
            // a node of a different type.
            IHmIDToObjectDictionary dict = DictionaryLibrary.NewHmIDToObjectDictionary(TableEditorModel.Count);

            IDomainDataSet domainDataSet = ((IDomainProject)CurrentProject).DomainDataSet;
            IDomainFieldDefinition nodeIdFd = tableEditorModel.FieldDefinitionNamed("NodeID") as IDomainFieldDefinition;

            foreach (int elementID in elementIds)
            {
                int nodeId = (int)nodeIdFd.GetValue(elementID);
                int nodeTypeId = domainDataSet.DomainElementTypeID(nodeId);

                // The first node of each type creates that type's id collection; later nodes of
                // the same type are added to it.
                if (!dict.Contains(nodeTypeId))
                {
                    dict.Add(nodeTypeId, new HmIDCollection());
                }
                HmIDCollection ids = (HmIDCollection)dict[nodeTypeId];
                ids.Add(nodeId);
            }

            SelectionSetItemCollection c = new SelectionSetItemCollection();

            IHmIDToObjectDictionaryEnumerator strIDEnumerator = dict.GetEnumerator();

            //add them to a selection set items collection
            while (strIDEnumerator.MoveNext())
            {
                SelectionSetItem item = new SelectionSetItem(strIDEnumerator.Int32Key, (HmIDCollection)strIDEnumerator.Value);
                c.Add(item);
            }

            return c;
        }


        protected override SelectionSetItemCollection GetSelectionSetItemCollection()
        {
            // Every row's position is collected and handed to the overload above, so the result
            // covers every node in the table.
            HmIDCollection newIds = new HmIDCollection(TableEditorModel.Count);

            for (int i = 0; i < TableEditorModel.Count; i++)
            {
                newIds.Add(i);
            }

            return GetSelectionSetItemCollection(newIds);
        }

        protected override void CreateDomainSelectionSet(HmIDCollection aids)
        {
            base.CreateDomainSelectionSet(aids);
        }

        protected override void AddToDomainSelectionSet(HmIDCollection aids)
        {
            base.AddToDomainSelectionSet(aids);
        }

        protected override void RemoveFromDomainSelectionSet(HmIDCollection aids)
        {
            base.RemoveFromDomainSelectionSet(aids);
        }

        /// <summary>
        /// Builds the parameter set that each of the three new field types receives through
        /// SetAssociatedAction. SUDA_IsReadOnly is true and HasActionDefined and HasGraph are
        /// false. Each call returns a new dictionary, and InitializeCriticalStormAnalysisFields
        /// shares one instance across its three fields.
        /// </summary>
        protected IDictionary<string, string> SetParameters()
        {
            IDictionary<string, string> parameters = new Dictionary<string, string>();

            //Strings necessary to remove actions
            parameters.Add("SUDA_IsReadOnly", System.Boolean.TrueString);
            parameters.Add("ActionAssemblyName", string.Empty);
            parameters.Add("AssociatedCollectionFieldName", string.Empty);
            parameters.Add("AssociatedFieldAlternativeType", string.Empty);
            parameters.Add("AssociatedFieldName", string.Empty);
            parameters.Add("CollectionFormName", string.Empty);
            parameters.Add("CollectionTableAssemblyName", string.Empty);
            parameters.Add("CollectionTableType", string.Empty);
            parameters.Add("EditsSupportElement", string.Empty);
            parameters.Add("HasActionDefined", System.Boolean.FalseString);
            parameters.Add("HasGraph", System.Boolean.FalseString);
            parameters.Add("HelpID", string.Empty);
            parameters.Add("PostEditCommand", string.Empty);
            parameters.Add("ReferencedElementType", string.Empty);

            return parameters;
        }

        /// <summary>
        /// Passed unchanged to both graph actions.
        /// </summary>
        protected int[] ScenarioIDs { get; private set; }

        #region Private methods

        /// <summary>
        /// Handler for the context menu item added in LoadSelectionSetContextMenu. It cancels
        /// nothing and changes nothing when the edit action returns false.
        /// </summary>
        protected virtual void HandleOpenCriticalStormSummaryOptions(object sender, EventArgs e)
        {
            if (EditCriticalStormSummaryOptions())
            {
                //Reapply the status colors after the options have been saved.
                ((CriticalSummaryNodeFlexTableEditorModel)TableEditorModel).ApplyStatusColors(CriticalStormSummaryOptions);
            }
        }

        /// <summary>
        /// Adds the three export fields to the user-defined extensions alternative type and
        /// attaches each one to the given element type. The fields are added in this order:
        /// analysis type, critical scenario, analysis result, with order indexes 600 to 602.
        /// Nothing happens when the critical scenario field already exists.
        /// </summary>
        private void InitializeCriticalStormAnalysisFields(IDomainDataSet domainDataSet, IDomainElementType domainType)
        {
            IAlternativeType udxAlternativeType = domainDataSet.DomainDataSetType().AlternativeType("HMIUserDefinedExtensions");

            if (!udxAlternativeType.FieldTypeExists(UDX_FIELD_RENDATIA_CRITICALSCENARIO))
            {
                // All three fields share this category, so they are grouped together.
                string dbScreenLabel = TextManager.Current["CriticalSummary_ExportCategory"];

                IDataSourceConnection dataSource = (IDataSourceConnection)domainDataSet.DomainDataSetManager.DataSource;

                IDictionary<string, string> parameters = SetParameters(); 

                try
                {
                    // The try/finally makes EndSchemaEdit run even when a later step throws; the
                    // exception still reaches the caller.
                    dataSource.BeginSchemaEdit();

                    //Create a new field type for the analysis type
                    IFieldType analysisTypeField = udxAlternativeType.AddFieldType(UDX_FIELD_RENDATIA_ANALYSISTYPE, FieldDataType.Text);
                    analysisTypeField.Category = dbScreenLabel;
                    analysisTypeField.Label = TextManager.Current["toolStripLabelCSAAnalysisType"];
                    analysisTypeField.Notes = analysisTypeField.Label;
                    analysisTypeField.OrderIndex = 600;
                    analysisTypeField.SetAssociatedAction(" ", " ", parameters);

                    //Add it to the element type
                    domainType.AddFieldType(analysisTypeField.Id);

                    //Create a new field type for the critical scenario
                    IFieldType criticalScenarioField = udxAlternativeType.AddFieldType(UDX_FIELD_RENDATIA_CRITICALSCENARIO, FieldDataType.Text);
                    criticalScenarioField.Category = dbScreenLabel;
                    criticalScenarioField.Label = TextManager.Current["CriticalSummary_ScenarioLabel"];
                    criticalScenarioField.Notes = criticalScenarioField.Label;
                    criticalScenarioField.OrderIndex = 601;
                    criticalScenarioField.SetAssociatedAction(" ", " ", parameters);

                    //Add it to the element type
                    domainType.AddFieldType(criticalScenarioField.Id);

                    //Create a new field type for the analysis result
                    IFieldType analysisResultField = udxAlternativeType.AddFieldType(UDX_FIELD_RENDATIA_ANALYSISRESULT, FieldDataType.Real);
                    // The result field is numeric, stored in feet with a default of zero and shown
                    // with three decimal places, unlike the two text fields above it.
                    analysisResultField.Category = dbScreenLabel;
                    analysisResultField.Label = TextManager.Current["HydraulicGrade"];
                    analysisResultField.Notes = analysisResultField.Label;
                    analysisResultField.NumericFormatterName = NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ThreeDecimalPlaces);
                    analysisResultField.StorageUnit(UnitConversionManager.UnitIndex.Feet);
                    analysisResultField.DefaultValue(0d);
                    analysisResultField.OrderIndex = 602;
                    analysisResultField.SetAssociatedAction(" ", " ", parameters);

                    //Add it to the element type
                    domainType.AddFieldType(analysisResultField.Id);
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
