/*
 * Base editor model for storm-sewer elements. It builds the field definitions that a property
 * grid, a table or a report shows, picks which of them are visible for the current values, and
 * opens the dialogs that edit collection fields. The constructor builds the field definitions
 * once, and for tables also the column definitions. Subclasses then call the Filtered... helpers
 * to assemble the visible list from those definitions, often showing a group of fields only when a
 * bool or enum field has a given value. Edit handlers hang off the definitions as extra commands:
 * after a dialog they either sort and store the result, or roll back with CancelEdit and BeginEdit
 * and raise ItemsModified for the current position. Report support groups the selected elements by
 * subnetwork outfall into one section per outfall, and removes null sections and null field
 * definitions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Drawing.Control.EditorModel.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Mapping.Forms;
using Syrofen.Mapping.Support;
using Syrofen.Water.Forms.Application;
using Syrofen.Water.Forms.EditorModel.Collections.Components.LogicalControls;
using Syrofen.Water.Forms.Support.Components.LogicalControls;
using Syrofen.Calculations.StormDerivedEngine;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.StormSewer.Application;
using Syrofen.StormSewer.Application.Support;
using Syrofen.StormSewer.EditorModel.Collections;
using Syrofen.StormSewer.EditorModel.Collections.SWMM;
using Syrofen.StormSewer.Forms.Domain;
using Syrofen.StormSewer.Forms.EngineeringLibraries;
using Syrofen.StormSewer.Forms.SWMM;
using Syrofen.StormSewer.Library.StormEvents;
using Syrofen.StormSewer.Support.Actions;
using Syrofen.StormSewer.Support.Actions.Components;
using Syrofen.StormSewer.Support.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Calculations.StormSewer.Domain;
using Form = System.Windows.Forms.Form;
using DialogResult = System.Windows.Forms.DialogResult;

namespace Syrofen.StormSewer.EditorModel.Domain
{
    /// <summary>
    /// Abstract base that serves both as a single-element property grid model and as a multi-row
    /// table model. Subclasses supply ElementResultsFields and call the protected New...,
    /// Initialize... and Filtered... helpers from their own overrides. Several methods behave
    /// differently when this model is an IPropertyGridEditorModel or an
    /// IAlternativeTableEditorModel, or when Manager is an IPrototypeDomainElementManager.
    /// Prototype managers get no topology, subnetwork, system flow or pollutant result definitions.
    /// </summary>
    [TypeConverter(typeof(ElementEditorModelTypeConverter))]
    [DefaultProperty("Label")]
    public abstract class StormSewerElementEditorModelBase : GraphicalDomainElementEditorModelBase, IReportEditorModelEx, INetworkSelectableTableEditorModel
    {
        /// <summary>
        /// Label field of the modeling element. It is fetched on the first read of LabelField and
        /// reused by every later GetRowLabelAt call.
        /// </summary>
        private IField m_fieldLabel;
        /// <summary>
        /// Cached TimeAnalysisType calculation-options field. Only the TimeAnalysisField branch
        /// that does not return early fills it, so it can stay null for the model's whole lifetime.
        /// </summary>
        private IField m_fieldTimeAnalysis;
        /// <summary>
        /// Steady-state result field names mapped to their fields. It is built on the first read of
        /// SteadyStateResultsMap and consulted by IncludeResultField.
        /// </summary>
        private IDictionary<string,IField> m_mapSteadyStateResults;
        /// <summary>
        /// Alternative fields keyed by a Pair of field name and alternative type name. Only
        /// DomainElementField fills it, and only when this model is an
        /// IAlternativeTableEditorModel. SetActiveAlternativeID walks it to retarget entries that
        /// already exist.
        /// </summary>
        private IDictionary m_FieldsDictionary = new Hashtable();
        /// <summary>
        /// Active alternative ID per alternative type name, written by SetActiveAlternativeID.
        /// GetActiveAlternativeID returns 0 for a name that was never set.
        /// </summary>
        private IDictionary m_AlternativeIDsDictionary = new Hashtable();
        /// <summary>
        /// Column definitions for table use. InitializeColumnDefinitions fills it only when the
        /// constructor is told this is a table model; otherwise it stays null and ColumnDefinitions
        /// returns null.
        /// </summary>
        protected IList m_listColumnDefinitions;
        /// <summary>
        /// Copied from the storm-sewer project on first use by the DomainEditorModelFieldsSupported
        /// property, then reused.
        /// </summary>
        private DomainEditorModelFieldsSupported m_DomainEditorModelFieldsSupported;
        /// <summary>
        /// Engine calculation-options type name given to the longer constructor. It is assigned
        /// only after field and column initialization, so overrides called during construction
        /// still see its initial value.
        /// </summary>
        private string m_productEngineCalcOptionsTypeName = string.Empty;

        /// <summary>
        /// Returns the fields of the element results table and, through columnWidths, one width per
        /// field. NewElementResultsReportSection reads columnWidths[i] for every field index, so
        /// the array must be at least as long as the returned collection.
        /// </summary>
        protected abstract FieldCollection ElementResultsFields(out int[] columnWidths);

        /// <summary>
        /// Builds the field definitions first, then, for a table model, the column definitions,
        /// because InitializeColumnDefinitions walks FieldDefinitions. Both are virtual calls made
        /// from this base constructor, so subclass overrides run before any subclass constructor
        /// body: subclass field initializers have already run, but values set inside subclass
        /// constructor bodies are not there yet.
        /// </summary>
        public StormSewerElementEditorModelBase(string aname, int elementTypeID, IModelingElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel achannel, UndoManager aundomanager, IDomainProject aprojectDomain, IApplicationModel aapplicationmodel, IGraphicalParentFormUIModel parentFormUIModel, bool isTableModel, string productEngineCalcOptionsTypeName)
            : base(aname, elementTypeID, amanager, anpm, achannel, aundomanager, aprojectDomain, aapplicationmodel, parentFormUIModel)
        {
            InitializeFieldDefinitions();
            if (isTableModel)
                InitializeColumnDefinitions();
            m_productEngineCalcOptionsTypeName = productEngineCalcOptionsTypeName;
        }

        /// <summary>
        /// Overload for callers without an engine type name; it forwards string.Empty as that name.
        /// </summary>
        public StormSewerElementEditorModelBase(string aname, int elementTypeID, IModelingElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel achannel, UndoManager aundomanager, IDomainProject aprojectDomain, IApplicationModel aapplicationmodel, IGraphicalParentFormUIModel parentFormUIModel, bool isTableModel)
            : this(aname, elementTypeID, amanager, anpm, achannel, aundomanager, aprojectDomain, aapplicationmodel, parentFormUIModel, isTableModel, string.Empty)
        {
        }

        /// <summary>
        /// For element type 6, returns every integer value of the Hydrologic_OutflowNode field in
        /// the Hydrologic alternative, as returned by GetValues. For any other type it returns an
        /// empty collection. Values are added in enumeration order with no duplicate check, unlike
        /// UpdateElementIDs, so the same value can appear more than once.
        /// </summary>
        public virtual HmIDCollection AlternativeSelectedIds()
        {
            if (ElementTypeID == 6)
            {
                IField fieldAlternativeCatchmentID = Manager.DomainDataSet.FieldManager.DomainElementField("Hydrologic_OutflowNode", "Hydrologic", "Catchment");
                IHmIDToObjectDictionary values = (IHmIDToObjectDictionary)fieldAlternativeCatchmentID.GetValues();
                HmIDCollection alternativeSelectedIds = new HmIDCollection(values.Count);
                IHmIDToObjectDictionaryEnumerator enumerator = values.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    // Values that are null or not an int are skipped rather than converted, so
                    // they add nothing to the result.
                    if (enumerator.Value != null && enumerator.Value is int)
                    {
                        alternativeSelectedIds.Add((int)enumerator.Value);
                    }
                }
                return alternativeSelectedIds;
            }
            else
            {
                return new HmIDCollection();
            }
        }

        /// <summary>
        /// Retargets the model to one element. The id list is replaced by that single id, then
        /// EndEdit closes the current edit and BeginEdit opens a fresh one, so later edits apply to
        /// the new element. Calling BeginEdit without EndEdit would leave the previous edit open.
        /// </summary>
        public void UpdatePrototypeID(int id)
        {
            ElementIds.Clear();
            ElementIds.Add(id);
            this.EndEdit();
            this.BeginEdit();
        }

        /// <summary>
        /// Replaces the rows this model shows. For element types other than 6 the given ids are
        /// used as they are. For type 6 the ids are read as Hydrologic_OutflowNode values: each is
        /// looked up through a filter on that field, and the elements that point to it become the
        /// rows. Either way, an empty result calls ApplySortFilter, and an ItemsReset event with an
        /// empty list tells bound views to reload everything.
        /// </summary>
        public virtual void UpdateElementIDs(HmIDCollection ids)
        {
            if (ElementTypeID != 6)
            {
                this.ElementIds = ids;
                if (this.ElementIds.Count == 0)
                    this.ApplySortFilter();
            }
            else
            { 
                // Example for type 6: ids [10, 10, 20], where elements 3 and 4 have outflow node
                // 10 and element 8 has 20, give [3, 4, 8]. The second 10 finds 3 and 4 again, but
                // addedIds already holds them, so they are not repeated. The order is first
                // appearance.
                HmIDCollection alternativeIds = new HmIDCollection(ids.Count);
                IField fieldAlternativeCatchmentID = Manager.DomainDataSet.FieldManager.DomainElementField("Hydrologic_OutflowNode", "Hydrologic", "Catchment");
                IHmIDToObjectDictionary addedIds = new HmIDToObjectHashtable(ids.Count);
                for (int i = 0; i < ids.Count; i++)
                {
                    // The empty sort context leaves the order to SelectElementIDs. A new filter is
                    // built for each id, so each query matches exactly one outflow node value.
                    SortContextCollection sortContextCollection = new SortContextCollection();

                    FilterContextCollection filterContextCollection = new FilterContextCollection();
                    filterContextCollection.Add(fieldAlternativeCatchmentID, ComparisonOperator.EqualTo, ids[i]);

                    HmIDCollection nonHydrologicSubnetworkOutfallCollection = (HmIDCollection)((ISelectableManager)Manager).SelectElementIDs(sortContextCollection, filterContextCollection); 

                    if (nonHydrologicSubnetworkOutfallCollection.Count > 0)
                    {
                        for (int j = 0; j < nonHydrologicSubnetworkOutfallCollection.Count; j++)
                        {
                            if (!addedIds.Contains(nonHydrologicSubnetworkOutfallCollection[j]))
                            { 
                                addedIds.Add(nonHydrologicSubnetworkOutfallCollection[j], null);
                                alternativeIds.Add(nonHydrologicSubnetworkOutfallCollection[j]);
                            }
                        }
                    }
                }

                // For type 6 the selection is set as well as the rows, so the selected ids match
                // the mapped elements shown rather than the outflow node ids passed in.
                this.SelectedIds = alternativeIds;
                this.ElementIds = alternativeIds;
                if (this.ElementIds.Count == 0)
                    this.ApplySortFilter();
            }

            // Raised on both branches, after ElementIds has been replaced.
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
        }

        /// <summary>
        /// Builds one results report section per subnetwork outfall of the given elements.
        /// </summary>
        public virtual ReportSectionCollection NewElementResultsReportSection(HmIDCollection ids)
        {
            // Groups the selected ids by subnetwork outfall. Each map entry becomes one report
            // section, in the order the Hashtable enumerates its keys, which is not sorted by
            // outfall id.
            IDictionary outfallIDMap = CreateOutfallIDMap(ids);
            IDictionaryEnumerator outfallIDMapEnumerator = outfallIDMap.GetEnumerator();

            int[] columnWidths;
            // The column layout is fetched once, and the same fields and widths are copied into
            // every section's field list.
            FieldCollection outfallFields = ElementResultsFields(out columnWidths);

            ReportSectionCollection reportSection = new ReportSectionCollection();

            // Label field used to title each section. It is looked up with the type argument 5 and
            // read with the outfall's element id.
            IField labelField = Manager.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, 5);

            // index advances once per map entry, so the element made current for the nth section
            // is ids[n]. Every key comes from one of the ids, so the map never has more entries
            // than ids and the index stays in range.
            int index = 0;
            while (outfallIDMapEnumerator.MoveNext())
            {
                // Each section points the model at one element and resets its position. After the
                // loop, ElementIds therefore holds only the element used for the last section.
                this.ElementIds.Clear();
                this.ElementIds.Add(ids[index++]);
                this.InitializePosition();
               
                // Configure ElementResultsCollectionField
                ElementResultsCollectionField elementResultsCollectionField = new ElementResultsCollectionField();
                // GetValue(0) returns the list manager of this new collection field. The columns
                // are added first, then the element ids that form the section's rows.
                IElementResultsCollectionFieldListManager elementResultsFieldList = (IElementResultsCollectionFieldListManager) elementResultsCollectionField.GetValue(0);
                for (int i = 0; i < outfallFields.Count; i++)
                    elementResultsFieldList.AddField(outfallFields[i], columnWidths[i]);

                HmIDCollection idsInSection = (HmIDCollection)outfallIDMapEnumerator.Value;
                for (int i = 0; i < idsInSection.Count; i++)
                {
                    elementResultsFieldList.AddElementID(idsInSection[i]);
                }

                // Key 0 collects the elements whose outfall value was not an int (see
                // UniqueSubnetworkOutfallIDs). Any key not above 0 keeps the bracketed none text
                // instead of a looked-up label.
                int outfallID = (int)outfallIDMapEnumerator.Key;
                string label = TextManager.Current["noneWithBrackets"];
                if (outfallID > 0)
                {
                    label = (string)labelField.GetValue(outfallID);
                }

                // Ties the new results field to an ElementResultsTableEditorModel and supplies an
                // empty list manager for it. The section reads its rows from
                // elementResultsCollectionField, filled above.
                ICollectionFieldDefinition collectionDefinition = new CollectionDomainFieldDefinition(Name,
                                                                                            typeof(ElementResultsTableEditorModel),
                                                                                            this, NumericPresentationManager,
                                                                                            elementResultsCollectionField,
                                                                                            elementResultsCollectionField.Name,
                                                                                            elementResultsCollectionField.GetEmptyCollectionFieldListManager(),
                                                                                            new CollectionEventArgs(ApplicationModel));

                // The definition name is the section key, and the title comes from
                // SectionLabel(string), which subclasses may override.
                ICollectionReportSection collectionReportSection = new XtraReportCollectionSection(collectionDefinition.Name, 
                    SectionLabel(label), null, collectionDefinition);

                // Each section is a bordered table whose cells wrap and whose widths are in
                // characters. There is no page break between sections, and each section has its
                // own group header.
                collectionReportSection.UseBorders = true;
                collectionReportSection.WrapTable = true;
                collectionReportSection.UseColumnWidthInCharacters = true;
                collectionReportSection.AddPageBreak = false;
                collectionReportSection.DisplayGroupHeader = true;
                collectionReportSection.UseGroupHeader = true;

                // Font settings come from the virtual font properties, so a subclass can change
                // the report font without touching this method.
                collectionReportSection.UseCustomFont = UseCustomFont;
                collectionReportSection.FontFamilyName = FontFamilyName;
                collectionReportSection.FontSize = FontSize;

                reportSection.Add(collectionReportSection);
            }
            return reportSection;
        }

        /// <summary>
        /// Returns the alternative id last set for the type name, or 0 if none was set.
        /// DomainElementField uses it when it first creates an alternative field.
        /// </summary>
        public int GetActiveAlternativeID(string alternativeTypeName)
        {
            if (m_AlternativeIDsDictionary.Contains(alternativeTypeName))
                return (int)m_AlternativeIDsDictionary[alternativeTypeName];
            return 0;
        }

        /// <summary>
        /// Stores the id and pushes it into every cached alternative field of that type, so fields
        /// created before the call follow the new alternative too. Fields created later pick it up
        /// through GetActiveAlternativeID.
        /// </summary>
        public void SetActiveAlternativeID(string alternativeTypeName, int alternativeID)
        {
            m_AlternativeIDsDictionary[alternativeTypeName] = alternativeID;

            IDictionaryEnumerator enumerator = m_FieldsDictionary.GetEnumerator();
            while (enumerator.MoveNext())
            {
                // The key's Second holds the alternative type name, as built in
                // DomainElementField, and the cast assumes every key in the cache is such a Pair.
                if ((string) ((Pair)enumerator.Key).Second == alternativeTypeName)
                    ((IAlternativeField)enumerator.Value).ActiveAlternativeID = alternativeID;
            }
        }

        #region INetworkSelectableTableEditorModel Members
        
        #region Map-Editor Support - In-Place Adding/Removing is not supported in Editor Model Tables.
        /// <summary>
        /// These tables never add or remove rows in place. Editing is allowed only while the
        /// project allows it.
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
        /// Starts with room for one id, the single-element property grid case. Table models replace
        /// the collection through UpdateElementIDs.
        /// </summary>
        protected override void InitializeElementIds()
        {
            ElementIds = new HmIDCollection(1);
        }
        #endregion
        #endregion

        #region IReportEditorModel Members

        /// <summary>
        /// The model's name is used as the report type key, so two models with the same name share
        /// a report type.
        /// </summary>
        public string ReportTypeKey
        {
            get { return this.Name; }
        }

        /// <summary>
        /// Label of the current element. It reads ElementId on each call, so it follows the current
        /// position rather than a fixed element.
        /// </summary>
        public string ElementLabel
        {
            get { return (string)Manager.ModelingElementField("Label").GetValue(ElementId); }
        }

        public bool SupportsRowReordering
        {
            get { return false; }
        }

        public bool SupportsColumnReordering
        {
            get { return false; }
        }

        /// <summary>
        /// Virtual so that a subclass can turn sorting off. The other capability flags here are
        /// fixed.
        /// </summary>
        public virtual bool SupportsSorting
        {
            get { return true; }
        }

        public bool SupportsColumnWidthResizing
        {
            get { return true; }
        }

        public bool SupportsColumnLabelEditing
        {
            get { return false; }
        }

        public bool SupportsRowHeightResizing
        {
            get { return false; }
        }

        public int RowHeaderColumnWidthInCharacters
        {
            get { return 15; }
        }

        /// <summary>
        /// Null unless InitializeColumnDefinitions ran, which happens only for table models.
        /// </summary>
        public IList ColumnDefinitions
        {
            get { return m_listColumnDefinitions; }
        }
        
        #endregion

        #region ISyrofenReportable Overriden Members

        /// <summary>
        /// Returning false means ReportFieldDefinitions never adds a results summary section unless
        /// a subclass overrides this.
        /// </summary>
        protected override bool HasResultsSummarySection
        {
            get { return false; }
        }

        /// <summary>
        /// Name of the result field the base class uses for the element's current
        /// calculation-messages flag.
        /// </summary>
        protected override string HasCalculationMessagesNowFieldName
        {
            get { return "DomainElementResults_HasCalculationMessagesNow"; }
        }

        /// <summary>
        /// Returns ApplicationModel. HandleViewWaterQuality uses it to build the water-quality
        /// graph form model.
        /// </summary>
        protected IApplicationModel GetApplicationModel()
        {
            return ApplicationModel;
        }

        /// <summary>
        /// Builds the collection definition for SurfaceDepthAreaList in the Physical alternative,
        /// with an extra command that opens EditSurfaceElevAreaList. That editor calls this method
        /// again to get its second definition.
        /// </summary>
        protected CollectionDomainFieldDefinition NewSurfaceElevAreaListFieldDefinition()
        {
            IField field = DomainElementField("SurfaceDepthAreaList","Physical");
            CollectionDomainFieldDefinition collectionDefinition = new CollectionDomainFieldDefinition(field.Name, typeof(SurfaceElevAreaListCollectionTableEditorModel),
                                                                                                       this, NumericPresentationManager, field,
                                                                                                       new CollectionEventArgs(ApplicationModel));

            collectionDefinition.ExtraEditCommands.Add(new CommandItem(TextManager.Current["dotdotdot"], new SimpleCommand(EditSurfaceElevAreaList)));

            return collectionDefinition;
        }

        /// <summary>
        /// Starts a single element pick on the drawing, restricted to the element
        /// types that are valid as a boundary element.
        /// </summary>
        protected void DoBoundaryNodeSingleSelection()
        {
            // Picking starts only when the project's dataset and this manager's dataset share a
            // file name and an id (see ValidCurrentProject); otherwise the call does nothing.
            if (ValidCurrentProject())
            {
                int[] validPickElementTypes = null;
                int index = -1;

                // The allowed-type array holds four ids, or five when the dataset type defines
                // type 15. index starts at -1 and is incremented before each write, so the ids
                // fill slots 0 to 3, or 0 to 4, with no gap.
                if (!Project.DomainDataSet.DomainDataSetType().DomainElementTypeExists(15))
                {
                    validPickElementTypes = new int[4];
                    
                    index += 1;
                    validPickElementTypes[index] = 2;

                    index += 1;
                    validPickElementTypes[index] = 1;
                                    
                    index += 1;
                    validPickElementTypes[index] = 7;

                    index += 1;
                    validPickElementTypes[index] = 9;
                }
                else
                {
                    validPickElementTypes = new int[5];

                    index += 1;
                    validPickElementTypes[index] = 2;

                    index += 1;
                    validPickElementTypes[index] = 1;

                    index += 1;
                    validPickElementTypes[index] = 7;

                    index += 1;
                    validPickElementTypes[index] = 9;

                    index += 1;
                    validPickElementTypes[index] = 15;
                }
                
                // The picked element is meant for BoundaryElementType_ElementID, and only the
                // types in the array can be picked.
                DoSelectionSinglePick("BoundaryElementType_ElementID", validPickElementTypes);
            }
        }

        /// <summary>
        /// Builds the choice list for a single-element reference field. index is used as an element
        /// id and turned into a row through ElementIds.IndexOf. The field value at that row must be
        /// an int id that still exists in the dataset; the manager for that element's type then
        /// supplies the choices. In every other case the result is an empty list.
        /// </summary>
        protected IList InitializeDomainElementChoiceList(IFieldDefinition afd, int index)
        {
            IList list = new ArrayList(1);
            if (afd is IPositioningFieldDefinition)
            {
                IPositioningFieldDefinition ipfd = (IPositioningFieldDefinition)afd;
                object value = ipfd.GetValueAt(ElementIds.IndexOf(index));
                if (value != null && value is int)
                {
                    int id = (int)value;
                    if (Manager.DomainDataSet.Exists(id))
                    {
                        ModelingElementManagerWrapper listManager = new ModelingElementManagerWrapper(new HmIDCollection(new int[] { id }), Manager.DomainDataSet.DomainElementManager(Manager.DomainDataSet.DomainElementTypeID(id)), true, null, Project.Options.ElementIdentifierFormat);
                        return listManager.AvailableChoices(afd, index);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Starts a single element pick on the drawing, restricted to ponds.
        /// </summary>
        protected void DoPondSingleElementSelection()
        {
            if (ValidCurrentProject())
            {
                // Only type 7 elements can be picked, and the target field is
                // Physical_UpstreamPondID.
                DoSelectionSinglePick("Physical_UpstreamPondID", new int[] { 7 });
            }
        }

        /// <summary>
        /// Builds the read-only sectional results collection of a link, with a command that opens
        /// EditLinkSectionalResults. The first call also adds a read-only SectionsResultsCount
        /// definition. The name check stops later calls, such as the one EditLinkSectionalResults
        /// makes, from adding it twice.
        /// </summary>
        protected CollectionDomainFieldDefinition NewSectionsResultsCollection()
        {
            IField field = ResultField("SectionsResults", "SectionalLinkResults");
            CollectionDomainFieldDefinition collectionDefinition = new CollectionDomainFieldDefinition(field.Name, 
                                                                                                        typeof(LinkSectionalResultsCollectionTableEditorModel),
                                                                                                        this, NumericPresentationManager, field,
                                                                                                        field.Name, null,
                                                                                                        new CollectionEventArgs(ApplicationModel));

            collectionDefinition.ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditSectionalResults"], new SimpleCommand(EditLinkSectionalResults)));

            if (FieldDefinitionNamed("SectionsResultsCount") == null)
            {
                IField fieldCount = ResultField("SectionsResultsCount", "SectionalLinkResults");

                FieldDefinitions.Add(new DomainFieldDefinition(this,
                                                               fieldCount,
                                                               fieldCount.Name,
                                                               0));

                ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
            }

            return collectionDefinition;
        }

        /// <summary>
        /// Starts a single element pick on the drawing, restricted to the element
        /// types that are valid as a receiving node.
        /// </summary>
        protected void DoReceivingNodeSingleSelection()
        {
            // Same pattern as DoBoundaryNodeSingleSelection, but type 5 replaces type 7 and the
            // target field is Hydrologic_ReceivingNode. Type 15 is included only when the dataset
            // type defines it.
            if (ValidCurrentProject())
            {
                int[] validPickElementTypes = null;
                int index = -1;
                if (!Project.DomainDataSet.DomainDataSetType().DomainElementTypeExists(15))
                {
                    validPickElementTypes = new int[4];
                    
                    index += 1;
                    validPickElementTypes[index] = 2;

                    index += 1;
                    validPickElementTypes[index] = 1;

                    index += 1;
                    validPickElementTypes[index] = 9;

                    index += 1;
                    validPickElementTypes[index] = 5;
                }
                else
                {
                    validPickElementTypes = new int[5];

                    index += 1;
                    validPickElementTypes[index] = 2;

                    index += 1;
                    validPickElementTypes[index] = 1;

                    index += 1;
                    validPickElementTypes[index] = 9;

                    index += 1;
                    validPickElementTypes[index] = 5;

                    index += 1;
                    validPickElementTypes[index] = 15;
                }
                DoSelectionSinglePick("Hydrologic_ReceivingNode", validPickElementTypes);
            }
        }

        /// <param name="astringFieldname"></param>
        /// <param name="avalidTypeIds"></param>
        protected void DoSelectionSinglePick(string astringFieldname, params int[] avalidTypeIds)
        {
            SelectionSinglePick singlePick = new SelectionSinglePick(Manager.DomainDataSet, this, astringFieldname, avalidTypeIds);
            Form dialog = new SelectFromDrawingAssistanceForm(singlePick, base.ParentFormUIModel.LayoutController.FeatureManager);
            dialog.Show();

            if (this.ParentFormUIModel.LayoutController.FeatureManager.PlatformType == PlatformType.StandAlone)
            {
                ((StandAloneFeatureManagerBase)this.ParentFormUIModel.LayoutController.FeatureManager).DoSingleElementPick(singlePick);
            }
            else
            {
                base.ParentFormUIModel.LayoutController.FeatureManager.DoSinglePick(
                    singlePick, false, "Select entity:"); 
            }
        }

        /// <summary>
        /// Builds the editable pollutograph collection definition, with an edit command that opens
        /// HandleEditPollutographCollection. Unlike the treatment and sectional-results builders,
        /// it adds no count definition.
        /// </summary>
        protected CollectionDomainFieldDefinition NewPollutographCollectionFieldDefinition()
        {
            IEditField field =
                EditableDomainElementField("PollutographCollection", "WaterQuality");
            CollectionDomainFieldDefinition collectionDefinition = new CollectionDomainFieldDefinition(field.Name,
                                                                                                        typeof(PollutographCollectionTableEditorModel),
                                                                                                        this, 
                                                                                                        NumericPresentationManager,
                                                                                                        field,
                                                                                                        field.Name,
                                                                                                        new CollectionEventArgs(ApplicationModel));

            collectionDefinition.ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditPollutograph"], new SimpleCommand(HandleEditPollutographCollection)));
            return collectionDefinition;
        }

        /// <summary>
        /// Builds the treatment collection definition and, once per model, a read-only
        /// TreatmentCollectionCount definition. HandleEditTreatmentCollection calls this again for
        /// its second definition, and the name check stops a second count entry.
        /// </summary>
        protected CollectionDomainFieldDefinition NewTreatmentCollection()
        {
            IEditField field =
                EditableDomainElementField("TreatmentCollection", "WaterQuality");
            CollectionDomainFieldDefinition collectionDefinition = new CollectionDomainFieldDefinition(field.Name,
                                                                                                        typeof(TreatmentCollectionTableEditorModel),
                                                                                                        this,
                                                                                                        NumericPresentationManager,
                                                                                                        field,
                                                                                                        field.Name,
                                                                                                        new CollectionEventArgs(ApplicationModel));

            collectionDefinition.ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditPollutograph"], new SimpleCommand(HandleEditTreatmentCollection)));

            if (FieldDefinitionNamed("TreatmentCollectionCount") == null)
            {
                IField fieldCount = DomainElementField("TreatmentCollectionCount", "WaterQuality");

                FieldDefinitions.Add(new DomainFieldDefinition(this,
                                                               fieldCount,
                                                               fieldCount.Name,
                                                               0));

                ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
            }
            return collectionDefinition;
        }

        /// <summary>
        /// Attaches the minor-loss library picker to Physical_CompositeMinorLoss when that
        /// definition exists. It then always appends the minor-loss coefficient collection
        /// definition, so calling it twice appends two.
        /// </summary>
        protected void NewMinorLossFieldDefinitions()
        {
            IFieldDefinition compositeMinorLoss = FieldDefinitionNamed("Physical_CompositeMinorLoss");
            if (compositeMinorLoss != null)
                compositeMinorLoss.ExtraEditCommands.Add(new CommandItem(TextManager.Current["SelectMinorLoss"], new SimpleCommand(SelectMinorLoss)));

            CollectionDomainFieldDefinition collectionDefinition = NewMinorLossCoefficientCollectionFieldDefinition();

            FieldDefinitions.Add(collectionDefinition);
        }

        /// <summary>
        /// Builds the pollutant results collection definition, with a command that opens
        /// HandleViewWaterQuality, and adds a read-only PollutantsCollectionCount definition once.
        /// Manager is cast to IDomainElementManager, so a prototype manager throws
        /// InvalidCastException here.
        /// </summary>
        protected CollectionDomainFieldDefinition AddWaterQualityResultFieldDefinition()
        {
            int scenarioId = Manager.DomainDataSet.ScenarioManager.ActiveScenarioID;
            IResultField pollutantField = (IResultField)((IDomainElementManager)Manager).ResultField("PollutantsCollection", "WaterQualityResults");
            WaterQualityResultsCollectionFieldDefinition cdfd = new WaterQualityResultsCollectionFieldDefinition(pollutantField.Name,
                                                                                                                 typeof(WaterQualityResultsTableEditorModel),
                                                                                                                 this, NumericPresentationManager,
                                                                                                                 pollutantField,
                                                                                                                 pollutantField.Name,
                                                                                                                 Project,
                                                                                                                 new CollectionEventArgs(ApplicationModel));

            cdfd.ExtraEditCommands.Add(new CommandItem(TextManager.Current["ViewWaterQualityResults"], new SimpleCommand(HandleViewWaterQuality)));
            
            if (FieldDefinitionNamed("PollutantsCollectionCount") == null)
            {
                IField fieldCount = ResultField("PollutantsCollectionCount", "WaterQualityResults");

                FieldDefinitions.Add(new DomainFieldDefinition(this, fieldCount, fieldCount.Name, 0));

                ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
            }
            return cdfd;
        }

        /// <summary>
        /// Builds the inflow list definition with a command that opens EditInflowCollection.
        /// EditInflowCollection calls this again to get the definition its form model uses for
        /// reporting.
        /// </summary>
        protected CollectionDomainFieldDefinition NewInflowCollectionFieldDefinition()
        {
            IField elementField = DomainElementField("InflowList", "InfiltrationAndInflow");
            CollectionDomainFieldDefinition collectionDefinition = new InflowListCollectionFieldDefinition(elementField.Name,
                                                                                                           typeof(InflowListCollectionTableEditorModel),
                                                                                                           this, NumericPresentationManager,
                                                                                                           elementField, elementField.Name,
                                                                                                           new CollectionEventArgs(Project.ProjectManager.ApplicationModel));

            collectionDefinition.ExtraEditCommands.Add(new CommandItem(TextManager.Current["dotdotdot"], new SimpleCommand(EditInflowCollection)));
            return collectionDefinition;
        }

        /// <summary>
        /// Looks up InflowList through the prototype manager's field lookup, then sorts that
        /// element's hydrographs with the field-based overload.
        /// </summary>
        protected void SortInflowCollection(IPrototypeDomainElementManager amanagerPtototypeDomain, int aintElementId)
        {
            IField mylistField = amanagerPtototypeDomain.PrototypeDomainElementField("InflowList", "InfiltrationAndInflow");
            SortInflowCollection(mylistField, aintElementId);
        }

        /// <summary>
        /// Domain-manager counterpart of the prototype overload. EditInflowCollection picks between
        /// the two by the runtime type of Manager.
        /// </summary>
        protected void SortInflowCollection(IDomainElementManager amanagerDomain, int aintElementId)
        {
            IField myIfield = amanagerDomain.DomainElementField("InflowList", "InfiltrationAndInflow");
            SortInflowCollection(myIfield, aintElementId);
        }

        /// <summary>
        /// Sorts by ascending time the hydrograph of every inflow row whose type is
        /// HydrographLoadType. Each hydrograph list is then written back to its field, and finally
        /// the whole inflow list, so the collection editor model sees the sorted data. Rows of
        /// other types are left as they are, and an empty inflow list writes nothing back.
        /// </summary>
        protected void SortInflowCollection(IField inflowCollectionField, int aintElementId)
        {
            ICollectionFieldListManager inflowCollection = (ICollectionFieldListManager) (inflowCollectionField).GetValue(aintElementId);
            if (inflowCollection.Count > 0)
            {
                IField typeField = inflowCollection.Field("InflowType");
                IField indexField = inflowCollection.Field("HydrographLoadType_HydrographIndex");

                for (int i = 0; i < inflowCollection.Count; i++)
                {
                    InflowTypeEnum currentType = (InflowTypeEnum)typeField.GetValue(i);
                    if (currentType == InflowTypeEnum.HydrographLoadType)
                    {
                        // Sort index hydrograph
                        int hydrographindex = (int)indexField.GetValue(i);
                        // Each hydrograph row reaches its own hydrograph collection field through
                        // the element id and its hydrograph index.
                        IField collectionHydrographField = ((IInflowListCollectionField)inflowCollectionField).GetHydrographFieldFor(aintElementId, hydrographindex);

                        ICollectionFieldListManager collectionHydrographList = (ICollectionFieldListManager)collectionHydrographField.GetValue(aintElementId);
                        IField timeField = collectionHydrographList.Field("InflowHydrographList_HydrographTime");
                        IField valueField = collectionHydrographList.Field("InflowHydrographList_HydrographFlow");

                        SortContext sortContext = new SortContext(timeField, SortOrder.Ascending);

                        SortContextCollection sortContextCollection = new SortContextCollection(1);
                        sortContextCollection.Add(sortContext);

                        // SelectElementIDs returns the row ids in ascending time order; they are
                        // used as row indexes for reading. The id collection is disposed when the
                        // using block ends.
                        using (IHmIDDelayedCollection sortedHydrographIDs = ((ISelectableManager)collectionHydrographList).SelectElementIDs(sortContextCollection, new FilterContextCollection()))
                        {
                            // Fill up values.
                            double[] timevalues = new double[sortedHydrographIDs.Count];
                            double[] flownalues = new double[sortedHydrographIDs.Count];
                            
                            // Values are read in sorted order and written back by position j, so
                            // row 0 ends up with the earliest time. Example: times [2, 0, 1] with
                            // flows [a, b, c] come back as rows 1, 2, 0 and are rewritten as times
                            // [0, 1, 2] and flows [b, c, a]. Time and flow move together, so each
                            // pair stays matched.
                            for (int j = 0; j < sortedHydrographIDs.Count; j++)
                            {
                                timevalues[j] = (double)timeField.GetValue(sortedHydrographIDs[j]);
                                flownalues[j] = (double)valueField.GetValue(sortedHydrographIDs[j]);
                            }
                      
                            // Sorting by ascending time
                            for (int j = 0; j < sortedHydrographIDs.Count; j++)
                            {
                                ((IEditField)timeField).SetValue(j, timevalues[j]);
                                ((IEditField)valueField).SetValue(j, flownalues[j]);
                            }
                      
                            // Need to propagate sorted collection back out to collection editor model.
                            ((IEditField)collectionHydrographField).SetValue(aintElementId, collectionHydrographList);
                        }
                    }
                }

                // Need to propagate sorted collection back out to collection editor model.
                ((IEditField)inflowCollectionField).SetValue(aintElementId, inflowCollection);
            }
        }
        /// <summary>
        /// Opens the inflow editor for the current element. Before the dialog is shown, the current
        /// InflowList and InflowHydrographList values are read so they can be written back if the
        /// dialog is not accepted. After OK the hydrographs are sorted by time instead. The dialog
        /// is disposed in finally, whatever the result.
        /// </summary>
        protected void EditInflowCollection()
        {
            CollectionDomainFieldDefinition fieldDefinition = (CollectionDomainFieldDefinition)FieldDefinitionNamed("InflowList");
            // The definition's editor model is moved to this model's position, so the dialog edits
            // the current row.
            fieldDefinition.EditorModel.Position = Position;

            InflowCollectionEditorForm dialog = new InflowCollectionEditorForm(NewCollectionFormModelElementInfo(fieldDefinition, 
                                                                                                                 NewInflowCollectionFieldDefinition(),
                                                                                                                 "35017",
                                                                                                                 this,
                                                                                                                 ApplicationModel, ElementId, ElementTypeID));


            IField oldInflowCollectionField = DomainElementField("InflowList", "InfiltrationAndInflow");
            ICollectionFieldListManager oldInflowCollection = (ICollectionFieldListManager)oldInflowCollectionField.GetValue(ElementId);

            IField oldInflowHydrographField = DomainElementField("InflowHydrographList", "InfiltrationAndInflow");
            ICollectionFieldListManager oldInfloHydrographColelction = (ICollectionFieldListManager)oldInflowHydrographField.GetValue(ElementId);
            try
            {
                // Sorting runs only on OK, through the overload that matches the kind of manager.
                if (FormLibrary.ShowDialog(dialog, ApplicationModel.UserInterface.OwnerWindow, false) == DialogResult.OK)
                {
                    if (Manager is IDomainElementManager)
                        SortInflowCollection((IDomainElementManager)Manager, ElementId);
                    else
                        SortInflowCollection((IPrototypeDomainElementManager)Manager, ElementId);
                }
                else
                {
                    ((IEditField)oldInflowHydrographField).SetValue(ElementId, oldInfloHydrographColelction);
                    ((IEditField)oldInflowCollectionField).SetValue(ElementId, oldInflowCollection);

                    // On cancel the saved values are written back, then CancelEdit and BeginEdit
                    // drop pending edits and reopen editing. ItemsModified for the current
                    // position then makes bound views redraw that row.
                    CancelEdit();
                    BeginEdit();                    
                    
                    IList list = new ArrayList();
                    list.Add(Position);
                    OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, list));
                }
            }
            finally
            {
                if (dialog != null)
                    dialog.Dispose();
            }
            
        }

        /// <summary>
        /// Shows the water-quality graph for the element at the current position. It does so only
        /// if the active scenario has pollutant results and the pollutant count at the active time
        /// step is above 0; otherwise it shows a warning. Manager is cast to IDomainElementManager,
        /// so this needs a non-prototype manager.
        /// </summary>
        protected void HandleViewWaterQuality()
        {
            int scenarioId = Manager.DomainDataSet.ScenarioManager.ActiveScenarioID;
            IResultField pollutantField = (IResultField)((IDomainElementManager)Manager).ResultField("PollutantsCollectionCount", "WaterQualityResults");
            IResultTimeVariantField resultTimeVariantField = (IResultTimeVariantField)pollutantField;
            IScenario scenario = (IScenario)Manager.DomainDataSet.ScenarioManager.Element(scenarioId);
            int activeTimeStepId = scenario.ActiveTimeStep;
            // The count is a time-variant result, read for the element at Position, the active
            // scenario and that scenario's active time step.
            int resultsCount = (int)resultTimeVariantField.GetValue(ElementIdAt(this.Position), scenarioId, activeTimeStepId);
            if (pollutantField.HasResults(scenarioId) && resultsCount > 0)
            {
                // The dataset is set on the definition before the graph form model is built from
                // it.
                CollectionDomainFieldDefinition fieldDefinition = (CollectionDomainFieldDefinition)FieldDefinitionNamed("PollutantsCollection");
                ((WaterQualityResultsCollectionFieldDefinition)fieldDefinition).DomainDataSet = Project.DomainDataSet;
                if (fieldDefinition != null)
                {
                    WaterQualityResultsGraphFormModel formModel = new WaterQualityResultsGraphFormModel(GetApplicationModel(), Position, fieldDefinition);
                    WaterQualityResultsGraphViewerForm form = new WaterQualityResultsGraphViewerForm(formModel);
                    FormLibrary.ShowDialog(form, ApplicationModel.UserInterface.OwnerWindow, true);
                }
            }
            else
            {
                MessageBoxLibrary.ShowWarning(TextManager.Current["NoWaterQualityResultsAvailable"],ApplicationModel.Description.Label);
            }
        }

        /// <summary>
        /// Removes the AASHTO headloss result definitions from the list. A name with no definition
        /// gives null, and removing null or a missing item from an ArrayList does nothing, so
        /// absent names are passed over.
        /// </summary>
        protected void FilterOutAASHTOResultFields(IList list)
        {
            list.Remove(FieldDefinitionNamed("GVFAashtoHeadlossResults_AdjustedHeadloss"));
            list.Remove(FieldDefinitionNamed("GVFAashtoHeadlossResults_BendLoss"));
            list.Remove(FieldDefinitionNamed("GVFAashtoHeadlossResults_BendLossConduitFlow"));
            list.Remove(FieldDefinitionNamed("GVFAashtoHeadlossResults_BendLossCoefficient"));
            list.Remove(FieldDefinitionNamed("GVFAashtoHeadlossResults_BendLossControllingPipe"));
            list.Remove(FieldDefinitionNamed("GVFAashtoHeadlossResults_BendLossPipeAngle"));
            list.Remove(FieldDefinitionNamed("GVFAashtoHeadlossResults_BendLossPipeVelocity"));
            list.Remove(FieldDefinitionNamed("GVFAashtoHeadlossResults_BendLossPipeVelocityHead"));
            list.Remove(FieldDefinitionNamed("GVFAashtoHeadlossResults_ContractionLoss"));
            list.Remove(FieldDefinitionNamed("GVFAashtoHeadlossResults_ContractionLossCoefficient"));
            list.Remove(FieldDefinitionNamed("GVFAashtoHeadlossResults_ExpansionLoss"));
            list.Remove(FieldDefinitionNamed("GVFAashtoHeadlossResults_ExpansionLossCoefficient"));
            list.Remove(FieldDefinitionNamed("GVFAashtoHeadlossResults_ExpansionLossControllingPipe"));
            list.Remove(FieldDefinitionNamed("GVFAashtoHeadlossResults_ExpansionLossPipeFlow"));
            list.Remove(FieldDefinitionNamed("GVFAashtoHeadlossResults_ExpansionLossPipeVelocity"));
            list.Remove(FieldDefinitionNamed("GVFAashtoHeadlossResults_ExpansionLossPipeVelocityHead"));
            list.Remove(FieldDefinitionNamed("GVFAashtoHeadlossResults_IsNonPipedFlowSignifiant"));
            list.Remove(FieldDefinitionNamed("GVFAashtoHeadlossResults_NonPipedFlowCorrectionFactor"));
            list.Remove(FieldDefinitionNamed("GVFAashtoHeadlossResults_StructureShapingCorrectionFactor"));
            list.Remove(FieldDefinitionNamed("GVFAashtoHeadlossResults_UnadjustedHeadloss"));
        }

        /// <summary>
        /// Removes the HEC-22 headloss result definitions in the same way as
        /// FilterOutAASHTOResultFields.
        /// </summary>
        protected void FilterOutHec22ResultFields(IList list)
        {
            list.Remove(FieldDefinitionNamed("GVFHec22HeadlossResults_AdjustedHeadlossCoefficient"));
            list.Remove(FieldDefinitionNamed("GVFHec22HeadlossResults_BenchingCorrectionFactor"));
            list.Remove(FieldDefinitionNamed("GVFHec22HeadlossResults_DiameterCorrectionFactor"));
            list.Remove(FieldDefinitionNamed("GVFHec22HeadlossResults_FlowDepthCorrectionFactor"));
            list.Remove(FieldDefinitionNamed("GVFHec22HeadlossResults_InitialHeadlossCoefficient"));
            list.Remove(FieldDefinitionNamed("GVFHec22HeadlossResults_PlungingFlowCorrectionFactor"));
            list.Remove(FieldDefinitionNamed("GVFHec22HeadlossResults_RelativeFlowCorrectionFactor"));
            list.Remove(FieldDefinitionNamed("GVFHec22HeadlossResults_StructurePlungingDepth"));
            list.Remove(FieldDefinitionNamed("GVFHec22HeadlossResults_UpstreamConduit"));
            list.Remove(FieldDefinitionNamed("GVFHec22HeadlossResults_UpstreamConduitEquivalentDiameter"));
            list.Remove(FieldDefinitionNamed("GVFHec22HeadlossResults_UpstreamPipeDeflectionAngle"));
            list.Remove(FieldDefinitionNamed("GVFHec22HeadlossResults_UpstreamPipeFlow"));
            list.Remove(FieldDefinitionNamed("GVFHec22HeadlossResults_UsesDiameterCorrection"));
            list.Remove(FieldDefinitionNamed("GVFHec22HeadlossResults_UsesFlowDepthCorrection"));
            list.Remove(FieldDefinitionNamed("GVFHec22HeadlossResults_UsesPlungingCorrectionFactor"));
            list.Remove(FieldDefinitionNamed("GVFHec22HeadlossResults_UsesRelativeFlowCorrectionFactor"));
        }

        /// <summary>
        /// Adds the node design fields. The local constraint flag is always added, and its three
        /// dependent fields only when the flag is true; the structure elevation and sump depth come
        /// last. The flag's Value is unboxed as bool, so it must hold a bool.
        /// </summary>
        protected void FilteredNodeDesignFieldDefinitions(IList alist)
        {
            IBindingFieldDefinition localPipeMatchingConstraints = BindingFieldDefinitionNamed("Design_LocalPipeMatchingConstraints");
            alist.Add(localPipeMatchingConstraints);
            if ((bool)localPipeMatchingConstraints.Value)
            {
                alist.Add(FieldDefinitionNamed("Design_LocalMatchlineOffset"));
                alist.Add(FieldDefinitionNamed("Design_LocalAllowDropStructure"));
                alist.Add(FieldDefinitionNamed("Design_LocalMinimumDropDepth"));
            }

            IBindingFieldDefinition designStructureElevation = BindingFieldDefinitionNamed("Design_DesignStructureElevation");
            alist.Add(designStructureElevation);
            alist.Add(FieldDefinitionNamed("Design_DesiredSumpDepth"));
        }

        /// <summary>
        /// Adds the unit hydrograph set flag. When it is true, the sewershed area and the set ID
        /// follow, plus the local rainfall flag if the model defines one; the storm event field
        /// follows only when that second flag is also true. Each flag's Value is unboxed as bool.
        /// </summary>
        protected void FilteredSWMMRTKSetFieldDefinitions(IList alist)
        {
            #region Support swmmrtk hydrograph method(Cascaded list of elements)
            IBindingFieldDefinition applySWMMRTKUnitHydrographSet = BindingFieldDefinitionNamed("InfiltrationAndInflow_ApplySWMMRTKUnitHydrographSet");
            alist.Add(applySWMMRTKUnitHydrographSet);
            if ((bool)applySWMMRTKUnitHydrographSet.Value)
            {
                alist.Add(FieldDefinitionNamed("InfiltrationAndInflow_SewershedArea"));
                alist.Add(FieldDefinitionNamed("InfiltrationAndInflow_SWMMRTKUnitHydrographSetID"));

                IBindingFieldDefinition hasLocalStormEvent = BindingFieldDefinitionNamed("RainfallRunoff_UseLocalRainfall");
                if (hasLocalStormEvent != null)
                {
                    alist.Add(hasLocalStormEvent);
                    if ((bool)hasLocalStormEvent.Value)
                    {
                        alist.Add(FieldDefinitionNamed("RainfallRunoff_StormEventID"));
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Adds HeadlossMethod if the list does not already hold it, then the input fields of the
        /// selected method. A null value adds no input fields. Any enum value outside the listed
        /// cases throws IndexOutOfRangeException.
        /// </summary>
        protected void FilteredNodeHeadlossFieldDefinitions(IList alist)
        {
            IBindingFieldDefinition headlossBindingFieldDefinition = BindingFieldDefinitionNamed("HeadlossMethod");
            if (!alist.Contains(headlossBindingFieldDefinition))
                alist.Add(headlossBindingFieldDefinition);

            // known value;
            if (headlossBindingFieldDefinition.Value != null)
            {
                switch ((HeadlossMethodType)headlossBindingFieldDefinition.Value)
                {
                    case HeadlossMethodType.Absolute:
                        alist.Add(FieldDefinitionNamed("AbsoluteType_AbsoluteHeadloss"));
                        break;
                    case HeadlossMethodType.Manhole_HEC22:
                        alist.Add(FieldDefinitionNamed("Hec22BenchingMethod"));
                        break;
                    case HeadlossMethodType.UserDefined:
                        alist.Add(FieldDefinitionNamed("GenericType_DownstreamHeadlossCoefficient"));
                        alist.Add(FieldDefinitionNamed("GenericType_UpstreamHeadlossCoefficient"));
                        break;
                    case HeadlossMethodType.Standard:
                        alist.Add(FieldDefinitionNamed("StandardType_StandardHeadlossCoefficient"));
                        break;
                    case HeadlossMethodType.AASHTO:
                        alist.Add(FieldDefinitionNamed("AashtoShapingMethod"));
                        break;
                    case HeadlossMethodType.Rendatia:
                        alist.Add(FieldDefinitionNamed("HeadlossFlowCurveType_GenericHeadlossElementID"));
                        break;
                    default: // unknown value
                        throw new IndexOutOfRangeException("Headloss Method '" + headlossBindingFieldDefinition.Value.ToString() + "' not understood.");
                }
            }

            // Hide calculated properties as we toggle.
            IBindingFieldDefinition headlossMethodFDE = BindingFieldDefinitionNamed("HeadlossMethod");
            // The second switch picks which result groups to hide, and a null method counts as
            // Absolute here, so both AASHTO and HEC-22 result fields are removed. AASHTO keeps its
            // own results and drops the HEC-22 ones, Manhole_HEC22 does the reverse, and every
            // other listed method drops both. Removal only affects entries the caller has already
            // added.
            HeadlossMethodType executed = HeadlossMethodType.Absolute;
            if (headlossMethodFDE.Value != null)
                executed = (HeadlossMethodType)headlossMethodFDE.Value;
            // Filter for expected type.
            switch (executed)
            {
                case HeadlossMethodType.AASHTO:
                    FilterOutHec22ResultFields(alist);
                    break;
                case HeadlossMethodType.Manhole_HEC22:
                    FilterOutAASHTOResultFields(alist);
                    break;
                case HeadlossMethodType.Absolute:
                case HeadlossMethodType.UserDefined:
                case HeadlossMethodType.Standard:
                case HeadlossMethodType.Rendatia:
                    FilterOutAASHTOResultFields(alist);
                    FilterOutHec22ResultFields(alist);
                    break;
            }
        }

        /// <summary>
        /// Adds the apply-treatment flag and, when it is true, the treatment collection; each is
        /// skipped if the model has no such definition. Pollutant results are added only for
        /// non-prototype managers, and the dataset is set on that definition each time before it is
        /// listed.
        /// </summary>
        protected virtual void FilteredWaterQualityFieldDefinitions(IList list)
        {
            #region Water Quality Fields
            IFieldDefinition fieldDefintion = FieldDefinitionNamed("WaterQuality_ApplyTreatment");
            if (fieldDefintion != null)
            {
                list.Add(fieldDefintion);

                if ((bool)((IBindingFieldDefinition)fieldDefintion).Value)
                {
                    fieldDefintion = FieldDefinitionNamed("TreatmentCollection");
                    if (fieldDefintion != null)
                    {
                        list.Add(fieldDefintion);
                    }
                }
            }
            if (!(Manager is IPrototypeDomainElementManager))
            {
                fieldDefintion = FieldDefinitionNamed("PollutantsCollection");
                if (fieldDefintion != null)
                {
                    ((WaterQualityResultsCollectionFieldDefinition) fieldDefintion).DomainDataSet = this.Project.DomainDataSet;
                    list.Add(fieldDefintion);
                }
            }
            #endregion
        }

        /// <summary>
        /// Decides, for each end of a link, whether the set-invert-to-node flag is shown and
        /// editable, based on the type of the node at that end. Prototype managers and unit-test
        /// runs add nothing. The node id fields must hold an int, since they are unboxed directly
        /// before the type lookup.
        /// </summary>
        protected void FilteredLinkUpstreamDownstreamInvertFieldDefinitions(IList list)
        {
            // Skipped while unit tests are running.
            if (TestUnitPermission.IsTestUnitRunning())
                return;

            if (!(Manager is IPrototypeDomainElementManager))
            {
                IField domainElementIdField = DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
                int typeId = Manager.DomainDataSet.DomainElementTypeID((int)domainElementIdField.GetValue(ElementId));
                // Node types 1, 2, 5, 9, 12, 15 and 68 list the flag and the invert and leave the
                // flag editable. Type 13 writes true into the flag, hides it and makes it
                // read-only. Any other type writes false through the three-argument overload and
                // makes it read-only; only the invert is listed.
                switch (typeId)
                {
                    case 1:
                    case 2:
                    case 5:
                    case 9:
                    case 12:
                    case 15:
                    case 68:
                        list.Add(FieldDefinitionNamed("Physical_SetInvertToUpstream"));
                        list.Add(FieldDefinitionNamed("Physical_UpstreamInvert"));
                        ((FieldDefinitionBase)FieldDefinitionNamed("Physical_SetInvertToUpstream")).ReadOnly = false;
                        break;
                    case 13:
                        IEditField setInvertToUpstreamEditField = EditableDomainElementField("Physical_SetInvertToUpstream", "Physical");
                        setInvertToUpstreamEditField.SetValue(ElementId, true);
                        list.Add(FieldDefinitionNamed("Physical_UpstreamInvert"));
                        ((FieldDefinitionBase)FieldDefinitionNamed("Physical_SetInvertToUpstream")).ReadOnly = true;
                        break;
                    default:
                        IEditDomainElementField setInvertManager = (IEditDomainElementField)(object)EditableDomainElementField("Physical_SetInvertToUpstream", "Physical");
                        setInvertManager.SetValue(ElementId, false, false);

                        list.Add(FieldDefinitionNamed("Physical_UpstreamInvert"));
                        ((FieldDefinitionBase)FieldDefinitionNamed("Physical_SetInvertToUpstream")).ReadOnly = true;
                        break;
                }
                
                IField domainElementIdField2 = DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");
                typeId = Manager.DomainDataSet.DomainElementTypeID((int)domainElementIdField2.GetValue(ElementId));
                // Same three-way choice for the stop node, acting on the downstream flag and
                // invert instead of the upstream ones.
                switch (typeId)
                {
                    case 1:
                    case 2:
                    case 5:
                    case 9:
                    case 12:
                    case 15:
                    case 68:
                        list.Add(FieldDefinitionNamed("Physical_SetInvertToDownstream"));
                        list.Add(FieldDefinitionNamed("Physical_DownstreamInvert"));
                        ((FieldDefinitionBase)FieldDefinitionNamed("Physical_SetInvertToDownstream")).ReadOnly = false;
                        break;
                    case 13:
                        IEditField setInvertToDownstreamEditField = EditableDomainElementField("Physical_SetInvertToDownstream", "Physical");
                        setInvertToDownstreamEditField.SetValue(ElementId, true);
                        list.Add(FieldDefinitionNamed("Physical_DownstreamInvert"));
                        ((FieldDefinitionBase)FieldDefinitionNamed("Physical_SetInvertToDownstream")).ReadOnly = true;
                        break;
                    default:
                        IEditDomainElementField setInvertDownstreamManager = (IEditDomainElementField)(object)EditableDomainElementField("Physical_SetInvertToDownstream", "Physical");
                        setInvertDownstreamManager.SetValue(ElementId, false, false);

                        list.Add(FieldDefinitionNamed("Physical_DownstreamInvert"));
                        ((FieldDefinitionBase)FieldDefinitionNamed("Physical_SetInvertToDownstream")).ReadOnly = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Lists the four elevation fields, then the structure type with its size fields, then the
        /// surface storage type with its storage data. Structure type 0 adds the diameter, 1 adds
        /// length and width, and 2 or any other value adds nothing; a null type counts as 0. A null
        /// storage type counts as NoStorageType, and only the depth-area and constant-area types
        /// add a field.
        /// </summary>
        protected void FilteredGravitySurfaceStructureFieldDefinitions(IList alist)
        {
            alist.Add(FieldDefinitionNamed("Physical_GroundElevation"));
            alist.Add(FieldDefinitionNamed("Physical_SetRimToGroundElevation"));
            alist.Add(FieldDefinitionNamed("Physical_RimElevation"));
            alist.Add(FieldDefinitionNamed("Physical_InvertElevation"));

            IBindingFieldDefinition structureType = BindingFieldDefinitionNamed("GravityStructureType");
            if (structureType != null)
            {
                alist.Add(structureType);

                int val = 0;
                if (structureType.Value != null)
                    val = (int)structureType.Value;

                switch (val)
                {
                    case 2:
                        break;
                    case 0: // Circular;
                        alist.Add(FieldDefinitionNamed("CircularStructureType_Diameter"));
                        break;
                    case 1: // Rectangular;
                        alist.Add(FieldDefinitionNamed("BoxStructureType_Length"));
                        alist.Add(FieldDefinitionNamed("BoxStructureType_Width"));
                        break;
                }
            }

            IFieldDefinition storageType = null;
            storageType = FieldDefinitionNamed("SurfaceStorageType");
            if (storageType != null)
            {
                alist.Add(FieldDefinitionNamed("SurfaceStorageType"));

                SurfaceStorageTypeEnum val = SurfaceStorageTypeEnum.NoStorageType;
                if (((IBindingFieldDefinition)storageType).Value != null)
                    val = (SurfaceStorageTypeEnum)((IBindingFieldDefinition)storageType).Value;

                switch (val)
                {
                    case SurfaceStorageTypeEnum.DefaultStorageEquationType:
                    case SurfaceStorageTypeEnum.NoStorageType:
                        break;
                    case SurfaceStorageTypeEnum.SurfaceDepthAreaType:
                        alist.Add(FieldDefinitionNamed("SurfaceDepthAreaList"));
                        break;
                    case SurfaceStorageTypeEnum.SurfaceConstantAreaType:
                        alist.Add(FieldDefinitionNamed("SurfaceConstantAreaType_SurfaceConstantArea"));
                        break;
                }
            }
        }

        /// <summary>
        /// Adds the initial depth definition when the model has one. Subclasses may override this
        /// to list other initial settings.
        /// </summary>
        protected virtual void FilteredInitialSettingsFieldDefinitins(IList alist)
        {
            IFieldDefinition initialDepth = FieldDefinitionNamed("InitialSettings_InitialDepth");
            if (initialDepth != null)
            {
                alist.Add(initialDepth);
            }
            
        }

        /// <summary>
        /// Adds the system flow fields shown in the property grid.
        /// </summary>
        /// <param name="alist"></param>
        protected void FilteredSystemFlowResultDefinitions(IList alist)
        {
            // Adds, in a fixed order, each system flow definition the model has. Prototype
            // managers get none.
            if (!(Manager is IPrototypeDomainElementManager))
            {
                IFieldDefinition kysFieldDefinition;
                kysFieldDefinition = FieldDefinitionNamed("SystemFlows_AdditionalFlow");
                if (kysFieldDefinition != null)
                {
                    alist.Add(kysFieldDefinition);
                }
                kysFieldDefinition = FieldDefinitionNamed("SystemFlows_KnownFlow");
                if (kysFieldDefinition != null)
                {
                    alist.Add(kysFieldDefinition);
                }
                kysFieldDefinition = FieldDefinitionNamed("Hydrologic_CarryoverFlow");
                if (kysFieldDefinition != null)
                {
                    alist.Add(kysFieldDefinition);
                }
                kysFieldDefinition = FieldDefinitionNamed("SystemFlows_ExternalCArea");
                if (kysFieldDefinition != null)
                {
                    alist.Add(kysFieldDefinition);
                }
                kysFieldDefinition = FieldDefinitionNamed("SystemFlows_ExternalTc");
                if (kysFieldDefinition != null)
                {
                    alist.Add(kysFieldDefinition);
                }
            }
                      
        }

        /// <summary>
        /// Adds the InflowList definition when the model defines one; it adds nothing otherwise.
        /// </summary>
        protected void FilteredInflowFieldDefinitions(IList alist)
        {
            IFieldDefinition fDefinition = FieldDefinitionNamed("InflowList");
            if (fDefinition != null)
            {
                alist.Add(fDefinition);
            }
        }

        /// <summary>
        /// Adds the SanitaryLoads definition when the model defines one; it adds nothing otherwise.
        /// </summary>
        protected void FilteredSanitaryLoadsFieldDefinitions(IList alist)
        {
            IFieldDefinition fDefinition = FieldDefinitionNamed("SanitaryLoads");
            if (fDefinition != null)
            {
                alist.Add(fDefinition);
            }
        }

        /// <param name="alist"></param>
        protected void FilteredSubnetworkResultDefinitions(IList alist)
        {
            // For non-prototype managers, adds the subnetwork outfall ID definition when
            // FieldDefinitionNamed finds it, and skips it if the list already holds it.
            if (!(Manager is IPrototypeDomainElementManager))
            {
                IFieldDefinition subnetworkOutfallID;
                subnetworkOutfallID = FieldDefinitionNamed("GVFSubnetworkResults_SubnetworkOutfallID");
                if (subnetworkOutfallID != null)
                {
                    if (!alist.Contains(subnetworkOutfallID))
                        alist.Add(subnetworkOutfallID);
                }
            }
                
        }


        /// <summary>
        /// Builds the base definitions, then, for non-prototype managers, adds the topology fields
        /// and takes the subnetwork outfall ID out of both FieldDefinitions and
        /// ResultFieldDefinitions. A property-grid model with a non-prototype manager also gets an
        /// editable controls collection for every element type except 1, 3, 5 and 15. This runs
        /// from the constructor.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            int scenarioId = Manager.DomainDataSet.ScenarioManager.ActiveScenarioID;
            IScenario scenario = (IScenario)Manager.DomainDataSet.ScenarioManager.Element(scenarioId);
            string productEngineCalcOptionsTypeName = scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");

            base.InitializeFieldDefinitions();

            if (!(Manager is IPrototypeDomainElementManager))
            {
                InitializeTopologyParametersFields();
            
                IFieldDefinition subnetworkOutfallID;
                subnetworkOutfallID = FieldDefinitionNamed("GVFSubnetworkResults_SubnetworkOutfallID");
                if (subnetworkOutfallID != null)
                {
                    FieldDefinitions.Remove(subnetworkOutfallID);
                    ResultFieldDefinitions.Remove(subnetworkOutfallID);
                }
                
            }

            if (this is IPropertyGridEditorModel && 
                !(Manager is IPrototypeDomainElementManager) )
            {
                switch (ElementTypeID)
                {
                    case 1:
                    case 3:
                    case 5:
                    case 15:
                        break;
                    default:
                        // The controls field is created here rather than taken from the manager,
                        // and its edit command opens EditControls.
                        ControlsCollectionField controlsFieldDefinition = new ControlsCollectionField(); 
                        CollectionDomainFieldDefinition controlsCollectionDefinition = new CollectionDomainFieldDefinition(controlsFieldDefinition.Name,
                                                                                                                           typeof(ControlsCollectionTableEditorModel),
                                                                                                                           this, NumericPresentationManager,
                                                                                                                           controlsFieldDefinition, controlsFieldDefinition.Name,
                                                                                                                           new CollectionEventArgs(ApplicationModel));
                        controlsCollectionDefinition.ReadOnly = false;
                        controlsCollectionDefinition.ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditControls"], new SimpleCommand(EditControls)));
                        FieldDefinitions.Add(controlsCollectionDefinition);
                    break;
                }
            }
        }

        /// <summary>
        /// Adds three definitions in order: a command that swaps the link's nodes, then label
        /// fields for the start node and the stop node. The bool argument is true for the start
        /// node and false for the stop node. Prototype managers get none.
        /// </summary>
        protected void InitializeTopologyParametersFields()
        {
            if (!(Manager is IPrototypeDomainElementManager))
            {
                IEditField topologyField = null;
                FieldDefinitions.Add(NewReverseCommandFieldDefinition());
                topologyField = EditableDomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
                FieldDefinitions.Add(new StartStopNodeLabelFieldDefinition(this, topologyField, topologyField.Name, topologyField.DefaultValue, Manager, true, Project));
                topologyField = EditableDomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");
                FieldDefinitions.Add(new StartStopNodeLabelFieldDefinition(this, topologyField, topologyField.Name, topologyField.DefaultValue, Manager, false, Project));
            }
        }
        /// <summary>
        /// Builds a one-entry choice list for the element's subnetwork; the entry's value is the
        /// subnetwork number. Without results for the active scenario, or when the outfall value is
        /// not an int, the entry is the not-applicable text with value 0. Subnetwork -1 is labelled
        /// with its outfall's choice label if the outfall ID definition exists, or with a plain
        /// gravity label if not. Any other number gets the pressure label containing that number.
        /// </summary>
        protected IList HandleSubnetworkIDs(IFieldDefinition fd, int id)
        {
            IResultNonTimeVariantField hasRes = ResultField("ElementResults_SubnetworkID", "ElementResults") as IResultNonTimeVariantField;
            if (hasRes.HasResults(Manager.DomainDataSet.ScenarioManager.ActiveScenarioID))
            {
                IList list = new ArrayList();

                int subnetwork = (int)hasRes.GetValue(id);

                if (subnetwork == -1)
                {
                    if (FieldDefinitionNamed("GVFSubnetworkResults_SubnetworkOutfallID") != null)
                    {
                        int val = 0;
                        object obj = ((IDomainFieldDefinition)FieldDefinitionNamed("GVFSubnetworkResults_SubnetworkOutfallID")).GetValue(id);
                        if (obj != null && obj is int)
                            val = (int)obj;
                        else
                        {
                            list = new ArrayList(1);
                            list.Add(new DictionaryEntryEx(TextManager.Current["notApplicable"], 0));
                            return list;
                        }

                        if (obj is double && double.IsNaN((double)obj))
                        {
                            list = new ArrayList(1);
                            list.Add(new DictionaryEntryEx(TextManager.Current["notApplicable"], 0));
                            return list;
                        }
                        // The outfall's own type manager supplies its display label, and the first
                        // choice is used, so that choice list must not be empty.
                        IDomainElementManager outfallManager = Manager.DomainDataSet.DomainElementManager(Manager.DomainDataSet.DomainElementTypeID(val));
                        ModelingElementManagerWrapper modelingManager = new ModelingElementManagerWrapper(new HmIDCollection(new int[] { val }), outfallManager, true, null, Project.Options.ElementIdentifierFormat);
                        IList outfallLabelList = modelingManager.AvailableChoices(fd, id);
                        list.Add(new DictionaryEntryEx(TextManager.Current["GravitySubnetworkPGLabel", outfallLabelList[0].ToString()], subnetwork));
                    }
                    else
                        list.Add(new DictionaryEntryEx(TextManager.Current["GravitySubnetworkLabel"], subnetwork));
                }
                else
                {
                    list.Add(new DictionaryEntryEx(TextManager.Current["PressureSubnetworkLabel", subnetwork.ToString()], subnetwork));
                }

                return list;
            }
            else
            {
                IList list = new ArrayList(1);
                list.Add(new DictionaryEntryEx(TextManager.Current["notApplicable"], 0));
                return list;
            }
        }

        /// <summary>
        /// Replaces any existing GenericHeadlossElementID definition with a choice definition over
        /// the generic headloss support elements, with an extra command that runs
        /// SelectFlowHeadlossCurve. Removing the old one first keeps a single definition of that
        /// name.
        /// </summary>
        protected void InitializeFlowHeadlossFieldDefinitions()
        {
            // Remove
            if (FieldDefinitionNamed("HeadlossFlowCurveType_GenericHeadlossElementID") != null)
                FieldDefinitions.Remove(FieldDefinitionNamed("HeadlossFlowCurveType_GenericHeadlossElementID"));

            // Add
            IField fieldHeadlossFlowCurveType_GenericHeadlossElementID = EditableDomainElementField("HeadlossFlowCurveType_GenericHeadlossElementID", "Headloss");
            FieldDefinitionBase distribFieldHeadlossFlowCurveType_GenericHeadlossElementID = (FieldDefinitionBase)ChoiceFieldDefinitionFactory.New(fieldHeadlossFlowCurveType_GenericHeadlossElementID.Name,this,fieldHeadlossFlowCurveType_GenericHeadlossElementID, 
                                                                                                                               Project.DomainDataSet.SupportElementManager((int)SupportElementType.GenericHeadlossElementManager),Project.Options.ElementIdentifierFormat);
            distribFieldHeadlossFlowCurveType_GenericHeadlossElementID.ExtraEditCommands.Add(new CommandItem(TextManager.Current["SelectInlet"], new SimpleCommand(SelectFlowHeadlossCurve)));
            FieldDefinitions.Add(distribFieldHeadlossFlowCurveType_GenericHeadlossElementID);
        }

        /// <summary>
        /// Adds the three definitions that FilteredSWMMRTKSetFieldDefinitions later shows: a plain
        /// flag, a choice of unit hydrograph set with an edit command, and the sewershed area
        /// formatted by the numeric formatter its field type names.
        /// </summary>
        protected void InitializeInfiltrationAndInflowFieldDefinitions()
        {
            IField elementField = DomainElementField("InfiltrationAndInflow_ApplySWMMRTKUnitHydrographSet", "InfiltrationAndInflow");
            FieldDefinitions.Add(new DomainFieldDefinition(this,
                                                           elementField,
                                                           elementField.Name,
                                                           ((IEditField)elementField).DefaultValue));

            elementField = DomainElementField("InfiltrationAndInflow_SWMMRTKUnitHydrographSetID", "InfiltrationAndInflow");
            ISupportElementManager manager = Manager.DomainDataSet.SupportElementManager((int)SupportElementType.SWMMRTKUnitHydrographSet);

            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(elementField.Name,this,elementField
                                                    ,manager,Project.Options.ElementIdentifierFormat));
            
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["edit"], new SimpleCommand(EditSWMMRTK)));

            elementField = DomainElementField("InfiltrationAndInflow_SewershedArea", "InfiltrationAndInflow");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
                                                                   elementField,
                                                                   elementField.Name,
                                                                   ((IEditField)elementField).DefaultValue,
                                                                   NumericPresentationManager[((IDomainField)elementField).FieldType.NumericFormatterName]));
        }

        /// <summary>
        /// Adds the local rainfall flag and replaces the storm event ID definition with a pick-only
        /// choice definition. Its entries come from HandleStormEventList, each shown by its Key and
        /// stored by its Value, and its edit command opens the storm event editor.
        /// </summary>
        protected void InitializeRainfallRunoffFieldDefinitions()
        {
            IField elementField = DomainElementField("RainfallRunoff_UseLocalRainfall", "RainfallRunoff");
            IDomainFieldDefinition keyFieldDefinition = new DomainFieldDefinition(this,
                                                                                  elementField,
                                                                                  elementField.Name,
                                                                                  ((IEditField)elementField).DefaultValue);
            FieldDefinitions.Add(keyFieldDefinition);

            // Now remove and add from the edit field definition callback.
            elementField = DomainElementField("RainfallRunoff_StormEventID", "RainfallRunoff");
            FieldDefinitions.Remove(FieldDefinitionNamed("RainfallRunoff_StormEventID"));
            // The casts that follow act on this definition, which is the last entry in
            // FieldDefinitions right after Add.
            FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, elementField, elementField.Name, 0));
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(HandleStormEventList);
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["edit"], new SimpleCommand(HandleEditIDFStormEvents)));
        }

        /// <summary>
        /// Opens the flow headloss curve editor on the curve currently chosen, or with -1 when no
        /// curve is set.
        /// </summary>
        protected void SelectFlowHeadlossCurve()
        {
            int id = -1;
            IBindingFieldDefinition ifeelKat = BindingFieldDefinitionNamed("HeadlossFlowCurveType_GenericHeadlossElementID");
            object executedValue = ifeelKat.Value;
            if (executedValue != null)
                id = (int)executedValue;
            StormSewerActionFactory factory = ApplicationModel.GetActionFactory<StormSewerActionFactory>();

            OpenFlowHeadlossCurveEditor cmdSelectFlowHeadlossCurve = factory.OpenFlowHeadlossCurveEditor(id);
            cmdSelectFlowHeadlossCurve.Execute();
        }
            
        #region Custom ResultFieldDefinition Hook: Filter Results

        /// <summary>
        /// Filters may be built by adding to supportedResultFields, or calling super first, and removing from fieldCollection after...
        /// </summary>
        /// <param name="aresultFieldCollection">Next to be used, and disposed by calling base</param>
        protected override void IntializeSupportedResultFieldDefinitions(FieldCollection aresultFieldCollection)
        {
            base.IntializeSupportedResultFieldDefinitions(aresultFieldCollection);
        }

        /// <summary>
        /// Returns null for result fields that IncludeResultField rejects. Verify removes null
        /// field definitions from report sections.
        /// </summary>
        protected override IFieldDefinition NewResultFieldDefinition(IResultField aresultField)
        {
            if (IncludeResultField(aresultField))
                return base.NewResultFieldDefinition(aresultField);
            return null;
        }

        #endregion

        #region Collection Editor Helpers

        /// <summary>
        /// Builds the storm-sewer collection form model from the definition's name, this editor
        /// model, the help id, the element and its type, and the second definition used for
        /// reporting.
        /// </summary>
        protected override GenericCollectionEditorFormModel NewCollectionFormModelElementInfo(CollectionDomainFieldDefinition collectionfielddefinition, CollectionDomainFieldDefinition acfdReporting, string helpID, IElementEditorModel aeditormodel, IApplicationModel aapplicationmodel, int aintElementId, int aintElementTypeId)
        {
            return new StormSewerCollectionEditorFormModel(collectionfielddefinition.Name, aeditormodel, collectionfielddefinition, helpID, aintElementId, aintElementTypeId, acfdReporting);
        }

        #endregion

        /// <summary>
        /// Returns the distinct subnetwork outfall IDs of the given elements, in the order the
        /// result dictionary enumerates them. A value that is not an int counts as 0, so all
        /// elements without an outfall share id 0. Example: values 5, 5, null and 7 give [5, 0, 7].
        /// The membership check is a linear scan for each value.
        /// </summary>
        protected int[] UniqueSubnetworkOutfallIDs(HmIDCollection ids)
        {
            IDomainField outfallIDField = (IDomainField)ResultField(SubnetworkOutfallIDName, SubnetworkOutfallIDRecordName);
            IHmIDToObjectDictionary outfallIDs = (IHmIDToObjectDictionary)outfallIDField.GetValues(ids);

            IList outfallIDList = new ArrayList(outfallIDs.Count);
            IHmIDToObjectDictionaryEnumerator enumerator = outfallIDs.GetEnumerator();
            while (enumerator.MoveNext())
            {
                int val = 0;
                if (enumerator.Value is int)
                {
                    val = (int)enumerator.Value;
                }
                if (!outfallIDList.Contains(val))
                    outfallIDList.Add(val);
            }
            return (int[])((ArrayList)outfallIDList).ToArray(typeof(int));
        }

        /// <param name="index"></param>
        /// <param name="timeStepsInSeconds"></param>
        /// <returns></returns>
        protected virtual string SectionLabel(int index, double[] timeStepsInSeconds)
        {
            // The formatter is looked up by the lower-case name of the standard time formatter.
            NumericFormatter formatter = NumericPresentationManager[StandardNumericFormatters.Time.ToString().ToLowerInvariant()];

            // The title is built from the element type's display text, the time at
            // timeStepsInSeconds[index] converted from seconds to the formatter's display unit,
            // and that unit's label. index must lie within the array.
            return 
                TextManager.Current["ElementResultsSectionWithTime",
                    new string[]{TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(ElementTypeID)], 
                    formatter.StringFromDoubleUnit(timeStepsInSeconds[index], Unit.Seconds), 
                    formatter.DisplayUnit.Label}];
        }

        /// <param name="outfallElementLabel"></param>
        /// <returns></returns>
        protected virtual string SectionLabel(string outfallElementLabel)
        {
            // The title is built from the element type's display text and the outfall label.
            // NewElementResultsReportSection passes the bracketed none text here for outfall 0.
            return TextManager.Current["NetworkWithOutlet",
                                       new String[] { TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(ElementTypeID)], outfallElementLabel }];
        }

        /// <summary>
        /// Result field and record names that UniqueSubnetworkOutfallIDs reads; subclasses may
        /// override them.
        /// </summary>
        protected virtual string SubnetworkOutfallIDName
        {
            get { return "GVFSubnetworkResults_SubnetworkOutfallID"; }
        }

        protected virtual string SubnetworkOutfallIDRecordName
        {
            get { return "GVFSubnetworkResults"; }
        }

        /// <summary>
        /// Null when the parent form model is not a StormSewerParentFormUIModelBase, because of the
        /// as cast.
        /// </summary>
        protected StormSewerParentFormUIModelBase StormSewerParentFormUIModel
        {
            get { return this.ParentFormUIModel as StormSewerParentFormUIModelBase; }
        }
        #endregion

        #region Font Properties

        /// <summary>
        /// These defaults are copied into each element results section by
        /// NewElementResultsReportSection. The custom font stays off unless a subclass overrides
        /// it.
        /// </summary>
        protected virtual bool UseCustomFont
        {
            get { return false; }
        }

        protected virtual string FontFamilyName
        {
            get { return "Tahoma"; }
        }

        protected virtual float FontSize
        {
            get { return 8.25f; }
        }

        #endregion

        #region Extended Period SImulation Properties

        /// <summary>
        /// True only when the time analysis field exists and its value, for the active scenario's
        /// calculation options, equals 1. With no field the result is false, so IncludeResultField
        /// keeps the steady-state results.
        /// </summary>
        protected bool IsEPS
        {
            get
            {
                // Safeguard
                if (this.TimeAnalysisField == null)
                {
                    return false;
                }
               
                return ((int) this.TimeAnalysisField.GetValue(this.CalculationOptionsID())) == 1;
            }
        }

        protected Syrofen.Support.Support.IField TimeAnalysisField
        {
            get
            {
                // Once the field is cached, later reads return it directly without checking the
                // product again.
                if (m_fieldTimeAnalysis == null)
                {
                    string productEngineCalcOptionsTypeName = string.Empty;
                    // The storm, sanitary and combined products return null without caching, so
                    // this switch runs again on every access. Only the Ixsalio product caches the
                    // field.
                    switch ((Syrofen.Support.Support.HmiProductBeta)Project.ProjectManager.ApplicationModel.Description.HmiProduct)
                    {
                        case Syrofen.Support.Support.HmiProductBeta.Melrevik:
                        case Syrofen.Support.Support.HmiProductBeta.Sanitary:
                        case Syrofen.Support.Support.HmiProductBeta.Allsat:
                        case Syrofen.Support.Support.HmiProductBeta.SanitaryAndStorm:
                            return null;
                        case Syrofen.Support.Support.HmiProductBeta.Ixsalio:
                            productEngineCalcOptionsTypeName = "IxsalioProductEngine";
                            break;
                    }
                    Syrofen.Domain.ICalculationOptionsManager calcOptionsManager = Manager.DomainDataSet.ScenarioManager.CalculationOptionsManager(productEngineCalcOptionsTypeName);
                    m_fieldTimeAnalysis = calcOptionsManager.CalculationOptionsField("TimeAnalysisType");
                }
                return this.m_fieldTimeAnalysis;
            }
        }

        /// <summary>
        /// Returns the active scenario's calculation options ID for the engine type named in the
        /// call. IsEPS uses it to read the time analysis value.
        /// </summary>
        protected int CalculationOptionsID()
        {
            // Insures we go to the right one.
            IScenario scenario = Manager.DomainDataSet.ScenarioManager.Element(Manager.DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;
            return scenario.CalculationOptionsID("GVFPressureEngine");
        }

        #endregion

        #region Product Specific Properties

        /// <summary>
        /// Read from the project on first use and kept. The cast requires Project to be an
        /// IStormSewerProject and throws InvalidCastException otherwise.
        /// </summary>
        protected DomainEditorModelFieldsSupported DomainEditorModelFieldsSupported
        {
            get
            {
                if (this.m_DomainEditorModelFieldsSupported == null)
                {
                    this.m_DomainEditorModelFieldsSupported = ((IStormSewerProject) Project).DomainEditorModelFieldsSupported;
                }
                return this.m_DomainEditorModelFieldsSupported;
            }
        }

        #endregion

        /// <summary>
        /// Value given to the longer constructor. No member of this class changes it afterwards.
        /// </summary>
        protected string ProductEngineCalcOptionsTypeName
        {
            get
            {
                return m_productEngineCalcOptionsTypeName;
            }
        }


#region Minor Losst
        /// <summary>
        /// Builds the minor loss coefficient collection definition with a command that opens
        /// EditMinorLossCollection. When the name check finds none, it adds a count definition
        /// built from the Physical MinorLossCollectionCount field; unlike the other count
        /// definitions here, that one is not set read-only.
        /// </summary>
        private CollectionDomainFieldDefinition NewMinorLossCoefficientCollectionFieldDefinition()
        {
            IEditField fieldCollection = EditableDomainElementField("MinorLossCoefficientCollection", "Physical");
            CollectionDomainFieldDefinition collectionDefinition = new CollectionDomainFieldDefinition(fieldCollection.Name,
                                                                                                        typeof(Syrofen.Water.Forms.EditorModel.Collections.Components.MinorLossCollectionEditorModel),
                                                                                                        this, NumericPresentationManager,
                                                                                                        fieldCollection, fieldCollection.Name,
                                                                                                        new CollectionEventArgs(ApplicationModel));
           
            collectionDefinition.ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditMinorLossCollection"], new SimpleCommand(EditMinorLossCollection)));

            if (FieldDefinitionNamed("MinorLossCoefficientCollectionCount") == null)
            {
                IField fieldCount = DomainElementField("MinorLossCollectionCount", "Physical");

                FieldDefinitions.Add(new DomainFieldDefinition(this,
                                                               fieldCount,
                                                               fieldCount.Name,
                                                               0));
            }
            return collectionDefinition;
        }

        /// <summary>
        /// Opens the generic collection editor for the minor loss coefficients, with a fresh
        /// definition for reporting and help id 40006, then disposes the dialog. No sorting or
        /// rollback follows, whatever the dialog result.
        /// </summary>
        private void EditMinorLossCollection()
        {
            GenericCollectionEditorFormModel formModel = NewCollectionFormModelElementInfo((CollectionDomainFieldDefinition)FieldDefinitionNamed("MinorLossCoefficientCollection"),
                                                                                           NewMinorLossCoefficientCollectionFieldDefinition(),
                                                                                           "40006",
                                                                                           this,
                                                                                           this.ApplicationModel, this.ElementId, this.ElementTypeID);
            formModel.SetHelpId("40006");

            GenericCollectionEditorForm editDialog = new GenericCollectionEditorForm(formModel, true, false);
            FormLibrary.ShowDialog(editDialog, ApplicationModel.UserInterface.OwnerWindow, false);

            editDialog.Dispose();
        }

        /// <summary>
        /// Opens the minor loss library to pick a component. On OK with a selection, it copies the
        /// entry's coefficient into Physical_CompositeMinorLoss, raises ItemsModified for the
        /// current row and commits. The form is disposed in both outcomes.
        /// </summary>
        private void SelectMinorLoss()
        {
            StormSewerEngineeringLibrariesForm form = new StormSewerEngineeringLibrariesForm(ApplicationModel, true, "MinorLossDictionary",
                                                                                           new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.Component }, false);

            FormLibrary.ShowDialog(form, ApplicationModel.UserInterface.OwnerWindow, false);

            if (form.DialogResult == DialogResult.OK &&
                form.SelectedEngineeringElement != null)
            {
                IEngineeringReference engineeringReference = (IEngineeringReference)form.SelectedEngineeringElement;

                IBindingFieldDefinition fieldDefinition = BindingFieldDefinitionNamed("Physical_CompositeMinorLoss");
                IField engineeringReferenceField = engineeringReference.EngineeringReferenceField("HmiMinorLossCoefficient");
                fieldDefinition.Value = engineeringReferenceField.GetValue(engineeringReference.Id);

                // The editor has to be refreshed manually.
                ArrayList list = new ArrayList(1);
                list.Add(Position);
                OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, list));

                Commit();
            }

            form.Dispose();
        }
#endregion

        #region Domain Features - MacLinkMap_ImplementsMethods

        /// <summary>
        /// Command field whose button runs HandleReverseNodes. InitializeTopologyParametersFields
        /// adds it ahead of the start and stop node fields.
        /// </summary>
        private ICommandFieldDefinition NewReverseCommandFieldDefinition()
        {
            NodeReversalField fieldReversal = new NodeReversalField();
            return new CommandFieldDefinition(this, fieldReversal, fieldReversal.Name, new CommandItem(@"ReverseNodes", new SimpleCommand(HandleReverseNodes)));
        }

        #endregion


        #region Result Section Support
        
        /// <summary>
        /// Shows a warning and stops if the current row has no sections or the active scenario has
        /// no sectional results. Otherwise it opens the sectional results in a collection editor
        /// with insert and delete turned off and its size taken from the graphic resources. The
        /// SectionsResultsCount definition it reads is the one NewSectionsResultsCollection adds.
        /// </summary>
        private void EditLinkSectionalResults()
        {
            IPositioningFieldDefinition sectionCount = (IPositioningFieldDefinition)FieldDefinitionNamed("SectionsResultsCount");
            // SectionsResultsCount must hold an int at Position, since the value is unboxed
            // directly.
            if (((int)sectionCount.GetValueAt(Position)) == 0 || ResultField("SectionsResults", "SectionalLinkResults").HasResults(Manager.DomainDataSet.ScenarioManager.ActiveScenarioID) == false)
            {
                MessageBoxLibrary.ShowWarning(TextManager.Current["NoSectionsResults"], ApplicationModel.Description.Label);
                return;
            }

            CollectionDomainFieldDefinition fieldDefinition = (CollectionDomainFieldDefinition)FieldDefinitionNamed("SectionsResults");

            GenericCollectionEditorFormModel formModel = NewCollectionFormModelElementInfo(fieldDefinition,
                                                                                           NewSectionsResultsCollection(),
                                                                                           "40050",
                                                                                           this,
                                                                                           ApplicationModel, ElementId, ElementTypeID);

            formModel.EnableInsert = false;
            formModel.EnableDelete = false;

            GenericCollectionEditorForm editDialog = new GenericCollectionEditorForm(formModel, true, false);
            editDialog.Size = (Size) GraphicResourceManager.Current["csd.SectionFormSize"];
            FormLibrary.ShowDialog(editDialog, ApplicationModel.UserInterface.OwnerWindow, true);
        }

        /// <summary>
        /// Swaps the start and stop nodes of this link.
        /// </summary>
        private void HandleReverseNodes()
        {
            // Both node ids are read and any non-int value is treated as 0. If either end is
            // missing, nothing happens. Otherwise the link and both nodes, each with its element
            // type, go to the domain manager, which performs the swap for the labeled project.
            IField startNode = DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
            IField stopNode = DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");
            object startNodeValue = startNode.GetValue(ElementId);
            object stopNodeValue = stopNode.GetValue(ElementId);

            int startNodeId = (startNodeValue is int ? (int)startNodeValue : 0);
            int stopNodeId = (stopNodeValue is int ? (int)stopNodeValue : 0);

            if (startNodeId == 0 || stopNodeId == 0)
                return;

            int startNodeTypeId = Manager.DomainDataSet.DomainElementTypeID(startNodeId);
            int stopNodeTypeId = Manager.DomainDataSet.DomainElementTypeID(stopNodeId);

            ElementIdentifier startNodeIdentifier = new ElementIdentifier(startNodeTypeId, startNodeId);
            ElementIdentifier stopNodeIdentifier = new ElementIdentifier(stopNodeTypeId, stopNodeId);
            ElementIdentifier linkIdentifier = new ElementIdentifier(ElementTypeID, ElementId);

            this.ParentFormUIModel.LayoutController.DomainManager.ReverseStartStopNodes(linkIdentifier, startNodeIdentifier, stopNodeIdentifier,                        
                                                (ILabeledElementDomainProject)this.Project);
        }
        
        #endregion


        #region Surface Elevation Area List Editor

        /// <summary>
        /// True only when the project's dataset and this manager's dataset report the same file
        /// name and have the same dataset id.
        /// </summary>
        private bool ValidCurrentProject()
        {
            IDataSourceConnection selectedDataConnection = (IDataSourceConnection)Project.DomainDataSet.DomainDataSetManager.DataSource;
            IDataSourceConnection dataConnection = (IDataSourceConnection)this.Manager.DomainDataSet.DomainDataSetManager.DataSource;

            return (selectedDataConnection.GetConnectionProperty(ConnectionProperty.FileName) == dataConnection.GetConnectionProperty(ConnectionProperty.FileName) && Project.DomainDataSet.Id == this.Manager.DomainDataSet.Id);
        }

        /// <summary>
        /// Opens the surface depth-area editor. On OK the list is sorted ascending and stored
        /// through the base helper; on any other result nothing is written here. The dialog is
        /// disposed after either result.
        /// </summary>
        private void EditSurfaceElevAreaList()
        {
            GenericCollectionEditorForm dialog = new GenericCollectionEditorForm(NewCollectionFormModelElementInfo((CollectionDomainFieldDefinition)FieldDefinitionNamed("SurfaceDepthAreaList"),
                                                                                                                  NewSurfaceElevAreaListFieldDefinition(),
                                                                                                                  "35012",
                                                                                                                  this,
                                                                                                                  ApplicationModel, ElementId, ElementTypeID), true, true);

            if (FormLibrary.ShowDialog(dialog, ApplicationModel.UserInterface.OwnerWindow, false) == DialogResult.OK)
            {
                IField elementField = DomainElementField("SurfaceDepthAreaList", "Physical");
                CollectionDomainFieldDefinition fieldDefinition = (CollectionDomainFieldDefinition)FieldDefinitionNamed("SurfaceDepthAreaList");
                base.SortCollectionAndStore(ElementId, SortOrder.Ascending, elementField, fieldDefinition);
            }

            dialog.Dispose();
        }
        
        #endregion

        #region Pollutant and Time Event Graph Editors

        /// <summary>
        /// Opens the pollutograph editor with help id 40035 and a fresh definition for reporting.
        /// No result handling follows the dialog.
        /// </summary>
        private void HandleEditPollutographCollection()
        {
            CollectionDomainFieldDefinition pollutographDefinition = (CollectionDomainFieldDefinition)FieldDefinitionNamed("PollutographCollection");
            CollectionDomainFieldDefinition formModelCollectionDefinition = NewPollutographCollectionFieldDefinition();
            GenericCollectionEditorFormModel formModel = NewCollectionFormModelElementInfo(pollutographDefinition,
                                                                           formModelCollectionDefinition,
                                                                           "40035",
                                                                           this,
                                                                           ApplicationModel, ElementId, ElementTypeID);

            GenericCollectionEditorForm editDialog = new GenericCollectionEditorForm(formModel, true, false);
            FormLibrary.ShowDialog(editDialog, ApplicationModel.UserInterface.OwnerWindow, true);
        }

        /// <summary>
        /// Opens the treatment editor with help id 40040. Calling NewTreatmentCollection here adds
        /// no second count definition, because of its name check.
        /// </summary>
        private void HandleEditTreatmentCollection()
        {
            CollectionDomainFieldDefinition pollutographDefinition = (CollectionDomainFieldDefinition)FieldDefinitionNamed("TreatmentCollection");
            CollectionDomainFieldDefinition formModelCollectionDefinition = NewTreatmentCollection();
            GenericCollectionEditorFormModel formModel = NewCollectionFormModelElementInfo(pollutographDefinition,
                                                                           formModelCollectionDefinition,
                                                                           "40040",
                                                                           this,
                                                                           ApplicationModel, ElementId, ElementTypeID);

            GenericCollectionEditorForm editDialog = new GenericCollectionEditorForm(formModel, true, false);
            FormLibrary.ShowDialog(editDialog, ApplicationModel.UserInterface.OwnerWindow, true);
        }

        /// <summary>
        /// Returns the dataset's support element manager for pollutants; GetPollutographManager
        /// below does the same for pollutographs.
        /// </summary>
        private ISupportElementManager GetPollutantManager()
        {
            return Manager.DomainDataSet.SupportElementManager((int)SupportElementType.PollutantElementManager);
        }

        private ISupportElementManager GetPollutographManager()
        {
            return Manager.DomainDataSet.SupportElementManager((int)SupportElementType.PollutographElementManager);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Used to determine whether a result field should be excluded because of EPS.
        /// </summary>
        /// <param name="resultField"></param>
        /// <returns></returns>
        private bool IncludeResultField(IResultField resultField)
        {
            // Includes all fields by default.
            if (!(this is IPropertyGridEditorModel))
            {
                return true;
            }

            // Not using EPS, so include SWR fields.
            if (!IsEPS)
            {
                return true;
            }

            // Excludes SWR's for EPS.
            if (SteadyStateResultsMap.ContainsKey(resultField.Name))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Maps each distinct outfall ID to the selected elements whose outfall result equals it.
        /// IdsToFilter limits each query to selectedIds, the matches are copied into a new
        /// collection, and the query's own collection is disposed right after. Example: elements 3
        /// and 4 with outfall 10 and element 8 with outfall 20 give {10: [3, 4], 20: [8]}.
        /// </summary>
        private IDictionary CreateOutfallIDMap(HmIDCollection selectedIds)
        {
            int[] outfallIds = UniqueSubnetworkOutfallIDs(selectedIds);
            IDictionary outfallIDMap = new Hashtable(outfallIds.Length);
            IField outfallIDField = ResultField("GVFSubnetworkResults_SubnetworkOutfallID", "GVFSubnetworkResults");
            for (int i = 0; i < outfallIds.Length; i++)
            {
                int outfallId = outfallIds[i];
                FilterContextCollection filterContextCollection = new FilterContextCollection();
                filterContextCollection.Add(outfallIDField, ComparisonOperator.EqualTo, outfallId);
                filterContextCollection.IdsToFilter = selectedIds;

                HmIDCollection matchingIds = (HmIDCollection)((ISelectableManager)Manager).SelectElementIDs(new SortContextCollection(), filterContextCollection);
                HmIDCollection idsInSection = new HmIDCollection(matchingIds.Count);
                for (int j = 0; j < matchingIds.Count; j++)
                {
                    idsInSection.Add(matchingIds[j]);
                }
                outfallIDMap[outfallId] = idsInSection;
                DisposeLibrary.SafeDispose<HmIDCollection>(ref matchingIds);
            }
            return outfallIDMap;
        }

        /// <summary>
        /// Asks the parent form to open the support element collection editor. The arguments are
        /// the alternative name, this model and the collection name, in that order.
        /// ParentFormUIModel must be a GraphicalParentFormUIModelBase for the cast.
        /// </summary>
        private void EditHeadlossFlowCurveCollection()
        {
            object[] args = new object[3];
            args[0] = "Headloss";
            args[1] = this;
            args[2] = "HeadlossFlowCurve";
            ((GraphicalParentFormUIModelBase)ParentFormUIModel).ExecuteCommand(CommandType.EditSupportElementCollection, args);
        }

        /// <summary>
        /// Runs the parent form's unit hydrograph editor command.
        /// InitializeInfiltrationAndInflowFieldDefinitions attaches it to the set ID field.
        /// </summary>
        private void EditSWMMRTK()
        {
            ParentFormUIModel.ExecuteCommand(CommandType.EditSWMMRTKUnitHydrographs);
        }

        /// <summary>
        /// Choice source for the storm event field. It returns the dataset's IDF storm events when
        /// the field is editable for that element, and an empty list otherwise.
        /// </summary>
        private IList HandleStormEventList(IFieldDefinition fd, int id)
        {
            if (!((IDomainFieldDefinition)fd).GetReadOnly(id))
            {
                return StormEventLibrary.AvailableStormEvents(Manager.DomainDataSet,
                    new StormEventDataTypeEnum[] { StormEventDataTypeEnum.IDFStormEventType });
            }
            return new ArrayList();
        }

        private void HandleEditIDFStormEvents()
        {
            ParentFormUIModel.ExecuteCommand(CommandType.EditStormEvents);
        }

        /// <summary>
        /// Opens the controls view filtered to this element type and id when a parent form exists.
        /// Without one, a property-grid model with a non-prototype manager throws
        /// ApplicationException; that is the case in which InitializeFieldDefinitions adds the
        /// controls command. Other models return without doing anything.
        /// </summary>
        private void EditControls()
        {
            if (ParentFormUIModel != null)
            {
                ((WaterParentFormUIModelBase)(object)ParentFormUIModel).OpenAndFilterControls(Project, this.ElementTypeID, this.ElementId);
            }
            else if (ParentFormUIModel == null && this is IPropertyGridEditorModel && !(Manager is IPrototypeDomainElementManager))
            {
                throw new ApplicationException("The ParentFormUIModel is null but the EditorModel requires it to be non-null to edit controls.");
            }

        }

        /// <summary>
        /// Fills the steady-state map with two system flow result fields. It is called only from
        /// SteadyStateResultsMap after the dictionary has been assigned.
        /// </summary>
        private void InitializeSteadyStateResultMap()
        {
            SteadyStateResultsMap.Add("SystemFlowResults_SystemAdditionalInfiltration", ResultField("SystemFlowResults_SystemAdditionalInfiltration", "SystemFlowResults"));
            SteadyStateResultsMap.Add("SystemFlowResults_SystemAdjustedPopulation", ResultField("SystemFlowResults_SystemAdjustedPopulation", "SystemFlowResults"));
        }

        private IField LabelField
        {
            get
            {
                // Fetched on first use and reused after that.
                if (m_fieldLabel == null)
                {
                    m_fieldLabel = ModelingElementField("Label");
                }
                return m_fieldLabel;
            }
        }

        private IDictionary<string, IField> SteadyStateResultsMap
        {
            get
            {
                if (m_mapSteadyStateResults == null)
                {
                    // The dictionary is assigned before it is filled, so
                    // InitializeSteadyStateResultMap can read SteadyStateResultsMap without
                    // re-entering this branch.
                    m_mapSteadyStateResults = new Dictionary<string, IField>();
                    InitializeSteadyStateResultMap();
                }
                return m_mapSteadyStateResults;
            }
        }

        /// <summary>
        /// For alternative table models, returns an alternative field bound to this element type
        /// and to the active alternative of its type. It is created on the first request and cached
        /// under the name pair, so SetActiveAlternativeID can retarget it later. Other models use
        /// the base lookup.
        /// </summary>
        protected override IField DomainElementField(string fieldName, string alternativeTypeName)
        {
            if (this is IAlternativeTableEditorModel)
            {
                Pair key = new Pair(fieldName, alternativeTypeName);
                if (!m_FieldsDictionary.Contains(key))
                {
                    IDomainDataSet dataSet = Manager.DomainDataSet;
                    int alternativeTypeId = dataSet.DomainDataSetType().AlternativeType(alternativeTypeName).Id;
                    m_FieldsDictionary[key] = Manager.DomainDataSet.FieldManager.AlternativeField(fieldName, alternativeTypeId , ElementTypeID, GetActiveAlternativeID(alternativeTypeName));
                }
                return (IField) m_FieldsDictionary[key];
            }
            return base.DomainElementField(fieldName, alternativeTypeName);
        }

        /// <summary>
        /// Wraps the static builder with the SanitaryLoading field and a command that opens
        /// EditSanitaryLoads.
        /// </summary>
        protected CollectionDomainFieldDefinition NewSanitaryLoadsCollection()
        {
            IEditField fieldDefDescriptor = EditableDomainElementField("SanitaryLoads", "SanitaryLoading");
            return (CollectionDomainFieldDefinition)NewSanitaryLoadsCollectionFieldDefinition(fieldDefDescriptor, this, NumericPresentationManager,
                                                                     Project, new CommandItem(TextManager.Current["EditSanitaryLoads"], new SimpleCommand(EditSanitaryLoads)));
        }
        
        /// <summary>
        /// Wraps the static builder with the application's product and a command that opens
        /// EditSanitaryInflow.
        /// </summary>
        protected CollectionDomainFieldDefinition NewInflowListCollection()
        {
            IField fieldDescriptor = DomainElementField("InflowList", "InfiltrationAndInflow");
            return (CollectionDomainFieldDefinition)NewInflowListCollectionFieldDefinition(fieldDescriptor, (HmiProductBeta)Project.ProjectManager.ApplicationModel.Description.HmiProduct,
                                                                                    this, NumericPresentationManager,
                                                                                    Project, new CommandItem(TextManager.Current["EditInflowList"], new SimpleCommand(EditSanitaryInflow)));
        }

        /// <summary>
        /// Creates one column of width 10 per field definition, in FieldDefinitions order, skipping
        /// command definitions. For point-geometry elements the HMIGeometry column is added and
        /// then removed at once, so no geometry column remains.
        /// </summary>
        protected virtual void InitializeColumnDefinitions()
        {
            m_listColumnDefinitions = new ArrayList(FieldDefinitions.Count);
            IField geometryField = DomainElementManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
            bool isPointGeometry = geometryField is IGeometryPointField;
            for (int i = 0; i < FieldDefinitions.Count; i++)
            {
                if (FieldDefinitions[i] is CommandFieldDefinition)
                    continue;

                IFieldDefinition fieldDefinition = (IFieldDefinition)FieldDefinitions[i];
                ColumnDefinitions.Add(new ColumnDefinition(fieldDefinition, 10));

                // Point elements do not show their geometry as a column.
                if (isPointGeometry && fieldDefinition.Name == "HMIGeometry")
                    ColumnDefinitions.RemoveAt(ColumnDefinitions.Count - 1);
            }
        }

        /// <summary>
        /// Removes empty sections and empty field definitions from the report generator.
        /// </summary>
        protected void Verify(IReportGenerator generator)
        {
            // Null sections are only recorded here, while non-null sections lose their null field
            // definitions at once. Both index lists are sorted and removed from the highest index
            // down, so each removal leaves the lower indexes still to be removed in place.
            // Example: nulls at 1 and 3 remove index 3 first, then index 1.
            IList emptySectionIndexes = new ArrayList(generator.ReportSections.Count);
            for (int sectionIndex = 0; sectionIndex < generator.ReportSections.Count; sectionIndex++)
            {
                if (generator.ReportSections[sectionIndex] == null)
                {
                    emptySectionIndexes.Add(sectionIndex);
                    continue;
                }

                IReportSection section = generator.ReportSections[sectionIndex];
                IList emptyFieldIndexes = new ArrayList(section.FieldDefinitions.Count);
                for (int fieldIndex = 0; fieldIndex < section.FieldDefinitions.Count; fieldIndex++)
                {
                    if (section.FieldDefinitions[fieldIndex] == null)
                        emptyFieldIndexes.Add(fieldIndex);
                }

                if (emptyFieldIndexes.Count > 0)
                {
                    int[] fieldIndexes = (int[])((ArrayList)emptyFieldIndexes).ToArray(typeof(int));
                    Array.Sort<int>(fieldIndexes);
                    for (int k = fieldIndexes.Length - 1; k >= 0; k--)
                        section.FieldDefinitions.RemoveAt(fieldIndexes[k]);
                }
            }

            if (emptySectionIndexes.Count > 0)
            {
                int[] sectionIndexes = (int[])((ArrayList)emptySectionIndexes).ToArray(typeof(int));
                Array.Sort<int>(sectionIndexes);
                for (int k = sectionIndexes.Length - 1; k >= 0; k--)
                    generator.ReportSections.RemoveAt(sectionIndexes[k]);
            }
        }

        /// <summary>
        /// Sends the edit-inflow command to the parent form. The arguments are this model, the
        /// current definition and a fresh inflow definition, then the element's type, id, position
        /// and manager. If the command returns false, pending edits are cancelled, editing reopens
        /// and the row is redrawn. The result is unboxed as bool, so the command must return one.
        /// Without a parent form nothing happens.
        /// </summary>
        protected void EditInflow()
        {
            if (ParentFormUIModel != null)
            {
                object[] args = new object[] {
                    this,
                    FieldDefinitionNamed("InflowList"),
                    NewInflowListCollectionFieldDefinition(DomainElementField("InflowList", "InfiltrationAndInflow"),
                                                           (HmiProductBeta)Project.ProjectManager.ApplicationModel.Description.HmiProduct,
                                                           this, NumericPresentationManager, Project,
                                                           new CommandItem(TextManager.Current["EditInflow"], new SimpleCommand(EditSanitaryInflow))),
                    ElementTypeID, ElementId, Position, Manager };

                bool accepted = (bool)ParentFormUIModel.ExecuteCommand(CommandType.EditInflow, args);
                if (!accepted)
                {
                    CancelEdit();
                    BeginEdit();

                    IList list = new ArrayList();
                    list.Add(Position);
                    OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, list));
                }
            }
        }

        /// <summary>
        /// Same arguments and rollback as EditInflow; only the command type sent to the parent form
        /// differs.
        /// </summary>
        protected void EditSanitaryInflow()
        {
            if (ParentFormUIModel != null)
            {
                object[] args = new object[] {
                    this,
                    FieldDefinitionNamed("InflowList"),
                    NewInflowListCollectionFieldDefinition(DomainElementField("InflowList", "InfiltrationAndInflow"),
                                                           (HmiProductBeta)Project.ProjectManager.ApplicationModel.Description.HmiProduct,
                                                           this, NumericPresentationManager, Project,
                                                           new CommandItem(TextManager.Current["EditInflow"], new SimpleCommand(EditSanitaryInflow))),
                    ElementTypeID, ElementId, Position, Manager };

                bool accepted = (bool)ParentFormUIModel.ExecuteCommand(CommandType.EditSanitaryInflow, args);
                if (!accepted)
                {
                    CancelEdit();
                    BeginEdit();

                    IList list = new ArrayList();
                    list.Add(Position);
                    OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, list));
                }
            }
        }

        protected void SelectMaterialReference()
        {
            // Opens the material library to pick a component. On OK with a selection, it writes
            // the entry's label into Physical_Material, copies the library roughness values into
            // whichever roughness definitions this model has, and commits. The form is disposed in
            // both outcomes.
            EngineeringLibrariesForm form = new StormSewerEngineeringLibrariesForm(ApplicationModel, true, "MaterialLibrary",
                                                                                   new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.Component }, false);

            FormLibrary.ShowDialog(form, ApplicationModel.UserInterface.OwnerWindow, false);

            if (form.DialogResult == DialogResult.OK &&
                form.SelectedEngineeringElement != null)
            {
                IEngineeringReference engineeringReference = (IEngineeringReference)form.SelectedEngineeringElement;
                int referenceId = engineeringReference.Id;

                IBindingFieldDefinition materialDefinition = BindingFieldDefinitionNamed("Physical_Material");
                IField materialLabelField = engineeringReference.EngineeringReferenceField("Label");
                materialDefinition.Value = materialLabelField.GetValue(referenceId);

                // Copy the roughness value of every friction method from the library entry.
                int[] frictionMethods = new int[] { 0, 1, 2, 3 };
                // Each friction index pairs a model field with its library counterpart: 0
                // Manning's n, 1 Hazen-Williams C, 2 Darcy-Weisbach roughness height, 3 Kutter's
                // n.
                foreach (int frictionMethod in frictionMethods)
                {
                    string roughnessFieldName = string.Empty;
                    IField libraryField = null;
                    switch (frictionMethod)
                    {
                        case 0:
                            roughnessFieldName = "Physical_ManningsN";
                            libraryField = engineeringReference.EngineeringReferenceField("MaterialLibraryManningsCoefficient");
                            break;
                        case 1:
                            roughnessFieldName = "Physical_HazenWilliamsC";
                            libraryField = engineeringReference.EngineeringReferenceField("MaterialLibraryHazenWilliamsCCoefficient");
                            break;
                        case 2:
                            roughnessFieldName = "Physical_DarcyWeisbachE";
                            libraryField = engineeringReference.EngineeringReferenceField("MaterialLibraryRoughnessHeight");
                            break;
                        case 3:
                            roughnessFieldName = "Physical_KuttersN";
                            libraryField = engineeringReference.EngineeringReferenceField("MaterialLibraryKuttersNCoefficient");
                            break;
                    }

                    // Skipped when the model has no definition of that name, so only the roughness
                    // fields this element defines are changed.
                    IBindingFieldDefinition roughnessDefinition = BindingFieldDefinitionNamed(roughnessFieldName);
                    if (roughnessDefinition != null)
                        roughnessDefinition.Value = libraryField.GetValue(referenceId);
                }

                Commit();
            }

            form.Dispose();
        }

        /// <summary>
        /// Works like EditInflow for sanitary loads, with the active alternative ID appended as the
        /// last argument. That ID is 0 unless the field is an IAlternativeField, which
        /// DomainElementField returns for alternative table models.
        /// </summary>
        protected void EditSanitaryLoads()
        {
            if (ParentFormUIModel != null)
            {
                IField sanitaryLoadsField = DomainElementField("SanitaryLoads", "SanitaryLoading");
                int activeAlternativeId = 0;
                if (sanitaryLoadsField is IAlternativeField)
                    activeAlternativeId = ((IAlternativeField)sanitaryLoadsField).ActiveAlternativeID;

                object[] args = new object[] {
                    this,
                    FieldDefinitionNamed("SanitaryLoads"),
                    NewSanitaryLoadsCollectionFieldDefinition(DomainElementField("SanitaryLoads", "SanitaryLoading"),
                                                              this, NumericPresentationManager, Project,
                                                              new CommandItem(TextManager.Current["EditSanitaryLoads"], new SimpleCommand(EditSanitaryLoads))),
                    ElementTypeID, ElementId, Position, Manager, activeAlternativeId };

                bool accepted = (bool)ParentFormUIModel.ExecuteCommand(CommandType.EditSanitaryLoads, args);
                if (!accepted)
                {
                    CancelEdit();
                    BeginEdit();

                    IList list = new ArrayList();
                    list.Add(Position);
                    OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, list));
                }
            }
        }

        /// <summary>
        /// Creates the inflow collection field definition suited to the given product.
        /// </summary>
        public static ICollectionFieldDefinition NewInflowListCollectionFieldDefinition(IField attribute, HmiProductBeta product, IElementEditorModel editorModel, NumericPresentationManager npm, 
                                                                                               IDomainProject project, ICommandItem command)
        {
            // In both branches the given command is added to the new definition's extra edit
            // commands before it is returned.
            ICollectionFieldDefinition collectionDefinition = null;
            // Sanitary and Ixsalio products use the sanitary inflow definition, which also takes
            // the project; all others use the generic inflow list definition.
            if (product == HmiProductBeta.Sanitary || product == HmiProductBeta.Ixsalio)
            {
            collectionDefinition = new SanitaryInflowCollectionFieldDefinition(attribute.Name,
                                                                                     typeof(InflowListCollectionTableEditorModel),
                                                                                     editorModel, npm, attribute, attribute.Name, project,
                                                                                     new CollectionEventArgs(project.ProjectManager.ApplicationModel));
            collectionDefinition.ExtraEditCommands.Add(command);

            }
            else
            {
                collectionDefinition = new InflowListCollectionFieldDefinition(attribute.Name,
                                                                                    typeof(InflowListCollectionTableEditorModel),
                                                                                    editorModel, npm, attribute, attribute.Name,
                                                                                    new CollectionEventArgs(project.ProjectManager.ApplicationModel));
                collectionDefinition.ExtraEditCommands.Add(command);
            }
            return collectionDefinition;
        }
        /// <summary>
        /// Builds the sanitary loads collection definition for any editor model and project, adding
        /// the given command to its extra edit commands.
        /// </summary>
        public static ICollectionFieldDefinition NewSanitaryLoadsCollectionFieldDefinition(IField attribute, IElementEditorModel editorModel, NumericPresentationManager npm, IDomainProject project, ICommandItem command)
        {
            ICollectionFieldDefinition collectionDefinition = new SanitaryLoadsCollectionFieldDefinition(attribute.Name,
                                                                                                      typeof(SanitaryLoadsCollectionTableEditorModel),
                                                                                                      editorModel, npm,
                                                                                                      attribute, attribute.Name, project,
                                                                                                      new CollectionEventArgs(project.ProjectManager.ApplicationModel));
            collectionDefinition.ExtraEditCommands.Add(command);

            return collectionDefinition;
        }
        /// <summary>
        /// Builds the choice list for the subnetwork outfall field. When the active scenario has
        /// results and the element's outfall value is a positive int id that exists in the dataset,
        /// the outfall's manager supplies its label. Otherwise, or if that yields nothing, the list
        /// holds one no-data entry whose value is NaN.
        /// </summary>
        protected IList HandleSubnetworkOutfallID(IFieldDefinition fd, int id)
        {
            IResultNonTimeVariantField hasRes = DomainElementManager.ResultField("GVFSubnetworkResults_SubnetworkOutfallID", "GVFSubnetworkResults") as IResultNonTimeVariantField;

            IList list = new ArrayList();
            if (hasRes.HasResults(Manager.DomainDataSet.ScenarioManager.ActiveScenarioID))
            {
                int outfallId = 0;

                object value = hasRes.GetValue(id);
                if (value is int)
                {
                    outfallId = (int)value;
                }

                if (outfallId > 0 && Manager.DomainDataSet.Exists(outfallId))
                {
                    int typeId = Manager.DomainDataSet.DomainElementTypeID(outfallId);
                    IDomainElementManager outfallManager = Manager.DomainDataSet.DomainElementManager(typeId);
                    ModelingElementManagerWrapper modelingManager = new ModelingElementManagerWrapper(new HmIDCollection(new int[] { 
                        (int) hasRes.GetValue(id) }), outfallManager, true, null, Project.Options.ElementIdentifierFormat);
                    list = modelingManager.AvailableChoices(fd, id);
                }
                if (list.Count == 0)
                {
                    list.Add(new DictionaryEntryEx(TextManager.Current["NoDataAvailable_ShortText"], double.NaN));
                }
            }
            else
            {
                list.Add(new DictionaryEntryEx(TextManager.Current["NoDataAvailable_ShortText"], double.NaN));
            }
            return list;
        }
     
        /// <summary>
        /// Creates a report for one element with this model's name, its current label, the active
        /// scenario and the list from ReportFieldDefinitions. The label comes from ElementLabel,
        /// which reads the current element, not elementId.
        /// </summary>
        public virtual IReportGenerator NewReportGenerator(int elementId)
        {
            return XtraReportGenerator.NewReportGenerator(this.Name, this.ElementLabel, Project.DomainDataSet.ScenarioManager.ActiveScenarioID, elementId, this.ReportFieldDefinitions(), true);
        }
        #endregion

        public override IList ReportFieldDefinitions()
        {
            // IncludeTimeVariantResults takes the value of HasResultsSummarySection only while
            // FilteredFieldDefinitions builds the list, and is reset to true afterwards, so later
            // callers see the default. With the false value this class returns, no summary section
            // is added.
            IncludeTimeVariantResults = HasResultsSummarySection;

            IList list = FilteredFieldDefinitions();

            // Reports - with SummarySection
            if (HasResultsSummarySection && IncludeTimeVariantResults)
            {
                list.Add(NewResultsSummaryCollectionFieldDefinition());
            }

            // Reset - Sub Class new ReportFieldDefinitions will depend in it.
            IncludeTimeVariantResults = true;
            return list;
        }

        /// <summary>
        /// Returns "id:  label" for a row, for example "42:  MH-1", with two spaces after the
        /// colon. No position, or an id not above 0, gives an empty string.
        /// </summary>
        public virtual string GetRowLabelAt(int aintPosition)
        {
            if (aintPosition == ElementEditorModelBase.NO_POSITION)
                return "";

            int elementId = ElementIdAt(aintPosition);
            if (elementId > 0)
                return elementId.ToString() + ":  " + LabelField.GetValue(elementId).ToString();

            return "";
        }

        /// <summary>
        /// Default one to go with the underlying ReportFieldDefinitions
        /// </summary>
        /// <returns></returns>
        public override IList FilteredFieldDefinitions()
        {
            // The base list is copied into a new ArrayList, so appending ElementMessages never
            // changes the list the base returned.
            IList alist = new ArrayList(base.FilteredFieldDefinitions());
            alist.Add(FieldDefinitionNamed("ElementMessages"));
            return alist;
        }
    }
}
