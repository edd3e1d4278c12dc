/*
 * Exposes a DataTable as a field-based data manager. SupportedFields builds one field model per
 * column on its first call, and Field looks those fields up by name. Rows can't be added or
 * deleted here, so those members return null or -1 or do nothing. Commit and CancelEdit accept or
 * reject the table's pending changes. Selecting and sorting element IDs is handed to
 * MbFilterSortLibrary.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;

namespace Syrofen.ModelBuilder.Support
{
	public class SnapshotDiffPreviewDataTableManager : Syrofen.Framework.Manager.IDataTableManager
	{
		#region Constructor

		public SnapshotDiffPreviewDataTableManager(System.Data.DataTable dataTable)
		{
			this.DataTable = dataTable;
			// This call fills FieldMap, which Field reads; before it the map is null.
			this.SupportedFields();
		}

		#endregion

		public Syrofen.Support.Support.IField Field(string name)
		{
			// An unknown name throws KeyNotFoundException from the dictionary.
			return FieldMap[name];
		}

		public Syrofen.Domain.IFieldCollectionDataReader GetDataReader(string queryName, Syrofen.Domain.FieldTypeCollection fields, System.Collections.IDictionary parametersMap)
		{
			// Not used. Legacy.
			return null;
		}

		public Syrofen.Domain.IHmIDDelayedCollection SelectElementIDs(Syrofen.Support.Support.SortContextCollection sortContextCollection, Syrofen.Support.Support.FilterContextCollection filterContextCollection)
		{
			MbFilterSortLibrary library = new MbFilterSortLibrary();
			return library.SelectElementIDsWithDataView(filterContextCollection, sortContextCollection);
		}

		public void Validate(Syrofen.Support.Support.FilterContextCollection filterContextCollection)
		{
			// Not used. Legacy.
		}

		public void ReQuery()
		{
			// Not used. Legacy.
		}

		public object Add(object[] aarrayArgs)
		{
			// Does nothing we can't make new rows here.
			return null;
		}

		public int Add()
		{
			// Does nothing see comments above.
			return -1;
		}

		public void Delete(int id)
		{
			// Does nothing we can't make new rows here.
		}

		public Syrofen.Support.Support.FieldCollection SupportedFields()
		{
			// The fields are built once and cached; later calls return the same collection.
			if (m_fields == null)
			{
				m_fields = new Syrofen.Support.Support.FieldCollection();
				this.FieldMap = new Dictionary<string, Syrofen.Support.Support.IField>();

				for (int col = 0; col < DataTable.Columns.Count; col++)
				{
					DataColumn dataCol = DataTable.Columns[col];
					Syrofen.Framework.Manager.IAttributeDefinition fieldDef = null;

					fieldDef = new Syrofen.Framework.Manager.DisconnectedAttributeDefinition(
						dataCol.ColumnName, 
						dataCol.DataType, 
						string.Empty, 
						Syrofen.Support.Units.Unit.None, 
						Syrofen.Framework.Support.ChoiceValidaterFactory.Current.None()
						);

					// The caption is used when set, and the column name otherwise.
					fieldDef.Label = !string.IsNullOrEmpty(dataCol.Caption) ? dataCol.Caption : dataCol.ColumnName;

					// Fix the label for some system fields
					if(fieldDef.Name == SnapshotLibrary.SnapshotDiffFields.RowChanges ||
						fieldDef.Name == SnapshotLibrary.SnapshotDiffFields.State ||
						fieldDef.Name == SnapshotLibrary.SnapshotFields.Accept)
					{
						// These system columns have bracketed names such as "<STATE>". The
						// brackets are stripped to form the text key, so "<STATE>" looks up
						// "SnapshotDiffFields_STATE".
						fieldDef.Label = Syrofen.Support.Support.TextManager.Current["SnapshotDiffFields_" + fieldDef.Name.Replace("<", "").Replace(">", "")];
					}

					Syrofen.Framework.Manager.DataTableAttributeModel model = 
						new Syrofen.Framework.Manager.DataTableAttributeModel(fieldDef, this, fieldDef.Name);
					m_fields.Add(model);
					FieldMap.Add(model.Name, model);
				}
			}

			return m_fields;
		}

		public int Commit()
		{
			// Always returns 0. AcceptChanges makes the current values the originals, so IsDirty
			// turns false.
			DataTable.AcceptChanges();
			return 0;
		}

		public void CancelEdit()
		{
			DataTable.RejectChanges();
		}

		public System.Data.DataTable DataTable { get; private set; }

		public Type ElementType
		{
			get { return typeof(System.Data.DataRow); }
		}

		public int Count
		{
			get { return DataTable.Rows.Count; }
		}

		public bool IsDirty
		{
			// Only modified rows count, so added or deleted rows alone leave this false.
			get { return DataTable.GetChanges(DataRowState.Modified) != null; }
		}

		private IDictionary<string, Syrofen.Support.Support.IField> FieldMap { get; set; }

		private Syrofen.Support.Support.FieldCollection m_fields;
	}
}
