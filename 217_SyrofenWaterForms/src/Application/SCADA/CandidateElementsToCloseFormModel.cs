/*
 * Backs a form that builds the list of elements to close around a broken pipe stored in one row of
 * a pipe-break collection. The constructor reads the broken pipe ID from that row. The candidate
 * list lives in a lazily built table model, which is seeded with the initial selection and can be
 * replaced by RerunQuery's isolation query or by an interactive pick that BeginSelection starts
 * and the SelectionEnded handler completes. Ok commits the pipe-break table model, pushes every
 * candidate into the caller's multi-select and ends it, while Cancel cancels it. Dispose removes
 * the constructor's format-change subscription and disposes the lazily created models.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Water.Forms.EditorModel.Collections.SCADA;
using Syrofen.Water.Forms.EditorModel.SCADA;
using Syrofen.Water.Forms.Library.SCADA;
using System.Windows.Forms;

namespace Syrofen.Water.Forms.Application.SCADA
{
    public class CandidateElementsToCloseFormModel : SyrofenFormModel, ICandidateElementsToCloseFormModel
    {
        #region Fields

        /// <summary>
        /// Created on first access of DrawingNavigatorUserControlModel and disposed in Dispose.
        /// </summary>
        DrawingNavigatorUserControlModel m_drawingNavigatorControlModel;
        /// <summary>
        /// Created on first access of CandidateElementsTableModel from CandidateElements and
        /// disposed in Dispose.
        /// </summary>
        CandidateElementsTableModel m_tableModel;
        /// <summary>
        /// Backing field for ElementSelector; EndSelection sets it to null so the next pick builds
        /// a new selector seeded with the table's current IDs.
        /// </summary>
        IMultipleSelectEx m_multipleSelect;
        /// <summary>
        /// Holds whether the owner window was enabled before BeginSelection enabled it, so
        /// EndSelection can restore that state.
        /// </summary>
        bool m_isOwnerWindowEnabled;

        #endregion

        #region Constructors

        /// <summary>
        /// multiSelect is the caller's selector that receives the final candidates in Ok and is
        /// cancelled in Cancel. ElementSelector is a separate selector used for picking inside this
        /// form.
        /// </summary>
        public CandidateElementsToCloseFormModel(IApplicationModel applicationModel, IFeatureManager featureManager, IMultipleSelectEx multiSelect, 
                                                 ICollectionFieldListManager pipeBreakCollection, int pipeBreakCollectionRowID, HmIDCollection currentSelection, 
                                                 PipeBreakCollectionTableModel pipeBreakTableModel, QuickAddType quickAddType)
            : base("CandidateElementsToClose", applicationModel)
        {
            // Starts empty, so the first IsolateBreak passes no exclusions to the query.
            ElementsToExclude = new HmIDCollection();
            FeatureManager = featureManager;
            MultipleSelect = multiSelect;
            PipeBreakTableModel = pipeBreakTableModel;
            PipeBreakCollection = pipeBreakCollection;
            PipeBreakCollectionRowID = pipeBreakCollectionRowID;
            CandidateElements = currentSelection;
            QuickAddType = quickAddType;
            // Must run after PipeBreakCollection and PipeBreakCollectionRowID are set, because it
            // reads the broken pipe from that row.
            GetPipeID();

            // Dispose removes this handler. Without that, the project's presentation manager would
            // keep this model alive.
            AssociatedProject.NumericPresentationManager.FormatChanged += PipeBreakTableModel_FormatChanged;
        }

        #endregion

        #region Public Properties

        public string ElementToIsolateLabel => "labelElementToIsolate";

        public HmIDCollection ElementsToExclude { get; private set; }

        /// <summary>
        /// Created lazily and seeded with the candidates in the table at that moment, limited to
        /// the element types from GetSelectableElementTypeIds.
        /// </summary>
        public IMultipleSelectEx ElementSelector => m_multipleSelect ?? (m_multipleSelect = NewElementsToCloseMultiPick());

        #endregion

        #region Event Handlers

        /// <summary>
        /// Receives the result of the pick that BeginSelection starts. On success it replaces the
        /// table contents. In every case it clears the drawing selection afterwards.
        /// </summary>
        void ElementSelector_SelectionEnded(object sender, MultiSelectExSelectionEndedEventArgs e)
        {
            if (!e.Cancelled)
            {
                HmIDCollection elementList = new HmIDCollection();
                // Merges the IDs of every selection set item into one list. IndexOf skips an ID
                // already present, so an element picked twice appears once. For example, sets {5,
                // 9} and {9, 3} give {5, 9, 3}, which becomes {3, 5, 9} after sorting.
                for (int i = 0; i < e.Ids.Count; ++i)
                {
                    SelectionSetItem selectionSetItem = e.Ids[i];
                    for (int j = 0; j < selectionSetItem.Ids.Count; ++j)
                    {
                        int existingIndex = elementList.IndexOf(selectionSetItem.Ids[j]);
                        if (existingIndex == -1)
                            elementList.Add(selectionSetItem.Ids[j]);
                    }
                }

                elementList.Sort();
                // Resets the position before the collection is swapped, so the table does not keep
                // pointing at a row index from the old list.
                CandidateElementsTableModel.Position = -1;
                CandidateElementsTableModel.HmIDCollection = elementList;
                CandidateElementsTableModel.FullRefresh();
            }

            // Runs even when the pick was cancelled, so no picked elements stay selected in the
            // drawing.
            FeatureManager.SelectElements((IDomainProject)ProjectApplicationModel.ProjectManager.CurrentProject, new SelectionSetItemCollection(), true);
        }

        #endregion

        #region ICandidateElementsToCloseFormModel Members

        public event FormatChangeHandler FormatChanged;

        /// <summary>
        /// Display our little clock widget that allows the user to specify when the pipe break will occur.  
        /// </summary>
        /// <returns></returns>
        public virtual QuickAddStartDateTimeUserControlModel NewQuickAddStartDateTimeUserControlModel()
        {
            IBindingFieldDefinition breakStartDateField = PipeBreakTableModel.BindingFieldDefinitionNamed("PipeBreakCollection_LeakageDate");         // same as isolation start
            IBindingFieldDefinition breakStartTimeField = PipeBreakTableModel.BindingFieldDefinitionNamed("PipeBreakCollection_LeakageStartTime");     // same as isolation start
            IBindingFieldDefinition fieldStartDateField = PipeBreakTableModel.BindingFieldDefinitionNamed("PipeBreakCollection_IsolationStartDate");   // show in field presentation of the task
            IBindingFieldDefinition fieldStartTimeField = PipeBreakTableModel.BindingFieldDefinitionNamed("PipeBreakCollection_IsolationStartTime");   // show in field presentation of the task

            DateTime fieldDate = (DateTime)fieldStartDateField.Value;
            DateTime fieldTime = (DateTime)fieldStartTimeField.Value;
            // Takes the day from the isolation start date field and the hour and minute from the
            // isolation start time field, with seconds set to zero. A time value of 14:37:52 gives
            // 14:37:00 on the stored date.
            DateTime defaultTime = new DateTime(fieldDate.Year, fieldDate.Month, fieldDate.Day, fieldTime.Hour, fieldTime.Minute, 0);

            // The same combined value is passed as both of the control's date and time defaults.
            // GetIsLive decides whether the control runs in live mode.
            QuickAddStartDateTimeUserControlModel model = new QuickAddStartDateTimeUserControlModel(DomainApplicationModel, false, defaultTime, defaultTime, GetIsLive(), true);
            model.CurrentStartDate = defaultTime;
            model.CurrentStartTime = defaultTime;

            // In case we're running then each time the isolation start will update to the current live time
            if (model.IsLive)
            {
                // In live mode the break start fields take the control's current time, not the
                // stored isolation start.
                DateTime liveTime = model.GetDateTime();
                breakStartDateField.Value = liveTime;   // This is required for us to generate the xml file with the correct time
                breakStartTimeField.Value = liveTime;   // This is required for us to generate the xml file with the correct time
            }

            return model;
        }

        /// <summary>
        /// Forwards the project's number-format changes to this model's own FormatChanged
        /// subscribers. Nothing is raised when there are none.
        /// </summary>
        private void PipeBreakTableModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
        {
            if (FormatChanged != null)
            {
                FormatChanged(aobject, afea);
            }
        }

        private bool IsOwnerWindowEnabled
        {
            get { return m_isOwnerWindowEnabled; }
            set { m_isOwnerWindowEnabled = value; }
        }

        /// <summary>
        /// Check if we're running the SCADA simulation
        /// </summary>
        /// <returns></returns>
        public bool GetIsLive()
        {
            // Reads the SCADA simulation mode from the calculation options of the active
            // scenario's "EpaNetEngine" options set. The current project must be an IDomainProject
            // for this to work.
            IDomainProject currentProject = ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject;

            IScenario activeScenario = currentProject.DomainDataSet.ScenarioManager.Element(currentProject.DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;
            int calcID = activeScenario.CalculationOptionsID("EpaNetEngine");
            ICalculationOptionsManager optionsManager = currentProject.DomainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine");
            IField scadaSimModeField = optionsManager.CalculationOptionsField("SCADASimulationMode");
            int scadaSimValue = (int)scadaSimModeField.GetValue(calcID);
            return ((scadaSimValue == 2) || (scadaSimValue == 3)); // 2 = Real Time and 3 = Step Scada.
        }

        public virtual IBindingFieldDefinition FieldDefinitionNamed(string fieldName)
        {
            return PipeBreakTableModel.BindingFieldDefinitionNamed(fieldName);
        }

        /// <summary>
        /// Writes the start values in two places: the binding fields that the form edits, and the
        /// matching fields of the pipe-break collection row, so both hold the same values.
        /// </summary>
        public virtual void CommitTimes(DateTime startDate, DateTime startTime)
        {
            IBindingFieldDefinition fieldStartDateField = PipeBreakTableModel.BindingFieldDefinitionNamed("PipeBreakCollection_IsolationStartDate");
            IBindingFieldDefinition fieldStartTimeField = PipeBreakTableModel.BindingFieldDefinitionNamed("PipeBreakCollection_IsolationStartTime");

            // Set the binding
            fieldStartDateField.Value = startDate;
            fieldStartTimeField.Value = startTime;

            // Set the table
            IEditField startDateField = (IEditField)PipeBreakCollection.Field(fieldStartDateField.Name);
            IEditField startTimevalField = (IEditField)PipeBreakCollection.Field(fieldStartTimeField.Name);
            startDateField.SetValue(PipeBreakCollectionRowID, startDate);
            startTimevalField.SetValue(PipeBreakCollectionRowID, startTime);
        }

        public override void Begin()
        {
            base.Begin();
        }

        public override void Ok()
        {
            // Always commit the table model first and then the MultiSelect.
            PipeBreakTableModel.Commit();

            IDomainDataSet ds = (ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet;
            // Clears the caller's selector first, so it ends up holding exactly the table's
            // candidates and nothing left from earlier.
            MultipleSelect.ClearSelection();

            for (int i = 0; i < CandidateElementsTableModel.HmIDCollection.Count; i++)
            {
                // The selector needs each ID paired with its element type, so each type is looked
                // up from the data set.
                int elementTypeId = ds.DomainElementTypeID(CandidateElementsTableModel.HmIDCollection[i]);
                MultipleSelect.AddElement(elementTypeId, CandidateElementsTableModel.HmIDCollection[i]);
            }

            base.Ok();
            // Ends the selection only after base.Ok has run.
            MultipleSelect.EndSelection();
        }

        public override void Cancel()
        {
            base.Cancel();
            // Cancels the caller's selector, so whoever started this form sees the selection
            // abandoned.
            MultipleSelect.CancelSelection();
        }

        public override void Dispose()
        {
            // Removes the subscription made in the constructor.
            AssociatedProject.NumericPresentationManager.FormatChanged -= PipeBreakTableModel_FormatChanged;

            if (m_drawingNavigatorControlModel != null)
            {
                m_drawingNavigatorControlModel.Dispose();
            }
            // Set to null so that a later access of the property would create a new model rather
            // than reuse a disposed one.
            m_drawingNavigatorControlModel = null;

            if (m_tableModel != null)
            {
                m_tableModel.Dispose();
            }
            m_tableModel = null;

            base.Dispose();
        }

        public ElementsToExcludeFormModel NewElementsToExcludeFormModel()
        {
            // The exclude form gets the same ElementsToExclude instance, so changes made there are
            // seen by later IsolateBreak calls and by GetExcludedElementsList.
            return new ElementsToExcludeFormModel(DomainApplicationModel, ElementsToExclude, FeatureManager);
        }

        public ElementsToCloseAssistFormModel NewElementsToCloseAssistFormModel()
        {
            // Shares ElementSelector and the same pipe-break row with the assist form.
            return new ElementsToCloseAssistFormModel(FeatureManager, ElementSelector, new HmIDCollection(GetSelectableElementTypeIds()), PipeBreakCollection, PipeBreakCollectionRowID);
        }

        #endregion

        /// <summary>
        /// Refreshes the geometry reference node of each isolation valve found on the given pipe.
        /// It returns without doing anything for a negative ID or for an ID that does not exist as
        /// an "IdahoPipe" element.
        /// </summary>
        void UpdateIsolationValveCache(int pipeID)
        {
            if (pipeID < 0)
                return;

            IDomainDataSet dataSet = ((IDomainProject)AssociatedProject).DomainDataSet;

            if (!dataSet.DomainElementManager("IdahoPipe").Exists(pipeID))
                return;

            IHmIDDelayedCollection isolationValves = GetIsolationValvesForPipe(dataSet, pipeID);

            if (isolationValves.Count > 0)
            {
                IDomainElementManager pressureIsolationValveElementManager = dataSet.DomainElementManager("PressureIsolationValve");
                IGeometryReferenceNodeField geometryRefField = (IGeometryReferenceNodeField)pressureIsolationValveElementManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");

                for (int i = 0; i < isolationValves.Count; ++i)
                    geometryRefField.RefreshReferenceNode(isolationValves[i]);
            }
        }

        /// <summary>
        /// Selects the isolation valves whose topology reference link field equals pipeID, with no
        /// sort order.
        /// </summary>
        IHmIDDelayedCollection GetIsolationValvesForPipe(IDomainDataSet domainDataSet, int pipeID)
        {
            IDomainElementManager isolationValveManager = domainDataSet.DomainElementManager("PressureIsolationValve");
            IField topologyReferenceNodeLink = isolationValveManager.DomainElementField("HMITopologyReferenceNodeLinkID", "HMIDataSetTopology");
            ISelectableManager selectableManager = isolationValveManager;

            FilterContextCollection filter = new FilterContextCollection();
            filter.Add(topologyReferenceNodeLink, ComparisonOperator.EqualTo, pipeID);

            return selectableManager.SelectElementIDs(new SortContextCollection(), filter);
        }

        IMultipleSelectEx NewElementsToCloseMultiPick()
        {
            IDomainProject project = ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject;
            return new StandardMultiSelectEx(project.DomainDataSet, new HmIDCollection(GetCurrentElementsToCloseSelection()), new HmIDCollection(GetSelectableElementTypeIds()));
        }

        int[] GetCurrentElementsToCloseSelection()
        {
            return CandidateElementsTableModel.HmIDCollection.ToArray();
        }

        int[] GetSelectableElementTypeIds()
        {
            // These are the element type IDs offered for picking. IsValidElementType accepts the
            // same IDs except 69, which is the type that IsPipe tests for.
            return new int[]
            {
                64,
                65,
                66,

                60,
                61,
                62,

                71,
                69
            };
        }

        /// <summary>
        /// Filters IsolateBreak's query output. An ID whose type is outside the listed cases,
        /// including 69, is dropped.
        /// </summary>
        bool IsValidElementType(IDomainDataSet domainDataSet, int elementID)
        {
            int elementType = domainDataSet.DomainElementTypeID(elementID);
            switch (elementType)
            {
                case 60:
                case 61:
                case 62:
                case 64:
                case 65:
                case 66:
                case 71:
                    return true;
                default:
                    return false;
            }
        }

        public bool IsPipe(int id)
        {
            IDomainDataSet dataset = (ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet;
            int elementType = dataset.DomainElementTypeID(id);
            return elementType == 69;
        }

        public void ZoomToBrokenPipe(string zoom)
        {
            DrawingNavigatorUserControlModel.ZoomToElement(BrokenPipeID, zoom);
        }

        /// <summary>
        /// Runs the pipe-break isolation query and returns the candidates found, sorted. With no
        /// broken pipe (ID of -1 or below) it returns an empty collection and skips the query.
        /// </summary>
        public virtual HmIDCollection IsolateBreak()
        {
            IDomainProject project = ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject;
            IDomainDataSet domainDataSet = project.DomainDataSet;
            HmIDCollection candidateElements = new HmIDCollection();

            if (BrokenPipeID > -1)
            {
                // Refreshes the valve geometry before the query runs.
                UpdateIsolationValveCache(BrokenPipeID);
                
                List<IQueryParameter> queryParameters = new List<IQueryParameter>();

                QueryParameter pipeParameter = new QueryParameter("isolateParameter", "isolateParameter", typeof(int), Unit.None, string.Empty, "isolateParameterDescription", -1);
                pipeParameter.Value = BrokenPipeID;
                queryParameters.Add(pipeParameter);

                // Passes the live ElementsToExclude collection, so exclusions chosen through
                // NewElementsToExcludeFormModel affect this run.
                QueryParameter elementsToExcludeParam = new QueryParameter("isolatePipeBreakParameter", "isolatePipeBreakParameter", typeof(HmIDCollection), Unit.None, string.Empty, string.Empty, new HmIDCollection());
                elementsToExcludeParam.Value = ElementsToExclude;
                queryParameters.Add(elementsToExcludeParam);

                IUnitizedField breakOffsetField = PipeBreakCollection.Field("PipeBreakCollection_OffsetDistanceFromStartNode") as IUnitizedField;
                // The offset of the break from the pipe's start node is read from the collection
                // row and passed to the query in feet.
                double offset = breakOffsetField.GetDoubleValue(PipeBreakCollectionRowID);

                QueryParameter offsetParameter = new QueryParameter("isolatePipeBreakOffsetParameter", string.Empty, typeof(double), Unit.Feet, string.Empty, string.Empty, double.NaN);
                offsetParameter.Value = offset;
                queryParameters.Add(offsetParameter);

                string additionalIsolationDetails;
                IPredefinedQueries predefinedQueries = new PredefinedQueries();
                // The query's additional isolation details are read into a local variable but not
                // used after this call.
                HmIDCollection downstreamIDs = predefinedQueries.ExecuteQuery(DrawingQueryType.IsolatePipeBreak, project, queryParameters.ToArray(), null, null, out additionalIsolationDetails);

                // filter the items in the candidate items by the ones that are appropriate for this break.
                candidateElements = new HmIDCollection(downstreamIDs.Count);
                for (int i = 0; i < downstreamIDs.Count; i++)
                {
                    int downstreamElementID = downstreamIDs[i];

                    if (IsValidElementType(domainDataSet, downstreamElementID))
                    {
                        candidateElements.Add(downstreamElementID);
                    }
                }
            }

            candidateElements.Sort();

            return candidateElements;
        }

        /// <summary>
        /// Reads the broken pipe ID from the reference field of the pipe-break row into
        /// BrokenPipeID.
        /// </summary>
        void GetPipeID()
        {
            ReferenceField pipeReferenceField = new ReferenceField(PipeBreakCollection.Field("PipeBreakCollection_BrokenPipeID") as IEditField);
            BrokenPipeID = (int)pipeReferenceField.GetValue(PipeBreakCollectionRowID);
        }

        public string GetBrokenPipeLabel()
        {
            // A broken pipe that is missing or negative gets the "deletedElement" text instead of
            // a label.
            if (!IsElementIDValid(BrokenPipeID))
                return TextManager.Current["deletedElement"];
            else
            {
                IDomainDataSetSearch search = (ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet as IDomainDataSetSearch;
                return search.GetLabelForDomainElementID(BrokenPipeID);
            }
        }

        /// <summary>
        /// Joins the labels of the excluded elements with ", ". Each element except the last gets a
        /// trailing separator, and the last is appended without one. IDs that no longer exist are
        /// left out. An empty exclusion list gives the "noneWithBrackets" text.
        /// </summary>
        public string GetExcludedElementsList()
        {
            if (ElementsToExclude.Count == 0)
                return TextManager.Current["noneWithBrackets"];
            else
            {
                IDomainDataSetSearch search = (ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet as IDomainDataSetSearch;
                string list = string.Empty;

                for (int i = 0; i < ElementsToExclude.Count - 1; ++i)
                {
                    if (IsElementIDValid(ElementsToExclude[i]))
                        list += search.GetLabelForDomainElementID(ElementsToExclude[i]) + ", ";
                }

                if (IsElementIDValid(ElementsToExclude[ElementsToExclude.Count - 1]))
                    list += search.GetLabelForDomainElementID(ElementsToExclude[ElementsToExclude.Count - 1]);

                return list;
            }
        }

        /// <summary>
        /// The text entry for Name is formatted with the broken pipe's label, so the title follows
        /// GetBrokenPipeLabel.
        /// </summary>
        public override string Label => TextManager.Current[Name, GetBrokenPipeLabel()];

        public override string HelpId => "81080";

        /// <summary>
        /// First selects the table's candidates in the drawing, then reads that selection back as
        /// element identifiers so it can zoom to it.
        /// </summary>
        public void ZoomToSelection()
        {   
            // Select the current items in the map. 
            DrawingNavigatorUserControlModel.SelectElementsInDrawing(CandidateElementsTableModel.HmIDCollection);

            // Get this selection in ElementIdentifier type form
            ElementIdentifier[] ids;
            FeatureManager.GetSelectedElementIdentifiers(ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject, out ids);

            if (ids != null && ids.Length > 0)
            {
                SelectionSetItemCollection setItemCollection = new SelectionSetItemCollection();
                // Groups the selected IDs by element type, because each SelectionSetItem carries
                // one type and its IDs. For example, identifiers (64, 10), (71, 4), (64, 12)
                // become two items: 64 with {10, 12} and 71 with {4}.
                IDictionary<int, HmIDCollection> selectedIDs = new Dictionary<int, HmIDCollection>();

                for (int i = 0; i < ids.Length; ++i)
                {
                    ElementIdentifier selectedID = ids[i];
                    if (!selectedIDs.ContainsKey(selectedID.ElementTypeID))
                        selectedIDs.Add(selectedID.ElementTypeID, new HmIDCollection());

                    selectedIDs[selectedID.ElementTypeID].Add(selectedID.ID);
                }

                foreach (KeyValuePair<int, HmIDCollection> itemAndID in selectedIDs)
                    setItemCollection.Add(new SelectionSetItem(itemAndID.Key, itemAndID.Value));

                FeatureManager.ZoomToElements(ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject, setItemCollection);
            }
        }

        public virtual void HighlightCurrent(bool isPipeBreaksHighlightEnabled)
        {
            SCADAFormsHighlightingLibrary.HighlightCurrentPipeBreak(ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject, PipeBreakTableModel, PipeBreakCollectionRowID, isPipeBreaksHighlightEnabled);
        }

        public void RemoveAllHighlights()
        {
            SCADAFormsHighlightingLibrary.RemoveAllHighlightings(base.ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject, FeatureManager);
        }
        
        /// <summary>
        /// Replaces the table contents with a fresh IsolateBreak result. When nothing is found, the
        /// user is told so with a message owned by ownerWindow.
        /// </summary>
        public void RerunQuery(IWin32Window ownerWindow)
        {
            HmIDCollection queryResults = IsolateBreak();
            CandidateElementsTableModel.ResetEditorModel(queryResults);

            if (queryResults.Count == 0)
            {
                MessageBoxLibrary.ShowInfo(ownerWindow, TextManager.Current["AutoIsolateNoResultsStatement"], TextManager.Current["AutoIsolateNoResultsTitle"]);
            }
        }

        /// <summary>
        /// Treats negative IDs and IDs not found in the project's data set as invalid.
        /// </summary>
        bool IsElementIDValid(int elementID)
        {
            if (elementID < 0)
                return false;

            IDomainDataSet dataSet = ((IDomainProject)AssociatedProject).DomainDataSet;

            if (!dataSet.Exists(elementID))
                return false;
            else
                return true;
        }

        /// <summary>
        /// Must be paired with EndSelection, which removes this handler and restores the owner
        /// window. The owner window is enabled so the user can pick in the drawing while this form
        /// is shown.
        /// </summary>
        public void BeginSelection()
        {
            ElementSelector.SelectionEnded += ElementSelector_SelectionEnded;
            IsOwnerWindowEnabled = FormLibrary.IsWindowEnabled(ApplicationModel.UserInterface.OwnerWindow);
            FormLibrary.EnableOwnerWindow(ApplicationModel.UserInterface.OwnerWindow);
            FeatureManager.DoMultipleSelect(ElementSelector, false, string.Empty);
        }

        public void EndSelection()
        {
            ElementSelector.SelectionEnded -= ElementSelector_SelectionEnded;

            // Disables the owner window again only if it was disabled before BeginSelection, so
            // its earlier state is kept.
            if (!IsOwnerWindowEnabled)
                FormLibrary.DisableOwnerWindow(ApplicationModel.UserInterface.OwnerWindow);

            // Drops the selector, so the next pick starts from the table's current IDs.
            m_multipleSelect = null;
        }

        public IList ZoomChoices
        {
            get
            {
                double[] levels = { 0.0, 0.25, 0.50, 0.75, 1.0, 1.25, 1.5, 2.0, 4.0 }; // "current" needs to have one of the earlier values.  This lack of a real initialized value is ugly.  Addressed in HMAAP-4874
                double[] current = { 1.0 };
                // Writes the current zoom of 1.0 into slot 0. The loop below then finds that 1.0
                // already exists at index 4.
                levels[0] = current[0];

                int[] levelValues = { 0, 1, 2, 3, 4, 5, 6, 7, 8 };
                bool duplicateLevelValue = false;

                for (int i = 1; i <= levels.GetUpperBound(0); i++)
                {
                    if (MathLibrary.EqualsWithinPrecision(levels[0], levels[i], 5))
                    {
                        // We've found a duplicate, so mark it,  and then dismiss it.
                        // We break out of loop, so no need to worry about dealing with other items that might dupliciate this one.
                        levels[0] = -1.0;
                        // The duplicate slot is set to -1.0 so that sorting moves it to the front,
                        // where startingIndex skips it.
                        duplicateLevelValue = true;
                        break;
                    }
                }

                // Sort the array, keeping the index array matched
                Array.Sort(levels, levelValues);

                // Trace with the values above: after sorting, levels are {-1.0, 0.25, 0.5, 0.75,
                // 1.0, 1.25, 1.5, 2.0, 4.0} and levelValues stay {0, 1, ... 8}. Starting at 1
                // produces eight zoom entries with values 1 through 8.
                int startingIndex = 0;

                if (duplicateLevelValue)
                {
                    // first value now is -1.0, so we need to make sure it isn't included.
                    startingIndex = 1;
                }

                // Fill out the array of dictionaries.
                ArrayList choices = new ArrayList(levels.GetUpperBound(0) + 1);
                // The first choice, with value -1, stands for keeping the current zoom. It
                // precedes the numeric levels.
                choices.Add(new DictionaryEntryEx(-1, TextManager.Current["hma.CurrentZoom"], DictionaryEntryExStringType.Value));

                for (int i = startingIndex; i <= levels.GetUpperBound(0); i++)
                {
                    // Each level is formatted with the localized zoom display format in the
                    // current culture.
                    string zoomPercent = levels[i].ToString(TextManager.Current["hma.DrawingNavigationUserControlZoomChoicesZoomLevelsDisplayString"], System.Globalization.CultureInfo.CurrentCulture);
                    choices.Add(new DictionaryEntryEx(levelValues[i], zoomPercent, DictionaryEntryExStringType.Value));
                }

                return choices;
            }
        }

        public DrawingNavigatorUserControlModel DrawingNavigatorUserControlModel
        {
            get
            {
                if (m_drawingNavigatorControlModel == null)
                {
                    m_drawingNavigatorControlModel = new DrawingNavigatorUserControlModel(DomainApplicationModel, FeatureManager);
                }
                return m_drawingNavigatorControlModel;
            }
        }

        public CandidateElementsTableModel CandidateElementsTableModel
        {
            get
            {
                if (m_tableModel == null)
                {
                    // Built from CandidateElements, which is the selection passed to the
                    // constructor. Later changes go into the table model's own collection.
                    m_tableModel = new CandidateElementsTableModel(DomainApplicationModel, CandidateElements, "PipeBreakCollection");
                }
                return m_tableModel;
            }
        }

        public QuickAddType QuickAddType { get; private set; }

        #region Private Properties

        ICollectionFieldListManager PipeBreakCollection { get; set; }
        int PipeBreakCollectionRowID { get; set; }
        PipeBreakCollectionTableModel PipeBreakTableModel { get; set; }
        HmIDCollection CandidateElements { get; set; }
        IFeatureManager FeatureManager { get; set; }
        IMultipleSelectEx MultipleSelect { get; set; }
        /// <summary>
        /// Set once by GetPipeID in the constructor. A value of -1 or below makes IsolateBreak
        /// return an empty collection.
        /// </summary>
        int BrokenPipeID { get; set; }

        #endregion
    }
}
