using System;
using System.Collections;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Drawing.Domain;
using Syrofen.Mapping.Forms;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Library;
using Syrofen.Water.Forms.Support.Components.LogicalControls;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Water.Forms.EditorModel.Components.LogicalControls
{
    /// <summary>
    /// Base class used for logical controls.  Handles common filtering, cross-referencing and repetitive clearing of fields etc.
    /// </summary>
    public abstract class LogicalControlsEditorModelBase : SelectableDomainElementTableEditorModelBase, IReportEditorModelEx
    {
        #region Fields

        private bool m_boolIsUpdating;
        private bool m_boolIsLoading;
        private bool m_boolIsPostCleanUp;
        private int m_intPosition;
        private IFeatureManager m_featureManager;
        private IApplicationModel m_applicationModel;
        
        private ControlSummaryFieldBase m_fieldControlSummary;
        private ControlSummaryFieldBase m_fieldControlSummaryNonPrefixed;
        private ControlDescriptionFieldBase m_fieldControlDescription;
        
        private DomainElementEventChannel m_eventChannelDomain;
        private IProjectEventChannel m_eventChannelProject;

        private IDictionary m_dictionaryFields;
        private SelectFromDrawingAssistanceForm m_formSelectFromDrawing;
        private SelectionSinglePick m_selectionSinglePick;
        private IChoiceFieldDefinition m_dfdElement;
        private string m_stringSingleSelectFieldName;

        private IDictionary m_fieldIDToFieldMap;
        private bool m_boolResetListView;

        /// <summary>
        /// List of the available elements, filtered by type, that can be used in an 'action' definition.
        /// </summary>
        private IList m_listFilterActionElements;
        /// <summary>
        /// List of the available elements, filtered by type, that can be used in a 'condition' definition.
        /// </summary>
        private IList m_listFilterConditionElements;
        #endregion

        #region Abstracts
        /// <summary>
        /// Filters are performed by passing an array lists of IDs.  The manager should
        /// use these supplied IDs to filter itself.  Querying the element IDs after a 
        /// call to filter should provide the filtered id collection.
        /// </summary>
        public abstract void Filter( HmIDCollection filterOutIDs );
        /// <summary>
        ///  Should return true if the controlAction contains more than one fundemental action (simple action, gradual action, timer action or cascade action).
        /// </summary>
        public abstract bool IsComposite();
        /// <summary>
        ///  Should return true if the control supports multiple entry duplication.
        /// </summary>
        public abstract bool CanDuplicate();

        /// <summary>
        /// Indicates a key to grab the reporttype off of for item reporting.
        /// </summary>
        public abstract string ReportTypeKey
        {
            get;
        }
        #endregion

        #region Events

        /// <summary>
        /// Notifies of the start of a single pick selection event.
        /// </summary>
        public event EventHandler SingleSelectionStarted;

        /// <summary>
        /// Notifies of the completion of a single pick selection event.
        /// </summary>
        public event EventHandler SingleSelectionEnded;

        public event ControlsFilteredDelegate ControlsFiltered;

        #endregion

        #region Constructor

        private IHmIDToObjectDictionary m_additionalConditionMap = new HmIDToObjectHashtable();
        private IHmIDToObjectDictionary m_additionalActionMap = new HmIDToObjectHashtable();
        private HmIDCollection m_additionalConditionIDs = new HmIDCollection();
        private HmIDCollection m_additionalActionIDs = new HmIDCollection();
        private IHmIDToObjectDictionary m_currentConditionList = new HmIDToObjectHashtable();
        private IHmIDToObjectDictionary m_currentActionList = new HmIDToObjectHashtable();

        public LogicalControlsEditorModelBase( string astringName,
                                               int aintElementTypeId,
                                               IModelingElementManager amanager,
                                               NumericPresentationManager anpm,
                                               DomainElementEventChannel eventChannelSupport,
                                               DomainElementEventChannel eventChannelDomain,
                                               UndoManager aundoManager,
                                               IDomainProject aproject,
                                               IFeatureManager afeatureManager,
                                               IApplicationModel aapplicationModel,
                                               IProjectEventChannel eventChannelProject
                                              )
            : base( astringName, aintElementTypeId,
                    amanager, anpm, eventChannelSupport,aundoManager, aproject )
        
        {
            m_applicationModel = aapplicationModel;
            m_featureManager = afeatureManager;

            m_eventChannelDomain = eventChannelDomain;
            m_eventChannelProject = eventChannelProject;

            EventChannelDomain.ElementsChanged += new DomainElementsChangeHandler( Control_ElementsChanged );
        }


        #endregion

        #region Methods

        /// <summary>
        /// This method resets the contained ids from the source mananger, and will attempt to remain on the same
        /// position index.  If the list is now smaller, it will go to last index.
        /// </summary>
        public void ResetIDs()
        {
            // The old index is reapplied to the new id list, so after a reload the same index may
            // point at a different control.
            int intPrevPosition = Position;
            ElementIds = Manager.ElementIDs();

            if ( intPrevPosition > -1 )
            {
                Position = intPrevPosition;
            }
            else
            {
                InitializePosition();
            }
        }

        /// <summary>
        /// Filter the controls on the currently set filters.
        /// </summary>
        public void Filter()
        {
            Filter( new HmIDCollection() );
        }

        /// <summary>
        /// Select Control's control element.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int SelectElementId(int id)
        { 
            // Returns -1 when the id is not in the list, and in that case leaves Position
            // unchanged.
            int indexSelected = ElementIds.IndexOf(id);

            if ( indexSelected > -1 )
            {
                Position = indexSelected;
            }

            return indexSelected;
        }

        public virtual void HandleProjectOpened(ProjectEventArgs apea)
        {
            UnloadManager();
            UpdateManager((IDomainProject)apea.Project);
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, null));
        }

        public virtual void HandleProjectChanged( ProjectEventArgs apea )
        {
            // The cast assumes these args are ChangedProjectEventArgs. The first project load,
            // with no OldProject, is ignored here; HandleProjectOpened covers that case.
            if ( ( (ChangedProjectEventArgs)apea ).OldProject == null )
                return;

            if ( apea.Project != null && apea.Project.IsOpen )
            {
                UnloadManager();
                UpdateManager( (IDomainProject)apea.Project );
                OnItemsChanged( new ItemsChangedEventArgs( ItemChangeType.ItemsReset, null ) );
            }
        }

        public virtual void HandleProjectClosed( ProjectEventArgs apea )
        {
            // A close event for some other project is ignored. A null project is treated as
            // closing the current one.
            if ( apea.Project != null && apea.Project != Project )
                return;

            UnloadManager();
            OnItemsChanged( new ItemsChangedEventArgs( ItemChangeType.ItemsReset, null ) );
        }
        #endregion

        #region IReportItem Interface Members

        /// <summary>
        /// Property field definitions trive from this method because
        /// they are required at the project level by reporting.
        /// </summary>
        /// <returns></returns>
        public IList ReportFieldDefinitions()
        {
            return FieldDefinitions;
        }

        /// <summary>
        /// Dispose of unmanaged resource.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// Find position for a given id.
        /// </summary>
        /// <param name="aintId"></param>
        /// <returns></returns>
        public int GetPositionFromId(int aintId)
        {
            return ElementIds.IndexOf(aintId);
        }

        #endregion

        #region LogicalControl methods
        public virtual void Refresh()
        {
            ResetListView = true;
            try
            {
                // The refresh flag is still cleared by the finally block when this returns early.
                if (Position == -1)
                { return; }

                int intPosition = Position;
                IList list = new ArrayList(1);
                list.Add(Position);
                OnItemsChanged(new ListViewItemsChangedEventArgs(ItemChangeType.ItemsModified, list, ListViewItemAttributeChangeType.ImageChanged));

                // If old selection is still valid, re-select, else select first
                if (ElementIdAt(intPosition) > -1)
                {
                    Position = intPosition;
                }
                else if (ElementIds.Count > 0)
                {
                    Position = 0;
                }
                else
                {
                    Position = -1;
                }

            }
            finally
            {
                ResetListView = false;
            }
        }

        public override int Commit()
        {
            if (Project == null)
                return -1;

            if (!Project.IsOpen)
                return -1;

            return base.Commit();
        }

        public void SetField(string astringFieldName, object value)
        {
            // Nothing is written without an open project or a saved element (ElementId must be 1
            // or more).
            if (Project == null || (Project != null && !Project.IsOpen) || ElementId < 1)
                return;

            // This re-entrancy guard drops a SetField call made while another one is in progress,
            // including calls raised by the value change itself. Commit runs in the finally block
            // even if SetValue throws.
            if (!IsCommitting)
            {
                IsCommitting = true;
                try
                {
                    // Set the value of the field.
                    ((IDomainFieldDefinition)FieldDefinitionNamed(astringFieldName)).SetValue(ElementId, value);

                    // Only these two field names route an int value to SetElementTypeForID. Values
                    // of any other type are only stored.
                    if (astringFieldName == "SimpleActionType_Element"
                        || astringFieldName == "ControlConditionElementType")
                    {
                        if (value is int)
                        {
                            SetElementTypeForID(ElementId, (int)value);
                        }
                    }
                }
                finally
                {
                    Commit();
                    IsCommitting = false;
                }
            }
        }

        #endregion

        #region IReportEditorModelEx Members


        public Syrofen.Framework.Support.IReportGenerator NewReportGenerator(int id)
        {
            return new NullReportGenerator();
        }

        public ReportSectionCollection NewElementResultsReportSection(HmIDCollection id)
        {
            return new ReportSectionCollection();
        }

        #endregion

        #region ISelectableElement Members

        public bool SupportsSorting
        {
            get
            {
                return true;
            }
        }

        #endregion

        #region IPostCleanup Members

        public bool IsPostCleanUp
        {
            get
            {
                return m_boolIsPostCleanUp;
            }
            set
            {
                m_boolIsPostCleanUp = value;
            }
        }
        #endregion

        #region Property implementations
        /// <summary>
        /// Gets or sets whether or not the manager is in the process of loading.  Note, that is not the same thing as Manager.IsLoading.
        /// This bool wraps when the editormodel is loading, the other wraps default project properties.
        /// </summary>
        public bool IsLoading
        {
            get
            {
                return m_boolIsLoading;
            }
            set
            {
                m_boolIsLoading = value;
            }
        }

        public override int Position
        {
            get
            {
                return m_intPosition;
            }
            set
            {
                // While loading, the value is stored without ending or beginning an edit and
                // without raising PositionChanged.
                if (IsLoading)
                {
                    m_intPosition = value;
                    return;
                }

                int oldPosition = m_intPosition;
                m_intPosition = value;
                // A re-edit is also triggered when the position is unchanged but EditId no longer
                // matches ElementId, for example after the ids were replaced under the same index.
                if (oldPosition != m_intPosition || EditId != ElementId)
                {
                    EndEdit();
                    BeginEdit();

                    // Notify
                    OnPositionChanged(m_intPosition);
                }
            }
        }

        public override int Count
        {
            get
            {
                if (ElementIds == null)
                {
                    return 0;
                }
                return ElementIds.Count;
            }
        }

        public string ElementLabel
        {
            get
            {
                return "";
            }
        }

        public ControlSummaryFieldBase ControlSummary
        {
            get
            {
                return m_fieldControlSummary;
            }
            set
            {
                m_fieldControlSummary = value;
            }
        }

        public ControlSummaryFieldBase ControlSummaryNonPrefixed
        {
            get
            {
                return m_fieldControlSummaryNonPrefixed;
            }
            set
            {
                m_fieldControlSummaryNonPrefixed = value;
            }
        }

        public ControlDescriptionFieldBase ControlDescription
        {
            get
            {
                return m_fieldControlDescription;
            }
            set
            {
                m_fieldControlDescription = value;
            }
        }

        /// <summary>
        /// Column Definitions are used at the project level by Find and Replace, and Reporting.
        /// </summary>
        public virtual IList ColumnDefinitions
        {
            get
            {
                return null;
            }
        }

        public override IDictionary FieldIDToFieldMap
        {
            get
            {
                //// Build fields on demand
                if (m_fieldIDToFieldMap == null)
                {
                    // Built once on first access and cached afterwards; later changes to
                    // CustomFields are not picked up. When names repeat, the later field
                    // overwrites the earlier one in the map.
                    FieldCollection fieldCollection = Manager.SupportedFields();
                    // The default CustomFields always holds two entries, even when both summaries
                    // are null.
                    if (CustomFields.Count > 0)
                    {
                        fieldCollection.AddRange(CustomFields);
                    }
                    m_fieldIDToFieldMap = new Hashtable(fieldCollection.Count);

                    for (int i = 0; i < fieldCollection.Count; i++)
                    {
                        m_fieldIDToFieldMap[fieldCollection[i].Name] = fieldCollection[i];
                    }
                }
                return m_fieldIDToFieldMap;
            }
        }
        #endregion

        #region Misc.
        /// <summary>
        /// Returns the valid set of element types that can be used with the condition portion of a logical control.
        /// </summary>
        /// <returns>Array of HmI element types.</returns>
        protected int[] GetValidConditionElementTypes()
        {
            int[] validConditionElementTypes = null;
            // AquaGEMS limits conditions to pumps, pressure pipes, wet wells and pressure
            // junctions; every other product gets the general water element set.
            if ( Project.ProjectManager.ApplicationModel.Description.HmiProduct == (int)HmiProductBeta.AquaGEMS )
            {
                validConditionElementTypes = new int[] { (int)HmiElementTypeBeta.Pump_PumpModel, (int)HmiElementTypeBeta.PressurePipe_PipeModel, (int)HmiElementTypeBeta.WetWell_WetWellModel, (int)HmiElementTypeBeta.PressureJunction_JunctionModel };
            }
            else
            {
                validConditionElementTypes = new int[] { (int)HmiElementTypeBeta.GeneralPipe_PipeModel, (int)HmiElementTypeBeta.ValveElement_GeneralPurposeValve, (int)HmiElementTypeBeta.ValveElement_FlowControlValve, (int)HmiElementTypeBeta.ValveElement_ThrottleControlValve, (int)HmiElementTypeBeta.ValveElement_PressureReducingValve, (int)HmiElementTypeBeta.ValveElement_PressureSustainingValve, (int)HmiElementTypeBeta.ValveElement_PressureBreakerValve, (int)HmiElementTypeBeta.Reservoir_ReservoirModel, (int)HmiElementTypeBeta.Tank_TankModel, (int)HmiElementTypeBeta.HydroPneumaticTank_TankModel, (int)HmiElementTypeBeta.SurgeTank_TankModel, (int)HmiElementTypeBeta.Junction_JunctionModel, (int)HmiElementTypeBeta.Hydrant_HydrantModel, (int)HmiElementTypeBeta.Pump_PumpModel };
            }

            return validConditionElementTypes;
        }

        /// <summary>
        /// Returns the valid set of element types that can be used with the action portion of a logical control.
        /// </summary>
        /// <returns>Array of HmI element types.</returns>
        protected int[] GetValidActionElementTypes()
        {
            int[] intaValidActionTypes = null;
            // AquaGEMS limits actions to pumps and pressure pipes.
            if ( Project.ProjectManager.ApplicationModel.Description.HmiProduct == (int)HmiProductBeta.AquaGEMS )
            {
                intaValidActionTypes = new int[] { (int)HmiElementTypeBeta.Pump_PumpModel, (int)HmiElementTypeBeta.PressurePipe_PipeModel };
            }
            else
            {
                intaValidActionTypes = new int[] { (int)HmiElementTypeBeta.Pump_PumpModel, (int)HmiElementTypeBeta.GeneralPipe_PipeModel, (int)HmiElementTypeBeta.ValveElement_GeneralPurposeValve, (int)HmiElementTypeBeta.ValveElement_FlowControlValve, (int)HmiElementTypeBeta.ValveElement_ThrottleControlValve, (int)HmiElementTypeBeta.ValveElement_PressureReducingValve, (int)HmiElementTypeBeta.ValveElement_PressureSustainingValve, (int)HmiElementTypeBeta.ValveElement_PressureBreakerValve, (int)HmiElementTypeBeta.ValveElement_PressureReliefValve };
            }

            return intaValidActionTypes;
        }

        protected virtual void SetElementTypeForID(int actionID, int id)
        {
            // Do nothing by default.  This is used by simple control.
        }

        /// <summary>
        /// Converts an array list of ids into indices.
        /// </summary>
        /// <param name="aids"></param>
        /// <returns></returns>
        protected IList ConvertIdsToIndices(HmIDCollection aids)
        {
            // Hashtable.Add throws ArgumentException on a duplicate key, so aids must not contain
            // the same id twice.
            Hashtable uniqueIDs = new Hashtable(aids.Count);
            for (int i = 0; i < aids.Count; i++)
            {
                uniqueIDs.Add(aids[i], null);
            }

            IList listIndices = new ArrayList(aids.Count);
            for (int i = 0; i < Count; i++)
            {
                if (uniqueIDs.ContainsKey(ElementIds[i]))
                {
                    listIndices.Add(i);
                }

                // Stops early once every requested id has been found. Ids that are not in
                // ElementIds are simply left out, so the result can be shorter than aids, and
                // indices come back in list order rather than in the order of aids.
                if (listIndices.Count == aids.Count)
                {
                    break;
                }
            }

            return listIndices;
        }

        /// <summary>
        /// Notify all registered handlers of the completion of event.
        /// </summary>
        protected void OnControlsFiltered(ControlToolbarType controlTab, int filterCount, int totalCount, bool showStatus)
        {
            if (ControlsFiltered != null)
            {
                ControlsFiltered(new ControlsFilteredEventArgs(controlTab, filterCount, totalCount, showStatus));
            }
        }

        /// <summary>
        /// Filters the control editor by using an additional sql filter string, and filters field to datafield names,
        /// Additionally, and optionally refreshes the listview.
        /// </summary>
        /// <param name="sqlFilterString"></param>
        /// <param name="fieldMap"></param>
        /// <param name="refresh"></param>
        /// <returns></returns>
        protected bool FilterImpl(string sqlFilterString, IDictionary fieldMap, bool refresh)
        {
            return FilterImpl(sqlFilterString, fieldMap, null, refresh);
        }

        /// <summary>
        /// Filters the control editor by using an additional sql filter string, and filters field to datafield names,
        /// Additionally, and optionally refreshes the listview.
        /// </summary>
        /// <param name="sqlFilterString"></param>
        /// <param name="fieldMap"></param>
        /// <param name="refresh"></param>
        /// <returns></returns>
        protected bool FilterImpl(string sqlFilterString, IDictionary fieldMap, HmIDCollection ids, bool refresh)
        {
            bool blResult;

            //// Commit any changes
            Commit();

            //// Disable any column maps, or refreshes until everything is fully updated.
            Position = -1;

            FilterContextCollection filterContexts = new FilterContextCollection();

            filterContexts.AdditionalFilterSQL = sqlFilterString;
            filterContexts.AdditionalFilterStringToFieldsMap = fieldMap;

            //// If we aren't given an explicit list to filter on, filter on all possible ids.
            filterContexts.IdsToFilter = (ids != null) ? ids : Manager.ElementIDs();

            try
            {
                ElementIds = (HmIDCollection)((ISelectableManager)Manager).SelectElementIDs(new SortContextCollection(), filterContexts);

                blResult = true;
            }
            catch ( Exception ex )
            {
                TraceLibrary.WriteLine( TraceLibrary.CurrentTraceLevel, this, "Filter", ex );
                // On failure the list is reset to the full manager list through the finally block,
                // not left empty, and the method returns false.
                ElementIds = null;
                blResult = false;
            }
            finally
            {
                //// Make sure element ids isn't null
                if (ElementIds == null)
                {
                    InitializeElementIds();
                }

                // Only a refresh updates SelectedIds. Without it, the later
                // SortAndFilterElementIdsImpl calls keep filtering on the previous selection.
                if (refresh)
                {
                    SelectedIds = ElementIds;
                    OnItemsChanged( new ItemsChangedEventArgs( ItemChangeType.ItemsReset, new ArrayList() ) );
                    InitializePosition();
                }
            }

            return blResult;
        }

        /// <summary>
        /// Initiates the process of selecting an element from the drawing.
        /// </summary>
        protected void DoSelectionSinglePick(string astringFieldname, params int[] avalidTypeIds)
        {
            // This can happen if the use doesn't have a drawing associated with the model.
            if (FeatureManager == null || ApplicationModel == null)
            {
                return;
            }

            // Store the fieldname for later use.
            SingleSelectFieldName = astringFieldname;

            // An empty collection is passed so the drawing selection is replaced before picking.
            FeatureManager.SelectElements( Project, new SelectionSetItemCollection(), true );

            SinglePick = new SelectionSinglePick(Manager.DomainDataSet, this, astringFieldname, avalidTypeIds);
            SinglePick.SelectionEnded += new SelectionEndedEventHandler(SinglePick_SelectionEnded);
            OnSingleSelectionStarted();

            SelectFromDrawingForm = new SelectFromDrawingAssistanceForm(SinglePick, FeatureManager);
            SelectFromDrawingForm.UseFind(avalidTypeIds);
            FormLibrary.Show(SelectFromDrawingForm, ApplicationModel.UserInterface.OwnerWindow);

            if (ApplicationModel.Context.IsAutoCADObserving)
            {
                FeatureManager.DoSinglePick(SinglePick, false, "Select entity:");
            }
            else
            {
                ((StandAloneFeatureManagerBase)FeatureManager).DoSingleElementPick(SinglePick);
            }
        }

        /// <summary>
        /// Convenience method for retrieve FieldDefinitions using the internal storage.
        /// </summary>
        /// <param name="astringFieldName"></param>
        /// <returns></returns>
        protected IField SupportElementField(string astringFieldName)
        {
            // Fields are cached by name, so the first lookup decides which field is used. A name
            // fetched through the modeling accessor and later through the support accessor returns
            // the field cached first.
            if (Fields[astringFieldName] == null)
            {
                Fields[astringFieldName] = ((ISupportElementManager)Manager).SupportElementField(astringFieldName);
            }

            return (IField)Fields[astringFieldName];
        }

        /// <summary>
        /// Convenience method for retrieving support fields that are also editable.
        /// </summary>
        /// <param name="astringFieldName"></param>
        /// <returns></returns>
        protected IEditField EditableSupportElementField(string astringFieldName)
        {
            if (Fields[astringFieldName] == null)
            {
                Fields[astringFieldName] = (IEditField)SupportElementField(astringFieldName);
            }

            return (IEditField)Fields[astringFieldName];
        }

        /// <summary>
        /// Convenience method for retrieving fields using the internal storage.
        /// </summary>
        /// <param name="astringFieldName"></param>
        /// <returns></returns>
        protected IField ModelingElementField(string astringFieldName)
        {
            if (Fields[astringFieldName] == null)
            {
                Fields[astringFieldName] = Manager.ModelingElementField(astringFieldName);
            }

            return (IField)Fields[astringFieldName];
        }

        /// <summary>
        /// As convenience method for retrieving editable fields, using the internal storage.
        /// </summary>
        /// <param name="astringFieldName"></param>
        /// <returns></returns>
        protected IEditField EditableModelingElementField(string astringFieldName)
        {
            return (IEditField)ModelingElementField(astringFieldName);
        }

        /// <summary>
        /// Helps the creation of new FieldDefinitionBase objects based on the datatype.
        /// </summary>
        /// <param name="afieldEdit"></param>
        /// <returns></returns>
        protected IFieldDefinition NewFieldDefinition(IEditField afieldEdit, params object[] aobjectParams)
        {
            IFieldDefinition fieldDefinition = null;

            switch (afieldEdit.FieldDataType)
            {
                case FieldDataType.Text:
                case FieldDataType.LongText:
                case FieldDataType.Integer:
                case FieldDataType.Boolean:
                    fieldDefinition = new DomainFieldDefinition(this, afieldEdit, afieldEdit.Name, afieldEdit.DefaultValue);
                    break;

                // The water schema stores quantities as reals with units (IUnitizedField).
                case FieldDataType.Real:
                    if (!(afieldEdit is IUnitizedField))
                    {
                        fieldDefinition = new DomainFieldDefinition(this, afieldEdit, afieldEdit.Name, afieldEdit.DefaultValue);
                        break;
                    }
                    //// Get the details format from the field, because the custom fields dont' have one set.
                    //// This is current workaroud.
                    IFieldType fieldType = Manager.DomainDataSet.DomainDataSetType().SupportElementType(ElementTypeID).FieldType(afieldEdit.Name);
                    // Quantities take their number format from the element type's field type, not
                    // from the edit field.
                    fieldDefinition = new UnitizedDomainFieldDefinition(this, afieldEdit, afieldEdit.Name, afieldEdit.DefaultValue, NumericPresentationManager[fieldType.NumericFormatterName]);
                    break;

                //// Note: Intended to be order dependent for the above fields as there is no other way to
                //// distinguish between the code page and integer.  This is not ideal but it was difficult to
                //// find a work around.

                case FieldDataType.Referenced:
                    // A single extra argument picks the choice source: a modeling element manager
                    // builds a factory choice list, and any other object is used as the default
                    // value.
                    if (aobjectParams != null && aobjectParams.Length == 1)
                    {
                        if (aobjectParams[0] is IModelingElementManager)
                        {
                            fieldDefinition = ChoiceFieldDefinitionFactory.New(afieldEdit.Name, this, afieldEdit, (IModelingElementManager)aobjectParams[0], Project.Options.ElementIdentifierFormat);
                        }
                        else
                        {
                            fieldDefinition = new ChoiceDomainFieldDefinition(this, afieldEdit, afieldEdit.Name, aobjectParams[0]);
                        }
                    }
                    else
                    {
                        fieldDefinition = new ChoiceDomainFieldDefinition(this, afieldEdit, afieldEdit.Name, afieldEdit.DefaultValue);
                    }
                    break;

                case FieldDataType.Enumerated:
                    fieldDefinition = ChoiceFieldDefinitionFactory.New(afieldEdit.Name, this, (IEnumeratedField)afieldEdit);
                    break;

                case FieldDataType.DateTime:
                    fieldDefinition = new DomainDateTimeFieldDefinition(this, afieldEdit, afieldEdit.Name, afieldEdit.DefaultValue);
                    break;

                default:
                    // Any data type not listed here is rejected, so a new FieldDataType needs its
                    // own case.
                    throw new NotSupportedException("FieldDataType:  " + (afieldEdit.FieldDataType).ToString());
            }

            return fieldDefinition;
        }

        protected virtual void ProjectEventChannel_ProjectOpened( object aobject, ProjectEventArgs apea )
        {
        }

        protected virtual void ProjectEventChannel_ProjectChanged( object aobject, ProjectEventArgs apea )
        {
        }

        protected virtual void ProjectEventChannel_ProjectClosed( object aobject, ProjectEventArgs apea )
        {
        }

        protected virtual void ClearFields()
        {
            // Both summaries are disposed only when both are set. If just one is non-null, neither
            // is disposed and both references stay as they are.
            if ( ControlSummary != null && ControlSummaryNonPrefixed != null )
            {
                ControlSummary.ResetCache();
                ControlSummaryNonPrefixed.ResetCache();

                ControlSummary.Dispose();
                ControlSummaryNonPrefixed.Dispose();

                ControlSummary = null;
                ControlSummaryNonPrefixed = null;
            }

            ControlDescription = null;

            if ( m_dictionaryFields != null )
            {
                // The evaluate-as-simple field is the only cached field that is disposed; the
                // others are only dropped from the cache.
                if ( Fields[LogicalControlTypeField.LogicalControlEvaluateAsSimple] != null )
                {
                    ( (LogicalControlTypeField)Fields[LogicalControlTypeField.LogicalControlEvaluateAsSimple] ).Dispose();
                }

                Fields.Clear();
                m_dictionaryFields = null;
            }

            // The field map caches fields of the current manager, so it is rebuilt on next use.
            m_fieldIDToFieldMap = null;
        }

        /// <summary>
        /// Convinience method for filling a list of choices for the simple action and condition choice fields.
        /// </summary>
        /// <param name="list"></param>
        /// <param name="manager"></param>
        /// <returns></returns>
        protected IList NewFactoryChoiceList( IList list, IModelingElementManager manager )
        {
            IField field = manager.ModelingElementField( "Label" );
            Hashtable labelValues = (Hashtable)field.GetValues();
            HmIDCollection ids = manager.ElementIDs();

            // Now put those ids in current map
            for ( int i = 0; i < ids.Count; i++ )
            {
                // Labels and ids are both read from the passed manager. An id with no label
                // yields an entry such as "7: ".
                string label = (string)labelValues[ids[i]];
                int id = ids[i];

                list.Add( NewFactoryChoiceListElement( id.ToString() + ": " + label, id ) );
            }

            return list;
        }

        /// <summary>
        /// Create a Dictionary entry type
        /// </summary>
        /// <param name="aoKey"></param>
        /// <param name="aoValue"></param>
        /// <returns></returns>
        protected object NewFactoryChoiceListElement( object aoKey, object aoValue )
        {
            return new DictionaryEntryEx( aoKey, aoValue, DictionaryEntryExStringType.Key );
        }
        

        /// <summary>
        /// Override this method to setup all your column definitions when refreshing columns.
        /// </summary>
        protected virtual void InitializeColumnDefinitions()
        {
        }


        protected void UpdateCurrentActionMap(IList elements)
        {
            CurrentActionMap.Clear();
            for (int i = 0; i < elements.Count; i++)
            {
                DictionaryEntryEx entry = (DictionaryEntryEx)elements[i];
                // Keyed by the entry's Value, which is the element id. If a duplicate id appears,
                // the later entry replaces the earlier one. A non-int Value throws on the cast.
                CurrentActionMap[(int)entry.Value] = entry;
            }
        }

        protected void UpdateCurrentConditionMap(IList elements)
        {
            CurrentConditionMap.Clear();

            for (int i = 0; i < elements.Count; i++)
            {
                DictionaryEntryEx entry = (DictionaryEntryEx)elements[i];
                // Only entries whose Value, the element id, is greater than zero are kept. Keys
                // built by NewFactoryChoiceListElement are strings such as "12: Label".
                if ((int)entry.Value > 0)
                {
                    CurrentConditionMap[(int)entry.Value] = entry;
                }
            }
        }

        /// <summary>
        /// Creates a list of choices based on filtering out certain fields, and unqiue items, and guarenteeing that
        /// not only the current choice is available, but alos any additional options the controleditormodel should have.
        /// </summary>
        /// <param name="fd">The fieldfdefinition.</param>
        /// <param name="id">Element id.</param>
        /// <returns>A valid list of choices.</returns>
        /// <remarks>
        /// This method was updated so that the code can be shared between condition and action fields.
        /// </remarks>
        protected virtual IList UniqueActionElementsChoiceList(IFieldDefinition fd, int id)
        {
            //// Get the unique ids from both BindingFieldTable and the SC_LogicalType_BindingFields.
            //// Because we do not create the fields automatically it is possible that the binding between
            //// controls and elements could actually exist in either table.
            HmIDCollection combinedUniqueID = UniqueValueLibrary.GetUniqueConditionActionElementIDs(EditableSupportElementField("IdahoControl_ControlAction"), Manager.DomainDataSet.SupportElementManager((int)Syrofen.Domain.SupportElementType.IdahoControlActionElementManager), Syrofen.Domain.SupportElementType.IdahoControlActionElementManager);
            HmIDCollection uniqueSimpleIDs = UniqueValueLibrary.GetUniqueConditionActionElementIDs(EditableSupportElementField("LogicalType_ElseAction"), Manager.DomainDataSet.SupportElementManager((int)Syrofen.Domain.SupportElementType.IdahoControlActionElementManager), Syrofen.Domain.SupportElementType.IdahoControlActionElementManager);
            for (int i = 0; i < uniqueSimpleIDs.Count; i++)
            {
                if (combinedUniqueID.IndexOf(uniqueSimpleIDs[i]) == -1)
                {
                    combinedUniqueID.Add(uniqueSimpleIDs[i]);
                }
            }

            //// Fill choices list, also storing the vaild items in the elementsFilterMap.
            ISupportElementManager manager = Manager.DomainDataSet.SupportElementManager((int)Syrofen.Domain.SupportElementType.IdahoControlActionElementManager);
            IField field = manager.SupportElementField("SimpleActionType_Element");

            //// Get a list of valid pump ids from the stations
            AddPumpStationChoices((IDomainField)field, AdditionalActionIDs);

            m_listFilterActionElements = UniqueValueLibrary.GetChoicesFor(field, combinedUniqueID, manager, Project.Options.ElementIdentifierFormat, AdditionalActionIDs, Syrofen.Domain.SupportElementType.IdahoControlActionElementManager);

            UpdateCurrentActionMap(m_listFilterActionElements);

            //// Add the 'all' field and populate.
            DictionaryEntryEx itemAll = new DictionaryEntryEx(TextManager.Current["AllFilter"], 0, DictionaryEntryExStringType.Key);
            // 'All' carries value 0 and is inserted only after UpdateCurrentActionMap has run, so
            // it is kept out of CurrentActionMap. The group entries added below are likewise
            // inserted after the map is built and never appear in it.
            m_listFilterActionElements.Insert(0, itemAll);

            DictionaryEntryEx item = null;
            switch ((HmiProductBeta)Project.ProjectManager.ApplicationModel.Description.HmiProduct)
            {
                case HmiProductBeta.CybeEPS:
                case HmiProductBeta.WaterCAD:
                case HmiProductBeta.WaterGEMS:
                    // Every entry after the 'all' item is inserted at index 1, so the final list
                    // runs in reverse order of insertion: 'all' at index 0, then Current Selection
                    // (-20), then Pipes (-69), Pumps (-68), and so on, ending with Pump Stations
                    // (-700). Adding a new entry later in this block places it above everything
                    // inserted before it.
                    item = new DictionaryEntryEx(TextManager.Current["Actions_AllPumpStations"], -700, DictionaryEntryExStringType.Key);
                    m_listFilterActionElements.Insert(1, item);

                    item = new DictionaryEntryEx(TextManager.Current["Actions_AllTCV"], -61, DictionaryEntryExStringType.Key);
                    m_listFilterActionElements.Insert(1, item);
                    item = new DictionaryEntryEx(TextManager.Current["Actions_AllGPV"], -62, DictionaryEntryExStringType.Key);
                    m_listFilterActionElements.Insert(1, item);
                    item = new DictionaryEntryEx(TextManager.Current["Actions_AllFCV"], -60, DictionaryEntryExStringType.Key);
                    m_listFilterActionElements.Insert(1, item);
                    item = new DictionaryEntryEx(TextManager.Current["Actions_AllPSV"], -65, DictionaryEntryExStringType.Key);
                    m_listFilterActionElements.Insert(1, item);
                    item = new DictionaryEntryEx(TextManager.Current["Actions_AllPBV"], -66, DictionaryEntryExStringType.Key);
                    m_listFilterActionElements.Insert(1, item);
                    item = new DictionaryEntryEx(TextManager.Current["Actions_AllPRV"], -64, DictionaryEntryExStringType.Key);
                    m_listFilterActionElements.Insert(1, item);

                    item = new DictionaryEntryEx(TextManager.Current["Actions_AllPumps"], -68, DictionaryEntryExStringType.Key);
                    m_listFilterActionElements.Insert(1, item);

                    item = new DictionaryEntryEx(TextManager.Current["Actions_AllPipes"], -69, DictionaryEntryExStringType.Key);
                    m_listFilterActionElements.Insert(1, item);

                    item = new DictionaryEntryEx(TextManager.Current["Actions_CurrentSelection"], -20, DictionaryEntryExStringType.Key);
                    m_listFilterActionElements.Insert(1, item);
                    break;
                case HmiProductBeta.Hammer:
                case HmiProductBeta.AquaGEMS:
                case HmiProductBeta.CybeNET:
                    item = new DictionaryEntryEx(TextManager.Current["Actions_AllPumpStations"], -700, DictionaryEntryExStringType.Key);
                    m_listFilterActionElements.Insert(1, item);
                    item = new DictionaryEntryEx(TextManager.Current["Actions_AllPumps"], -68, DictionaryEntryExStringType.Key);
                    m_listFilterActionElements.Insert(1, item);
                    item = new DictionaryEntryEx(TextManager.Current["Actions_AllPressurePipes"], -14, DictionaryEntryExStringType.Key);
                    m_listFilterActionElements.Insert(1, item);

                    item = new DictionaryEntryEx(TextManager.Current["Actions_CurrentSelection"], -20, DictionaryEntryExStringType.Key);
                    m_listFilterActionElements.Insert(1, item);

                    break;
                case HmiProductBeta.CybeWORKS:
                case HmiProductBeta.SedCad:
                case HmiProductBeta.IndovStudio:
                default:
                    break;
            }

            return m_listFilterActionElements;
        }

        /// <summary>
        /// Creates a list of choices based on filtering out certain fields, and unqiue items, and guarenteeing that
        /// not only the current choice is available, but alos any additional options the control editormode should have.
        /// </summary>
        /// <param name="fd">The field definition</param>
        /// <param name="id">The element Id</param>
        /// <returns>Valid list of choices.</returns>
        protected virtual IList UniqueConditionElementsChoiceList(IFieldDefinition fd, int id)
        {
            //// Get the unique ids from both BindingFieldTable and the DP_Control_BindingFields.
            //// Because we do not create the fields automatically it is possible that the binding between
            //// controls and elements could actually exist in either table.
            //// The conditions' own list (whose manager holds no IdahoControl_ControlCondition) offers all of them.
            HmIDCollection combinedUniqueID = ElementTypeID != (int)Syrofen.Domain.SupportElementType.IdahoControlElementManager ? null
                : UniqueValueLibrary.GetUniqueConditionActionElementIDs(EditableSupportElementField("IdahoControl_ControlCondition"), Manager.DomainDataSet.SupportElementManager((int)Syrofen.Domain.SupportElementType.IdahoControlConditionElementManager), Syrofen.Domain.SupportElementType.IdahoControlConditionElementManager);

            //// Fill choices list, also storing the vaild items in the elementsFilterMap.
            ISupportElementManager manager = Manager.DomainDataSet.SupportElementManager((int)Syrofen.Domain.SupportElementType.IdahoControlConditionElementManager);
            IField field = manager.SupportElementField("ElementType_Element");

            //// Get a list of valid pump ids from the stations
            AddPumpStationChoices((IDomainField)field, AdditionalConditionIDs);

            // No current-map update is made here, unlike the action list, so CurrentConditionMap
            // is not refreshed by this method.
            m_listFilterConditionElements = UniqueValueLibrary.GetChoicesFor(field, combinedUniqueID, manager, Project.Options.ElementIdentifierFormat, AdditionalConditionIDs, Syrofen.Domain.SupportElementType.IdahoControlConditionElementManager);

            //// Add the 'all' field and populate.
            DictionaryEntryEx itemAll = new DictionaryEntryEx(TextManager.Current["AllFilter"], 0, DictionaryEntryExStringType.Key);
            m_listFilterConditionElements.Insert(0, itemAll);

            DictionaryEntryEx item = null;
            switch ((HmiProductBeta)Project.ProjectManager.ApplicationModel.Description.HmiProduct)
            {
                case HmiProductBeta.CybeEPS:
                case HmiProductBeta.WaterCAD:
                case HmiProductBeta.WaterGEMS:
                    // Same reverse-insertion rule as the action list: with 'all' at index 0,
                    // Current Selection (-20) ends up at index 1 and Pump Stations (-700) ends up
                    // last. The negative values are group selectors held in the entry's Value,
                    // apart from real element ids, which are positive.
                    item = new DictionaryEntryEx(TextManager.Current["Conditions_AllPumpStations"], -700, DictionaryEntryExStringType.Key);
                    m_listFilterConditionElements.Insert(1, item);

                    item = new DictionaryEntryEx(TextManager.Current["Conditions_AllTCV"], -61, DictionaryEntryExStringType.Key);
                    m_listFilterConditionElements.Insert(1, item);
                    item = new DictionaryEntryEx(TextManager.Current["Conditions_AllGPV"], -62, DictionaryEntryExStringType.Key);
                    m_listFilterConditionElements.Insert(1, item);
                    item = new DictionaryEntryEx(TextManager.Current["Conditions_AllFCV"], -60, DictionaryEntryExStringType.Key);
                    m_listFilterConditionElements.Insert(1, item);
                    item = new DictionaryEntryEx(TextManager.Current["Conditions_AllPSV"], -65, DictionaryEntryExStringType.Key);
                    m_listFilterConditionElements.Insert(1, item);
                    item = new DictionaryEntryEx(TextManager.Current["Conditions_AllPBV"], -66, DictionaryEntryExStringType.Key);
                    m_listFilterConditionElements.Insert(1, item);
                    item = new DictionaryEntryEx(TextManager.Current["Conditions_AllPRV"], -64, DictionaryEntryExStringType.Key);
                    m_listFilterConditionElements.Insert(1, item);
                    item = new DictionaryEntryEx(TextManager.Current["Conditions_AllHydroTanks"], -302, DictionaryEntryExStringType.Key);
                    m_listFilterConditionElements.Insert(1, item);
                    item = new DictionaryEntryEx(TextManager.Current["Conditions_AllSurgeTanks"], -308, DictionaryEntryExStringType.Key);
                    m_listFilterConditionElements.Insert(1, item);

                    item = new DictionaryEntryEx(TextManager.Current["Conditions_AllReservoirs"], -56, DictionaryEntryExStringType.Key);
                    m_listFilterConditionElements.Insert(1, item);
                    item = new DictionaryEntryEx(TextManager.Current["Conditions_AllHydrants"], -54, DictionaryEntryExStringType.Key);
                    m_listFilterConditionElements.Insert(1, item);
                    item = new DictionaryEntryEx(TextManager.Current["Conditions_AllJunctions"], -55, DictionaryEntryExStringType.Key);
                    m_listFilterConditionElements.Insert(1, item);
                    item = new DictionaryEntryEx(TextManager.Current["Conditions_AllTanks"], -52, DictionaryEntryExStringType.Key);
                    m_listFilterConditionElements.Insert(1, item);

                    item = new DictionaryEntryEx(TextManager.Current["Conditions_AllPumps"], -68, DictionaryEntryExStringType.Key);
                    m_listFilterConditionElements.Insert(1, item);

                    item = new DictionaryEntryEx(TextManager.Current["Conditions_AllPipes"], -69, DictionaryEntryExStringType.Key);
                    m_listFilterConditionElements.Insert(1, item);

                    item = new DictionaryEntryEx(TextManager.Current["Conditions_CurrentSelection"], -20, DictionaryEntryExStringType.Key);
                    m_listFilterConditionElements.Insert(1, item);

                    break;
                case HmiProductBeta.Hammer:
                case HmiProductBeta.AquaGEMS:
                case HmiProductBeta.CybeNET:
                    item = new DictionaryEntryEx(TextManager.Current["Conditions_AllPumpStations"], -700, DictionaryEntryExStringType.Key);
                    m_listFilterConditionElements.Insert(1, item);
                    item = new DictionaryEntryEx(TextManager.Current["Conditions_AllPressureJunctions"], -13, DictionaryEntryExStringType.Key);
                    m_listFilterConditionElements.Insert(1, item);
                    item = new DictionaryEntryEx(TextManager.Current["Conditions_AllWetWells"], -12, DictionaryEntryExStringType.Key);
                    m_listFilterConditionElements.Insert(1, item);
                    item = new DictionaryEntryEx(TextManager.Current["Conditions_AllPumps"], -68, DictionaryEntryExStringType.Key);
                    m_listFilterConditionElements.Insert(1, item);
                    item = new DictionaryEntryEx(TextManager.Current["Conditions_AllPressurePipes"], -14, DictionaryEntryExStringType.Key);
                    m_listFilterConditionElements.Insert(1, item);

                    item = new DictionaryEntryEx(TextManager.Current["Conditions_CurrentSelection"], -20, DictionaryEntryExStringType.Key);
                    m_listFilterConditionElements.Insert(1, item);
                    break;
                case HmiProductBeta.CybeWORKS:
                case HmiProductBeta.SedCad:
                case HmiProductBeta.IndovStudio:
                default:
                    break;
            }

            return m_listFilterConditionElements;
        }

        #endregion

        #region Overrides

        protected override void InitializeElementIds()
        {
            if (Manager != null)
            {
                if (Manager is IDomainElementManager)
                {
                    // Domain element managers supply their ids lazily through DelayedElementIDs.
                    ElementIds = (HmIDCollection)((IDomainElementManager)Manager).DelayedElementIDs();
                }
                else
                {
                    ElementIds = Manager.ElementIDs();
                }
            }
            else
            {
                // With no manager, the list is empty rather than null, so Count and IndexOf stay
                // usable.
                ElementIds = new HmIDCollection(0);
            }
        }

        protected override IHmIDDelayedCollection SortAndFilterElementIdsImpl(SortContextCollection sortContexts, FilterContextCollection filterContexts)
        {
            Syrofen.Framework.Support.FilterSortLibrary filterSort = new Syrofen.Framework.Support.FilterSortLibrary();

            if (filterContexts == null)
            {
                filterContexts = new FilterContextCollection();
            }

            // A non-null SelectedIds (set by FilterImpl on refresh) takes priority, so sorting
            // stays within the last filter result. Any IdsToFilter already present on the supplied
            // filterContexts is overwritten.
            filterContexts.IdsToFilter = SelectedIds;

            if (SelectedIds == null)
            {
                filterContexts.IdsToFilter = ElementIds;
            }

            return filterSort.SelectElementIDsWithDataView(filterContexts, sortContexts);
        }

       
        /// <summary>
        /// Creates a new sort context collection based on how the sort contexts from this editormodel, should fully
        /// account for smart label sorts.
        /// </summary>
        /// <returns></returns>
        protected override SortContextCollection NewSortContextCollection(bool defaultUseSmartLabel)
        {
            SortContextCollection result = 
                new SortContextCollection(SortContext.Length);

            result.UseSmartLabels = defaultUseSmartLabel;

            for (int i = 0; i < SortContext.Length; i++)
            {
                TableEditorSortContext tableEditorSortContext = SortContext[i];

                if (tableEditorSortContext.ColumnDefinition != null)
                {
                    IField field = null;

                    if (tableEditorSortContext.ColumnDefinition is FlexTableUIColumnDefinition == false)
                    {
                        object fieldAsObject = null;
                        // A column whose field name ends in "2" is mapped to the field without
                        // that suffix, so "Label2" sorts on "Label". Any other field name that
                        // happens to end in "2" is also stripped, and then resolves to whatever
                        // field has the shortened name, or to none.
                        if (tableEditorSortContext.ColumnDefinition.FieldDefinition.Name.EndsWith("2"))
                        {
                            string name = tableEditorSortContext.ColumnDefinition.FieldDefinition.Name.Substring(0, tableEditorSortContext.ColumnDefinition.FieldDefinition.Name.Length - 1);
                            fieldAsObject = FieldIDToFieldMap[name];
                        }
                        else
                        {
                            fieldAsObject = FieldIDToFieldMap[tableEditorSortContext.ColumnDefinition.FieldDefinition.Name];
                        }
                        
                        if (fieldAsObject is IField)
                        {
                            field = (IField)fieldAsObject;
                        }
                    }
                    else if (tableEditorSortContext.ColumnDefinition is FlexTableUIColumnDefinition)
                    {
                        field = (tableEditorSortContext.ColumnDefinition as FlexTableUIColumnDefinition).FieldColumnDefinition.Field;
                    }

                    // Columns whose field cannot be resolved are skipped silently, so the result
                    // may hold fewer contexts than SortContext.Length.
                    if (field != null)
                    {
                        string[] possibleValues = null;
                        int[] possibleValuesAsInt = null;

                        if (field.FieldDataType == FieldDataType.Enumerated)
                        {
                            Syrofen.Domain.IEnumeratedMember[] enumeratedMembers = ((IEnumeratedField)field).GetEnumeratedMembers();
                            possibleValues = new string[enumeratedMembers.Length];
                            possibleValuesAsInt = new int[enumeratedMembers.Length];

                            for (int j = 0; j < enumeratedMembers.Length; j++)
                            {
                                possibleValues[j] = enumeratedMembers[j].Label;
                                possibleValuesAsInt[j] = enumeratedMembers[j].EnumerationValue;
                            }
                        }

                        // Sorting on the Label column forces smart-label sorting on, whatever
                        // defaultUseSmartLabel was passed in.
                        if (field.Name == "Label")
                        {
                            result.UseSmartLabels = true;
                        }

                        SortContext singleSortContext = new SortContext(field, tableEditorSortContext.SortOrder, tableEditorSortContext.AlternativeID, possibleValues, possibleValuesAsInt);
                        result.Add(singleSortContext);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Notifies all that a sucessfull single selection has just finished.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void DoSelectionEnded(SelectionEndedEventArgs e)
        {
        }
        #endregion

        #region PumpStationHandling
        /// <summary>
        /// This method is used for when a selected ID is either an element ID that appears in the parent DP_Control_BindingControlField file.
        /// that actually matches a pump station ID.
        /// </summary>
        /// <param name="actionElementID">The actionElementID to create the IDCollection that will always bind locally, regardless of the pump stations.</param>
        /// <returns>A new collection that not only handles the initial ID, but also any pump ids that are a member of the station.</returns>
        protected HmIDCollection GetActionIDs(int actionElementID)
        {
            HmIDCollection ids;

            int elementTypeID = Manager.DomainDataSet.DomainElementTypeID(actionElementID);
            // For a pump station, the result is the actions bound to each member pump, not to the
            // station itself. A pump shared across calls can add the same action more than once,
            // because AddRange does not remove duplicates.
            if (elementTypeID == (int)HmiElementTypeBeta.PumpStation_PumpStationModel)
            {
                HmIDCollection stationIDs = UniqueValueLibrary.PumpIdsForStation(actionElementID, Manager.DomainDataSet.FieldManager);
                ids = new HmIDCollection();
                foreach (int id in stationIDs)
                {
                    ids.AddRange(UniqueValueLibrary.ActionsWithElement(
                        id,
                        Manager.DomainDataSet.SupportElementManager((int)Syrofen.Domain.SupportElementType.IdahoControlActionElementManager)));
                }
            }
            else
            {
                ids = UniqueValueLibrary.ActionsWithElement(
                    actionElementID,
                    Manager.DomainDataSet.SupportElementManager((int)Syrofen.Domain.SupportElementType.IdahoControlActionElementManager));
            }

            return ids;
        }

        /// <summary>
        /// This method is used for when a selected ID is either an element ID that appears in the parent DP_Control_BindingControlField file.
        /// that actually matches a pump station ID.
        /// </summary>
        /// <param name="conditionElementID">The conditionElementID to create the IDCollection that will always bind locally, regardless of the pump stations.</param>
        /// <returns>A new collection that not only handles the initial ID, but also any pump ids that are a member of the station.</returns>
        protected HmIDCollection GetConditionIDs(int conditionElementID)
        {
            HmIDCollection ids;

            int elementTypeID = Manager.DomainDataSet.DomainElementTypeID(conditionElementID);
            // Same station expansion as GetActionIDs, applied to conditions.
            if (elementTypeID == (int)HmiElementTypeBeta.PumpStation_PumpStationModel)
            {
                HmIDCollection stationIDs = UniqueValueLibrary.PumpIdsForStation(conditionElementID, Manager.DomainDataSet.FieldManager);
                ids = new HmIDCollection();
                foreach (int id in stationIDs)
                {
                    ids.AddRange(UniqueValueLibrary.ConditionsWithElement(
                        id,
                        Manager.DomainDataSet.SupportElementManager((int)Syrofen.Domain.SupportElementType.IdahoControlConditionElementManager)));
                }
            }
            else
            {
                ids = UniqueValueLibrary.ConditionsWithElement(
                    conditionElementID,
                    Manager.DomainDataSet.SupportElementManager((int)Syrofen.Domain.SupportElementType.IdahoControlConditionElementManager));
            }

            return ids;
        }
        #endregion

        #region Protected Properties
        protected virtual FieldCollection CustomFields
        {
            get
            {
                return new FieldCollection(new IField[]{ControlSummary, ControlSummaryNonPrefixed});
            }
        }

        protected IChoiceFieldDefinition SelectedElementDomainFieldDefinition
        {
            get
            {
                return m_dfdElement;
            }
            set
            {
                m_dfdElement = value;
            }
        }

        protected IHmIDToObjectDictionary CurrentConditionMap
        {
            get
            {
                return m_currentConditionList;
            }
        }

        protected IHmIDToObjectDictionary CurrentActionMap
        {
            get
            {
                return m_currentActionList;
            }
        }

        protected IHmIDToObjectDictionary AdditionalConditionMap
        {
            get
            {
                return m_additionalConditionMap;
            }
        }

        protected IHmIDToObjectDictionary AdditionActionMap
        {
            get
            {
                return m_additionalActionMap;
            }
        }

        protected HmIDCollection AdditionalConditionIDs
        {
            get
            {
                return m_additionalConditionIDs;
            }
        }

        protected HmIDCollection AdditionalActionIDs
        {
            get
            {
                return m_additionalActionIDs;
            }
        }

		protected bool IsNewElement
        {
            get;
            set;
        }

        protected IFeatureManager FeatureManager
        {
            get
            {
                return m_featureManager;
            }
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Loads the manager, and set it to the currently indicated item.
        /// </summary>
        /// <param name="project"></param>
        private void UpdateManager( IDomainProject project )
        {
            // Fields must be cleared before the manager changes, because cached fields belong to
            // the old manager.
            ClearFields();

            //// Clear the cached list ids
            ElementIds = new HmIDCollection(1);

            Project = project;

            TraceLibrary.WriteLine( HmTraceLevel.Debug2, this, "UpdateManager", project.FullPath );

            //// Get the related supporting element manager.
            m_manager = ((DomainProjectBase)project).GetSupportManager( ElementTypeID );
            m_undomanager = project.UndoManager;
            FieldDefinitions.Clear();
            // Field definitions are built after m_manager and m_undomanager are swapped, so they
            // bind to the new project's manager.
            InitializeFieldDefinitions();

            //// Clear and reinit the column definition stuff.
            ColumnDefinitions.Clear();
            InitializeColumnDefinitions();

            //// Initialize the element ids, and position.
            InitializeElementIds();
            InitializePosition();
        }

        private void UnloadManager()
        {
            // The manager's working units are reset before the reference is dropped. Once
            // m_manager is null this can no longer be done.
            if (Manager != null)
            {
                ((IControlManager)Manager).ResetWorkingUnits();
            }
            
            Project = null;
            m_manager = null;
            m_undomanager = null;
            FieldDefinitions.Clear();

            ColumnDefinitions.Clear();

            InitializeElementIds();

            // Setting Position to -1 ends any open edit, because the new value differs from the
            // old one unless it was already -1.
            Position = -1;
        }

        /// <summary>
        /// Convenience method that will add pump stations, and its corresponding Ids, to the
        /// additional ids collection.  This way we can propogate pump station changes to the
        /// phantom pump map in the manager.
        /// </summary>
        /// <param name="elementIdField"></param>
        /// <param name="additionalIDs"></param>
        protected void AddPumpStationChoices(IDomainField elementIdField, HmIDCollection additionalIDs)
        {
            // Check any existing logical controls for pump station related items.
            if (Manager.DomainDataSet.DomainDataSetType().DomainElementTypeExists((int)HmiElementTypeBeta.PumpStation_PumpStationModel))
            {
                IField pumpStationField = Manager.DomainDataSet.FieldManager.DomainElementField("Physical_PumpStation", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.BasePump);

                // Unique values of the element field are scanned. Ids of 0 or below, such as the
                // group selectors and 'all', are skipped because they name no element.
                HmIDCollection idList = new HmIDCollection((int[])elementIdField.GetUniqueValues());
                foreach (int elementId in idList)
                {
                    if (elementId > 0)
                    {
                        int elementTypeId = Manager.DomainDataSet.DomainElementTypeID(elementId);
                        // Only elements whose type derives from Pump contribute a station, and
                        // each station id is added once. Stations are appended to additionalIDs
                        // and never removed, so ids can remain from earlier calls.
                        if (Manager.DomainDataSet.DomainElementManager(elementTypeId).DomainElementType().ParentID == (int)DomainElementType.BasePump)
                        {
                            object rawpumpStationId = pumpStationField.GetValue(elementId);
                            if (rawpumpStationId != null)
                            {
                                int pumpStationId = (int)rawpumpStationId;
                                if (!additionalIDs.Contains(pumpStationId))
                                {
                                    additionalIDs.Add(pumpStationId);
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
        #region Event handlers

        /// <summary>
        /// Notify registered observers of starting of single selection.
        /// </summary>
        private void OnSingleSelectionStarted()
        {
            if (SingleSelectionStarted != null)
            {
                SingleSelectionStarted(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Notify registered observers of ending of single selection.
        /// </summary>
        private void OnSingleSelectionEnded()
        {
            if (SingleSelectionEnded != null)
            {
                SingleSelectionEnded(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Private Properties
        private IApplicationModel ApplicationModel
        {
            get { return m_applicationModel; }
        }

        private DomainElementEventChannel EventChannelDomain
        {
            get { return m_eventChannelDomain; }
        }

        private IProjectEventChannel ProjectEventChannel
        {
            get { return m_eventChannelProject; }
        }

        private IDictionary Fields
        {
            get
            {
                if (m_dictionaryFields == null)
                {
                    if (Manager != null)
                    {
                        m_dictionaryFields = new Hashtable();
                    }
                    else
                    {
                        m_dictionaryFields = new Hashtable();
                    }
                }
                return m_dictionaryFields;
            }
        }

        private SelectFromDrawingAssistanceForm SelectFromDrawingForm
        {
            get { return m_formSelectFromDrawing; }
            set { m_formSelectFromDrawing = value; }
        }

        private SelectionSinglePick SinglePick
        {
            get { return m_selectionSinglePick; }
            set { m_selectionSinglePick = value; }
        }

        private string SingleSelectFieldName
        {
            get { return m_stringSingleSelectFieldName; }
            set { m_stringSingleSelectFieldName = value; }
        }

        private bool ResetListView
        {
            get { return m_boolResetListView; }
            set { m_boolResetListView = value; }
        }

        private bool IsCommitting
        {
            get;
            set;
        }
        #endregion

        #region Overrides

        protected override void HandleElementsChanged(object asender, DomainElementsChangedEventArgs e)
        {
            // Nested change notifications raised while handling one change are ignored.
            if (!m_boolIsUpdating)
            {
                m_boolIsUpdating = true;
                try
                {
                    // Changes that belong to another project are ignored; the finally block still
                    // clears the guard.
                    if (e.Project != Project)
                    {
                        return;
                    }

                    if (!ShouldHandleElementsChanged(e.ElementTypeID))
                    {
                        return;
                    }

                    int typeIDOfControl = ElementTypeID;
                    // Changes to other element types are handled only in their Post phase; changes
                    // to the control's own type are handled in every phase.
                    if (e.ElementTypeID != typeIDOfControl && e.ElementChangeType != ElementChangeType.Post)
                    {
                        return;
                    }

                    CancelEdit();
                    BeginEdit();
                    base.HandleElementsChanged(asender, e);
                }
                finally
                {
                    m_boolIsUpdating = false;
                }
            }
        }

        protected override bool ShouldHandleElementsChanged(int elementTypeId)
        {
            //// It two any exceptions , that we should handle elements changed no matter what.
            if (elementTypeId == (int)Syrofen.Domain.SupportElementType.IdahoControlElementManager)
            {
                return true;
            }

            if (elementTypeId == (int)Syrofen.Domain.SupportElementType.IdahoControlConditionElementManager)
            {
                return true;
            }

            if (elementTypeId == (int)Syrofen.Domain.SupportElementType.IdahoControlActionElementManager)
            {
                return true;
            }

            return base.ShouldHandleElementsChanged(elementTypeId);
        }

        protected virtual void Control_ElementsChanged( object sender, DomainElementsChangedEventArgs e )
        {
        }
        #endregion

        #region Single Select handlers

        /// <summary>
        /// The Single pick is disposed when it is finished. We handle
        /// canceling and finishing.
        /// </summary>
        private void SinglePick_SelectionEnded(object sender, SelectionEndedEventArgs e)
        {
            // Kill this function
            SinglePick.SelectionEnded -= new SelectionEndedEventHandler(SinglePick_SelectionEnded);
            SinglePick = null;

            // Set the field unless the pick was cancelled (id -1).
            if (!e.Cancelled)
            {
                // The Simple action type must be intercepted
                var field = (IBindingFieldDefinition)FieldDefinitionNamed(SingleSelectFieldName);
                field.Value = e.Id;
                
                // The value is written both to the field definition and to the underlying binding
                // for the current element.
                IEditField binding = EditableSupportElementField(SingleSelectFieldName);
                binding.SetValue(ElementId, e.Id);

                // Hook for derived objects
                DoSelectionEnded(e);    
            }

            // Notify everyone
            OnSingleSelectionEnded();
        }

        #endregion

        protected IList ControlSetsFilterChoiceList(IFieldDefinition fd, int id)
        {
            ISupportElementManager controlSetManager = Manager.DomainDataSet.SupportElementManager((int)Syrofen.Domain.SupportElementType.IdahoLogicalControlSetElementManager);
            string allString = TextManager.Current["AllControlSets"];
            // -1 stands for the 'all' choice added to the control set list.
            ModelingElementManagerWrapper controlSetsFilterManager = new ModelingElementManagerWrapper(controlSetManager, true, new DictionaryEntryEx(allString, -1, DictionaryEntryExStringType.Key), Project.Options.ElementIdentifierFormat);

            return controlSetsFilterManager.AvailableChoices(fd, id);
        }


    }
}
