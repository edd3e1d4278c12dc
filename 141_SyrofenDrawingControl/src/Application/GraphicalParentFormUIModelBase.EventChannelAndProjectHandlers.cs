/*
 * Event handlers for the parent form UI model. They react to graph viewer requests to save a new
 * graph or add elements to one, compute contour ranges and field choices, keep the property grid
 * in step with element, selection and project events, and save or open seed files through the
 * project manager. Two pieces of state link the handlers. The add-to target graph and its viewer
 * form are stored when a selection starts and read back when it ends. The per-project contour
 * element type cache is filled on first use and dropped when that project closes. On project open,
 * the project association step runs before default change tracking is applied.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Control.Support.Actions;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Mapping.Support;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Forms;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Control.Application
{
	public abstract partial class GraphicalParentFormUIModelBase : SyrofenParentFormUIModelBase, IGraphicalParentFormUIModel, IParentFormUIModel, IGraphicalUIAdapter, IUIAdapter, IParentFormHelper, IPresentationSettingsHelper
	{
        #region Events
        /// <summary>
        /// Runs when a viewer asks to keep an unsaved graph. The user names it and picks a parent
        /// folder in a modal dialog. On Cancel nothing is changed, and the graph stays unsaved in
        /// its viewer.
        /// </summary>
        protected virtual void graphForm_AddElementRequested(object sender, AddElementRequestedEventArgs e)
        {
            // The manager found through the element is used both to suggest the next untitled name
            // and to read back the element after it is added.
            GraphElementManager manager = ((GraphElement)e.Element).GraphElementManager;
            string nextLabel = manager.CalcNextUntitledName();

            SaveGraphFormModel saveGraphFormModel = new SaveGraphFormModel(DomainApplicationModel, nextLabel);
            SaveGraphForm saveGraphForm = new SaveGraphForm(saveGraphFormModel);
            // The dialog is shown modally and only an OK result continues. The label the user
            // typed is cached as the next element label before the graph is added.
            if (FormLibrary.ShowDialog(saveGraphForm, ApplicationModel.UserInterface.OwnerWindow, false) == DialogResult.OK)
            {
                manager.CacheNextElementLabel(saveGraphFormModel.GraphLabel);

                ((GraphElement)e.Element).ParentID = (int)saveGraphFormModel.SaveGraphTreeModel.SelectedNodeModel.Identifier;

                // AddGraph returns an index into the manager's element list. The element at that
                // index is what the viewer is reconnected to and registered with, rather than the
                // event's element object, so later edits in that form go to the element the
                // manager holds.
                int newIndex = m_graphListViewUserControlProxy.WrappedControl.AddGraph((GraphElement)e.Element, (GraphTreeNodeModelBase)saveGraphFormModel.SaveGraphTreeModel.SelectedNodeModel);
                GraphElement newGraphElement = (GraphElement)manager.ElementAt(newIndex);
                ((GraphViewerForm)sender).ReconnectElement(newGraphElement);
                
                m_graphListViewUserControlProxy.WrappedControl.RegisterGraphForm((Form)sender, newGraphElement);
            }
        }

        /// <summary>
        /// Starts an interactive multi-element pick whose result is merged into an existing graph
        /// in AddToElement_SelectionEnded.
        /// </summary>
        protected virtual void graphForm_AddToElementRequested(object sender, AddElementRequestedEventArgs e)
        {
            // By default any valid graph element type may be picked.
            HmIDCollection elementTypeIDs = ValidGraphElementTypeIDs;

            // A fixed-property overlay chart can only plot one element type, so the pick is
            // narrowed to the graph's own element type.
            if (((GraphElement)e.Element).ChartType == ChartType.FixedPropertyOverlay)
            {
                elementTypeIDs = new HmIDCollection();
                elementTypeIDs.Add(((GraphElement)e.Element).ElementTypeId);
            }

            // The selector starts from an empty selection, so only what the user now picks is
            // reported, limited to the allowed element types.
            IMultipleSelectEx mSelectEx = new StandardMultiSelectEx(((IDomainProject)ApplicationModel.ProjectManager.CurrentProject).DomainDataSet, new HmIDCollection(new HmIDCollection()), elementTypeIDs);

            mSelectEx.SelectionEnded += new MultiSelectExSelectionEndedEventHandler(AddToElement_SelectionEnded);

            MultiPickAssistWithQueriesFormModel multiPickAssistFormModel = new MultiPickAssistWithQueriesFormModel(LayoutController.FeatureManager, mSelectEx, elementTypeIDs);
            MultiPickAssistWithQueriesForm multiPickAssistForm = new MultiPickAssistWithQueriesForm(multiPickAssistFormModel);
            FormLibrary.Show(multiPickAssistForm, ApplicationModel.UserInterface.OwnerWindow);

            // Marks the selection editor as the active application state.
            // AddToElement_SelectionEnded sets it back to Default whether the pick completes or is
            // cancelled.
            ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ActiveSelectionEditor);

            // The target graph and viewer are kept in fields because the end-of-selection handler
            // receives only the picked IDs. They are set before DoMultipleSelect starts the pick,
            // so they are in place when that handler runs.
            m_graphElementAddTo = (GraphElement)e.Element;
            m_graphViewerFormAddTo = (GraphViewerForm)sender;

            LayoutController.FeatureManager.DoMultipleSelect(mSelectEx, false, string.Empty);
        }

        /// <summary>
        /// Merges the picked elements into the stored target graph and then redraws it, either in
        /// its open viewer or by displaying the graph again. On cancel the graph is untouched, but
        /// the application state is still reset and the viewer is shown again.
        /// </summary>
        protected virtual void AddToElement_SelectionEnded(object sender, MultiSelectExSelectionEndedEventArgs e)
        {
            GraphViewerForm addToGraphViewerForm = m_graphViewerFormAddTo;

            if (!e.Cancelled)
            {
                GraphElement addToGraphElement = m_graphElementAddTo;

                // The element IDs the graph had before the merge are copied so that UpdateGraph
                // can tell the newly added IDs from existing ones.
                HmIDCollection elementIdsAddToBefore = new HmIDCollection();
                foreach (DictionaryEntry entry in m_graphElementAddTo.SelectedElementIDsElementTypeIDs)
                {
                    elementIdsAddToBefore.Add((int)entry.Key);
                }

                // The checked entries of all groups are flattened into one list and passed to
                // UpdateGraph.
                ArrayList checkedElements = new ArrayList();
                foreach (DictionaryEntry entry in m_graphElementAddTo.CheckedElements)
                {
                    ArrayList array = (ArrayList)entry.Value;
                    checkedElements.AddRange(array);
                }

                for (int i = 0; i < e.Ids.Count; i++)
                {
                    SelectionSetItem selectionSetItem = e.Ids[i];

                    for (int j = 0; j < selectionSetItem.Ids.Count; j++)
                    {
                        // An ID that is already on the graph keeps its original element type
                        // entry. For example, if ID 12 is present and is picked again, nothing
                        // changes for it. Only IDs not yet present are added, each with the
                        // element type of its selection set item.
                        if (!addToGraphElement.SelectedElementIDsElementTypeIDs.Contains(selectionSetItem.Ids[j]))
                        {
                            addToGraphElement.SelectedElementIDsElementTypeIDs[selectionSetItem.Ids[j]] = selectionSetItem.ElementTypeId;
                        }
                    }
                }

                if (addToGraphViewerForm != null)
                {
                    // Clearing Updated on both paths marks the graph as needing recomputation
                    // before it is redrawn.
                    addToGraphElement.Updated = false;
                    addToGraphViewerForm.UpdateGraph(addToGraphElement.SelectedElementIDsElementTypeIDs, checkedElements, elementIdsAddToBefore);
                }
                else
                {
                    addToGraphElement.Updated = false;
                    // Without an open viewer, the graph is displayed again from its element. The
                    // second argument is passed as true.
                    DisplayExistingGraph(addToGraphElement, true);
                }
            } // if (!e.Cancelled) 

            ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.Default);

            // The viewer is shown again after the pick, including after a cancel.
            if (addToGraphViewerForm != null)
            {
                FormLibrary.Show(addToGraphViewerForm, ApplicationModel.UserInterface.OwnerWindow);
            }

        }

        /// <summary>
        /// Returns the overall minimum and maximum of a field across all contour element types as
        /// {min, max}. Types that give no range are ignored, and if none gives one the result stays
        /// {0, 0}.
        /// </summary>
        protected virtual double[] ContourDefinitionSingleElementEditorModel_CalculatedMinMax(IField field, int selectionSetId, bool estimate)
        {
            Syrofen.Mapping.Support.IContourElementType[] contourElementTypes = GetContourElementTypes();
            IDomainField domainField = (IDomainField)field;

            double[] returnArray = new double[2];
            bool isFirstValue = true;
            for (int i = 0; i < contourElementTypes.Length; i++)
            {
                // Support data is cleared on every type before it is tested, including types that
                // are then skipped.
                contourElementTypes[i].SetSupportData(null);

                // A selection set ID of -1 or -3 skips spot elevation types. A value of -2 or -3
                // skips isolation valve types. So -3 skips both, and any other ID skips neither.
                if ((selectionSetId == -1 || selectionSetId == -3) && contourElementTypes[i].IsSpotElevation)
                    continue;

                if ((selectionSetId == -2 || selectionSetId == -3) && contourElementTypes[i].IsIsolationValve)
                    continue;

                double minValue;
                double maxValue;
                if (contourElementTypes[i].GetMinAndMax(domainField, out minValue, out maxValue, estimate))
                {
                    // The first successful range seeds the result, so a range that lies entirely
                    // below zero is not pulled toward the initial zeros. Example: ranges (0, 10)
                    // and then (-5, 7) give {-5, 10}.
                    if (isFirstValue)
                    {
                        returnArray[0] = minValue;
                        returnArray[1] = maxValue;
                        isFirstValue = false;
                    }
                    else
                    {
                        returnArray[0] = Math.Min(returnArray[0], minValue);
                        returnArray[1] = Math.Max(returnArray[1], maxValue);
                    }
                }
            } // foreach IContourElementType

            return returnArray;
        }

        /// <summary>
        /// Returns the contourable fields sorted by label. It also rebuilds ContourFieldChoiceList,
        /// whose entries pair each label with its index in the sorted list, and it outputs the
        /// index of the given field in that list.
        /// </summary>
        protected virtual FieldCollection InitializeContourFields(IDomainField contourField, out int contourFieldIndex)
        {
            FieldCollection fields = GetFieldsAvailbleForContouring();
            string[] labels = new string[fields.Count];
            IField[] items = new IField[fields.Count];

            for (int i = 0; i < fields.Count; i++)
            {
                labels[i] = fields[i].Label;
                items[i] = fields[i];
            }
            // Array.Sort with a keys array reorders the field array in step with the labels.
            // Example: labels "Pressure" and "Head" become Head at index 0 and Pressure at index
            // 1.
            Array.Sort(labels, items);
            fields = new FieldCollection(items);

            ContourFieldChoiceList = new ArrayList(fields.Count);

            // The index defaults to 0 when no field is given or no name matches. Fields are
            // matched by Name, not by label, and if several fields share that name the last match
            // in sorted order wins. In the example above, a field named like Pressure gives index
            // 1.
            contourFieldIndex = 0;
            for (int i = 0; i < fields.Count; i++)
            {
                ContourFieldChoiceList.Add(new DictionaryEntryEx(fields[i].Label, i, DictionaryEntryExStringType.Key));
                if (contourField != null)
                    if (contourField.Name == fields[i].Name)
                        contourFieldIndex = i;
            }
            return fields;
        }
        #endregion

        #region Event Channel Events

        /// <summary>
        /// Updates the property grid for domain element changes. PropertiesChanged always refreshes
        /// the grid. External application property changes refresh it only when the grid is editing
        /// that element type. Removal clears the grid's editor model.
        /// </summary>
        protected virtual void HandleDomainElementEventChannel_ElementsChanged(object sender, DomainElementsChangedEventArgs e)
        {
            // While test units run, no grid work is done at all.
            if (TestUnitPermission.IsTestUnitRunning())
                return;

            switch (e.ElementChangeType)
            {
                case ElementChangeType.PropertiesChanged:
                    PropertyGridControl.RefreshControls();
                    break;
                case ElementChangeType.ExtAppPropertiesChanged:
                    if (PropertyGridControl.ElementEditorModel != null)
                    {
                        if (PropertyGridControl.ElementEditorModel is IDomainElementEditorModel)
                        {
                            if (((IDomainElementEditorModel)PropertyGridControl.ElementEditorModel).ElementTypeID == e.ElementTypeID)
                            {
                                PropertyGridControl.RefreshControls();
                            }
                        }
                    }
                    break;
                case ElementChangeType.ElementsRemoved:
                    PropertyGridControl.ElementEditorModel = null;
                    break;
            }
        }

        /// <summary>
        /// Same as the domain handler except in two ways. Both property change kinds refresh the
        /// grid only for a matching element type. A removal clears the grid only when none of the
        /// removed IDs is a pattern element in the open project.
        /// </summary>
        protected virtual void HandleSupportElementEventChannel_ElementsChanged(object sender, DomainElementsChangedEventArgs e)
        {
            if (TestUnitPermission.IsTestUnitRunning())
                return;

            switch (e.ElementChangeType)
            {
                case ElementChangeType.PropertiesChanged:
                case ElementChangeType.ExtAppPropertiesChanged:
                    if (PropertyGridControl.ElementEditorModel != null)
                    {
                        if (PropertyGridControl.ElementEditorModel is IDomainElementEditorModel)
                        {
                            if (((IDomainElementEditorModel)PropertyGridControl.ElementEditorModel).ElementTypeID == e.ElementTypeID)
                            {
                                PropertyGridControl.RefreshControls();
                            }
                        }
                    }
                    break;
                case ElementChangeType.ElementsRemoved:
                        bool containsPrototype = false;

                        // With no open project the pattern check is skipped, so any removal clears
                        // the grid.
                        if (CurrentGraphicalProject != null && CurrentGraphicalProject.IsOpen)
                        {
                            for (int i = 0; i < e.ElementIds.Count; i++)
                            {
                                if (CurrentGraphicalProject.DomainDataSet.ModelingElementType(e.ElementIds[i]) == ModelingElementType.Pattern)
                                {
                                    containsPrototype = true;
                                    // One pattern element among the removed IDs is enough to keep
                                    // the current editor model, so the scan stops there.
                                    break;
                                }
                            }
                        }

                        if (!containsPrototype)
                            PropertyGridControl.ElementEditorModel = null;
                        break;
            }
        }

        /// <summary>
        /// Behaves the same as the domain element handler, for the modeling element channel.
        /// </summary>
        protected virtual void HandleModelingElementEventChannel_ElementsChanged(object sender, DomainElementsChangedEventArgs e)
        {
            if (TestUnitPermission.IsTestUnitRunning())
                return;

            switch (e.ElementChangeType)
            {
                case ElementChangeType.PropertiesChanged:
                    PropertyGridControl.RefreshControls();
                    break;
                case ElementChangeType.ExtAppPropertiesChanged:
                    if (PropertyGridControl.ElementEditorModel != null)
                    {
                        if (PropertyGridControl.ElementEditorModel is IDomainElementEditorModel)
                        {
                            if (((IDomainElementEditorModel)PropertyGridControl.ElementEditorModel).ElementTypeID == e.ElementTypeID)
                            {
                                PropertyGridControl.RefreshControls();
                            }
                        }
                    }
                    break;
                case ElementChangeType.ElementsRemoved:
                    PropertyGridControl.ElementEditorModel = null;
                    break;
            }
        }

		/// <summary>
		/// Does nothing here. Derived models override it to react to scenario changes.
		/// </summary>
		protected virtual void ScenarioEventChannel_ScenarioChanged(object sender, ScenarioChangedEventArgs e)
		{
		}

        /// <summary>
        /// Shows the newly selected editor model in the property grid when the form is in a normal
        /// state. During lockdown, opening, closing or control initialization, the selection is
        /// discarded instead.
        /// </summary>
        protected virtual void HandleActiveSelectionEventChannel_ActiveSelectionChanged(object sender, ActiveSelectionChangedEventArgs e)
        {
            if (PropertyGridControl != null)
            {
                // The grid can refuse model changes, and then the selection is ignored and nothing
                // is disposed.
                if (!PropertyGridControl.AllowModelChange)
                    return;
            }

            if (!IsLockedDown && !IsOpening && !ClosingProject && !IsInitializingControls)
            {
                // With no current project or a closed one, the grid is cleared whatever was
                // selected.
                if (ParentFormModel.CurrentProject == null || ((ParentFormModel.CurrentProject != null) && !ParentFormModel.CurrentProject.IsOpen))
                {
                    PropertyGridControl.ElementEditorModel = null;
                }
                else if (e.Selection is IPropertyGridEditorModel && !IsOpening && !ClosingProject)
                {
                    // The model is replaced when the selection is a different object, or when the
                    // grid holds a prototype editor model, which is always swapped out. A
                    // reselection of the same model only refreshes the grid.
                    if ((((IPropertyGridEditorModel)PropertyGridControl.ElementEditorModel) != ((IPropertyGridEditorModel)e.Selection)) || PropertyGridControl.ElementEditorModel is IPrototypePropertyGridEditorModel)
                    {
                        PropertyGridControl.ElementEditorModel = (IPropertyGridEditorModel)e.Selection;
                        PropertyGridControl.RefreshControls();
                    }
                    else
                    {
                        if (PropertyGridControl.ElementEditorModel != null)
                        {
                            PropertyGridControl.RefreshControls();
                        }
                    }

                    // Selecting a graph element also previews that graph in the quick graph
                    // viewer, at the editor model's position.
                    if (((IPropertyGridEditorModel)e.Selection) is IGraphElementPropertyGridEditorModel)
                        PreviewSelectedGraphToQuickGraphViewer(((IEditorModel)e.Selection).Position);
                }
                else if (e.Selection == null)
                {
                    // A null selection clears the grid. Selections that are not property grid
                    // editor models leave the grid as it is.
                    PropertyGridControl.ElementEditorModel = null;
                }
            }
            else if (IsLockedDown || IsOpening || ClosingProject || IsInitializingControls)
            {
                // Editor models that arrive while the form is busy are disposed here, because they
                // are never handed to the grid.
                if (e.Selection is IElementEditorModel)
                    ((IElementEditorModel)e.Selection).Dispose();
            }

        }

        /// <summary>
        /// Does nothing here. It is left for derived models to override.
        /// </summary>
        protected virtual void ApplicationEventChannel_ApplicationChanged(object aobject, ApplicationChangedArgs aaea)
        {
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Assumes the current project is a domain project. The cast fails if it is not.
        /// </summary>
        private IDomainDataSet GetDomainDataSet()
        {
            return ((IDomainProject)ParentFormModel.CurrentProject).DomainDataSet;
        }

        /// <summary>
        /// Returns the contour element types of the current project, building them on first use and
        /// caching them per project. ProjectManager_ProjectClosed removes the entry, so a project
        /// that is opened again starts fresh.
        /// </summary>
        protected virtual Syrofen.Mapping.Support.IContourElementType[] GetContourElementTypes()
        {
            IDomainProject project = (IDomainProject)ApplicationModel.ProjectManager.CurrentProject;

            Syrofen.Mapping.Support.IContourElementType[] contourElementTypes = ContourElementTypesMap[project] as Syrofen.Mapping.Support.IContourElementType[];

            if (contourElementTypes == null)
            {
                contourElementTypes = InitializeContourElementTypes(project.DomainDataSet);
                ContourElementTypesMap[project] = contourElementTypes;
            }

            return contourElementTypes;
        }
        #endregion

        #region Event Handlers
        #region ActivePipe
        /// <summary>
        /// Ending an active topology pick returns the application state to Default.
        /// </summary>
        private void ActiveTopologyMultipleSelectEx_SelectionEnded(object sender, MultiSelectExSelectionEndedEventArgs e)
        {
            ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.Default);
        }
        #endregion

        #region External References
        /// <summary>
        /// Re-enables the owner window and drops the form reference, so a later request creates a
        /// new form.
        /// </summary>
        private void ExternalReferencesForm_Closed(object sender, EventArgs e)
        {
            FormLibrary.EnableOwnerWindow(ApplicationModel.UserInterface.OwnerWindow);
            ExternalReferencesForm = null;
        }

        /// <summary>
        /// The base model does not support property grid navigation. Derived models may override
        /// this.
        /// </summary>
        protected virtual void GraphicalParentFormUIModelBase_PropertyGridNavigated(PropertyGridNavigationEventArgs e)
        {
            e.SupportsNavigation = false;
        }

        /// <summary>
        /// Upstream navigation is always reported as not completed.
        /// </summary>
        protected virtual void GraphicalParentFormUIModelBase_PropertyGridUpstreamNavigationChanged(PropertyGridNavigationChangedEventArgs e)
        {
            e.Completed = false;
        }

        /// <summary>
        /// Downstream navigation is always reported as not completed.
        /// </summary>
        protected virtual void GraphicalParentFormUIModelBase_PropertyGridDownstreamNavigationChanged(PropertyGridNavigationChangedEventArgs e)
        {
            e.Completed = false;
        }
        #endregion

        #region Ground Model
        #region Spreadsheet
        /// <summary>
        /// The handler detaches itself from the closing form before re-enabling the owner window,
        /// so the form is not left subscribed to this model.
        /// </summary>
        private void TimeSeriesForm_Closed(object sender, EventArgs e)
        {
            ((Form)sender).Closed -= new EventHandler(this.TimeSeriesForm_Closed);
            FormLibrary.EnableOwnerWindow(ApplicationModel.UserInterface.OwnerWindow);
        }
        #endregion
        #endregion

        #region External
        /// <summary>
        /// Tracking is stopped only when the project manager reports exactly one project at the
        /// time of this event. The closed project's cached contour types are removed so the cache
        /// does not keep it alive.
        /// </summary>
        private void ProjectManager_ProjectClosed(object aobject, ProjectEventArgs apea)
        {
            if (ApplicationModel.ProjectManager.Count == 1)
                ApplicationModel.GetActionFactory<ActionFactory>().GetStopConnectProjectTracking().Execute();

            if (apea.Project != null)
            {
                if (ContourElementTypesMap.Contains(apea.Project))
                    ContourElementTypesMap.Remove(apea.Project);
            }
        }
        #endregion

        #region Scenario
        /// <summary>
        /// Calls NotifyUserAboutSqlite before the opening project is in use. Derived models may
        /// override this.
        /// </summary>
        protected virtual void ProjectManager_ProjectOpening(object aobject, ProjectEventArgs apea)
        {
            NotifyUserAboutSqlite();
        }

        /// <summary>
        /// Project association and default change tracking are skipped while test units run.
        /// Association runs first, then change tracking.
        /// </summary>
        private void ProjectManager_ProjectOpened(object aobject, ProjectEventArgs apea)
        {
            if (!TestUnitPermission.IsTestUnitRunning())
            {
                AssociateCONNECTEDProject(apea);

                ConfigureDefaultChangeTracking(apea);
            }
        }

        /// <summary>
        /// Applies the user's default change tracking to a project just opened or made (the change
        /// log, part 148).
        /// </summary>
        partial void ConfigureDefaultChangeTracking(ProjectEventArgs apea);

        #region ProjectWise
        /// <summary>
        /// Offers to link the opened project to a cloud project. The prompt appears only when all
        /// of these hold: the project allows association on open, it has no association and no
        /// stored GUID, the licensed feature set reports the cloud services as available, and the
        /// global user option asks to prompt. Project tracking is started afterwards in every case.
        /// </summary>
        private void AssociateCONNECTEDProject(ProjectEventArgs apea)
        {
            IDomainProject4 project = apea.Project as IDomainProject4;

            bool associationEnabled = project.AssociateCONNECTProjectOnOpen;

            if (associationEnabled)
            {
                bool hasAssociatedCONNECTEDProject = project.HasCONNECTProject();
                System.Guid storedGUID = project.GetCONNECTEDProjectGUID();
                bool bentleyCloudAvailable = ApplicationModel.LicensedFeatureSet.IsBentleyCloudServicesAvailable();

                // Only do if this project doesn't already have an
                // associated CONNECTED project
                bool noAssociatedCONNECTProject = !hasAssociatedCONNECTEDProject && (storedGUID == System.Guid.Empty);

                // Only if the user has permission to use the CONNECTED project feature
                if (bentleyCloudAvailable && noAssociatedCONNECTProject)
                {
                    IWin32Window iWin32 = ApplicationModel.UserInterface.OwnerWindow as IWin32Window;
                    bool alwaysPrompt = ParentFormModel.GlobalUserOptions.AlwaysPromptAssociateCONNECTEDProject;

                    // Only if global user preferences allow it
                    if (alwaysPrompt)
                    {
                        // The action gets the owner window's handle so that its prompt is parented
                        // to the application window.
                        var handle = iWin32.Handle;
                        hasAssociatedCONNECTEDProject = ApplicationModel.GetActionFactory<ActionFactory>().GetAssociateProjectAction(handle, this).Execute();
                    }
                }
            }

            ApplicationModel.GetActionFactory<ActionFactory>().GetStartConnectProjectTracking().Execute();

        }

        /// <summary>
        /// Tracking restarts only on a true switch, where there is an old project and the new
        /// project is open.
        /// </summary>
        private void ProjectManager_ProjectChanged(object aobject, ProjectEventArgs apea)
        {
            // Prevent an unintended notification when a project is being closed. The project is in a half closed state.
            ChangedProjectEventArgs changedProjectEventArgs = apea as ChangedProjectEventArgs;

            if (changedProjectEventArgs != null
                && changedProjectEventArgs.OldProject != null
                && changedProjectEventArgs.Project != null
                && changedProjectEventArgs.Project.IsOpen)
            {
                ApplicationModel.GetActionFactory<ActionFactory>().GetStartConnectProjectTracking().Execute();
            }
        }

        /// <summary>
        /// Only a project that is titled and has no unsaved changes can be written as a seed.
        /// Otherwise an error message is shown and nothing is saved.
        /// </summary>
        private void SaveSeedFile()
        {
            IProject project = ParentFormModel.CurrentProject;

            if (project.IsUntitled || project.IsDirty)
            {
                MessageBox.Show(TextManager.Current["FileSeedSave"],
                    ParentFormModel.ApplicationDescription.Label,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            else
            {
                SaveToSeedFile();
            }
        }

        /// <summary>
        /// Saves the current project as a local seed file and then offers it for upload. The result
        /// is true on both branches.
        /// </summary>
        public bool ProjectWiseSeedSave()
        {
            ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.FileSaveToSeed);

            string seedFileName = null;

            string seedFileExtension = FormModel.ApplicationDescription.SeedFileExtension;
            IProject currentProject = ParentFormModel.CurrentProject;

            // Same rule as SaveSeedFile: untitled or unsaved projects are refused with an error
            // message.
            if (currentProject.IsUntitled || currentProject.IsDirty)
            {
                MessageBox.Show(TextManager.Current["FileSeedSave"],
                    ParentFormModel.ApplicationDescription.Label,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            else
            {
                // The seed path is the user's temporary directory plus the project's file name
                // with the seed extension. Example: a project at C:\Work\Plant.xyz with seed
                // extension "seed" gives <temp dir>\Plant.seed, because ChangeExtension adds the
                // dot.
                seedFileName = System.IO.Path.ChangeExtension(
                    System.IO.Path.Combine(ParentFormModel.ApplicationDescription.LocalUserTemporaryDirectory,
                    System.IO.Path.GetFileNameWithoutExtension(currentProject.FullPath)),
                    seedFileExtension);

                // Save to seed file first, to make sure that temporary file system folders are created.
                SaveToSeedFile(seedFileName);

                ProjectWiseSeedSaveAs(seedFileName);
            }
            return true;
        }

        /// <summary>
        /// Lets the user check out a non-project file and open it as a seed. It returns true only
        /// when OpenSeedForClientProject reports success.
        /// </summary>
        public bool ProjectWiseSeedOpen()
        {
            ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.FileNewFromSeed);
            bool opened = false;
            try
            {
                if (VerifyProjectWiseAvailable())
                {
                    try
                    {
                        // A null document or a document without a local path means nothing was
                        // fetched, so opened stays false.
                        Document document = ((IProjectWiseAwareProjectManager)ApplicationModel.ProjectManager).ProjectWiseCheckOutInteractiveNonProjectFile(false);
                        if (document != null && document.LocalPath != null)
                            opened = OpenSeedForClientProject(document);
                    }
                    catch (ProjectWiseException exception)
                    {
                        // Errors are shown to the user and not rethrown, so the caller sees only a
                        // false result.
                        ShowException(exception);
                    }
                    catch (Exception exception)
                    {
                        ShowException(exception);
                    }
                }

            }
            finally
            {
                // The finally block runs whether or not the availability check passed. It resets
                // both the model's cursor and the current cursor, and the progress status is
                // cleared afterwards.
                PostProjectWiseOpen();
                Cursor = Cursors.Default;
                Cursor.Current = Cursors.Default;
            }
            UpdateStatusBar(StatusbarUpdateType.Progress, string.Empty);
            return opened;
        }

        /// <summary>
        /// Hands the local seed file to the project manager to create an interactive non-project
        /// file from it. Errors are shown to the user, not thrown.
        /// </summary>
        public void ProjectWiseSeedSaveAs(string seedFileName)
        {
            try
            {
                if (VerifyProjectWiseAvailable())
                {
                    try
                    {
                        Document document = ((IProjectWiseAwareProjectManager)ApplicationModel.ProjectManager).ProjectWiseCreateInteractiveNonProjectFile(seedFileName, false);


                    }
                    catch (ProjectWiseException exception)
                    {
                        ShowException(exception);
                    }

                    catch (Exception exception)
                    {
                        ShowException(exception);
                    }
                }
            }
            finally
            {
                // The cursor is reset in finally so that it returns to the default even after an
                // error is shown. The progress status is cleared afterwards.
                Cursor = Cursors.Default;
                Cursor.Current = Cursors.Default;
            }
            UpdateStatusBar(StatusbarUpdateType.Progress, string.Empty);
        }
        #endregion
        #endregion
        #endregion
    }
}
