/*
 * Manages the critical summary node flex tables. It creates, reloads and seeds
 * CriticalSummaryNodeFlexTableManagerElement instances that share one
 * CriticalSummaryElementManager, which supplies every column field. A new table gets an element
 * row plus a linked definition row in the FlexTableManagerCache, and InitializeNewElement then
 * selects all 22 critical summary columns. Loading waits until the constructor has stored the
 * summary manager, because LoadManager does nothing without it.
 */
namespace Syrofen.StormSewerProduct.Support.EditorModel.Tools.Analysis {

    using System;

    using Syrofen.Domain;
    using Syrofen.Framework.Manager;
    using Syrofen.Framework.Support;
    using Syrofen.StormSewerProduct.Support.Tools.Analysis;
    using Syrofen.Support.Support;

    public class CriticalSummaryNodeFlexTableManager : FlexTableManager {

        #region Constructors

        public CriticalSummaryNodeFlexTableManager(IDomainDataSet domainDataSet, FlexTableManagerCache flexTableManagerCache, CriticalSummaryElementManager criticalSummaryManager)
            : base(domainDataSet, flexTableManagerCache, false, true, new Version(0, 0, 0, 0)) {

                // Assigned before the explicit LoadManager call, since LoadManager returns early
                // while this is still null.
                CriticalSummaryManager = criticalSummaryManager;

                LoadManager();
        }

        #endregion
        #region Properties

        private CriticalSummaryElementManager CriticalSummaryManager { get; set; }
        #endregion

        #region Methods

        protected override void LoadManager() {
            // Any call made before the constructor assigns the manager is ignored, including one
            // while base construction is still running. Elements built at that point would receive
            // a null manager and fail on their first field lookup.
            if (CriticalSummaryManager == null) {
                return;
            }

            base.LoadManager();
        }

        protected override IElementListManagerElement NewElement() {
            // Both cache rows exist before the element wraps them. The element's SetTableType
            // later writes into this definition row. The same summary manager is passed on, so the
            // new element shares its field source.
            FlexTableManagerCache.FlexTableElementRow flexTableElementRow = FlexTableManagerCache.FlexTableElement.AddFlexTableElementRow(string.Empty, 2, 0, true);
            FlexTableManagerCache.FlexTableDefinition.AddFlexTableDefinitionRow(flexTableElementRow, 400, 300, -1, -1, 0, 0, string.Empty);
            return new CriticalSummaryNodeFlexTableManagerElement(this.DomainDataSet, this, flexTableElementRow, null, CriticalSummaryManager);
        }

        protected override void InitializeNewElement(int position) {
            IElementListManagerElement newelement = ElementAt(position);
            // Elements here come from NewElement and NewElementListManagerElement, and both create
            // CriticalSummaryNodeFlexTableManagerElement, so the cast below yields that type.
            if (newelement is FlexTableManagerElement) {
                CriticalSummaryNodeFlexTableManagerElement criticalSummarynodeflextablemanagerelement = newelement as CriticalSummaryNodeFlexTableManagerElement;

                // These columns and their order are identical to
                // CriticalSummaryNodeFlexTableManagerElement.GetAvailableFields, so a new table
                // starts with every available column selected. Keep the two lists the same.
                FlexTableColumnDefinitionCollection fieldcol = new FlexTableColumnDefinitionCollection();

                // Field must return a field for each name, because its Label is read immediately
                // and passed as the column label. StatusColor gets 5 as the second argument, and
                // every other column gets 15.
                IField field = CriticalSummaryManager.Field("StatusColor");
                fieldcol.Add(new FlexTableColumnDefinition(field, 5, field.Label));
                field = CriticalSummaryManager.Field("Status");
                fieldcol.Add(new FlexTableColumnDefinition(field, 15, field.Label));
                field = CriticalSummaryManager.Field("NodeLabel");
                fieldcol.Add(new FlexTableColumnDefinition(field, 15, field.Label));
                field = CriticalSummaryManager.Field("NodeElementTypeLabel");
                fieldcol.Add(new FlexTableColumnDefinition(field, 15, field.Label));
                field = CriticalSummaryManager.Field("PipeLabel");
                fieldcol.Add(new FlexTableColumnDefinition(field, 15, field.Label));
                field = CriticalSummaryManager.Field("ScenarioLabel");
                fieldcol.Add(new FlexTableColumnDefinition(field, 15, field.Label));
                field = CriticalSummaryManager.Field("CriticalEvent");
                fieldcol.Add(new FlexTableColumnDefinition(field, 15, field.Label));
                field = CriticalSummaryManager.Field("Soffit");
                fieldcol.Add(new FlexTableColumnDefinition(field, 15, field.Label));
                field = CriticalSummaryManager.Field("RimElevation");
                fieldcol.Add(new FlexTableColumnDefinition(field, 15, field.Label));
                field = CriticalSummaryManager.Field("RequiredFreeboard");
                fieldcol.Add(new FlexTableColumnDefinition(field, 15, field.Label));
                field = CriticalSummaryManager.Field("FreeboardElevation");
                fieldcol.Add(new FlexTableColumnDefinition(field, 15, field.Label));
                field = CriticalSummaryManager.Field("HydraulicGrade");
                fieldcol.Add(new FlexTableColumnDefinition(field, 15, field.Label));
                field = CriticalSummaryManager.Field("FreeboardHeight");
                fieldcol.Add(new FlexTableColumnDefinition(field, 15, field.Label));
                field = CriticalSummaryManager.Field("SurchargedDepth");
                fieldcol.Add(new FlexTableColumnDefinition(field, 15, field.Label));
                field = CriticalSummaryManager.Field("FirstSurchargedStormEvent");
                fieldcol.Add(new FlexTableColumnDefinition(field, 15, field.Label));
                field = CriticalSummaryManager.Field("FlowOverCapacity");
                fieldcol.Add(new FlexTableColumnDefinition(field, 15, field.Label));
                field = CriticalSummaryManager.Field("FlowFlooded");
                fieldcol.Add(new FlexTableColumnDefinition(field, 15, field.Label));
                field = CriticalSummaryManager.Field("FloodedVolume");
                fieldcol.Add(new FlexTableColumnDefinition(field, 15, field.Label));
                field = CriticalSummaryManager.Field("FirstFloodedStormEvent");
                fieldcol.Add(new FlexTableColumnDefinition(field, 15, field.Label));
                field = CriticalSummaryManager.Field("DischargeVolume");
                fieldcol.Add(new FlexTableColumnDefinition(field, 15, field.Label));
                field = CriticalSummaryManager.Field("MaximumVelocity");
                fieldcol.Add(new FlexTableColumnDefinition(field, 15, field.Label));
                field = CriticalSummaryManager.Field("PipeFlow");
                fieldcol.Add(new FlexTableColumnDefinition(field, 15, field.Label));

                // Applies all 22 columns, in this order, to the newly created element.
                criticalSummarynodeflextablemanagerelement.SetSelectedFields(fieldcol);
            }
        }

        protected override ElementListManagerElementBase NewElementListManagerElement(FlexTableManagerCache.FlexTableElementRow row) {
            // Rebuilds an element around an existing cache row, with no parent and the shared
            // summary manager.
            ElementListManagerElementBase elem = new CriticalSummaryNodeFlexTableManagerElement(this.DomainDataSet, this, row, null, CriticalSummaryManager);
            ((FlexTableManagerElement)elem).SetTableType(row.GetFlexTableDefinitionRows()[0].DomainElementTypeID);
            return elem;
        }

        #endregion
    }
}
