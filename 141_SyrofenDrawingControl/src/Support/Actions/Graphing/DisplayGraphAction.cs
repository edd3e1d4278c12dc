using System;
using System.Collections;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Forms;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Drawing.Control.Support.Actions.Graphing
{
   /// <summary>
   /// Action that opens a new graph window for a set of elements, or starts a pick session first
   /// when none are selected, then builds the graph from the picked set.
   /// </summary>
   public class DisplayGraphAction : DisplayGraphActionBase
   {
      /// <summary>
      /// Selections with more than this many elements ask for confirmation first; exactly 10 opens
      /// without a prompt.
      /// </summary>
      private const int GRAPH_MAXSELECTIONSIZEBEFOREWARNING = 10;
      /// <summary>
      /// Elements whose type ID equals this value are stripped out by RemoveInvalidElements before
      /// a graph form is built.
      /// </summary>
      private const int PIPENODE_ELEMENTTYPEID = 8;
      private GraphicalParentFormUIModelBase.NewGraphViewerFormModelDelegate m_graphViewerFormModelDelegate = null;
      private GraphicalParentFormUIModelBase.NewScenarioAnimationOptionsControlModelDelegate m_ScenarioAnimationDelegate = null;
      private IDictionary m_selectedFields = null;
      private bool m_overrideDefaultField = false;

      #region Constructors
      public DisplayGraphAction(IQueryGraphicalApplicationState queryApplicationState,
                                GraphRequestedEventArgs graphRequestedEventArgs,
                                HmIDCollection domainElementTypeIds,
                                GraphicalParentFormUIModelBase.NewScenarioAnimationOptionsControlModelDelegate newScenOptionsDelegate,
                                GraphicalParentFormUIModelBase.NewGraphViewerFormModelDelegate graphViewerFormModelDelegate)
         : base(queryApplicationState)
      {
         GraphRequestedEventArgs = graphRequestedEventArgs;
         DomainElementTypeIds = domainElementTypeIds;
         CurrentProject = queryApplicationState.QueryCurrentProject<ProjectBase>();
         m_ScenarioAnimationDelegate = newScenOptionsDelegate;
         m_graphViewerFormModelDelegate = graphViewerFormModelDelegate;
      }
      /// <summary>
      /// Unlike the other constructor, this one sets OverrideDefaultField, so the graph uses these
      /// fields and the options form is not shown on creation.
      /// </summary>
      public DisplayGraphAction(IQueryGraphicalApplicationState queryApplicationState,
                                GraphRequestedEventArgs graphRequestedEventArgs,
                                HmIDCollection domainElementTypeIds,
                                GraphicalParentFormUIModelBase.NewScenarioAnimationOptionsControlModelDelegate newScenOptionsDelegate,
                                GraphicalParentFormUIModelBase.NewGraphViewerFormModelDelegate graphViewerFormModelDelegate,                                
                                IDictionary selectedFields)
         : base(queryApplicationState)
      {
         GraphRequestedEventArgs = graphRequestedEventArgs;
         DomainElementTypeIds = domainElementTypeIds;
         CurrentProject = queryApplicationState.QueryCurrentProject<ProjectBase>();
         m_ScenarioAnimationDelegate = newScenOptionsDelegate;
         m_graphViewerFormModelDelegate = graphViewerFormModelDelegate;
         SelectedFields = selectedFields;
         OverrideDefaultField = true;
      }
      #endregion

      #region Public Properties
      #endregion

      #region Public Methods
      #endregion

      #region Protected Methods
      protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
      {
         IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
         applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);

         OpenNewGraph(GraphRequestedEventArgs, queryApplicationState);
         return true;
      }

      /// <summary>
      /// Uses the element IDs carried by the request when it has them, otherwise the current
      /// drawing selection; if both are empty it opens the multi-pick assistant and waits.
      /// </summary>
      private void OpenNewGraph(GraphRequestedEventArgs e, IQueryGraphicalApplicationState queryApplicationState)
      {
         ChartType lchartType = e.ChartType;
         // LastUsed is not a real chart type, so it is turned into one here, based on the active
         // scenario's results.
         if (lchartType == ChartType.LastUsed)
            lchartType = GetResultsBasedChartType(queryApplicationState);
         ElementIdentifier[] idArray = null;
         int numIdenfiers;

         if (e.SelectedElementIDsElementTypeIDs != null)
         {
            numIdenfiers = e.SelectedElementIDsElementTypeIDs.Count;
            idArray = new ElementIdentifier[numIdenfiers];

            int idx = 0;
            // The request maps element ID to element type ID; ElementIdentifier takes the type
            // first and the ID second.
            foreach (int key in e.SelectedElementIDsElementTypeIDs.Keys)
               idArray[idx++] = new ElementIdentifier((int)e.SelectedElementIDsElementTypeIDs[key], key);
         }
         else
         {
            numIdenfiers = LayoutController.FeatureManager.GetSelectedElementIdentifiers(CurrentProject as IDomainProject, out idArray);
         }

         // The chart type is kept in OpenGraphChartType because the pick session finishes later,
         // in OpenNewGraph_SelectionEnded, which has no access to the local value.
         if (numIdenfiers <= 0 || idArray == null)
         {
            //redirect the select elements and start the selection process...
            OpenGraphChartType = lchartType;

            // The picker is limited to element types that can be graphed, so the later filter by
            // DomainElementTypeIds is a second, separate check.
            HmIDCollection allowedTypeIds = ValidGraphElementTypeIDs;
            IMultipleSelectEx multiSelectEx = new StandardMultiSelectEx((CurrentProject as IDomainProject).DomainDataSet,
                                                                        new HmIDCollection(new HmIDCollection()),
                                                                        allowedTypeIds);
            multiSelectEx.SelectionEnded += OpenNewGraph_SelectionEnded;

            var multipickFormModel = new MultiPickAssistWithQueriesFormModel(LayoutController.FeatureManager, multiSelectEx, allowedTypeIds);
            var form = new MultiPickAssistWithQueriesForm(multipickFormModel);
            FormLibrary.Show(form, ApplicationModel.UserInterface.OwnerWindow);
            // EndWait is sent before DoMultipleSelect so the application leaves its busy state
            // while the user picks.
            ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.EndWait);
            LayoutController.FeatureManager.DoMultipleSelect(multiSelectEx, false, string.Empty);
         }
         else
         {
            DisplayGraph(ref e, idArray, lchartType);
         }
      }

      /// <summary>
      /// A single time step means there is nothing to plot over time, so a scatter graph is used;
      /// with several steps, or with no results at all, Profile is returned.
      /// </summary>
      private ChartType GetResultsBasedChartType(IQueryGraphicalApplicationState queryApplicationState)
      {
         var project = queryApplicationState.QueryCurrentProject<IDomainProject>();
         var domainDataSet = project.DomainDataSet;
         IScenario scenario = domainDataSet.ScenarioManager.Element(domainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;
         var resultManager = scenario.ResultManager(domainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName());
         if (resultManager.HasResults)
         {
            var timeSteps = resultManager.TimeSteps(TimeUnit.Seconds);
            if (timeSteps.Length == 1)
               return ChartType.Scatter;
         }
         return ChartType.Profile;
      }

      /// <summary>
      /// Creates a new graph element, keeps only elements whose type is in DomainElementTypeIds,
      /// and writes that filtered map back into e before opening the form.
      /// </summary>
      protected virtual void DisplayGraph(ref GraphRequestedEventArgs e,
                                                 ElementIdentifier[] elementIdentifiers,
                                                 ChartType chartType)
      {
         GraphElementManager graphManager = ((ProjectBase)CurrentProject).GraphElementManager;
         HelpProviderBinder helpProviderBinder = new HelpProviderBinder(ApplicationModel.Description.HelpFile);

         // The label is cached before AddGraph so the new graph takes the next untitled name.
         graphManager.CacheNextElementLabel(graphManager.CalcNextUntitledName());

         IDictionary addedElements = new Hashtable();
         foreach (ElementIdentifier elementId in elementIdentifiers)
         {
            if (DomainElementTypeIds.Contains(elementId.ElementTypeID))
            {
               // Hashtable.Add throws on a duplicate key, so the same element ID appearing twice
               // in the input would throw here.
               addedElements.Add(elementId.ID, elementId.ElementTypeID);
            }
         }

         // AddGraph returns the index of the new graph in the manager, and ElementAt uses that
         // index to fetch it.
         int count = GraphControlProxy.WrappedControl.AddGraph();
         GraphElement createdGraphElement = (GraphElement)graphManager.ElementAt(count);
         createdGraphElement.ChartType = chartType;

         // Replaces the caller's selection with the filtered map; e is passed by ref, so the
         // caller also sees the reassignment.
         e.SelectedElementIDsElementTypeIDs = addedElements;

         DisplayGraph(e, createdGraphElement, false, false);
      }

      /// <summary>
      /// The count is taken before RemoveInvalidElements runs, so the warning threshold and the
      /// empty check include elements that are dropped afterwards.
      /// </summary>
      private void DisplayGraph(object data, GraphElement element, bool enableAddButton, bool focusDataTable)
      {
         int graphSize = ((GraphRequestedEventArgs)data).SelectedElementIDsElementTypeIDs.Count;

         if (graphSize > 0)
         {
            if (graphSize > GRAPH_MAXSELECTIONSIZEBEFOREWARNING)
            {
               DialogResult graphResult = MessageBoxLibrary.ShowQuestion(ApplicationModel.UserInterface.OwnerWindow,
                                                                                string.Format(TextManager.Current["graphMaxWarning"], graphSize),
                                                                                ApplicationModel.Description.Label, MessageBoxDefaultButton.Button2);

               // The question defaults to the second button, so an unintended confirm cancels the
               // graph.
               if (graphResult == DialogResult.No)
                  return;
            }

            Cursor.Current = Cursors.WaitCursor;
            GraphRequestedEventArgs e = RemoveInvalidElements((GraphRequestedEventArgs)data);
            data = e;

            bool showOptionsOnGraphCreate;
            // When specific fields were given, those fields are checked on the element and the
            // options form is skipped; otherwise the user's global option decides.
            if (OverrideDefaultField)
            {
               showOptionsOnGraphCreate = false;
               element.UpdateCheckedFields(SelectedFields);
            }
            else
            {
               showOptionsOnGraphCreate =
                  ((GraphicalDomainGlobalUserOptions)ApplicationModel.UserOptions).ShowOptionsOnGraphCreate;
            }

            // The scenario animation delegate is invoked here, so each new form gets its own
            // options model.
            GraphViewerForm graphViewerForm =
               NewGraphViewerForm(NewGraphViewerFormModel(element, e), element, m_ScenarioAnimationDelegate(),
                                  enableAddButton, focusDataTable, showOptionsOnGraphCreate, ApplicationModel.ScenarioEventChannel, ApplicationModel.SupportElementEventChannel, "35080");

            graphViewerForm.ShowInTaskbar = true;
            graphViewerForm.AddElementRequested += graphForm_AddElementRequested;
            graphViewerForm.AddToElementRequested += graphForm_AddToElementRequested;            
            
            GraphControlProxy.WrappedControl.RegisterGraphForm(graphViewerForm, element);

            FormLibrary.Show(graphViewerForm, ApplicationModel.UserInterface.OwnerWindow);

            Cursor.Current = Cursors.Default;
         }
         else
         {
            ShowWarning(TextManager.Current["NoElementsSelected"]);
         }
      }

      /// <summary>
      /// Remove the invalid type item(s) form the graph event
      /// </summary>
      /// <param name="e"></param>
      /// <returns></returns>
      protected virtual GraphRequestedEventArgs RemoveInvalidElements(GraphRequestedEventArgs e)
      {
         // Keys are copied into a list before the loop; a new dictionary is built rather than
         // removing entries from the source.
         IList idlist = new ArrayList(e.SelectedElementIDsElementTypeIDs.Keys);
         IDictionary newIds = new Hashtable(e.SelectedElementIDsElementTypeIDs.Count);
         foreach (int id in idlist)
         {
            if ((int)e.SelectedElementIDsElementTypeIDs[id] != PIPENODE_ELEMENTTYPEID)
               newIds.Add(id, (int)e.SelectedElementIDsElementTypeIDs[id]);
         }
         // The returned args carry only the filtered ID map and not the incoming chart type.
         return new GraphRequestedEventArgs(newIds);
      }

      /// <summary>
      /// Same flow as the private DisplayGraph, but it always applies SelectedFields and never
      /// shows the options form.
      /// </summary>
      public void DisplayGraphWithoutAddingToGraphList(object data, GraphElement element, bool enableAddButton, bool focusDataTable)
      {
         int graphSize = ((GraphRequestedEventArgs)data).SelectedElementIDsElementTypeIDs.Count;

         if (graphSize > 0)
         {
            if (graphSize > GRAPH_MAXSELECTIONSIZEBEFOREWARNING)
            {
               DialogResult graphResult =
                  MessageBoxLibrary.ShowQuestion(ApplicationModel.UserInterface.OwnerWindow,
                                                 string.Format(TextManager.Current["graphMaxWarning"], graphSize),
                                                 ApplicationModel.Description.Label,
                                                 MessageBoxDefaultButton.Button2);

               if (graphResult == DialogResult.No)
                  return;
            }

            Cursor.Current = Cursors.WaitCursor;
            GraphRequestedEventArgs e = RemoveInvalidElements((GraphRequestedEventArgs)data);
            data = e;
            element.UpdateCheckedFields(SelectedFields);          

            GraphViewerForm graph = NewGraphViewerForm(NewGraphViewerFormModel(element, e), element,
                   m_ScenarioAnimationDelegate(), enableAddButton, focusDataTable, false, ApplicationModel.ScenarioEventChannel, ApplicationModel.SupportElementEventChannel, "35080");
            graph.ShowInTaskbar = true;
            graph.AddElementRequested += graphForm_AddElementRequested;
            graph.AddToElementRequested += graphForm_AddToElementRequested;
            GraphControlProxy.WrappedControl.RegisterGraphForm(graph, element);            
            FormLibrary.Show(graph, ApplicationModel.UserInterface.OwnerWindow);

            Cursor.Current = Cursors.Default;
         }
         else
         {
            ShowWarning(TextManager.Current["NoElementsSelected"]);
         }
      }
      public virtual void ShowWarning(string astringMessage)
      {
         Syrofen.Framework.Windows.Forms.Library.MessageBoxLibrary.ShowWarning(astringMessage,
                                                                               ApplicationModel.Description.Label);
      }

      protected override GraphViewerFormModelBase NewGraphViewerFormModel(GraphElement graphElement, GraphRequestedEventArgs eventargs)
      {
         return m_graphViewerFormModelDelegate(graphElement, eventargs);
      }

      /// <summary>
      /// Flattens the pick result from per-type sets into ElementIdentifiers; SelectionEnded is
      /// sent even when the pick was cancelled or empty.
      /// </summary>
      protected void OpenNewGraph_SelectionEnded(object sender, MultiSelectExSelectionEndedEventArgs e)
      {
         if (!e.Cancelled)
         {
            IList addedElementIds = new ArrayList();

            for (int i = 0; i < e.Ids.Count; i++)
            {
               SelectionSetItem set = e.Ids[i];
               for (int j = 0; j < set.Ids.Count; j++)
               {
                  addedElementIds.Add(new ElementIdentifier(set.ElementTypeId, set.Ids[j]));
               }
            }
            if (addedElementIds.Count > 0)
            {
               ElementIdentifier[] elementIds = (ElementIdentifier[])((ArrayList)addedElementIds).ToArray(typeof(ElementIdentifier));
               // The request is built from the chart type stored when the pick session began,
               // because the pick ends asynchronously.
               GraphRequestedEventArgs data = new GraphRequestedEventArgs(OpenGraphChartType);
               DisplayGraph(ref data, elementIds, OpenGraphChartType);
            }
         }
         ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.EndSelection);
      }
      #endregion
      #region Private Methods
      #endregion

      #region Protected Properties
      protected override Guid FeatureTrackingMark
      {
         get
         {
            return FeatureTrackingGUIDs.ViewGraphs;
         }
      }
      #endregion

      #region Private Properties
      private GraphRequestedEventArgs GraphRequestedEventArgs { get; set; }
      private IProject CurrentProject { get; set; }
      private ChartType OpenGraphChartType { get; set; }
      private HmIDCollection DomainElementTypeIds { get; set; }
      private IDictionary SelectedFields { get { return m_selectedFields; } set { m_selectedFields = value; } }
      private bool OverrideDefaultField { get { return m_overrideDefaultField; } set { m_overrideDefaultField = value; } }      
      #endregion
   }
}
