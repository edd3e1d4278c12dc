/*
 * Represents one critical summary node flex table whose columns come from
 * CriticalSummaryElementManager rather than from domain element types. It offers a fixed list of
 * 22 summary fields and reports and stores CriticalSummaryNodeTable whatever ID it is given. It
 * lists no domain element types and resolves saved columns by name through the summary manager.
 * PersistenceDataForField returns no domain descriptor for any field, so FieldFor's name lookup
 * links each saved column to its field.
 */
namespace Syrofen.StormSewerProduct.Support.EditorModel.Tools.Analysis {
    using Syrofen.Domain;
    using Syrofen.Framework.Manager;
    using Syrofen.Framework.Support;
    using Syrofen.StormSewerProduct.Support.Tools.Analysis;
    using Syrofen.Support.Support;

    public class CriticalSummaryNodeFlexTableManagerElement : FlexTableManagerElement {

        public CriticalSummaryNodeFlexTableManagerElement(IDomainDataSet domainDataSet, IElementListManager manager, FlexTableManagerCache.FlexTableElementRow flexTableElementRow, IElementListManagerElement parentElement, CriticalSummaryElementManager criticalSummaryManager)
            : base(domainDataSet, manager, flexTableElementRow, parentElement, true) {
                // Set only after the base constructor finishes, so base construction cannot use
                // it. Every later field lookup depends on it being non-null.
                CriticalSummaryManager = criticalSummaryManager;
                    }

        private CriticalSummaryElementManager CriticalSummaryManager { get; set; }

        public override FlexTableColumnDefinitionCollection GetAvailableFields(int tableTypeID) {
            // The argument is recorded as SelectedElementTypeID but does not change the result:
            // every table type gets the same 22 columns.
            this.SelectedElementTypeID = tableTypeID;
            FlexTableColumnDefinitionCollection availableColumnDefinitions = new FlexTableColumnDefinitionCollection();

            // StatusColor alone gets 5 as the second argument, and the rest get 15. The list and
            // its order equal the default selection in
            // CriticalSummaryNodeFlexTableManager.InitializeNewElement. Field must not return null
            // here, since Label is read right away.
            IField field = CriticalSummaryManager.Field("StatusColor");
            availableColumnDefinitions.Add(new FlexTableColumnDefinition(field, 5, field.Label));
            field = CriticalSummaryManager.Field("Status");
            availableColumnDefinitions.Add(new FlexTableColumnDefinition(field, 15, field.Label));
            field = CriticalSummaryManager.Field("NodeLabel");
            availableColumnDefinitions.Add(new FlexTableColumnDefinition(field, 15, field.Label));
            field = CriticalSummaryManager.Field("NodeElementTypeLabel");
            availableColumnDefinitions.Add(new FlexTableColumnDefinition(field, 15, field.Label));
            field = CriticalSummaryManager.Field("PipeLabel");
            availableColumnDefinitions.Add(new FlexTableColumnDefinition(field, 15, field.Label));
            field = CriticalSummaryManager.Field("ScenarioLabel");
            availableColumnDefinitions.Add(new FlexTableColumnDefinition(field, 15, field.Label));
            field = CriticalSummaryManager.Field("CriticalEvent");
            availableColumnDefinitions.Add(new FlexTableColumnDefinition(field, 15, field.Label));
            field = CriticalSummaryManager.Field("Soffit");
            availableColumnDefinitions.Add(new FlexTableColumnDefinition(field, 15, field.Label));
            field = CriticalSummaryManager.Field("RimElevation");
            availableColumnDefinitions.Add(new FlexTableColumnDefinition(field, 15, field.Label));
            field = CriticalSummaryManager.Field("RequiredFreeboard");
            availableColumnDefinitions.Add(new FlexTableColumnDefinition(field, 15, field.Label));
            field = CriticalSummaryManager.Field("FreeboardElevation");
            availableColumnDefinitions.Add(new FlexTableColumnDefinition(field, 15, field.Label));
            field = CriticalSummaryManager.Field("HydraulicGrade");
            availableColumnDefinitions.Add(new FlexTableColumnDefinition(field, 15, field.Label));
            field = CriticalSummaryManager.Field("FreeboardHeight");
            availableColumnDefinitions.Add(new FlexTableColumnDefinition(field, 15, field.Label));
            field = CriticalSummaryManager.Field("SurchargedDepth");
            availableColumnDefinitions.Add(new FlexTableColumnDefinition(field, 15, field.Label));
            field = CriticalSummaryManager.Field("FirstSurchargedStormEvent");
            availableColumnDefinitions.Add(new FlexTableColumnDefinition(field, 15, field.Label));
            field = CriticalSummaryManager.Field("FlowOverCapacity");
            availableColumnDefinitions.Add(new FlexTableColumnDefinition(field, 15, field.Label));
            field = CriticalSummaryManager.Field("FlowFlooded");
            availableColumnDefinitions.Add(new FlexTableColumnDefinition(field, 15, field.Label));
            field = CriticalSummaryManager.Field("FloodedVolume");
            availableColumnDefinitions.Add(new FlexTableColumnDefinition(field, 15, field.Label));
            field = CriticalSummaryManager.Field("FirstFloodedStormEvent");
            availableColumnDefinitions.Add(new FlexTableColumnDefinition(field, 15, field.Label));
            field = CriticalSummaryManager.Field("DischargeVolume");
            availableColumnDefinitions.Add(new FlexTableColumnDefinition(field, 15, field.Label));
            field = CriticalSummaryManager.Field("MaximumVelocity");
            availableColumnDefinitions.Add(new FlexTableColumnDefinition(field, 15, field.Label));
            field = CriticalSummaryManager.Field("PipeFlow");
            availableColumnDefinitions.Add(new FlexTableColumnDefinition(field, 15, field.Label));
            return availableColumnDefinitions;
        }

        public override int GetTableType() {
            // This is a constant, so GetTableType always agrees with what SetTableType writes into
            // the definition row.
            return (int)StormSewerProductTools.CriticalSummaryNodeTable;
        }

        public override void SetTableType(int tableTypeId) {
            // tableTypeId is ignored, and the definition row always gets CriticalSummaryNodeTable.
            // This is how the manager's reload path ends up with this type even if the stored row
            // held another ID.
            FlexTableDefinitionRow.DomainElementTypeID = (int)StormSewerProductTools.CriticalSummaryNodeTable;
        }

        public override DomainElementTypeCollection GetDomainElementTypes() {
            // An empty collection, as this table has no domain element types to list.
            return new DomainElementTypeCollection();
        }

        protected override IField FieldFor(FlexTableManagerCache.TableFieldRow fieldRow) {
            // Saved columns are matched by their stored name alone. A name the summary manager no
            // longer knows gets whatever Field returns for it.
            return CriticalSummaryManager.Field(fieldRow.Name);
        }

        protected override void PersistenceDataForField(IField field, out DomainFieldType type, out string descriptor1, out string descriptor2) {
            // Every field reports NotSet with empty descriptors, so FieldFor rebuilds columns from
            // fieldRow.Name rather than from a field type or descriptors.
            type = DomainFieldType.NotSet;
            descriptor1 = string.Empty;
            descriptor2 = string.Empty;
        }

    }
}
