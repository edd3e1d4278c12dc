/*
 * Answers report queries against the current project: it builds graph models for one element or
 * for a saved graph, wraps a graph model in a table editor model, fetches pipe, conduit and
 * lateral inventory table models, and checks whether a symbology label exists. Each
 * scenario-dependent query saves the scenario manager's active scenario, switches to the requested
 * one, and restores the saved one in a finally block. The caller therefore finds the project's
 * active scenario unchanged after the call, even when an exception escapes. For the element graph,
 * the graph element is configured first, then fields are chosen through
 * SetSelectedFieldToGraphModel, and only then is the graph model updated.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewer;
using Syrofen.StormSewer.Support.Actions;
using Syrofen.StormSewerProduct.EditorModel;
using Syrofen.Mapping.Support;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Application.Reports;
using Syrofen.Support;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.Support;
using Syrofen.StormSewerProduct.EditorModel.Graphing;
using Syrofen.StormSewerProduct.Reports;
using Syrofen.Calculations.Dynamic;
using Syrofen.Water.Forms.Application.Components;
using Keys = System.Windows.Forms.Keys;
using Syrofen.DWNetworkParserBuilder;



namespace Syrofen.StormSewerProduct.Reports
{
    /// <summary>
    /// Product-specific query state. Each override looks up the current project from
    /// DomainApplicationModel on every call instead of caching it, so queries always act on
    /// whichever project is current at that moment.
    /// </summary>
    public class StormSewerProductQueryReportApplicationState : QueryReportApplicationStateBase
    {
        #region Constructors
        public StormSewerProductQueryReportApplicationState(IDomainApplicationModel domainApplicationModel, IEditorModelFactory editorModelFactory)
            : base(domainApplicationModel, editorModelFactory)
        { }
        #endregion //Constrsuctors

        /// <summary>
        /// Builds a graph for one element in one scenario. fieldnames is a comma-separated list, so
        /// "Flow, Depth" selects two fields. The result is cast to the caller's type, and the cast
        /// throws if that type does not fit a StormSewerProductGraphModel.
        /// </summary>
        public override TGraphModelType QueryElementGraphModel<TGraphModelType>(int elementID, int scenarioID, string fieldnames)
        {
            DomainProjectBase project = DomainApplicationModel.ProjectManager.CurrentProject as DomainProjectBase;
            GraphElementManager previousGraphModel = project.GraphElementManager;

            // Saved so the finally block can put the project back in the scenario it was in before
            // the query.
            int previousActiveScenario = project.DomainDataSet.ScenarioManager.ActiveScenarioID;

            try
            {
                // Switched before anything is built, so the requested scenario stays active while
                // the graph element and model are created and updated.
                project.DomainDataSet.ScenarioManager.ActiveScenarioID = scenarioID;

                //Instantiate the graph element
                GraphElement graphElement = new GraphElement(0, previousGraphModel, project.NumericPresentationManager, project.DomainDataSet);

                // The chart type is chosen per scenario by GetChartType.
                graphElement.ChartType = GetChartType(scenarioID);
                graphElement.SettingsStream = null;

                // The graph covers exactly one scenario, the requested one.
                HmIDCollection scenarioIDs = new HmIDCollection();
                scenarioIDs.Add(scenarioID);
                graphElement.UpdateScenario(scenarioIDs);

                // One entry maps the element ID to its element type ID; the field lookup below
                // uses the same type ID to find the element manager.
                System.Collections.IDictionary selectedIDs = new System.Collections.Hashtable();
                selectedIDs.Add(elementID, project.DomainDataSet.DomainElementTypeID(elementID));

                graphElement.SelectedElementIDsElementTypeIDs = selectedIDs;

                // The model wraps the configured graph element. The fields must be set on that
                // element before the two Update calls, or the model is built without the requested
                // fields.
                IGraphModel graphInfoModel = new StormSewerProductGraphModel(DomainApplicationModel, project.DomainDataSet, graphElement, project.NumericPresentationManager);
                
                //Update the graph model to select the specified fields
                SetSelectedFieldToGraphModel((DomainGraphModel)graphInfoModel, project.DomainDataSet.DomainElementTypeID(elementID),elementID, fieldnames);
                
                //Update
                ((StormSewerProductGraphModel)graphInfoModel).Update(selectedIDs);
                ((StormSewerProductGraphModel)graphInfoModel).Update();

                // The cast and return happen inside try, so the scenario is restored only after
                // the model has been fully updated.
                return (TGraphModelType)graphInfoModel;
            }
            finally
            {
                // Runs on success and on exceptions alike.
                project.DomainDataSet.ScenarioManager.ActiveScenarioID = previousActiveScenario;
            }
        }

        /// <summary>
        /// Finds a saved graph by its Path and builds a graph model from it. It returns the type's
        /// default, normally null, when no graph has that path.
        /// </summary>
        public override TGraphModelType QueryGraphModel<TGraphModelType>(string graphPath)
        {
            DomainProjectBase project = DomainApplicationModel.ProjectManager.CurrentProject as DomainProjectBase;
            GraphElementManager graphElementManager = project.GraphElementManager;

            // Returns the GraphElement matching the graph path from the graph manager
            List<GraphElement> graphElements = new List<GraphElement>(graphElementManager.Count);
            // Copies the manager's elements into a list so that List.Find can be used for the
            // lookup.
            for (int i = 0; i < graphElementManager.Count; i++)
            {
                graphElements.Add((GraphElement)graphElementManager.ElementAt(i));
            }
            // Plain string equality, so the match is case-sensitive. If several graphs share a
            // path, the first in manager order wins.
            var graphElement = graphElements.Find((GraphElement g) => g.Path == graphPath);

            if (graphElement == null)
                return default(TGraphModelType);

            //If the graph element is found - create IGraphModel for this graph element
            IGraphModel graphInfoModel = null;

            if (graphElement != null)
            {
                graphInfoModel = new StormSewerProductGraphModel(DomainApplicationModel, project.DomainDataSet, graphElement, project.NumericPresentationManager);

                HmIDCollection oldSelectedScenarioIDs = graphElement.SelectedScenarioIDs;
                ((StormSewerProductGraphModel)graphInfoModel).GraphElement = graphElement;
                
                //Update graphInfoModel - this will generate the model table based on the graphElement
                ((StormSewerProductGraphModel)graphInfoModel).Update(graphElement.SelectedElementIDsElementTypeIDs);
                ((StormSewerProductGraphModel)graphInfoModel).GraphElement.Updated = true;

                // Rebuilds the selection from the graph's checked elements as element ID mapped to
                // element type ID. Example: CheckedElements {5: [element 10, element 11]} becomes
                // {10: 5, 11: 5}. Dictionary.Add throws if the same element ID appears under two
                // types.
                IDictionary<int, int> finalObjectIDs = new Dictionary<int, int>();
                int elementTypeID = -1;
                foreach (int key in graphElement.CheckedElements.Keys)
                {
                    elementTypeID = key;
                    // Each value in CheckedElements is cast to ArrayList, and the cast throws for
                    // any other collection type.
                    System.Collections.ArrayList listElements = (System.Collections.ArrayList)graphElement.CheckedElements[elementTypeID];
                    foreach (IModelingElement element in listElements)
                    {
                        finalObjectIDs.Add(element.Id, elementTypeID);
                    }
                }

                ((StormSewerProductGraphModel)graphInfoModel).Update((System.Collections.IDictionary)finalObjectIDs);
            }
            // A found graph always reaches this line with a non-null model.
            return (TGraphModelType)graphInfoModel;
        }

        /// <summary>
        /// Wraps an existing graph model in a table editor model that uses the current project's
        /// numeric presentation and data set.
        /// </summary>
        public override TGraphModelTableType QueryDataTable<TGraphModelTableType>(IGraphModel graphModel)
        {
            DomainProjectBase project = DomainApplicationModel.ProjectManager.CurrentProject as DomainProjectBase;
            ITableEditorModel tableEditorModel = new StormSewerProductGraphTableEditorModel(String.Empty, project.NumericPresentationManager, graphModel, project.DomainDataSet);
            return (TGraphModelTableType)tableEditorModel;
        }

        /// <summary>
        /// Returns the pressure pipe inventory table model for a scenario. The return expression is
        /// evaluated before finally runs, so the table model is obtained while the requested
        /// scenario is active. The form model is disposed and the scenario restored afterwards.
        /// </summary>
        public override TTableModelType QueryPressurePipeInventory<TTableModelType>(int scenarioID)
        {
            // Must dispose the "ConduitPressurePipeInventoryFormModel" after use (form editor model)
            ConduitPressurePipeInventoryFormModel conduitPressurePipeInventoryFormModel = new ConduitPressurePipeInventoryFormModel(DomainApplicationModel);
            IDomainProject project = DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
            int previousActiveScenario = project.DomainDataSet.ScenarioManager.ActiveScenarioID;

            try
            {
                project.DomainDataSet.ScenarioManager.ActiveScenarioID = scenarioID;
                // With `as`, a type mismatch yields null rather than an exception.
                return conduitPressurePipeInventoryFormModel.PipeInventoryFormModel.PipeInventoryTableEditorModel as TTableModelType;
            }
            finally
            {
                // Disposal comes first and the scenario is restored second. QueryLateralInventory
                // runs these two steps in the opposite order.
                conduitPressurePipeInventoryFormModel.Dispose();
                project.DomainDataSet.ScenarioManager.ActiveScenarioID = previousActiveScenario;
            }
        }

        public override TTableModelType QueryPressurePipeInventory<TTableModelType>(int scenarioID, int shape)
        {
            return default(TTableModelType);
        }

        /// <summary>
        /// Same pattern as QueryPressurePipeInventory, except the table model comes from the storm
        /// sewer inventory and is built for the given shape.
        /// </summary>
        public override TTableModelType QueryConduitInventory<TTableModelType>(int scenarioID, int shape)
        {
            // Must dispose the "ConduitPressurePipeInventoryFormModel" after use (form editor model)
            ConduitPressurePipeInventoryFormModel conduitPressurePipeInventoryFormModel = new ConduitPressurePipeInventoryFormModel(DomainApplicationModel);
            IDomainProject project = DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
            int previousActiveScenario = project.DomainDataSet.ScenarioManager.ActiveScenarioID;

            try
            {
                project.DomainDataSet.ScenarioManager.ActiveScenarioID = scenarioID;
                return conduitPressurePipeInventoryFormModel.StormSewerPipeInventoryFormModel.NewStormSewerPipeInventoryTableEditorModelFor(shape) as TTableModelType;
            }
            finally
            {
                conduitPressurePipeInventoryFormModel.Dispose();
                project.DomainDataSet.ScenarioManager.ActiveScenarioID = previousActiveScenario;
            }
        }

        /// <summary>
        /// Here disposal is handled by using. The inner finally restores the scenario first, and
        /// the form model is disposed when the using block exits.
        /// </summary>
        public override ITableModelType QueryLateralInventory<ITableModelType>(int scenarioID)
        {
            // Must dispose the "ConduitPressurePipeInventoryFormModel" after use (form editor model)
            using (ConduitPressurePipeInventoryFormModel conduitPressurePipeInventoryFormModel = new ConduitPressurePipeInventoryFormModel(DomainApplicationModel))
            {
                IDomainProject project = DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
                int previousActiveScenario = project.DomainDataSet.ScenarioManager.ActiveScenarioID;

                try
                {
                    project.DomainDataSet.ScenarioManager.ActiveScenarioID = scenarioID;
                    return conduitPressurePipeInventoryFormModel.LateralInventoryFormModel.PipeInventoryTableEditorModel as ITableModelType;
                }
                finally
                {
                    project.DomainDataSet.ScenarioManager.ActiveScenarioID = previousActiveScenario;
                }
            }
        }

        /// <summary>
        /// Linear search for a symbology definition whose Label equals the given text, using
        /// case-sensitive equality. Returns false when the manager holds no definitions.
        /// </summary>
        public override bool IsSymbologyDefinitionValid(string symbologydefinition)
        {
            IGraphicalProject currentProject = DomainApplicationModel.ProjectManager.CurrentProject as IGraphicalProject;
            SymbologyDefinitionsManager symManager = currentProject.ElementSymbologyManagerCollection.SymbologyDefinitionsManager;
            for (int i = 0; i < symManager.Count; i++)
            {
                SymbologyDefinition sym = symManager.Elements()[i] as SymbologyDefinition;
                if (sym.Label == symbologydefinition)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Resolves each name in fieldNames for one element type, checking result fields before
        /// input fields with case-insensitive matching. It then replaces the graph element's
        /// checked fields with those found. Names that match nothing are silently dropped. The
        /// method always returns true.
        /// </summary>
        private bool SetSelectedFieldToGraphModel(DomainGraphModel graphModel, int elementTypeID, int elementID, string fieldNames)
        {
            IDomainElementManager domainElementManager = graphModel.GraphElement.DomainDataSet.DomainElementManager(elementTypeID);
            IField field = null;
            FieldCollection fields = new FieldCollection();
            
            //Find IField based on the given fieldName
            System.Collections.IDictionary selectedFields = new Dictionary<int, FieldCollection>();
            
            //Parse multiple fieldnames from input string and add to list<string>
            IList<string> listFieldNames = new List<string>();
            // Without a comma, the whole trimmed string is a single name, so " Flow " becomes
            // "Flow". With commas, Split drops empty entries before trimming, so an entry of only
            // spaces still becomes an empty name.
            if (fieldNames.IndexOf(",") == -1)
            {
                listFieldNames.Add(fieldNames.Trim());
            }
            else
            {
                string[] arrFields = fieldNames.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                for (int i = 0; i < arrFields.Length; i++)
                {
                    listFieldNames.Add(arrFields[i].Trim());
                }
            }

            for (int j = 0; j < listFieldNames.Count; j++)
            {
                string fieldName = listFieldNames[j];
                field = null;

                // Get result fields
                foreach (IField resultField in domainElementManager.SupportedResultFields())
                {
                    if (resultField.Name.Equals(fieldName, StringComparison.OrdinalIgnoreCase))
                    {
                        field = resultField;
                        break;
                    }
                }

                //Get input field
                if (field == null)
                {
                    foreach (IField resultField in domainElementManager.SupportedFields())
                    {
                        if (resultField.Name.Equals(fieldName, StringComparison.OrdinalIgnoreCase))
                        {
                            field = resultField;
                            break;
                        }
                    }
                }

                //Add the found field to collection of FieldCollection
                if (field != null)
                {
                    // Through the non-generic IDictionary indexer, a missing key reads as null
                    // instead of throwing, which is what this check relies on.
                    if (selectedFields[elementTypeID] == null)
                    {
                        selectedFields[elementTypeID] = new FieldCollection();
                    }

                    ((FieldCollection)selectedFields[elementTypeID]).Add(field);
                }
            }

            // Ensures the type always has an entry, even when no name matched. In that case
            // UpdateCheckedFields receives an empty collection for the type.
            if (selectedFields[elementTypeID] == null)
                selectedFields[elementTypeID] = new FieldCollection();
            graphModel.GraphElement.UpdateCheckedFields(selectedFields);

            return true;
        }

    }
}
