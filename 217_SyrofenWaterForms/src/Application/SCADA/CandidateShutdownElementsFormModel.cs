/*
 * Backs a dialog that builds the list of elements to close for one row of a shutdown collection.
 * The constructor reads the broken pipe ID from that row, and the candidate list lives in a lazily
 * created table model seeded from the caller's selection. The list can be refilled in two ways:
 * IsolateBreak runs a predefined drawing query around the pipe and keeps only accepted element
 * types, or an interactive multi-pick whose SelectionEnded handler replaces the table contents. On
 * Ok the table is committed and its IDs are pushed into the caller's multi-select before that
 * selection is ended, while Cancel cancels it. The numeric format event subscribed in the
 * constructor is re-raised as FormatChanged and detached in Dispose, which also disposes the
 * lazily created navigator and table models.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Water.Forms.EditorModel.Collections.SCADA;
using Syrofen.Water.Forms.EditorModel.SCADA;
using Syrofen.Water.Forms.Library.SCADA;

namespace Syrofen.Water.Forms.Application.SCADA
{
    public class CandidateShutdownElementsFormModel : SyrofenFormModel, ICandidateElementsToCloseFormModel
    {
        private DrawingNavigatorUserControlModel m_drawingNavigatorControlModel;
        private CandidateElementsTableModel m_tableModel;
        private IMultipleSelectEx m_multipleSelect;

        /// <summary>
        /// The caller's selection becomes the initial candidate set, and ElementsToExclude starts
        /// empty. GetPipeID must run after ShutdownCollection and ShutdownCollectionRowID are
        /// assigned, because it reads the pipe reference from that row.
        /// </summary>
        public CandidateShutdownElementsFormModel(IApplicationModel applicationModel, IFeatureManager featureManager, IMultipleSelectEx multiSelect, ICollectionFieldListManager shutdownCollection, int shutdownCollectionRowID, HmIDCollection currentSelection, ShutdownCollectionTableModel shutdownTableModel, QuickAddType quickAddType)
            : base("CandidateElementsToClose", applicationModel)
        {
            this.ElementsToExclude = new HmIDCollection();
            this.FeatureManager = featureManager;
            this.MultipleSelect = multiSelect;
            this.ShutdownTableModel = shutdownTableModel;
            this.ShutdownCollection = shutdownCollection;
            this.ShutdownCollectionRowID = shutdownCollectionRowID;
            this.CandidateElements = currentSelection;
            this.QuickAddType = quickAddType;

            this.GetPipeID();
            // The handler is removed in Dispose. Until then the project's presentation manager
            // holds a reference to this model.
            base.AssociatedProject.NumericPresentationManager.FormatChanged += ShutdownTableModel_FormatChanged;
        }

        public event FormatChangeHandler FormatChanged;

        public virtual QuickAddStartDateTimeUserControlModel NewQuickAddStartDateTimeUserControlModel()
        {
            IBindingFieldDefinition isolationDate = ShutdownTableModel.BindingFieldDefinitionNamed("ShutdownCollection_IsolationStartDate");
            IBindingFieldDefinition isolationTime = ShutdownTableModel.BindingFieldDefinitionNamed("ShutdownCollection_IsolationStartTime");

            // These are direct casts, so a bound value that is null or not a DateTime throws here.
            DateTime startDate = (DateTime)isolationDate.Value;
            DateTime startTime = (DateTime)isolationTime.Value;

            // Takes the calendar day from the date field and the hour and minute from the time
            // field, and drops the seconds. For example, any time on a given day combined with a
            // start time of 14:37:52 yields that day at 14:37:00.
            DateTime shutdownDate = new DateTime(startDate.Year, startDate.Month, startDate.Day, startTime.Hour, startTime.Minute, 0);

            QuickAddStartDateTimeUserControlModel ret = new QuickAddStartDateTimeUserControlModel(DomainApplicationModel, false, shutdownDate, shutdownDate, GetIsLive(), true);

            // The same combined value is used for both the current date and the current time.
            ret.CurrentStartDate = shutdownDate;
            ret.CurrentStartTime = shutdownDate;

            return ret;
        }

        /// <summary>
        /// Reads the SCADA simulation mode option that the active scenario uses in its
        /// "EpaNetEngine" calculation options. The method reports live only for mode values 2 or 3,
        /// and any other value returns false.
        /// </summary>
        public bool GetIsLive()
        {
            // Verify if we are in live mode
            IDomainProject currentProject = DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
            IScenario activeScenario = currentProject.DomainDataSet.ScenarioManager.Element(currentProject.DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;
            int scenarioCalcOptionID = activeScenario.CalculationOptionsID("EpaNetEngine");
            ICalculationOptionsManager centralCalc = currentProject.DomainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine");
            IField isScadaEnabledField = centralCalc.CalculationOptionsField("SCADASimulationMode");

            // The cast unboxes, so the option field must hold an int.
            int scadaSimMode = (int)isScadaEnabledField.GetValue(scenarioCalcOptionID);
            return (scadaSimMode == 2) || (scadaSimMode == 3);
        }

        public virtual IBindingFieldDefinition FieldDefinitionNamed(string fieldName)
        {
            return ShutdownTableModel.BindingFieldDefinitionNamed(fieldName);
        }

        /// <summary>
        /// Writes the times in two places: the table model's binding fields, and the shutdown
        /// collection row identified by ShutdownCollectionRowID. The edit fields are looked up by
        /// the binding fields' names, so both sides must use the same field names.
        /// </summary>
        public virtual void CommitTimes(DateTime startDate, DateTime startTime)
        {
            IBindingFieldDefinition isolationDate = ShutdownTableModel.BindingFieldDefinitionNamed("ShutdownCollection_IsolationStartDate");
            IBindingFieldDefinition isolationTime = ShutdownTableModel.BindingFieldDefinitionNamed("ShutdownCollection_IsolationStartTime");

            isolationDate.Value = startDate;
            isolationTime.Value = startTime;

            IEditField startingDateField = ShutdownCollection.Field(isolationDate.Name) as IEditField;
            IEditField startingTimeField = ShutdownCollection.Field(isolationTime.Name) as IEditField;

            startingDateField.SetValue(this.ShutdownCollectionRowID, startDate);
            startingTimeField.SetValue(this.ShutdownCollectionRowID, startTime);
        }

        public override void Begin()
        {
            base.Begin();
        }

        /// <summary>
        /// Table edits are committed first. The caller's multi-select is then cleared and refilled
        /// with every candidate ID, each paired with its domain element type, and EndSelection runs
        /// only after base.Ok.
        /// </summary>
        public override void Ok()
        {
            this.ShutdownTableModel.Commit();
            IDomainDataSet dataSet = (DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet;
            MultipleSelect.ClearSelection();
            for (int i = 0; i < CandidateElementsTableModel.HmIDCollection.Count; i++)
            {
                int elementTypeID = dataSet.DomainElementTypeID(CandidateElementsTableModel.HmIDCollection[i]);
                MultipleSelect.AddElement(elementTypeID, CandidateElementsTableModel.HmIDCollection[i]);
            }

            base.Ok();
            MultipleSelect.EndSelection();
        }

        /// <summary>
        /// The candidate table is not committed, and the caller's multi-select is cancelled rather
        /// than ended.
        /// </summary>
        public override void Cancel()
        {
            base.Cancel();
            MultipleSelect.CancelSelection();
        }

        public override void Dispose()
        {
            // Unsubscribes first, matching the subscription made in the constructor.
            base.AssociatedProject.NumericPresentationManager.FormatChanged -= ShutdownTableModel_FormatChanged;

            if (m_drawingNavigatorControlModel != null)
            {
                m_drawingNavigatorControlModel.Dispose();
            }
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
            return new ElementsToExcludeFormModel(DomainApplicationModel, this.ElementsToExclude, FeatureManager);
        }

        public ElementsToCloseAssistFormModel NewElementsToCloseAssistFormModel()
        {
            // Hands over ElementSelector, the same lazily created picker that BeginSelection uses,
            // along with a fresh collection of selectable type IDs.
            return new ElementsToCloseAssistFormModel(this.FeatureManager, this.ElementSelector, new HmIDCollection(GetSelectableElementTypeIds()), this.ShutdownCollection, this.ShutdownCollectionRowID);
        }

        /// <summary>
        /// Must be paired with EndSelection. This method subscribes to SelectionEnded before
        /// starting the pick; EndSelection unsubscribes.
        /// </summary>
        public void BeginSelection()
        {
            ElementSelector.SelectionEnded += ElementSelector_SelectionEnded;
            FeatureManager.DoMultipleSelect(ElementSelector, false, string.Empty);
        }

        public void EndSelection()
        {
            ElementSelector.SelectionEnded -= ElementSelector_SelectionEnded;
            // Dropping the cached picker makes the next ElementSelector access build a new one,
            // seeded from whatever candidates the table holds at that time.
            m_multipleSelect = null;
        }

        public void RerunQuery(System.Windows.Forms.IWin32Window ownerWindow)
        {
            // The table is reset with the query result even when it is empty; the message box only
            // informs the user afterwards.
            HmIDCollection isolationCollection = IsolateBreak();
            CandidateElementsTableModel.ResetEditorModel(isolationCollection);

            if (isolationCollection.Count == 0)
            {
                MessageBoxLibrary.ShowInfo(ownerWindow, TextManager.Current["AutoIsolateNoResultsStatement"], TextManager.Current["AutoIsolateNoResultsTitle"]);
            }
        }

        public bool IsPipe(int id)
        {
            IDomainDataSet dataSet = (DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet;
            return dataSet.DomainElementTypeID(id) == (int)DomainElementType.IdahoPipeElementManager;
        }

        public void ZoomToBrokenPipe(string zoom)
        {
            DrawingNavigatorUserControlModel.ZoomToElement(this.BrokenPipeID, zoom);
        }

        /// <summary>
        /// Returns an empty sorted collection when BrokenPipeID is -1 or lower. Otherwise it
        /// refreshes the valve reference nodes for the pipe, then runs the query with three
        /// parameters: the pipe ID, the excluded elements and the start-node offset.
        /// </summary>
        public virtual HmIDCollection IsolateBreak()
        {
            IDomainProject project = DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
            IDomainDataSet dataSet = project.DomainDataSet;
            HmIDCollection returnVal = new HmIDCollection();
            if (this.BrokenPipeID > -1)
            {
                UpdateIsolationValveCache(this.BrokenPipeID);
                List<IQueryParameter> prms = new List<IQueryParameter>();

                QueryParameter firstNodePrm = new QueryParameter("isolateParameter", "isolateParameter", typeof(int), Syrofen.Support.Units.Unit.None, string.Empty, "isolateParameterDescription", -1);
                firstNodePrm.Value = this.BrokenPipeID;
                prms.Add(firstNodePrm);

                QueryParameter elementsToExcludePrm = new QueryParameter("isolatePipeBreakParameter", "isolatePipeBreakParameter", typeof(HmIDCollection), Syrofen.Support.Units.Unit.None, string.Empty, string.Empty, new HmIDCollection());
                elementsToExcludePrm.Value = this.ElementsToExclude;
                prms.Add(elementsToExcludePrm);

                // The offset is read from the same shutdown row, and the query parameter declares
                // feet as its unit.
                IUnitizedField startOffsetField = this.ShutdownCollection.Field("ShutdownCollection_OffsetDistanceFromStartNode") as IUnitizedField;
                double startOffset = startOffsetField.GetDoubleValue(this.ShutdownCollectionRowID);
                QueryParameter startOffsetPrm = new QueryParameter("isolatePipeBreakOffsetParameter", string.Empty, typeof(double), Syrofen.Support.Units.Unit.Feet, string.Empty, string.Empty, double.NaN);
                startOffsetPrm.Value = startOffset;

                prms.Add(startOffsetPrm);

                string message;
                IPredefinedQueries predefQueries = new Syrofen.Drawing.Domain.PredefinedQueries();
                // Runs the predefined query cast from 364, passing the parameters in the order
                // they were added.
                HmIDCollection pipes = predefQueries.ExecuteQuery((DrawingQueryType)364, project, prms.ToArray(), null, null, out message);
                returnVal = new HmIDCollection(pipes.Count);
                // Results whose element type fails IsValidElementType are dropped, so the returned
                // count can be lower than the query's count.
                for (int i = 0; i < pipes.Count; i++)
                {
                    int currentPipeID = pipes[i];
                    if (this.IsValidElementType(dataSet, currentPipeID))
                    {
                        returnVal.Add(currentPipeID);
                    }
                }
            }
            returnVal.Sort();
            return returnVal;
        }

        /// <summary>
        /// A negative ID, or one no longer in the data set, yields the "deletedElement" text
        /// instead of a label. Label therefore still resolves after the pipe is removed.
        /// </summary>
        public string GetBrokenPipeLabel()
        {
            if (!IsElementIDValid(this.BrokenPipeID))
            {
                return TextManager.Current["deletedElement"];
            }

            IDomainProject project = DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;

            IDomainDataSetSearch dataSetSearch = project.DomainDataSet as IDomainDataSetSearch;
            return dataSetSearch.GetLabelForDomainElementID(BrokenPipeID);
        }

        /// <summary>
        /// Builds a comma-separated list of element labels and skips any negative or missing IDs.
        /// For example, exclusions [12, 40, 7] with 40 deleted give "label12, label7". An empty
        /// exclusion list returns the "noneWithBrackets" text.
        /// </summary>
        public string GetExcludedElementsList()
        {
            if (ElementsToExclude.Count == 0)
            {
                return TextManager.Current["noneWithBrackets"];
            }

            IDomainProject project = DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;

            IDomainDataSetSearch dataSetSearch = project.DomainDataSet as IDomainDataSetSearch;
            string result = string.Empty;
            for (int i = 0; i < ElementsToExclude.Count - 1; i++)   // process all but last element, so we don't put a comma on the end
            {
                if (IsElementIDValid(ElementsToExclude[i]))
                {
                    result = result + dataSetSearch.GetLabelForDomainElementID(ElementsToExclude[i]) + ", ";
                }
            }

            if (IsElementIDValid(ElementsToExclude[ElementsToExclude.Count - 1]))    // add last element, if valid
            {
                result = result + dataSetSearch.GetLabelForDomainElementID(ElementsToExclude[ElementsToExclude.Count - 1]);
            }

            return result;
        }

        /// <summary>
        /// Selects the candidates in the drawing, then reads the selection back as element
        /// identifiers. The IDs are grouped by element type ID, one SelectionSetItem per type, and
        /// the view zooms to that set. For example, (64, 5), (60, 9) and (64, 7) become two items:
        /// 64 with [5, 7] and 60 with [9]. Nothing happens when the read-back is empty.
        /// </summary>
        public void ZoomToSelection()
        {
            DrawingNavigatorUserControlModel.SelectElementsInDrawing(CandidateElementsTableModel.HmIDCollection);
            ElementIdentifier[] eids;
            FeatureManager.GetSelectedElementIdentifiers(DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject, out eids);
            if (eids != null && eids.Length != 0)
            {
                SelectionSetItemCollection set = new SelectionSetItemCollection();

                IDictionary<int, HmIDCollection> dict = new Dictionary<int, HmIDCollection>();
                for (int i = 0; i < eids.Length; i++)
                {
                    ElementIdentifier eid = eids[i];
                    if (!dict.ContainsKey(eid.ElementTypeID))
                    {
                        dict.Add(eid.ElementTypeID, new HmIDCollection());
                    }
                    dict[eid.ElementTypeID].Add(eid.ID);
                }

                foreach (KeyValuePair<int, HmIDCollection> kvp in dict)
                {
                    set.Add(new SelectionSetItem(kvp.Key, kvp.Value));
                }

                FeatureManager.ZoomToElements(DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject, set);
            }
        }

        public virtual void HighlightCurrent(bool isShutdownsHighlightEnabled)
        {
            SCADAFormsHighlightingLibrary.HighlightCurrentShutdown((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject, ShutdownTableModel, ShutdownCollectionRowID, isShutdownsHighlightEnabled);
        }

        public void RemoveAllHighlights()
        {
            SCADAFormsHighlightingLibrary.RemoveAllHighlightings((IDomainProject)ProjectApplicationModel.ProjectManager.CurrentProject, FeatureManager);
        }

        /// <summary>
        /// Returns a text key, not translated text.
        /// </summary>
        public string ElementToIsolateLabel
        {
            get
            {
                return "labelPipeToIsolate";
            }
        }

        private ICollectionFieldListManager ShutdownCollection { get; set; }

        private int ShutdownCollectionRowID { get; set; }

        private ShutdownCollectionTableModel ShutdownTableModel { get; set; }

        private HmIDCollection CandidateElements { get; set; }

        private IFeatureManager FeatureManager { get; set; }

        private IMultipleSelectEx MultipleSelect { get; set; }

        private int BrokenPipeID { get; set; }

        public HmIDCollection ElementsToExclude { get; private set; }

        /// <summary>
        /// Created on first access from the current candidate IDs and the selectable type IDs.
        /// EndSelection clears it so it can be rebuilt.
        /// </summary>
        public IMultipleSelectEx ElementSelector
        {
            get
            {
                if (m_multipleSelect == null)
                {
                    m_multipleSelect = NewElementsToCloseMultiPick();
                }
                return m_multipleSelect;
            }
        }

        private void GetPipeID()
        {
            // The cast to int requires the row's pipe reference to hold an int.
            ReferenceField brokenPipeFld = new ReferenceField(ShutdownCollection.Field("ShutdownCollection_ShutdownPipeID") as IEditField);
            this.BrokenPipeID = (int)brokenPipeFld.GetValue(this.ShutdownCollectionRowID);
        }

        public override string Label
        {
            get
            {
                // Formats the form's name text with the broken pipe label, or the deleted-element
                // text, as its argument.
                return TextManager.Current[this.Name, GetBrokenPipeLabel()];
            }
        }

        public override string HelpId
        {
            get
            {
                return "81080";
            }
        }

        /// <summary>
        /// An ID is valid only if it is non-negative and exists in the project's domain data set.
        /// </summary>
        private bool IsElementIDValid(int elementID)
        {
            if (elementID < 0)
            {
                return false;
            }

            IDomainDataSet dataSet = ((IDomainProject)AssociatedProject).DomainDataSet;
            if (!dataSet.Exists(elementID))
            {
                return false;
            }

            return true;
        }

        public IList ZoomChoices
        {
            get
            {
                // siCols holds the scale values and iCols the key each value will carry. Slot 0 is
                // overwritten with 1.0, and because 1.0 already appears at index 4 the loop turns
                // slot 0 into -1.0 and sets needsDefault. After sorting, -1.0 sits first and is
                // skipped, so the list is the "current zoom" entry with key -1, followed by keys 1
                // to 8 for 0.25 through 4.0.
                double[] siCols = new double[] { 0.0, 0.25, 0.5, 0.75, 1.0, 1.25, 1.5, 2.0, 4.0 };
                int[] iCols = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8 };
                siCols[0] = 1.0;

                bool needsDefault = false;
                for (int i = 1; i <= siCols.GetUpperBound(0); i++)
                {
                    if (MathLibrary.EqualsWithinPrecision(siCols[0], siCols[i], 5))
                    {
                        siCols[0] = -1.0;
                        needsDefault = true;
                        break;
                    }
                }

                // Reorders iCols together with siCols, so each label keeps its original index as
                // its key.
                Array.Sort(siCols, iCols);
                int first = 0;
                if (needsDefault)
                {
                    first = 1;
                }

                ArrayList zoomLevels = new ArrayList(siCols.GetUpperBound(0) + 1);
                zoomLevels.Add(new DictionaryEntryEx(-1, TextManager.Current["hma.CurrentZoom"], default(DictionaryEntryExStringType)));
                for (int i = first; i <= siCols.GetUpperBound(0); i++)
                {
                    // Each value is formatted with the localized zoom format string in the current
                    // culture.
                    string z = siCols[i].ToString(TextManager.Current["hma.DrawingNavigationUserControlZoomChoicesZoomLevelsDisplayString"], System.Globalization.CultureInfo.CurrentCulture);
                    zoomLevels.Add(new DictionaryEntryEx(iCols[i], z, default(DictionaryEntryExStringType)));
                }

                return zoomLevels;
            }
        }

        /// <summary>
        /// Context of the Quick Add.
        /// </summary>
        public QuickAddType QuickAddType
        {
            get
            {
                return m_QuickAddType;
            }
            private set
            {
                m_QuickAddType = value;
            }
        }
        private QuickAddType m_QuickAddType;

        /// <summary>
        /// Only a selection that was not cancelled changes the table. IDs from every selection-set
        /// item are merged without duplicates and sorted; for example, [5, 9] and [9, 3] give [3,
        /// 5, 9]. In either case the drawing selection is cleared afterwards by selecting an empty
        /// set.
        /// </summary>
        private void ElementSelector_SelectionEnded(object sender, MultiSelectExSelectionEndedEventArgs e)
        {
            if (!e.Cancelled)
            {
                HmIDCollection collection = new HmIDCollection();
                for (int i = 0; i < e.Ids.Count; i++)
                {
                    SelectionSetItem item = e.Ids[i];
                    for (int j = 0; j < item.Ids.Count; j++)
                    {
                        int pos = collection.IndexOf(item.Ids[j]);
                        if (pos == -1)
                        {
                            collection.Add(item.Ids[j]);
                        }
                    }
                }
                collection.Sort();

                // The position is cleared to -1 before the new collection is assigned and the
                // table fully refreshed.
                this.CandidateElementsTableModel.Position = -1;
                this.CandidateElementsTableModel.HmIDCollection = collection;
                this.CandidateElementsTableModel.FullRefresh();
            }

            FeatureManager.SelectElements(DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject, new SelectionSetItemCollection(), true);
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
                    // Seeded from CandidateElements, the selection passed to the constructor.
                    // Later contents arrive through ResetEditorModel or the HmIDCollection setter.
                    m_tableModel = new CandidateElementsTableModel(DomainApplicationModel, this.CandidateElements, "ShutdownCollection");
                }
                return m_tableModel;
            }
        }

        private IMultipleSelectEx NewElementsToCloseMultiPick()
        {
            IDomainProject project = DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
            return new StandardMultiSelectEx(project.DomainDataSet, new HmIDCollection(GetCurrentElementsToCloseSelection()), new HmIDCollection(GetSelectableElementTypeIds()));
        }

        private int[] GetCurrentElementsToCloseSelection()
        {
            return this.CandidateElementsTableModel.HmIDCollection.ToArray();
        }

        private int[] GetSelectableElementTypeIds()
        {
            // These type IDs bound both the interactive picker and the assist form.
            return new int[] { 64, 65, 66, 60, 61, 62, 71, 69 };
        }

        /// <summary>
        /// Only these seven type IDs pass; every other type is rejected from query results.
        /// </summary>
        private bool IsValidElementType(IDomainDataSet domainDataSet, int elementID)
        {
            int typeID = domainDataSet.DomainElementTypeID(elementID);

            switch (typeID)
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

        /// <summary>
        /// Does nothing for a negative ID or one not in the "IdahoPipe" manager. Otherwise it
        /// refreshes the geometry reference node of every "PressureIsolationValve" found for the
        /// pipe.
        /// </summary>
        private void UpdateIsolationValveCache(int pipeID)
        {
            if (pipeID < 0)
            {
                return;
            }

            IDomainDataSet dataSet = ((IDomainProject)AssociatedProject).DomainDataSet;
            if (!dataSet.DomainElementManager("IdahoPipe").Exists(pipeID))
            {
                return;
            }

            IHmIDDelayedCollection isolationValveIDs = GetIsolationValvesForPipe(dataSet, pipeID);
            if (isolationValveIDs.Count > 0)
            {
                IDomainElementManager isolationValveElementManager = dataSet.DomainElementManager("PressureIsolationValve");
                IGeometryReferenceNodeField isolationValveGeometryField = (IGeometryReferenceNodeField)isolationValveElementManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
                for (int i = 0; i < isolationValveIDs.Count; i++)
                {
                    isolationValveGeometryField.RefreshReferenceNode(isolationValveIDs[i]);
                }
            }
        }

        private IHmIDDelayedCollection GetIsolationValvesForPipe(IDomainDataSet domainDataSet, int pipeID)
        {
            IDomainElementManager isolationValveManager = domainDataSet.DomainElementManager("PressureIsolationValve");
            IField topologyLinkRefNodeField = isolationValveManager.DomainElementField("HMITopologyReferenceNodeLinkID", "HMIDataSetTopology");
            ISelectableManager selectableIVMgr = isolationValveManager;
            FilterContextCollection filters = new FilterContextCollection();
            // Selects the valves whose topology reference link field compares to the pipe ID under
            // operator value 1, with no sorting.
            filters.Add(topologyLinkRefNodeField, (ComparisonOperator)1, pipeID);
            return selectableIVMgr.SelectElementIDs(new SortContextCollection(), filters);
        }

        /// <summary>
        /// Re-raises the presentation manager's format change with the original sender and
        /// arguments. It does nothing when no handler is attached.
        /// </summary>
        private void ShutdownTableModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
        {
            if (FormatChanged != null)
            {
                FormatChanged(aobject, afea);
            }
        }
    }
}
