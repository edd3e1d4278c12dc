/*
 * Opens graph, quick-graph, observed-data graph and data-table windows for a set of selected
 * elements, and opens predefined flex-table editors by element type. The Open* entry points build
 * a new unsaved GraphElement with id 0 for the current project and pass the request to a Display*
 * method. Each Display* method strips ProjectOptions and ScadaDataSource entries through
 * RemoveInvalidElements, builds a viewer form, wires its add-element events and shows it owned by
 * the application window. The quick graph keeps a single form in m_quickGraphViewerForm and
 * restores that form rather than building a second one. Table requests resolve a type id, or a
 * type plus flex table id, to a FlexTableManagerElement of the predefined flex table manager
 * before the shared OpenTableEditor overload shows its form.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping.Forms.Components;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Drawing.Control.Support.Actions;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Windows.Forms;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Control.Components;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Drawing.Control.Forms;

namespace Syrofen.Drawing.Control.Application
{
	public abstract partial class GraphicalParentFormUIModelBase : SyrofenParentFormUIModelBase, IGraphicalParentFormUIModel, IParentFormUIModel, IGraphicalUIAdapter, IUIAdapter, IParentFormHelper, IPresentationSettingsHelper
	{
		/// <summary>
		/// data must be a GraphRequestedEventArgs or a subclass, or the cast below throws
		/// InvalidCastException; OpenGraph catches that, but OpenDataTable and the NoArgs callers
		/// let it propagate.
		/// </summary>
		private void DisplayGraph(object data, GraphElement element, bool enableAddButton, bool focusDataTable)
		{
			IDomainDataSet domainDataSet = CurrentGraphicalProject.DomainDataSet;
			IScenario scenario = domainDataSet.ScenarioManager.Element(domainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;
			// Results come from the active scenario's result manager for the data set's main
			// numerical engine type.
			IResultManager resultManager = scenario.ResultManager(domainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName());
			if (resultManager.HasResults)
			{
				double[] timeSteps = resultManager.TimeSteps(TimeUnit.Hours);
				// With exactly one time step the chart is forced to Bar: TimeSteps returning {0.0}
				// has Length 1 and switches the type, while null or two or more steps leave the
				// element's chart type as it was.
				if (timeSteps != null && timeSteps.Length == 1)
					element.ChartType = ChartType.Bar;
			}

            // The count and the warning threshold use the selection as received, before
            // RemoveInvalidElements drops any entries.
            int numberSelected = ((GraphRequestedEventArgs)data).SelectedElementIDsElementTypeIDs.Count;
            if (numberSelected > 0)
			{
                // A selection larger than GRAPH_MAXSELECTIONSIZEBEFOREWARNING needs confirmation,
                // with the count formatted into the text and No as the default button.
                if (numberSelected > GRAPH_MAXSELECTIONSIZEBEFOREWARNING)
                {
                    DialogResult response = MessageBoxLibrary.ShowQuestion(ApplicationModel.UserInterface.OwnerWindow,
                        string.Format(TextManager.Current["graphMaxWarning"], numberSelected),
                        ParentFormModel.ApplicationDescription.Label,
                        MessageBoxDefaultButton.Button2);
                    if (response == DialogResult.No)
                    {
                        // Declining opens nothing, and the element built by the caller is simply
                        // discarded; callers such as OpenGraph still report success.
                        return;
                    }
                }
                Cursor.Current = Cursors.WaitCursor;
                // data is replaced by a plain GraphRequestedEventArgs, so subclass members such as
                // a MessageGraphRequestedEventArgs message do not reach the form model.
                data = RemoveInvalidElements((GraphRequestedEventArgs)data);
                var form = NewGraphViewerForm(NewGraphViewerFormModel(element, (GraphRequestedEventArgs)data),
                        element, NewScenarioAnimationOptionsControlModel(), enableAddButton,
                        focusDataTable, ((GraphicalDomainGlobalUserOptions)ApplicationModel.UserOptions).ShowOptionsOnGraphCreate,
                        ParentFormModel.ScenarioEventChannel, ((DomainApplicationModel)ApplicationModel).SupportElementEventChannel, "35080");
                // adding this in so that the form will show in the taskbar when displaying PIXIE in a browser
                form.ShowInTaskbar = true;
                // Both add-element events route back to this model's handlers so the open viewer
                // can pull further elements in.
                form.AddElementRequested += graphForm_AddElementRequested;
                form.AddToElementRequested += new AddToElementRequestedEventHandler(graphForm_AddToElementRequested);
                // Registering with the graph list control ties the form to its element; the
                // quick-graph form is not registered this way.
                m_graphListViewUserControlProxy.WrappedControl.RegisterGraphForm(form, element);
                FormLibrary.Show(form, ApplicationModel.UserInterface.OwnerWindow);
                Cursor.Current = Cursors.Default;
			}
			else
			{
				// A request that carries its own message (the GIS host's commands) shows that one.
				MessageGraphRequestedEventArgs request = data as MessageGraphRequestedEventArgs;
				// Only the empty-selection branch uses a request's own message; a non-empty
				// MessageGraphRequestedEventArgs opens a graph like any other request.
				ShowWarning(request != null ? request.Message : TextManager.Current["NoElementsSelected"]);
			}
		}

		/// <summary>
		/// The quick graph is single-instance: while m_quickGraphViewerForm exists and is not
		/// disposed, the window is only restored, and the new data and element are ignored.
		/// </summary>
		private void DisplayQuickGraph(object data, GraphElement element, bool enableAddButton, bool focusDataTable)
		{
			int numberSelected = ((GraphRequestedEventArgs)data).SelectedElementIDsElementTypeIDs.Count;
			if (numberSelected > 0)
			{
				if (m_quickGraphViewerForm == null || m_quickGraphViewerForm.IsDisposed)
				{
					Cursor.Current = Cursors.WaitCursor;
					data = RemoveInvalidElements((GraphRequestedEventArgs)data);

					// Ensure that the GraphicalActionFactory is instantiated so that the directive
					// "action factory not instantiated" will not be shown.
					GraphicalActionFactory graphicalActionFactory = ApplicationModel.GetActionFactory<GraphicalActionFactory>();

					// These delegates let the quick-graph form create full viewer form models and
					// animation option models itself through this model's factory methods.
					NewScenarioAnimationOptionsControlModelDelegate newScenarioAnimationOptionsControlModelDelegate = new NewScenarioAnimationOptionsControlModelDelegate(NewScenarioAnimationOptionsControlModel);
					NewGraphViewerFormModelDelegate newGraphViewerFormModelDelegate = new NewGraphViewerFormModelDelegate(NewGraphViewerFormModel);
					// The third flag, which DisplayGraph fills from the user option
					// ShowOptionsOnGraphCreate, is fixed to false here.
					m_quickGraphViewerForm = NewQuickGraphViewerForm(
						NewQuickGraphViewerFormModel(element, (GraphRequestedEventArgs)data), 
						element, 
						NewScenarioAnimationOptionsControlModel(), 
						enableAddButton,
						focusDataTable,
						false,
						ParentFormModel.ScenarioEventChannel, 
						((DomainApplicationModel)ApplicationModel).SupportElementEventChannel, 
						"35080",
						graphicalActionFactory,
						DomainElementTypeIds,

						// Set up delegates that will be called inside the graph objects. This is done to provide
						// additional functionality for Syrofen.DesignStormAuto
						newScenarioAnimationOptionsControlModelDelegate,
						newGraphViewerFormModelDelegate);
					// adding this in so that the form will show in the taskbar when displaying PIXIE in a browser
					m_quickGraphViewerForm.ShowInTaskbar = true;
					m_quickGraphViewerForm.AddElementRequested += graphForm_AddElementRequested;
					m_quickGraphViewerForm.AddToElementRequested += new AddToElementRequestedEventHandler(graphForm_AddToElementRequested);
					FormLibrary.Show(m_quickGraphViewerForm, ApplicationModel.UserInterface.OwnerWindow);
					// The field combo box's initial selection is set only after the form has been
					// shown.
					m_quickGraphViewerForm.UpdateFieldComboBoxInitialSelectedItem();
					Cursor.Current = Cursors.Default;
				}
				else
				{
					// Reached on a second request while the form is alive; nothing is filtered or
					// rebuilt.
					FormLibrary.RestoreWindow(m_quickGraphViewerForm);
				}
			}
			else
			{
				ShowWarning(TextManager.Current["NoElementsSelected"]);
			}
		}

		/// <summary>
		/// The observed series is added to the element before the selection count is checked, so
		/// the element gets its observed data even when the request ends in the no-selection
		/// warning.
		/// </summary>
		private void DisplayObservedDataGraph(object data, GraphElement element, bool enableAddButton)
		{
			ObservedDataGraphRequestedEventArgs observedDataGraphRequestedEventArgs = (ObservedDataGraphRequestedEventArgs)data;
			// Add returns the new child's id, which ElementAt then uses to fetch the created
			// ObservedDataElement.
			int observedDataElementId = element.ObservedDataElementManager.Add();
			ObservedDataElement observedDataElement = (ObservedDataElement)element.ObservedDataElementManager.ElementAt(observedDataElementId);
			observedDataElement.YDimension = observedDataGraphRequestedEventArgs.YAxisDimensionType;
			observedDataElement.Label = observedDataGraphRequestedEventArgs.GraphLabel;
			observedDataElement.YFormatter = observedDataGraphRequestedEventArgs.YAxisNumericFormatterName;
			// Unit names from the request are turned into unit indexes for both the Y values and
			// the time axis.
			observedDataElement.YUnit = UnitConversionManager.Current.UnitIndexFor(observedDataGraphRequestedEventArgs.YAxisUnit);
			observedDataElement.TimeUnit = UnitConversionManager.Current.UnitIndexFor(observedDataGraphRequestedEventArgs.TimeUnit);

			// Each pair becomes one table row: a Pair of 1.5 and 12.0 yields Time 1.5 and Y 12.0.
			// Both halves must box double, since unboxing a boxed int as double throws
			// InvalidCastException.
			for (int i = 0; i < observedDataGraphRequestedEventArgs.ObservedTimeAndDataPairs.Count; i++)
			{
				int periodId = observedDataElement.ObservedDataTableElementManager.Add();
				ObservedDataTableElement observedDataTableElement = (ObservedDataTableElement)observedDataElement.ObservedDataTableElementManager.ElementAt(periodId);
				Pair observedTimeAndData = (Pair)observedDataGraphRequestedEventArgs.ObservedTimeAndDataPairs[i];
				observedDataTableElement.Time = (double)observedTimeAndData.First;
				observedDataTableElement.Y = (double)observedTimeAndData.Second;
			}

			// The same request object is read through its base type, so an observed-data request
			// also carries an element selection.
			int numberSelected = ((GraphRequestedEventArgs)data).SelectedElementIDsElementTypeIDs.Count;
			if (numberSelected > 0)
			{
				Cursor.Current = Cursors.WaitCursor;
				data = RemoveInvalidElements((GraphRequestedEventArgs)data);
				// Compared with DisplayGraph, the data table is not focused, options are not
				// shown, only AddElementRequested is wired, the form registers through
				// GraphsProxy, and it is owned by ParentOwnerWindow.
				var form = NewGraphViewerForm(NewGraphViewerFormModel(element, (GraphRequestedEventArgs)data),
						element, NewScenarioAnimationOptionsControlModel(), enableAddButton, false, false,
						ParentFormModel.ScenarioEventChannel, ((DomainApplicationModel)ApplicationModel).SupportElementEventChannel, 
						"35080");
				// adding this in so that the form will show in the taskbar when displaying PIXIE in a browser
				form.ShowInTaskbar = true;
				form.AddElementRequested += graphForm_AddElementRequested;
				GraphsProxy.WrappedControl.RegisterGraphForm(form, element);
				FormLibrary.Show(form, ParentOwnerWindow);
				Cursor.Current = Cursors.Default;
			}
			else
			{
				ShowWarning(TextManager.Current["NoElementsSelected"]);
			}
		}
		/// <summary>
		/// Builds a filtered copy and leaves the incoming request untouched: {5 → pipe type, 1 →
		/// ProjectOptions} becomes {5 → pipe type}. Keys must be ints and values boxed ints, or the
		/// casts throw.
		/// </summary>
		protected virtual GraphRequestedEventArgs RemoveInvalidElements(GraphRequestedEventArgs e)
		{
			// Keys are copied into a list first so the loop does not enumerate the dictionary it
			// reads from.
			IList existingIDsList = new ArrayList(e.SelectedElementIDsElementTypeIDs.Keys);
			IDictionary newDictionary = new Hashtable(e.SelectedElementIDsElementTypeIDs.Count);
			foreach (int id in existingIDsList)
			{
				if ((int)e.SelectedElementIDsElementTypeIDs[id] != (int)DomainElementType.ProjectOptions &&
					(int)e.SelectedElementIDsElementTypeIDs[id] != (int)SupportElementType.ScadaDataSource) // the data sources flex tables list
					newDictionary.Add(id, (int)e.SelectedElementIDsElementTypeIDs[id]);
			}
			return new GraphRequestedEventArgs(newDictionary);
		}

		/// <summary>
		/// Adds the requested elements to a graph the user picks from the project's saved graphs;
		/// with no saved graphs only a warning is shown.
		/// </summary>
		private void AddElementsToGraph(object data)
		{
            IDictionary selectedElementIDsElementTypeIDs = ((GraphRequestedEventArgs)data).SelectedElementIDsElementTypeIDs;

			GraphicalDomainProjectBase project = (GraphicalDomainProjectBase)ParentFormModel.CurrentProject;
			GraphElementManager graphElementManager = project.GraphElementManager;

			IApplicationModel applicationModel = project.ProjectManager.ApplicationModel;

			if (graphElementManager.Count > 0)
			{
				AddToGraphFormModel formModel = new AddToGraphFormModel(applicationModel);
				AddToGraphForm form = new AddToGraphForm(formModel);
				if (FormLibrary.ShowDialog(form, applicationModel.UserInterface.OwnerWindow, false) == DialogResult.OK)
				{
					GraphElement selectedGraphTreeNodeModel = ((GraphTreeNodeModelBase)formModel.GraphTreeModel.SelectedNodeModel).GraphElement;
					IDictionaryEnumerator en = selectedElementIDsElementTypeIDs.GetEnumerator();
					while (en.MoveNext())
					{
						// Assignment by key merges the selection, so an id already on the graph
						// keeps one entry and takes the new type value instead of being
						// duplicated.
						selectedGraphTreeNodeModel.SelectedElementIDsElementTypeIDs[en.Key] = en.Value;
					}
					// Clearing Updated marks the graph as changed before it is redisplayed with
					// the new elements.
					selectedGraphTreeNodeModel.Updated = false;
					DisplayExistingGraph(selectedGraphTreeNodeModel, true);
				}
			}
			else
			{
				ShowWarning(TextManager.Current["NoGraphsInGraphManager"]);
			}
		}

		#region IGraphicalParentFormUIModel Members


		/// <summary>
		/// Records feature use, then opens a normal graph viewer with its data table focused;
		/// unlike OpenGraph, exceptions here are not caught.
		/// </summary>
		private void OpenDataTable(object data)
		{
			ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.DataTable);
			GraphElement element = new GraphElement(0, ((ProjectBase)base.ParentFormModel.CurrentProject).GraphElementManager, ApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, GetDomainDataSet());
			element.Label = TextManager.Current["NewGraph"];
			DisplayGraph(data, element, true, true);
		}
		/// <summary>
		/// true means no exception was thrown, not that a window appeared: a warning, or restoring
		/// an existing quick graph, also returns true. Any exception is swallowed and reported as
		/// false.
		/// </summary>
		private bool OpenQuickGraph(object data)
		{
			bool graphIsDisplayed = false;
			try
			{
				GraphElement element = new GraphElement(0, ((ProjectBase)base.ParentFormModel.CurrentProject).GraphElementManager, ApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, GetDomainDataSet());
				element.Label = "";
				DisplayQuickGraph(data, element, true, false);
				graphIsDisplayed = true;
			}
			catch
			{
				graphIsDisplayed = false;
			}

			return graphIsDisplayed;
		}

		/// <summary>
		/// Same pattern as OpenQuickGraph, but opens a separate, registered graph viewer each time.
		/// </summary>
		private bool OpenGraph(object data)
		{
			bool graphIsDisplayed = false;
			try
			{
				GraphElement element = new GraphElement(0, ((ProjectBase)base.ParentFormModel.CurrentProject).GraphElementManager, ApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, GetDomainDataSet());
				element.Label = TextManager.Current["NewGraph"];
				DisplayGraph(data, element, true, false);
				graphIsDisplayed = true;
			}
			catch
			{
				graphIsDisplayed = false;
			}

			return graphIsDisplayed;
		}

		/// <summary>
		/// Same pattern, with the request carrying observed time and value pairs as well as a
		/// selection.
		/// </summary>
		private bool OpenObservedDataGraph(object data)
		{
			bool graphIsDisplayed = false;
			try
			{
				GraphElement element = new GraphElement(0, ((ProjectBase)base.ParentFormModel.CurrentProject).GraphElementManager, ApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, GetDomainDataSet());
				element.Label = TextManager.Current["NewGraph"];
				DisplayObservedDataGraph(data, element, true);
				graphIsDisplayed = true;
			}
			catch
			{
				graphIsDisplayed = false;
			}

			return graphIsDisplayed;
		}

		/// <summary>
		/// The data argument is ignored; the selection is read from the drawing's feature manager.
		/// Element IDs must be unique across that selection, since Hashtable.Add throws
		/// ArgumentException on a repeated key.
		/// </summary>
		private void OpenDataTableNoArgs(object data)
		{
			GraphElement element = new GraphElement(0, ((ProjectBase)base.ParentFormModel.CurrentProject).GraphElementManager, ApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, GetDomainDataSet());
			ElementIdentifier[] ids = null;
			LayoutController.FeatureManager.GetSelectedElementIdentifiers(base.ParentFormModel.CurrentProject as IDomainProject, out ids);
			IDictionary dictionary = new Hashtable(ids.Length);
			foreach (ElementIdentifier id in ids)
				dictionary.Add(id.ID, id.ElementTypeID);
			GraphRequestedEventArgs args = new GraphRequestedEventArgs(dictionary);
			DisplayGraph(args, element, true, true);
		}

		/// <summary>
		/// Like OpenDataTableNoArgs, but the data table is not focused.
		/// </summary>
		private void OpenGraphNoArgs(object data)
		{
			GraphElement element = new GraphElement(0, ((ProjectBase)base.ParentFormModel.CurrentProject).GraphElementManager, ApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, GetDomainDataSet());
			element.Label = "New Graph";
			ElementIdentifier[] ids = null;
			LayoutController.FeatureManager.GetSelectedElementIdentifiers(base.ParentFormModel.CurrentProject as IDomainProject, out ids);
			IDictionary dictionary = new Hashtable(ids.Length);
			foreach (ElementIdentifier id in ids)
				dictionary.Add(id.ID, id.ElementTypeID);
			GraphRequestedEventArgs args = new GraphRequestedEventArgs(dictionary);
			DisplayGraph(args, element, true, false);
		}

		/// <summary>
		/// Without an initial editor model, falls back to the property grid's editor model, but
		/// only when it edits IrregularCrossSectionProperties; otherwise the initial model is
		/// returned, and it may be null.
		/// </summary>
		protected virtual IDomainElementEditorModel HandleIrregularSectionEditorParentDomainEditorModel()
		{
			if (InitialIrregularSectionEditorParentDomainEditorModel == null)
			{
				IPropertyGridEditorModel model = PropertyGridControl.ElementEditorModel as IPropertyGridEditorModel;
				if (model is IDomainElementEditorModel)
				{
					if (((IDomainElementEditorModel)model).ElementTypeID == (int)DomainElementType.IrregularCrossSectionProperties)
						return (IDomainElementEditorModel)model;
				}
			}
			return InitialIrregularSectionEditorParentDomainEditorModel;
		}

		/// <summary>
		/// Refreshes only for an open project after lazy initialization has finished; otherwise
		/// nothing happens.
		/// </summary>
		private void RefreshAnnotation()
		{
			if (ParentFormModel.CurrentProject != null && ParentFormModel.CurrentProject.IsOpen)
			{
				if (IsLazyInitializationDone)
				{
					// ShouldAnimate is forced on so the please-wait animation appears, and the
					// saved value is restored in finally even if the refresh throws.
					bool old = AnimationFormManager.Current.ShouldAnimate;
					AnimationFormManager.Current.ShouldAnimate = true;
					try
					{
						AnimationFormManager.Current.StartAnimation(TextManager.Current["PleaseWait"], this);
						this.Cursor = Cursors.WaitCursor;
						int[] results;
						// Only scenarios currently in use are passed to the contour refresh;
						// contours are skipped when no contour control exists, while the drawing
						// itself is still refreshed.
						LayoutController.FeatureManager.GetScenariosInUse((IDomainProject)ParentFormModel.CurrentProject, out results);
						if (ContoursProxy.WrappedControl != null)
							ContoursProxy.WrappedControl.RefreshAllContours(false, results);
						LayoutController.RefreshDrawing();
					}
					finally
					{
						AnimationFormManager.Current.StopAnimation();
						this.Cursor = Cursors.Default;
						AnimationFormManager.Current.ShouldAnimate = old;
					}
				}
			}
		}

		/// <summary>
		/// Scans the predefined tables in order and takes the first match. A table whose type
		/// equals its flex table id matches on type, and any other table on flex table id: for
		/// elementTypeId 22, a table with type 22 and id 22 matches, but type 22 with id 105 does
		/// not. No match passes null and shows a warning.
		/// </summary>
		protected void OpenTableEditor(int elementTypeId, bool openOnSelection)
		{
			IDomainProject project = (IDomainProject)ParentFormModel.CurrentProject;
			FlexTableManager flexTableManager = SharedFlexTableManager.CurrentPredefined(ApplicationModel, project.DomainDataSet);
			ElementListManagerElementCollection elements = flexTableManager.Elements();
			FlexTableManagerElement ftElement = null;
			for (int i = 0; i < elements.Count; i++)
			{
				if (elements[i] is FlexTableManagerElement)
				{
					FlexTableManagerElement element = (FlexTableManagerElement)elements[i];
					if (element.GetTableType() == element.GetFlexTableID())
					{
						if (element.GetTableType() == elementTypeId)
						{
							ftElement = element;
							break;
						}
					}
					else
					{
						if (element.GetFlexTableID() == elementTypeId)
						{
							ftElement = element;
							break;
						}
					}
				}
			}
			OpenTableEditor(ftElement, openOnSelection);
		}

		/// <summary>
		/// Adds a pipe-node case that needs both the table type and FlexTableID to match, so two
		/// tables sharing a type can be told apart; any other non-default table matches on
		/// flexTableId alone.
		/// </summary>
		protected virtual void OpenTableEditor(int elementTypeId, int flexTableId, bool openOnSelection)
		{
			IDomainProject project = (IDomainProject)ParentFormModel.CurrentProject;
			FlexTableManager flexTableManager = SharedFlexTableManager.CurrentPredefined(ApplicationModel, project.DomainDataSet);
			ElementListManagerElementCollection elements = flexTableManager.Elements();
			FlexTableManagerElement ftElement = null;
			for (int i = 0; i < elements.Count; i++)
			{
				if (elements[i] is FlexTableManagerElement)
				{
					FlexTableManagerElement element = (FlexTableManagerElement)elements[i];
					if (element.GetTableType() == element.GetFlexTableID())
					{
						if (element.GetTableType() == elementTypeId)
						{
							ftElement = element;
							break;
						}
					}
					else if (element.IsPipeNodeFlexTable)
					{
						if (element.GetTableType() == elementTypeId && element.FlexTableID == flexTableId)
						{
							ftElement = element;
							break;
						}
					}
					else
					{
						if (element.GetFlexTableID() == flexTableId)
						{
							ftElement = element;
							break;
						}
					}
				}
			}
			OpenTableEditor(ftElement, openOnSelection);
		}

		protected void OpenTableEditor(FlexTableManagerElement element, bool openOnSelection)
		{
			if (element != null)
			{
				FlexTableManagerUserControl ctrl = FlexTableProxy.WrappedControl as FlexTableManagerUserControl;
				// The drawing's feature manager is handed over only when openOnSelection is true;
				// otherwise null is passed.
				Form form = ctrl.GetFlexTableForm(element, (openOnSelection ? LayoutController.FeatureManager : null));
				form.ShowInTaskbar = true;
				FormLibrary.Show(form, ApplicationModel.UserInterface.OwnerWindow);
				// RestoreWindow after Show returns the form to a normal window state.
				FormLibrary.RestoreWindow(form);
			}
			else
			{
				// Reached whenever no predefined table matched the requested type.
				MessageBoxLibrary.ShowWarning(TextManager.Current["frameworkNoPredefinedTableAvailable"], string.Empty);
			}
		}

		/// <summary>
		/// The progress indicator's Done and the cursor reset run only after a Yes answer, and run
		/// even when synchronization throws; exceptions are shown to the user rather than rethrown.
		/// </summary>
		private void SynchronizeDrawing(IProgressIndicator aprogressindicator)
		{
			string msg = TextManager.Current["SynchronizeDrawingQuestion"];
			// The question is shown with no owner window.
			DialogResult result = MessageBoxLibrary.ShowQuestion(null, msg, ParentFormModel.Label);

			// Don't wait for event to start displaying form
			System.Windows.Forms.Application.DoEvents();

			if (result == DialogResult.Yes)
			{
				try
				{
					Cursor.Current = Cursors.WaitCursor;
					LayoutController.SynchronizeWithDatabase((IGraphicalProject)ParentFormModel.CurrentProject, aprogressindicator);
				}
				catch (Exception exc)
				{
					ShowException(exc);
				}
				finally
				{
					aprogressindicator.Done();
					Cursor.Current = Cursors.Default;
				}
			}
		}

		/// <summary>
		/// Accepts a DomainElementType, an int type id, or object[] { int typeId, bool
		/// openOnSelection }. The enum test comes first because a boxed enum does not satisfy `is
		/// int`. Any other data does nothing beyond the cursor change.
		/// </summary>
		private void OpenElementTable(object data)
		{
			// Make a change the the Cursor so that they know something is going on.
			Cursor.Current = Cursors.WaitCursor;

			// If we are dealing with a domain element type then we just want to use that to find the
			// default table.
			if (data is DomainElementType)
				OpenTableEditor((int)(DomainElementType)data, false);
			else if (data is int)
				OpenTableEditor((int)data, false);
			else if (data is object[])
				OpenTableEditor((int)((object[])data)[0], (bool)((object[])data)[1]);

			// We are done bring the Cusor back from its wait state.
			Cursor.Current = Cursors.Arrow;

		}

		/// <summary>
		/// An OK result with a table picked opens that table with openOnSelection true, so the
		/// drawing's feature manager is passed to the table form.
		/// </summary>
		private void EditGroupSelection()
		{
			ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditGroup);
			FlexTableEditGroupFormModel model = new FlexTableEditGroupFormModel(ApplicationModel as IDomainApplicationModel, EditorModelFactory);
			FlexTableEditGroupForm form = new FlexTableEditGroupForm(model);
			if (FormLibrary.ShowDialog(form, ApplicationModel.UserInterface.OwnerWindow, false) == DialogResult.OK)
			{
				if (model.SelectedFlexTable != null)
					OpenTableEditor(model.SelectedFlexTable, true);
			}
			// The dialog form is disposed whatever the result.
			form.Dispose();
		}
		#endregion

		/// <summary>
		/// Wraps all the ids in a single selection item of one element type.
		/// </summary>
		private Syrofen.Framework.Support.SelectionSetItemCollection CreateNewSelection(int elementTypeID, HmIDCollection ids)
		{
			Syrofen.Framework.Support.SelectionSetItemCollection newSet = new Syrofen.Framework.Support.SelectionSetItemCollection();
			Syrofen.Framework.Support.SelectionSetItem newSelectionSetItem = new Syrofen.Framework.Support.SelectionSetItem(elementTypeID, ids);
			newSet.Add(newSelectionSetItem);
			return newSet;
		}
		/// <summary>
		/// Merges the new ids with the drawing's current selection into one item per element type.
		/// A map of type → (id → null) acts as a set, so repeats collapse: new type 3 ids {10, 11}
		/// plus a selection of (3,11) and (4,7) give items 3:[10,11] and 4:[7].
		/// </summary>
		private Syrofen.Framework.Support.SelectionSetItemCollection AddToCurrentSelection(int elementTypeID, HmIDCollection ids)
		{
			Syrofen.Framework.Support.SelectionSetItemCollection newSet = new Syrofen.Framework.Support.SelectionSetItemCollection();
			IHmIDToObjectDictionary referenceDictionary = new HmIDToObjectHashtable();
			// The given type is seeded first so the new ids are present before the current
			// selection is merged in.
			referenceDictionary[elementTypeID] = new HmIDToObjectHashtable();
			for (int i = 0; i < ids.Count; i++)
			{
				((IHmIDToObjectDictionary)referenceDictionary[elementTypeID])[ids[i]] = null;
			}

			ElementIdentifier[] eids = null;
			LayoutController.FeatureManager.GetSelectedElementIdentifiers(base.ParentFormModel.CurrentProject as IDomainProject, out eids);
			if (eids != null)
			{
				for (int i = 0; i < eids.Length; i++)
				{
					int typeid = eids[i].ElementTypeID;
					if (!referenceDictionary.Contains(typeid))
					{
						referenceDictionary[typeid] = new HmIDToObjectHashtable();
					}
					IHmIDToObjectDictionary eidDictionary = (IHmIDToObjectDictionary)referenceDictionary[typeid];
					eidDictionary[eids[i].ID] = null;
				}

				// Each type bucket becomes one SelectionSetItem, in the dictionary's enumeration
				// order.
				IHmIDToObjectDictionaryEnumerator typeEnumerator = referenceDictionary.GetEnumerator();
				while (typeEnumerator.MoveNext())
				{
					IHmIDToObjectDictionary idList = (IHmIDToObjectDictionary)typeEnumerator.Value;
					HmIDCollection theseIds = new HmIDCollection(idList.Count);
					IHmIDToObjectDictionaryEnumerator idEnumerator = idList.GetEnumerator();
					while (idEnumerator.MoveNext())
					{
						theseIds.Add(idEnumerator.Int32Key);
					}
					Syrofen.Framework.Support.SelectionSetItem newSelectionSetItem = new Syrofen.Framework.Support.SelectionSetItem(typeEnumerator.Int32Key, theseIds);
					newSet.Add(newSelectionSetItem);
				}
			}

			return newSet;
		}
	}

}
