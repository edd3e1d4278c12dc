/*
 * Supplies a read-only, one-column table of the signals that belong to the current data source,
 * shown by their Label. Requery rebuilds the element id list from a filtered, sorted selection and
 * raises a full reset, and the list stays as it is until the next Requery. Rows cannot be added,
 * edited, removed, sorted or reordered; only column width and row height can change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.SCADA.Domain;

namespace Syrofen.SCADA.Forms.EditorModel.Datasources
{
    public class DatasourceHistoricalTimeValuesTableModel : RealTimeEditorModelBase, ITableEditorModel, IFlexGridTableEditorModel
    {
        public DatasourceHistoricalTimeValuesTableModel(ElementIdDelegate datasourceIDDelegate,
                                                         ScadaSourceDelegate scadaSourceDelegate,
                                                         IModelingElementManager manager,
                                                         NumericPresentationManager npm,
                                                         DomainElementEventChannel eventChannel,
                                                         UndoManager undomanager,
                                                         IDomainProject project)
            : base(datasourceIDDelegate, scadaSourceDelegate, manager, npm, eventChannel, undomanager, project)
        {
            // The list must exist before InitializeColumnDefinitions adds to it.
            ColumnDefinitions = new ArrayList();
            InitializeColumnDefinitions();
        }

        public override void Requery(bool reset)
        {
            // A data source id of zero or below selects nothing and leaves an empty list. Example:
            // with DatasourceID 7, the filter keeps signals whose ScadaSignal_ScadaDatasourceID
            // equals 7, ordered by Label ascending.
            if (DatasourceID > 0)
            {
                IField signalDSID = (Manager as ISupportElementManager).SupportElementField("ScadaSignal_ScadaDatasourceID");
                IField sortField = Manager.ModelingElementField("Label");
                FilterContextCollection filters = new FilterContextCollection();
                filters.Add(signalDSID, ComparisonOperator.EqualTo, DatasourceID);
                SortContextCollection sortContexts = new SortContextCollection();
                sortContexts.Add(sortField, SortOrder.Ascending);
                ElementIds = (Manager as ISelectableManager).SelectElementIDs(sortContexts, filters) as HmIDCollection;
            }
            else
            {
                ElementIds = new HmIDCollection();
            }
            // ItemsReset rather than ItemsModified tells listeners that the whole row set may have
            // changed, including to empty.
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
        }

        /// <summary>
        /// Rows carry no header text; the row header column only gives them a narrow margin.
        /// </summary>
        public string GetRowLabelAt(int aindex)
        {
            return string.Empty;
        }

        /// <summary>
        /// All three edit permissions are false, so the grid only displays rows.
        /// </summary>
        public override bool AllowNew { get { return false; } }
        public override bool AllowEdit { get { return false; } }
        public override bool AllowRemove { get { return false; } }

        public bool SupportsColumnLabelEditing { get { return false; } }
        public bool SupportsColumnReordering { get { return false; } }
        public bool SupportsColumnWidthResizing { get { return true; } }
        public bool SupportsRowHeightResizing { get { return true; } }
        public bool SupportsRowReordering { get { return false; } }
        /// <summary>
        /// Sorting stays off so rows keep the Label order set by Requery.
        /// </summary>
        public bool SupportsSorting { get { return false; } }

        //Width in characters of the row header column for overridden flex grid setup.
        public int RowHeaderColumnWidthInCharacters { get { return 3; } }

        public IList ColumnDefinitions { get; private set; }

        protected override void InitializeElementIds()
        {
            // Starts empty; rows appear only after Requery.
            ElementIds = new HmIDCollection();
        }

        private void InitializeColumnDefinitions()
        {
            // The only column shows each signal's Label, with a width value of 30.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 30));
        }

        protected override object GetDateDateValue(IFieldDefinition fd, int id)
        {
            return DateTime.Now;
        }
    }
}
