/*
 * Adapts a data table manager to the disconnected editor model by wrapping its DataTable in a
 * DataView, which is passed to the base as the mapping object. Counting, element access, adding
 * and deleting all go through that view, so a sort changes which row each position names. Edits
 * bracket the DataRow at the current position with BeginEdit, CancelEdit and EndEdit, and only
 * when that position is valid. After ReQuery or Sort, listeners get an ItemsReset notification
 * because any row's position may have shifted.
 */
using System;
using System.Collections;
using System.Data;

using Syrofen.Framework.Manager;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
	public abstract class DisconnectedDataEditorModelBase : DisconnectedElementEditorModelBase
	{
        #region Public Methods
        
        #region Construction and Finalization
        
        /// <summary>
        /// The DataView is built over the manager's current table in the base-call argument, so
        /// amanager must be non-null and already hold a table.
        /// </summary>
        public DisconnectedDataEditorModelBase(string astringName, IDataTableManager amanager, NumericPresentationManager anpm) :
			base(astringName, amanager, anpm, new DataView(amanager.DataTable))
		{}

        #endregion

        #region Properties
        
        public override int Count
        {
            // Counts rows visible through the view, not the manager's rows, so rows the view's
            // default row-state filter hides (such as deleted ones) are not counted.
            get{return DataView.Count;}
        }
        #endregion

        public virtual void ReQuery()
        {
            IDataTableManager dataTableManager = (IDataTableManager) ElementManager;
            dataTableManager.ReQuery();
            // The manager may hand back a different table after requerying, so the view is pointed
            // at whatever table it now holds.
            DataView.Table = dataTableManager.DataTable;
            // Clamps the position to the new last row without raising position events; for example
            // Position 7 with 5 rows becomes 4, and an empty result gives Count - 1, that is -1.
            m_intPosition = Math.Min(Count - 1, Position);

            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
        }

        /// <summary>
        /// Sorts the rows in this view
        /// </summary>
        /// <param name="aarrayFieldDefinitionName">An array of a sorted field names</param>
        /// <param name="aarraySortOrder">An array of a sorted by order for the 
        /// corresponding field name</param>
        public void Sort(string[] aarrayFieldDefinitionName, Order[] aarraySortOrder)
        {
            // Builds a DataView sort string from column names: field A ascending and B descending
            // give "A,B DESC,", and the trim below turns it into "A,B DESC".
            string sort = string.Empty;
            // Each name is paired with the sort order at the same index, so aarraySortOrder must
            // have at least as many entries as the names array.
            for (int i = 0; i < aarrayFieldDefinitionName.Length; i++)
            {
                sort += FieldNameFor(FieldDefinitionNamed(aarrayFieldDefinitionName[i]));
                sort += (aarraySortOrder[i] == Order.Ascending) ? ",": " DESC,";
            }
            sort = sort.TrimEnd(",".ToCharArray());

            // Assigning Sort reorders the view, so every position-based lookup follows the new
            // order from here on, and the reset event tells listeners to rebind.
            DataView.Sort = sort;
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
        }
        #endregion
        
        #region Editor Members

        public override void BeginEdit()
        {
            if (PositionExistent)
            {
                CurrentDataRow().BeginEdit();
            }
        }
        
        public override void CancelEdit()
        {
            if (PositionExistent)
            {
                CurrentDataRow().CancelEdit();
            }
        }
        
        public override void EndEdit()
        {
            if (PositionExistent)
            {
                CurrentDataRow().EndEdit();
                // The base end-edit runs only after the row's own edit has been committed.
                base.EndEdit();
            }
        }
        #endregion
        #region Internal Properties

        protected DataView DataView
        {
            get{return (DataView)Mapping;}
        }

		protected bool PositionExistent
		{
			// Rejects the no-position sentinel and any position past the view's end, such as a
			// stale position left after rows were removed.
			get {return Position != NO_POSITION && Position < Count;}
		}
		#endregion
        #region Internal Methods
        
        protected override object AddNewElement(object[] aarrayArgs)
        {
            // The view's AddNew creates a pending DataRowView that is not committed into the table
            // until AddNewEndEdit calls EndEdit on it.
            DataRowView drvNew = DataView.AddNew();
            return drvNew; 
        }
        
        protected override void AddNewEndEdit(object aoNew)
        {
            ((DataRowView)aoNew).EndEdit();
        }

		protected DataRow CurrentDataRow()
		{
			if (PositionExistent)
			{
				return DataRowFromViewIndex(Position);
			}
			else
			{
				return null;
			}
		}

        protected DataRow DataRowFromViewIndex(int aintRow)
		{
			return DataView[aintRow].Row;
        }

        protected override object ElementAt(int aiIndex)
        {
            return DataRowFromViewIndex(aiIndex);
        }

        /// <summary>
        /// With a sort active the committed row can land anywhere, so its index is found by
        /// scanning the view; otherwise the base places it last.
        /// </summary>
        protected override int GetAddNewPosition(object aoNew)
        {
            //Use Element position if appropriate
            return IsSortActive ? PositionForElement((DataRowView)aoNew) : base.GetAddNewPosition(aoNew);
        }
        
        protected override IField NewAttributeModel(IField amodel)
        {
            // Wraps each table attribute model so its values are read through the view; the cast
            // requires the manager to supply DataTableAttributeModel instances.
            return new DataViewAttributeModel((DataTableAttributeModel)amodel, DataView);
        }

        protected override void RemoveElementIndex(int aiIndex)
        {
            // Deletes by view index, which is in sorted order when a sort is active.
            DataView.Delete(aiIndex);
        }
        #endregion
        
        #region Private Methods
        
        private static string FieldNameFor(IFieldDefinition aifd)
		{
			// Resolves a field definition to the column name held by its DataViewAttributeModel,
			// the form DataView.Sort expects.
			return ((DataViewAttributeModel)((FieldDefinition)aifd).PublicAttributeDefinition).
                FieldName;
		}
        #endregion
        #region Private Methods
        
        private bool IsSortActive
        {
            get{return !StringLibrary.IsBlank(DataView.Sort);}
        }

        private int PositionForElement(DataRowView adrv)
        {
            // Linear scan comparing DataRowView instances; returns NO_POSITION when the row is not
            // visible in the view.
            for (int i=0; i<this.Count; i++)
            {
                if (DataView[i].Equals(adrv))
                {
                    return i;
                }
            }
            return NO_POSITION;
        }
        #endregion
	}
}
