/*
 * Shared base for graph display actions. At construction it resolves the graph list proxy, the
 * valid graph element types, the layout controller, the application model and an animation options
 * model. It reopens or restores the viewer form of an existing graph element. It also supplies the
 * viewer's two add handlers: one copies the graph under a new name, the other merges picked
 * elements into it. The merge keeps its target element and form in GraphElementAddTo and
 * GraphViewerFormAddTo until the pick's callback runs.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Components;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping.Forms;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Mapping.Application;
using Syrofen.Framework.Adapting;

namespace Syrofen.Drawing.Control.Support.Actions.Graphing
{
   public abstract class DisplayGraphActionBase : FeatureTrackingActionBase<bool, IQueryGraphicalApplicationState>
   {
      #region Constructors
      /// <summary>
      /// Both casts here throw InvalidCastException if the parent UI model's application model or
      /// the factory result has another type.
      /// </summary>
      public DisplayGraphActionBase(IQueryGraphicalApplicationState queryApplicationState) 
         :base("DispplayActionBase", queryApplicationState)
      {
         GraphicalParentFormUIModelBase parentFormUIModel = queryApplicationState.QueryUIAdapter<GraphicalParentFormUIModelBase>();

         GraphControlProxy = parentFormUIModel.GraphsProxy;
         GraphicalApplicationModel applicationModel = (GraphicalApplicationModel)parentFormUIModel.ApplicationModel;

         ValidGraphElementTypeIDs = parentFormUIModel.GetValidGraphElementTypeIDs();
         LayoutController = queryApplicationState.QueryLayoutController<LayoutControllerBase>();
         
         ApplicationModel = queryApplicationState.QueryApplicationModel<IDomainApplicationModel>();
         ScenarioAnimationOptionsControlModel = (ScenarioAnimationOptionsControlModel)applicationModel.EditorFormModelFactory.NewScenarioAnimationOptionsControlModel();
      }
      #endregion

      #region Public Properties
      #endregion

      #region Public Methods
      #endregion

      #region Protected Methods
      #region Used by Subclasses

      /// <summary>
      /// Subclasses decide how a viewer model is built; every form created here goes through this
      /// method.
      /// </summary>
      protected abstract GraphViewerFormModelBase NewGraphViewerFormModel(GraphElement graphElement, GraphRequestedEventArgs eventargs);

      /// <summary>
      /// Reopens the graph without refreshing its data.
      /// </summary>
      protected void DisplayExistingGraph(GraphElement graphelement)
      {
         DisplayExistingGraph(graphelement, false);
      }
      /// <summary>
      /// A registered form can be refreshed from the element's current ID map before it is
      /// restored. Otherwise a new form is built from that map with add buttons disabled, no table
      /// focus and no options form.
      /// </summary>
      protected void DisplayExistingGraph(GraphElement graphelement, bool forceUpdate)
      {
         //If the grid is closed, just display it again...
         var form = (GraphViewerForm)GraphControlProxy.WrappedControl.GetForm(graphelement);
         if (form != null)
         {
            if(forceUpdate)
               form.UpdateGraph(graphelement.SelectedElementIDsElementTypeIDs, null, null );
            // Removing each handler before adding it keeps a single subscription when the form is
            // restored again.
            form.AddToElementRequested -= graphForm_AddToElementRequested;
            form.AddToElementRequested += graphForm_AddToElementRequested;

            form.AddElementRequested -= graphForm_AddElementRequested;
            form.AddElementRequested += graphForm_AddElementRequested;

            FormLibrary.RestoreWindow(form);
         }
         else
         {
            // A new form is owned by the graph list control's window, not the main owner window.
            var owner = GraphControlProxy.WrappedControl.GraphListViewUserControlModel.OwnerWindow;
            form = NewGraphViewerForm(NewGraphViewerFormModel(graphelement, new GraphRequestedEventArgs(graphelement.SelectedElementIDsElementTypeIDs)),
                                                             graphelement, ScenarioAnimationOptionsControlModel, false, false, false,
                                                             ApplicationModel.ScenarioEventChannel, ApplicationModel.SupportElementEventChannel, "35080".ToString());
            form.ShowInTaskbar = true;
            form.AddToElementRequested -= graphForm_AddToElementRequested;
            form.AddToElementRequested += graphForm_AddToElementRequested;
            
            form.AddElementRequested -= graphForm_AddElementRequested;
            form.AddElementRequested += graphForm_AddElementRequested;

            GraphControlProxy.WrappedControl.RegisterGraphForm(form, graphelement);
            FormLibrary.Show(form, owner);
         }

      }

      /// <summary>
      /// When created as a separate form, the logic related to the grids created as a separate form
      /// are created move logic to parent form
      /// </summary>
      /// <returns>a blank grid viewer form</returns>
      protected virtual GraphViewerForm NewGraphViewerForm(GraphViewerFormModelBase graphViewerFormModel, GraphElement graphElement, 
         ScenarioAnimationOptionsControlModel scenarioAnimationOptionsControlModel, bool enableAddButton, bool focusDataTable, 
         bool loadOptionsForm, IScenarioEventChannel scenarioEventChannel, SupportElementEventChannel supportElementEventChannel, string helpIDString)
      {
         // Virtual factory so subclasses can supply a different viewer form.
         return new GraphViewerForm(graphViewerFormModel, graphElement, scenarioAnimationOptionsControlModel, 
            enableAddButton, focusDataTable, loadOptionsForm, scenarioEventChannel, supportElementEventChannel, helpIDString);
      }

      #endregion
      #endregion
      #region Private Methods
      #endregion

      #region Protected Properties
      protected GraphListViewUserControlProxy GraphControlProxy { get; private set; }
      protected HmIDCollection ValidGraphElementTypeIDs { get; private set; }

      /// <summary>
      /// graphForm_AddToElementRequested sets these and AddToElement_SelectionEnded reads them. A
      /// second request before the first pick ends replaces them.
      /// </summary>
      protected GraphElement GraphElementAddTo { get; private set;}
      protected GraphViewerForm GraphViewerFormAddTo { get; private set; }

      protected LayoutControllerBase LayoutController { get; private set; }
      
      protected IDomainApplicationModel ApplicationModel { get; private set; }
      protected ScenarioAnimationOptionsControlModel ScenarioAnimationOptionsControlModel { get; private set; }
      #endregion

      #region Private Properties
      #endregion
      #region Events
      #endregion

      #region Event Handlers
      /// <summary>
      /// Asks for a name, offering the next untitled name. On OK it caches that label and adds a
      /// graph based on the sender's element. The sending form is then reconnected and registered
      /// under the new element. Cancel changes nothing.
      /// </summary>
      protected virtual void graphForm_AddElementRequested(object sender, AddElementRequestedEventArgs e)
      {
         GraphElementManager graphManager = ((GraphElement)e.Element).GraphElementManager;
         string cachedLabel = graphManager.CalcNextUntitledName();

         HelpProviderBinder helpProviderBinder = new HelpProviderBinder(ApplicationModel.Description.HelpFile);
         InputBoxForm inputGraphNameForm = new InputBoxForm(TextManager.Current["creategraphformtitle"],
                                                            TextManager.Current["createnewgraphnameboxlabel"], cachedLabel,
                                                            255, null, true, true, string.Empty, helpProviderBinder);

         if ( FormLibrary.ShowDialog(inputGraphNameForm, ApplicationModel.UserInterface.OwnerWindow, false) == System.Windows.Forms.DialogResult.OK)
         {
            graphManager.CacheNextElementLabel(inputGraphNameForm.InputText);
            // The returned value is used as the new element's index in the graph manager.
            int count = GraphControlProxy.WrappedControl.AddGraph((GraphElement)e.Element);

            GraphElement createdElement = (GraphElement)graphManager.ElementAt(count);
            ((GraphViewerForm)sender).ReconnectElement(createdElement);

            GraphControlProxy.WrappedControl.RegisterGraphForm((System.Windows.Forms.Form)sender, createdElement);
         }
      }

      protected virtual void graphForm_AddToElementRequested(object sender, AddElementRequestedEventArgs e)
      {
         // Animation graphs may only take more elements of the graph's own type; other charts
         // accept every valid graph type.
         HmIDCollection multiPickAllowedTypes = ValidGraphElementTypeIDs;
         if (((GraphElement)e.Element).ChartType == ChartType.Animation)
         {
            multiPickAllowedTypes = new HmIDCollection();
            multiPickAllowedTypes.Add(((GraphElement)e.Element).ElementTypeId);
         }
         IMultipleSelectEx multiSelectEx = new StandardMultiSelectEx(
            (ApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet,
            new HmIDCollection(new HmIDCollection()),
            multiPickAllowedTypes);
         multiSelectEx.SelectionEnded += AddToElement_SelectionEnded;
         var  multipickFormModel = new MultiPickAssistWithQueriesFormModel(LayoutController.FeatureManager, multiSelectEx, multiPickAllowedTypes);
         var form = new MultiPickAssistWithQueriesForm(multipickFormModel);
         FormLibrary.Show(form, ApplicationModel.UserInterface.OwnerWindow);
         ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.EndWait);

         // Stored before DoMultipleSelect, because the SelectionEnded callback reads them.
         GraphElementAddTo = (GraphElement)e.Element;
         GraphViewerFormAddTo = (GraphViewerForm)sender;
         LayoutController.FeatureManager.DoMultipleSelect(multiSelectEx, false, string.Empty);
      }

      /// <summary>
      /// Merges picked IDs into the stored graph element, then updates or reopens its form.
      /// EndDrawingSelection is sent even when the pick was cancelled.
      /// </summary>
      protected virtual void AddToElement_SelectionEnded(object sender, MultiSelectExSelectionEndedEventArgs e)
      {
         GraphViewerForm form = GraphViewerFormAddTo;
         if (!e.Cancelled)
         {
            GraphElement element = GraphElementAddTo;

            // The IDs already on the graph are captured before the merge, so UpdateGraph can tell
            // old entries from new.
            HmIDCollection oldIds = new HmIDCollection();
            IDictionaryEnumerator eNum = GraphElementAddTo.SelectedElementIDsElementTypeIDs.GetEnumerator();
            while (eNum.MoveNext())
            {
               oldIds.Add((int)eNum.Key);
            }

            // CheckedElements values are lists and are flattened into one list for UpdateGraph.
            ArrayList checkedIds = new ArrayList();
            IDictionaryEnumerator iDictEnum = GraphElementAddTo.CheckedElements.GetEnumerator();
            while (iDictEnum.MoveNext())
            {
               ArrayList idCheckedLayers = (ArrayList)iDictEnum.Value;
               checkedIds.AddRange(idCheckedLayers);
            }

            // Only IDs not yet present are added, and existing entries keep their type. For
            // example, {5:3} plus picked type 3 IDs [5, 7] gives {5:3, 7:3}.
            for (int i = 0; i < e.Ids.Count; i++)
            {
               SelectionSetItem set = e.Ids[i];
               for (int j = 0; j < set.Ids.Count; j++)
               {
                  if (!element.SelectedElementIDsElementTypeIDs.Contains(set.Ids[j]))
                  {
                     element.SelectedElementIDsElementTypeIDs[set.Ids[j]] = set.ElementTypeId;
                  }
               }
            }
            // Both branches clear Updated first. Without a stored form, the graph is reopened with
            // a forced update.
            if (form != null)
            {
               element.Updated = false;
               form.UpdateGraph(element.SelectedElementIDsElementTypeIDs, checkedIds, oldIds);
            }
            else
            {
               element.Updated = false;
               DisplayExistingGraph(element, true);
            }
         }
         ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.EndDrawingSelection);

         // The stored form is shown again after every pick, cancelled or not.
         if (form != null)
            FormLibrary.Show(form, ApplicationModel.UserInterface.OwnerWindow);         
      }
      #endregion
   }
}
