/*
 * Sets up the storm sewer element editor model and its table, report and selection interface
 * members. The constructor stores the event channels and subscribes handlers. Dispose removes
 * those handlers, unless AllowDispose is false, in which case it only records the attempt.
 * InitializeFieldDefinitions resets the solver cache and builds definitions in a fixed order, and
 * prototype managers skip topology, geometry, results and messages. Field lookups try the
 * alternative field dictionary before the element or prototype manager. ApplyCustomFilter picks a
 * per-type visibility filter, and FilterEnumeratedField climbs parent enumerated fields and caches
 * each parent's visibility.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.StormSewer.EditorModel.Domain;
using Syrofen.StormSewer.Support.EditorModel.Domain;

namespace Syrofen.StormSewerProduct.EditorModel.Domain
{
    /// <summary>
    /// The construction, field set-up, event wiring and interface members of the storm sewer domain
    /// element editor model; its other parts hold the filters, field definitions and
    /// handlers these call.
    /// </summary>
    public abstract partial class GenericStormSewerDomainElementEditorModelBase
    {
        #region Constants

        // The runoff and unit hydrograph methods the catchment filters compare stored values with.
        private const int RATIONAL = (int)RunoffMethodTypeEnum.RATIONAL;
        private const int USER_HYDROGRAPH = (int)RunoffMethodTypeEnum.USER_HYDROGRAPH;
        private const int RATIONAL_TIMEAREA = (int)RunoffMethodTypeEnum.RATIONAL_TIMEAREA;
        private const int USGS_RTK_METHOD = (int)UnitHydrographMethodTypeEnum.RTKUnitHydrographType;
        // The SCS unit hydrograph (its ScsUnitHydrographMethodType field is shown under it) and
        // the standard and user dimensionless SCS shapes.
        private const int USER_UNIT_HYDROGRAPH = (int)UnitHydrographMethodTypeEnum.ScsUnitHydrographType;
        private const int STANDARD_SCS_UH = (int)ScsUnitHydrographMethodTypeEnum.DefaultCurvilinearType;
        private const int USER_SCS_UH = (int)ScsUnitHydrographMethodTypeEnum.DimensionlessUnitHydrographType;

        #endregion

        #region Variables

        private bool m_boolIsCommitting;

        // Channels and caches the other parts read through their properties.
        private IGraphicalParentFormUIModel m_parentFormUIModel;
        private ModelingElementEventChannel m_modelingElementEventChannel;
        private ScenarioEventChannel m_scenarioEventChannel;
        private IDictionary m_libraryMap = new Hashtable();
        private FieldCollection m_fields;
        private FieldCollection m_fieldsResults;
        private IList m_listResultFieldDefinitions;
        private bool m_boolIncludeTimeVariantResults = true;
        private IField m_fieldLabel;
        /// <summary>
        /// Keyed by the pair (field name, alternative type name). When this is non-null,
        /// DomainElementField returns a matching entry before it asks any manager, so an entry here
        /// overrides the manager's field for that pair.
        /// </summary>
        private Dictionary<KeyValuePair<string, string>, IAlternativeField> m_FieldsDictionary;
        private Dictionary<string, int> m_AlternativeIDsDictionary;

        // The field maps InitializeStandardFieldDefinitions rebuilds and the filters read.
        private List<IField> m_listControllingFields;
        private List<IField> m_listUncontrolledFields;
        private Dictionary<string, IField> m_mapFilteredFields;
        private Dictionary<string, IField> m_mapExclusions;
        private Dictionary<string, IField> m_mapCustomizationExclusions;
        private Dictionary<string, IFieldDefinition> m_fieldDefinitionMap;
        private Dictionary<string, int> m_fieldNameToEnumValueMap;
        private Dictionary<string, bool> m_subEnumFieldNameToVisibleMap;

        // The choice lists built on first use (materials, culvert inlet coefficients, signals).
        private IList m_listAllMaterials;
        private IList m_listMaterials;
        private IList m_listCxMaterials;
        private IList m_listGutterMaterials;
        private IList m_listGutterAllMaterials;
        private IList m_listConduitCulvertInletCoeffElements;
        private IList m_listAllConduitCulvertInletCoeffElements;
        private IList m_historicalSignals;
        private IList m_realTimeSignals;

        private ConduitNullWhenReadOnlyHandler m_conduitReadOnlyHandler;
        private InletNullWhenReadOnlyHandler m_inletReadOnlyHandler;
        /// <summary>
        /// Field initializers run before the base constructor, so ColumnDefinitions returns this
        /// empty list rather than null until InitializeColumnDefinitions replaces it.
        /// </summary>
        private IList m_listColumnDefinitions = new ArrayList();
        /// <summary>
        /// Set by InitializeUsingWrapper. Dispose checks it for null before removing its
        /// ItemsChanged handler.
        /// </summary>
        private IFlexGridTableEditorModel m_flexTableEditorModel;
        /// <summary>
        /// Stays null unless the application model is an IDomainApplicationModel, and Dispose
        /// relies on that null to skip the unsubscribe.
        /// </summary>
        private SupportElementEventChannel m_supportElementEventChannel;

        #endregion

        #region Constructors

        /// <summary>
        /// The base constructor already builds the field definitions; the channels are kept and
        /// subscribed afterwards, and the active solver is read for the current scenario.
        /// </summary>
        public GenericStormSewerDomainElementEditorModelBase(string name, int elementTypeID, IModelingElementManager manager, NumericPresentationManager npm,
            DomainElementEventChannel channel, UndoManager undomanager, IDomainProject project, IGraphicalParentFormUIModel parentFormUIModel,
            ModelingElementEventChannel modelingElementEventChannel, ScenarioEventChannel scenarioEventChannel)
            : base(name, elementTypeID, manager, npm, channel, undomanager, project)
        {
            // These assignments run after the base constructor has returned, so anything the base
            // constructor calls into still sees the three channels as null.
            m_parentFormUIModel = parentFormUIModel;
            m_modelingElementEventChannel = modelingElementEventChannel;
            m_scenarioEventChannel = scenarioEventChannel;
            // With AllowDispose true, Dispose tears everything down. With it false, Dispose only
            // sets DisposeAttempted and returns.
            AllowDispose = true;

            // Each subscription is guarded the same way as its removal in Dispose, so the handlers
            // that are detached match the handlers that were attached.
            if (m_modelingElementEventChannel != null)
                m_modelingElementEventChannel.ElementsChanged += new DomainElementsChangeHandler(ModelingElementEventChannel_ElementsChanged);
            if (m_scenarioEventChannel != null)
                m_scenarioEventChannel.ScenarioChanged += new ScenarioManagerChangeHandler(ScenarioEventChannel_ScenarioChanged);
            if (Project != null && Project.ProjectManager != null)
                Project.ProjectManager.ProjectChanged += new ProjectEventHandler(ProjectManager_ProjectChanged);

            // ApplicationModel is consulted only when a project manager exists. Otherwise the
            // support element channel stays unsubscribed.
            IDomainApplicationModel domainApplicationModel = (Project != null && Project.ProjectManager != null) ? ApplicationModel as IDomainApplicationModel : null;
            if (domainApplicationModel != null)
            {
                m_supportElementEventChannel = domainApplicationModel.SupportElementEventChannel;
                m_supportElementEventChannel.ElementsChanged += new DomainElementsChangeHandler(SupportElementEventChannel_ElementsChanged);
            }
        }

        #endregion

        #region Field set-up

        /// <summary>
        /// Identity, label, notes and GIS ids first, then the element's own fields, topology,
        /// geometry, results and calculation messages.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            // The solver cache is reset only for an open project, but ActiveSolverField is
            // replaced on every call, before any definition is built.
            if (Project != null && Project.IsOpen)
                ResetSolverCache(Manager.DomainDataSet.ScenarioManager.ActiveScenarioID);
            ActiveSolverField = new ActiveNumericalEngineTypeField(Manager.DomainDataSet);

            InitializeStandardFieldDefinitions(FieldCollection);
            InitializeIDField();
            InitializeLabelField();
            InitializeNotesField();
            InitializeGISIDCollection();

            // Prototype managers keep only the identity, label, notes, GIS and element fields. The
            // topology, geometry, result and message definitions are added for real element
            // managers only.
            if (!(Manager is IPrototypeDomainElementManager))
            {
                InitializeTopologyFields();
                InitializeSupportedGeometryFieldDefinitions();
                IntializeSupportedResultFieldDefinitions(ResultFields);
                InitializeElementMessagesFieldDefinitions();
            }
        }

        /// <summary>
        /// Builds a new list on each call, replacing the earlier one, with every column 10 wide.
        /// For example, 5 definitions of which 1 is a CommandFieldDefinition give 4 columns.
        /// </summary>
        protected virtual void InitializeColumnDefinitions()
        {
            // Command fields have no column.
            m_listColumnDefinitions = new ArrayList(FieldDefinitions.Count);
            for (int i = 0; i < FieldDefinitions.Count; i++)
            {
                if (FieldDefinitions[i] is CommandFieldDefinition)
                    continue;
                m_listColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)FieldDefinitions[i], 10));
            }
        }

        #endregion

        #region Field access

        protected virtual IField ModelingElementField(string name)
        {
            return Manager.ModelingElementField(name);
        }

        /// <summary>
        /// An alternative editor registers its alternative fields in AlternativeFieldMap; those are
        /// returned first. Otherwise the field comes from the element manager, or from the
        /// prototype manager for a prototype.
        /// </summary>
        protected virtual IField DomainElementField(string name, string alternativeTypeName)
        {
            // An empty alternative type is a key of its own, so the one-argument overload matches
            // only entries registered with string.Empty. A null alternative type is treated like
            // an empty one below, but it forms a different key.
            KeyValuePair<string, string> key = new KeyValuePair<string, string>(name, alternativeTypeName);
            if (m_FieldsDictionary != null && m_FieldsDictionary.ContainsKey(key))
                return m_FieldsDictionary[key];

            // A non-empty alternative type uses the two-argument manager lookups. Any manager that
            // is not an IDomainElementManager is cast to the prototype interface, and that cast
            // throws InvalidCastException if it is neither.
            if (!string.IsNullOrEmpty(alternativeTypeName))
            {
                if (Manager is IDomainElementManager)
                    return DomainElementManager.DomainElementField(name, alternativeTypeName);
                return ((IPrototypeDomainElementManager)Manager).PrototypeDomainElementField(name, alternativeTypeName);
            }

            if (Manager is IDomainElementManager)
                return DomainElementManager.DomainElementField(name);
            return ((IPrototypeDomainElementManager)Manager).PrototypeDomainElementField(name);
        }

        /// <summary>
        /// The alternative an alternative editor shows for one alternative type; 0 when none has
        /// been set.
        /// </summary>
        public int GetActiveAlternativeID(string alternativeTypeName)
        {
            int alternativeID;
            // An alternative type that has no entry yields 0 rather than an error.
            return AlternativeIDMap.TryGetValue(alternativeTypeName, out alternativeID) ? alternativeID : 0;
        }

        protected IField DomainElementField(string name)
        {
            return DomainElementField(name, string.Empty);
        }

        protected virtual IEditField EditableDomainElementField(string name, string alternativeTypeName)
        {
            // A hard cast, so a field that is not an IEditField throws InvalidCastException. A
            // null field passes through as null.
            return (IEditField)DomainElementField(name, alternativeTypeName);
        }

        protected IField ResultField(string name, string resultRecordName)
        {
            // Returns null instead of calling through when there is no DomainElementManager.
            return DomainElementManager == null ? null : DomainElementManager.ResultField(name, resultRecordName);
        }

        /// <summary>
        /// The stored value of one domain field of an element, as the enumeration T.
        /// </summary>
        protected T DomVal<T>(string name, string alternativeTypeName, int elementID)
        {
            // The cast unboxes, so the stored value must be boxed as T or, for an enum T, as its
            // underlying integer type. Any other boxed type throws InvalidCastException.
            return (T)DomainElementField(name, alternativeTypeName).GetValue(elementID);
        }

        #endregion

        #region Field filters

        /// <summary>
        /// Whether one field is shown for the element: the filter of the element's own type
        /// decides, and a scenario customization can then only hide it (IsFieldCustomized).
        /// </summary>
        protected bool ApplyCustomFilter(IField field, int elementID, bool hasCustomization, IDictionary<string, bool> customizationVisibilityMap)
        {
            bool visible;
            // Each element type selects its own filter. Types without a case are visible, subject
            // only to the customization check below.
            switch ((DomainElementType)ElementTypeID)
            {
                case DomainElementType.ManholeElementManager:
                    visible = ApplyManholeFilter(field, elementID);
                    break;
                case DomainElementType.CatchBasinElementManager:
                    visible = ApplyCatchbasinFilter(field, elementID);
                    break;
                case DomainElementType.ConduitElementManager:
                    // Of the cases that assign visible, only the conduit filter also receives
                    // hasCustomization.
                    visible = ApplyHasCrossSectionFilter(field, elementID, hasCustomization);
                    break;
                case DomainElementType.ChannelElementManager:
                    visible = ApplyChannelFilter(field, elementID);
                    break;
                case DomainElementType.OutfallElementManager:
                    visible = ApplyOutfallFilter(field, elementID);
                    break;
                case DomainElementType.CatchmentElementManager:
                    visible = ApplyCatchmentFilter(field, elementID);
                    break;
                case DomainElementType.PondElementManager:
                    visible = ApplyPondFilter(field, elementID);
                    break;
                case DomainElementType.PondOutletStructureElementManager:
                    visible = ApplyPondOutletFilter(field, elementID);
                    break;
                case DomainElementType.CrossSectionNodeElementManager:
                    // The cross-section and headwall filters take the customization map themselves
                    // and return directly, so IsFieldCustomized is not applied a second time for
                    // them.
                    return ApplyCrossSectionFilter(field, elementID, hasCustomization, customizationVisibilityMap);
                case DomainElementType.GutterLinkElementManager:
                    visible = ApplyGutterFilter(field, elementID);
                    break;
                case DomainElementType.PumpElementManager:
                    visible = ApplyPumpFilter(field, elementID);
                    break;
                case DomainElementType.WetWellElementManager:
                    visible = ApplyWetWellFilter(field, elementID);
                    break;
                case DomainElementType.PressureJunctionElementManager:
                    visible = ApplyPressureJunctionFilter(field, elementID);
                    break;
                case DomainElementType.PressurePipeElementManager:
                    visible = ApplyPressurePipeFilter(field, elementID);
                    break;
                case DomainElementType.JunctionChamberElementManager:
                    visible = ApplyJunctionChamberFilter(field, elementID);
                    break;
                case DomainElementType.LateralLinkElementManager:
                    visible = ApplyLateralFilter(field, elementID);
                    break;
                case DomainElementType.TapNodeElementManager:
                    visible = ApplyTapNodeElementFilter(field, elementID);
                    break;
                case DomainElementType.PropertyConnectionElementManager:
                    visible = ApplyPropertyConnectionElementFilter(field, elementID);
                    break;
                case DomainElementType.ScadaElementManager:
                    visible = ApplyScadaElementFilter(field, elementID);
                    break;
                case DomainElementType.PumpStationElementManager:
                    visible = ApplyPumpStationFilter(field, elementID);
                    break;
                case DomainElementType.VariableSpeedPumpBatteryElementManager:
                    visible = ApplyVSPBFilter(field, elementID);
                    break;
                case DomainElementType.AirValveElementManager:
                    visible = ApplyAirValveFilter(field, elementID);
                    break;
                case DomainElementType.LIDElementManager:
                    visible = ApplyLIDFilter(field, elementID);
                    break;
                case DomainElementType.Headwall:
                    return ApplyHeadwallFilter(field, elementID, hasCustomization, customizationVisibilityMap);
                default:
                    visible = true;
                    break;
            }
            return IsFieldCustomized(field.Name, visible, hasCustomization, customizationVisibilityMap);
        }

        /// <summary>
        /// A field that exists only under some choices of a parent enumerated field is shown when
        /// the parent is shown and holds one of those choices. The parent's value is the one a
        /// filter has fixed in FieldNameToEnumValueMap, else enumValue when not -1, else the
        /// element's stored value; the parent's own visibility is kept in
        /// SubEnumFieldNameIsVisibleMap.
        /// </summary>
        protected bool FilterEnumeratedField(bool visible, IDomainField field, int elementID, bool hasCustomization, Dictionary<string, bool> customizationVisibilityMap, int enumValue)
        {
            // A field that is already hidden stays hidden, and no parent lookup is made for it.
            if (!visible)
                return false;

            IEnumeratedTypeMember[] members;
            // A member field has one parent member. A shared member field can list several, and
            // matching any one of them shows it. Fields of any other kind pass through as visible.
            if (field.FieldType.IsEnumeratedMemberField)
                members = new IEnumeratedTypeMember[] { field.FieldType.ParentEnumeratedTypeMember };
            else if (field.FieldType.IsSharedEnumeratedMemberField)
                members = field.FieldType.GetSharedEnumeratedMembers();
            else
                return true;
            if (members == null || members.Length == 0)
                return true;

            // Only the first member's parent type is used to find the parent field, so all listed
            // members are taken to share that parent.
            string parentName = members[0].ParentFieldType.Name;
            IDomainElementField elementField = field as IDomainElementField;
            // The parent is read under the child's own alternative type when the child is an
            // IDomainElementField, and with no alternative type otherwise.
            IField parentField = DomainElementField(parentName, elementField != null ? elementField.AlternativeType.Name : string.Empty);
            if (parentField == null)
                return true;

            bool parentVisible;
            // Parent visibility is computed once per parent name while the map lives, and false
            // results are cached as well as true ones. For nested enumerations the call recurses
            // with enumValue -1, so each ancestor is checked against its own filter and its own
            // parent's value.
            if (!SubEnumFieldNameIsVisibleMap.TryGetValue(parentName, out parentVisible))
            {
                parentVisible = ApplyCustomFilter(parentField, elementID, hasCustomization, customizationVisibilityMap);
                if (parentVisible && parentField is IDomainField)
                    parentVisible = FilterEnumeratedField(true, (IDomainField)parentField, elementID, hasCustomization, customizationVisibilityMap, -1);
                SubEnumFieldNameIsVisibleMap[parentName] = parentVisible;
            }
            if (!parentVisible)
                return false;

            int parentValue;
            if (!FieldNameToEnumValueMap.TryGetValue(parentName, out parentValue))
                parentValue = enumValue != -1 ? enumValue : Convert.ToInt32(parentField.GetValue(elementID));

            // For example, with members whose EnumerationValue is 1 and 2 and a stored parent
            // value of 2, the field is shown. If FieldNameToEnumValueMap fixes the parent at 3,
            // the field is hidden despite the stored 2.
            foreach (IEnumeratedTypeMember member in members)
            {
                if (Convert.ToInt32(member.EnumerationValue) == parentValue)
                    return true;
            }
            return false;
        }

        #endregion

        #region DomainElementEditorModelBase

        /// <summary>
        /// This editor does not add or remove elements. Editing follows the project's own
        /// AllowEdit.
        /// </summary>
        public override bool AllowNew
        {
            get { return false; }
        }

        public override bool AllowEdit
        {
            get { return Project.AllowEdit; }
        }

        public override bool AllowRemove
        {
            get { return false; }
        }

        /// <summary>
        /// While the pump editor form is open the dispose is only recorded (see EditPumpIDs);
        /// otherwise the channel handlers are removed before the base dispose.
        /// </summary>
        public override void Dispose()
        {
            // On this path the channel handlers stay attached and base.Dispose is not called, so
            // the model keeps receiving events until Dispose runs again with AllowDispose true.
            if (!AllowDispose)
            {
                DisposeAttempted = true;
                return;
            }

            // Removing a newly created delegate works because delegates compare equal when their
            // target and method match.
            if (m_modelingElementEventChannel != null)
                m_modelingElementEventChannel.ElementsChanged -= new DomainElementsChangeHandler(ModelingElementEventChannel_ElementsChanged);
            if (m_scenarioEventChannel != null)
                m_scenarioEventChannel.ScenarioChanged -= new ScenarioManagerChangeHandler(ScenarioEventChannel_ScenarioChanged);
            if (Project != null && Project.ProjectManager != null)
                Project.ProjectManager.ProjectChanged -= new ProjectEventHandler(ProjectManager_ProjectChanged);
            if (m_supportElementEventChannel != null)
                m_supportElementEventChannel.ElementsChanged -= new DomainElementsChangeHandler(SupportElementEventChannel_ElementsChanged);
            if (m_flexTableEditorModel != null)
                m_flexTableEditorModel.ItemsChanged -= new ItemsChangedEventHandler(FlexTableEditorModel_ItemsChanged);

            base.Dispose();
        }

        #endregion

        #region ITableEditorModel

        /// <summary>
        /// Sorting and column width resizing are supported. Column reordering, row reordering, row
        /// height resizing and column label editing are not.
        /// </summary>
        public virtual bool SupportsSorting
        {
            get { return true; }
        }

        public bool SupportsColumnReordering
        {
            get { return false; }
        }

        public bool SupportsRowReordering
        {
            get { return false; }
        }

        public bool SupportsRowHeightResizing
        {
            get { return false; }
        }

        public bool SupportsColumnLabelEditing
        {
            get { return false; }
        }

        public bool SupportsColumnWidthResizing
        {
            get { return true; }
        }

        public IList ColumnDefinitions
        {
            get { return m_listColumnDefinitions; }
        }

        public virtual string GetRowLabelAt(int position)
        {
            if (position == ElementEditorModelBase.NO_POSITION)
                return "";

            // IDs of 0 or less give an empty label.
            int elementId = ElementIdAt(position);
            if (elementId > 0)
                return elementId.ToString() + ":  " + LabelField.GetValue(elementId).ToString();

            return "";
        }

        #endregion

        #region IPropertyGridEditorModel / IReportEditorModel

        /// <summary>
        /// The definitions a property grid or report shows: the editable ones not hidden by the
        /// filters, then the results.
        /// </summary>
        public virtual IList FilteredFieldDefinitions()
        {
            // The capacity covers every definition, but only the editable ones that pass the
            // one-argument ApplyCustomFilter are kept. The results are appended afterward without
            // filtering, through an ArrayList cast because IList has no AddRange.
            IList list = new ArrayList(FieldDefinitions.Count + ResultFieldDefinitions.Count);
            foreach (IFieldDefinition fieldDefinition in FieldDefinitions)
            {
                if (ApplyCustomFilter(fieldDefinition))
                    list.Add(fieldDefinition);
            }
            ((ArrayList)list).AddRange(ResultFieldDefinitions);
            return list;
        }

        public virtual IList ReportFieldDefinitions()
        {
            // Reports show exactly the definitions the property grid shows.
            return FilteredFieldDefinitions();
        }

        public string ReportTypeKey
        {
            get { return Name; }
        }

        public string ElementLabel
        {
            // The label of the current ElementId. The cast requires the label field to hold a
            // string.
            get { return (string)LabelField.GetValue(ElementId); }
        }

        public virtual IReportGenerator NewReportGenerator(int elementId)
        {
            // The report is built for the active scenario and uses ReportFieldDefinitions, so a
            // subclass that overrides that list changes the report's contents.
            return Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportGenerator.NewReportGenerator(Name, ElementLabel, Project.DomainDataSet.ScenarioManager.ActiveScenarioID, elementId, ReportFieldDefinitions(), true);
        }

        /// <summary>
        /// No element results section: the report carries the element's own fields only.
        /// </summary>
        public virtual ReportSectionCollection NewElementResultsReportSection(HmIDCollection ids)
        {
            // Returns an empty collection rather than null, so callers can iterate it directly.
            return new ReportSectionCollection();
        }

        #endregion

        #region INetworkSelectableTableEditorModel / IGlobalEditableEditorModel / IFlexTableWrapperedEditorModel

        public virtual HmIDCollection AlternativeSelectedIds()
        {
            // Returns a new, empty collection on every call.
            return new HmIDCollection();
        }

        public virtual void UpdateElementIDs(HmIDCollection ids)
        {
            ElementIds = ids;
            // An empty selection reapplies the sort/filter, so the table falls back to its
            // unfiltered set instead of showing nothing.
            if (ElementIds.Count == 0)
                ApplySortFilter();
            // An ItemsReset with an empty list tells listeners to reload the whole table rather
            // than individual rows.
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
        }

        public bool IsGlobalEditing
        {
            // An auto-property, so it is false until a caller sets it.
            get;
            set;
        }

        /// <summary>
        /// The flex table's content changes reset the solver cache (FlexTableEditorModel_ItemsChanged).
        /// </summary>
        public void InitializeUsingWrapper(IFlexGridTableEditorModel tableModel)
        {
            // The old model is detached before the swap, so calling this twice leaves one
            // subscription, and passing null detaches the current model without attaching another.
            if (m_flexTableEditorModel != null)
                m_flexTableEditorModel.ItemsChanged -= new ItemsChangedEventHandler(FlexTableEditorModel_ItemsChanged);
            m_flexTableEditorModel = tableModel;
            if (m_flexTableEditorModel != null)
                m_flexTableEditorModel.ItemsChanged += new ItemsChangedEventHandler(FlexTableEditorModel_ItemsChanged);
        }

        #endregion
    }
}
