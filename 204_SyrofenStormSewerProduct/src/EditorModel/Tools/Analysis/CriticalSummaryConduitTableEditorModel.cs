/*
 * Presents critical-storm summary results for conduits as a read-only table. Each row is a
 * CriticalSummaryElement held by the element manager, and ElementIds holds the row positions
 * currently shown, which is what Count reports. UpdateCriticalStormResults replaces the element
 * list, UpdateElementIDs turns domain pipe IDs into those row positions, and ApplyStatusColors
 * sets each element's color from the options. Each of these ends by raising an ItemsReset change
 * so bound views reload. The constructor must set Project before the field and column definitions
 * are built, and fields must exist before columns, because columns look them up by name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Hydraulics;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.StormSewer.EditorModel.Domain;
using Syrofen.StormSewerProduct.Support.Tools.Analysis;
using StormSewerTextManager=Syrofen.Support.Support.TextManager;

namespace Syrofen.StormSewerProduct.EditorModel.Tools.Analysis {
    /// <summary>
    /// Row identifiers in ElementIds are positions in the manager's element list, not pipe IDs;
    /// GetElementIdToIndexMap gives the translation from PipeID to position.
    /// </summary>
    public class CriticalSummaryConduitTableEditorModel : SelectableDisconnectedObjectEditorModelBase, ISelectableDomainTableEditorModel, INetworkSelectableTableEditorModel, IDomainElementEditorModel {
        #region Construction

        public CriticalSummaryConduitTableEditorModel(string astringName, IDomainProject project, IObjectListManager amanager,
                                             NumericPresentationManager anpm)
            : base(astringName, amanager, anpm) {
            // Project has to be assigned before the two Initialize calls below, because both
            // return without adding anything when Project is null.
            Project = project;
            // Rows cannot be added, edited or removed through this model; its contents are
            // replaced wholesale by UpdateCriticalStormResults instead.
            AllowNew = false;
            AllowEdit = false;
            AllowRemove = false;

            InitializeFieldDefinitions();
            // Runs after InitializeFieldDefinitions because each column looks up its field
            // definition by name.
            InitializeColumnDefinitions();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Typed view of the base ElementManager; the as-cast yields null if the manager is some
        /// other type, so the members here expect a CriticalSummaryElementManager.
        /// </summary>
        private CriticalSummaryElementManager CriticalSummaryElementManager {
            get {
                return ElementManager as CriticalSummaryElementManager;
            }
        }

        private IDomainProject Project { get; set; }

        private IField m_field;

        /// <summary>
        /// Looked up once from the project's field manager on first read and cached in m_field;
        /// later reads return the same field.
        /// </summary>
        private IField LabelField {
            get {
                if (m_field == null) {
                    m_field = Project.DomainDataSet.FieldManager.
                        ModelingElementField("Label", ModelingElementType.DomainElement, 0);
                }
                return m_field;
            }
        }
        /// <summary>
        /// Translates domain IDs into row positions. It first maps each element's PipeID to its
        /// position in the element list, then keeps the position of every incoming ID found in that
        /// map, in the order of ids. Example: elements with PipeIDs 40, 12, 77 give {40→0, 12→1,
        /// 77→2}; ids [77, 5, 40] yield ElementIds [2, 0], and 5 is only traced. If two elements
        /// share a PipeID, the later position wins.
        /// </summary>
        public void UpdateElementIDs(HmIDCollection ids) {
            IDictionary<int, int> idmap = DictionaryLibrary.NewDictionary<int, int>(ids.Count);
            int i = 0;
            foreach (CriticalSummaryElement ce in CriticalSummaryElementManager.Elements()) {
                idmap[ce.PipeID] = i++;
            }

            // ElementIds is replaced rather than cleared, so Count becomes the number of matched
            // IDs; an empty ids gives an empty table.
            ElementIds = new HmIDCollection(ids.Count);
            foreach (int id in ids) {
                if (!idmap.ContainsKey(id)) {
                    // For an unmatched ID, the verbose trace entry names its element type, and the
                    // ID is then skipped without error.
                    int domainelementTypeID = Project.DomainDataSet.DomainElementTypeID(id);
                    string doestypename = StandardDomainElementTypeName.GetStandardDomainElementTypeName(domainelementTypeID);
                    TraceLibrary.WriteLine(HmTraceLevel.Verbose, this, "UpdateElementIDs", "Id not found:  " + doestypename + " - " + id);
                    continue;
                }

                ElementIds.Add(idmap[id]);
            }
            // ItemsReset with an empty list tells listeners the whole row set changed rather than
            // particular items.
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new System.Collections.ArrayList()));
        }

        /// <summary>
        /// Builds the same PipeID-to-position map as UpdateElementIDs, fresh on each call. The
        /// capacity hint is the filtered Count, while the map covers every element in the manager.
        /// </summary>
        public IDictionary<int, int> GetElementIdToIndexMap()
        {
            IDictionary<int, int> idmap = DictionaryLibrary.NewDictionary<int, int>(Count);
            int i = 0;
            foreach (CriticalSummaryElement ce in CriticalSummaryElementManager.Elements()) {
                idmap[ce.PipeID] = i++;
            }

            return idmap;
        }

        /// <summary>
        /// Returns the ElementIds field itself (row positions), so changes made through the
        /// returned collection are reflected in Count.
        /// </summary>
        public HmIDCollection AlternativeSelectedIds() {
            return ElementIds;
        }

        /// <summary>
        /// The color swatch column cannot be selected; every other field defers to the base rule.
        /// </summary>
        public override bool IsSelectable(IFieldDefinition fd) {
            if (fd.Name == "StatusColor") {
                return false;
            } else {
                return base.IsSelectable(fd);
            }
        }

        /// <summary>
        /// Row labels read as the PipeID, a colon, two spaces and the conduit label; for example 40
        /// and P-1 give "40:  P-1". The casts assume PipeID holds an int and ConduitLabel a string,
        /// both registered in InitializeFieldDefinitions.
        /// </summary>
        public override string GetRowLabelAt(int aindex) {
            IPositioningFieldDefinition sd = FieldDefinitionNamed("PipeID") as IPositioningFieldDefinition;
            IPositioningFieldDefinition ld = FieldDefinitionNamed("ConduitLabel") as IPositioningFieldDefinition;
            return (Int32)sd.GetValueAt(aindex) + ":  " + (String)ld.GetValueAt(aindex);
        }

        /// <summary>
        /// Writes a color onto every element according to its status, taking each color from the
        /// options. A status not listed in the switch leaves the element's existing color. The
        /// reset notification afterwards lets bound views pick up the new colors.
        /// </summary>
        public void ApplyStatusColors(CriticalStormSummaryOptionsElement options) {
            foreach (CriticalSummaryElement ce in CriticalSummaryElementManager.Elements()) {
                switch (ce.CriticalSummaryStatus) {
                    case CriticalSummaryStatus.Unknown:
                        ce.StatusColor = options.CriticalStormStatusUnknownColor;
                        break;
                    case CriticalSummaryStatus.OK:
                        ce.StatusColor = options.CriticalStormStatusOKColor;
                        break;
                    case CriticalSummaryStatus.Surcharged:
                        ce.StatusColor = options.CriticalStormStatusSurchargedColor;
                        break;
                    case CriticalSummaryStatus.OverflowRisk:
                        ce.StatusColor = options.CriticalStormStatusOverflowRiskColor;
                        break;
                    case CriticalSummaryStatus.Overflow:
                        ce.StatusColor = options.CriticalStormStatusOverflowColor;
                        break;
                }
            }

            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new System.Collections.ArrayList()));
        }

        /// <summary>
        /// Replaces this model's elements with those of the given manager, added in index order.
        /// ElementIds is not touched here, so Count still reflects the previous row set until
        /// UpdateElementIDs rebuilds it.
        /// </summary>
        public void UpdateCriticalStormResults(CriticalSummaryElementManager manager)
        {
            CriticalSummaryElementManager myManager = ElementManager as CriticalSummaryElementManager;
            // Clearing first means an empty source manager leaves this table with no elements.
            myManager.Elements().Clear();
            for (int i = 0; i < manager.Count; i++) {
                myManager.Elements().Add(manager.Elements()[i]);
            }
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new System.Collections.ArrayList()));
        }

        #endregion

        #region Methods

        /// <summary>
        /// Element identifier of the row at the current Position, resolved by the inherited
        /// ElementIdAt.
        /// </summary>
        public int ElementId {
            get {
                return ElementIdAt(Position);
            }
        }

        /// <summary>
        /// Fixed value, the same for every row.
        /// </summary>
        public int ElementTypeID {
            get {
                return 3;
            }
        }

        /// <summary>
        /// Number of rows in ElementIds, which can be fewer than the elements held; UnfilteredCount
        /// gives the full number.
        /// </summary>
        public override Int32 Count {
            get {
                return ElementIds.Count;
            }
        }

        public int UnfilteredCount {
            get {
                return ElementManager.Count;
            }
        }

        /// <summary>
        /// Guarantees a non-null result: when the base sort/filter returns null, an empty delayed
        /// collection is substituted, so callers can enumerate it without a null check.
        /// </summary>
        protected override IHmIDDelayedCollection SortAndFilterElementIdsImpl(SortContextCollection sortContexts, 
            FilterContextCollection filterContexts)
        {
            IHmIDDelayedCollection idCollection = base.SortAndFilterElementIdsImpl(sortContexts, filterContexts);
            if(idCollection == null) {
                idCollection = new GenericDelayedHmIDCollection(0);
            }
            return idCollection;
        }

        /// <summary>
        /// Registers one field definition per manager field. Text fields default to an empty
        /// string, ID fields to 0 and measured values to NaN, so a missing number can be told apart
        /// from zero. Measured values use UnitizedDomainFieldDefinition with the presentation
        /// formatter chosen by the field's TypeCategory, which assumes each such field also
        /// implements IAttributeDefinition.
        /// </summary>
        protected override void InitializeFieldDefinitions() {
            // Pairs with the constructor guard: without a project, no fields are registered.
            if (Project == null) {
                return;
            }

            var field = CriticalSummaryElementManager.Field("UpstreamNodeLabel");
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, String.Empty));

            field = CriticalSummaryElementManager.Field("NodeID");
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));

            field = CriticalSummaryElementManager.Field("NodeElementTypeLabel");
            // The node type label is computed per row from the NodeID field and the project's data
            // set rather than read as a stored value.
            FieldDefinitions.Add(new CriticalSummaryNodeElementTypeLabelFieldDefinition(this, field, field.Name, string.Empty, CriticalSummaryElementManager.Field("NodeID"), Project.DomainDataSet));

            field = CriticalSummaryElementManager.Field("PipeID");
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));
            
            field = CriticalSummaryElementManager.Field("ConduitLabel");
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, String.Empty));

            field = CriticalSummaryElementManager.Field("ConduitElementType");
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, String.Empty));

            field = CriticalSummaryElementManager.Field("ScenarioLabel");
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, string.Empty));

            field = CriticalSummaryElementManager.Field("CriticalEvent");
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, String.Empty));

            field = CriticalSummaryElementManager.Field("FirstSurchargedStormEvent");
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, String.Empty));

            field = CriticalSummaryElementManager.Field("FirstFloodedStormEvent");
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, String.Empty));

            field = CriticalSummaryElementManager.Field("FlowOverCapacity");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, double.NaN, 
                NumericPresentationManager[((IAttributeDefinition)field).TypeCategory]));

            field = CriticalSummaryElementManager.Field("DischargeVolume");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, double.NaN, 
                NumericPresentationManager[((IAttributeDefinition)field).TypeCategory]));
            
            field = CriticalSummaryElementManager.Field("MaximumVelocity");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, double.NaN, 
                NumericPresentationManager[((IAttributeDefinition)field).TypeCategory]));

            field = CriticalSummaryElementManager.Field("Flow");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, double.NaN, 
                NumericPresentationManager[((IAttributeDefinition)field).TypeCategory]));
            
            field = CriticalSummaryElementManager.Field("Status");
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, String.Empty));

            field = CriticalSummaryElementManager.Field("ConduitSoffit");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, double.NaN, 
                NumericPresentationManager[((IAttributeDefinition)field).TypeCategory]));

            field = CriticalSummaryElementManager.Field("ConduitInvert");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, double.NaN, 
                NumericPresentationManager[((IAttributeDefinition)field).TypeCategory]));
            
            field = CriticalSummaryElementManager.Field("ConduitRise");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, double.NaN, 
                NumericPresentationManager[((IAttributeDefinition)field).TypeCategory]));

            field = CriticalSummaryElementManager.Field("ConduitFreeboardStart");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, double.NaN,
                NumericPresentationManager[((IAttributeDefinition)field).TypeCategory]));

            field = CriticalSummaryElementManager.Field("ElevationGroundStart");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, double.NaN,
                NumericPresentationManager[((IAttributeDefinition)field).TypeCategory]));

            field = CriticalSummaryElementManager.Field("InvertStop");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, double.NaN,
                NumericPresentationManager[((IAttributeDefinition)field).TypeCategory]));

            field = CriticalSummaryElementManager.Field("SoffitStop");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, double.NaN,
                NumericPresentationManager[((IAttributeDefinition)field).TypeCategory]));

            field = CriticalSummaryElementManager.Field("ConduitFreeboardStop");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, double.NaN,
                NumericPresentationManager[((IAttributeDefinition)field).TypeCategory]));

            field = CriticalSummaryElementManager.Field("ElevationGroundStop");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, double.NaN,
                NumericPresentationManager[((IAttributeDefinition)field).TypeCategory]));

            field = CriticalSummaryElementManager.Field("HydraulicGradeIn");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, double.NaN,
                NumericPresentationManager[((IAttributeDefinition)field).TypeCategory]));

            field = CriticalSummaryElementManager.Field("HydraulicGradeOut");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, double.NaN,
                NumericPresentationManager[((IAttributeDefinition)field).TypeCategory]));

            field = CriticalSummaryElementManager.Field("StatusColor");
            // StatusColor is shown in KnownColor format and holds default(DrawingColor) until
            // ApplyStatusColors assigns it.
            DomainColorFieldDefinition fd = new DomainColorFieldDefinition(ColorDisplayFormat.KnownColor, this, field,
                field.Name, default(DrawingColor));
            FieldDefinitions.Add(fd);

        }

        /// <summary>
        /// Columns are added in this order, which differs from the field registration order.
        /// NodeID, NodeElementTypeLabel and PipeID are registered as fields but get no column here,
        /// yet PipeID still feeds GetRowLabelAt.
        /// </summary>
        protected override void InitializeColumnDefinitions() {
            if (Project == null) {
                return;
            }

            // Each name passed to FieldDefinitionNamed must match one registered in
            // InitializeFieldDefinitions.
            ColumnDefinitions.Add( new ColumnDefinition(FieldDefinitionNamed("StatusColor"), 5));
            ColumnDefinitions.Add( new ColumnDefinition(FieldDefinitionNamed("Status"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ConduitLabel"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ConduitElementType"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("UpstreamNodeLabel"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ScenarioLabel"), 45));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("CriticalEvent"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ConduitInvert"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ConduitRise"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ConduitSoffit"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Flow"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("FirstSurchargedStormEvent"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("FirstFloodedStormEvent"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("FlowOverCapacity"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("DischargeVolume"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("MaximumVelocity"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ConduitFreeboardStart"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ElevationGroundStart"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("InvertStop"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SoffitStop"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ConduitFreeboardStop"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ElevationGroundStop"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("HydraulicGradeIn"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("HydraulicGradeOut"), 15));
        }

        /// <summary>
        /// Explicit interface implementation that forwards both get and set to the inherited
        /// SelectedIds.
        /// </summary>
        HmIDCollection ISelectableDomainTableEditorModel.SelectedIds {
            get {
                return SelectedIds;
            }
            set {
                SelectedIds = value;
            }
        }

        #endregion
    }
}
