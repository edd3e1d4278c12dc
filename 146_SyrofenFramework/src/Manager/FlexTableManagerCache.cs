/*
 * A typed ADO.NET data set that holds a tree of folders and flex tables, each table's size and
 * position, and its columns, sorts and filters. Each nested DataTable subclass builds its columns
 * in its constructor through the shared NewIdColumn and NewColumn helpers. Each also overrides the
 * row factory, so NewRow and loaded rows come back as typed rows whose properties read and write
 * columns by name. The set's constructor adds the six tables, then links element to definition and
 * definition to field, sort and filter through Id columns. The Add methods take the parent row so
 * the child's key is filled before the row joins its table, and ChildRows reads children back
 * through the relation names the tables declare.
 */
using System;
using System.Data;

namespace Syrofen.Framework.Manager
{
	/// <summary>
	/// Typed data set behind a FlexTableManager: the tree of folders and tables
	/// (FlexTableElement, with the root's expanded state in FlexTableRootElement), one
	/// FlexTableDefinition per table, and the table's columns, sorts and filters.
	/// Ids start at 1; ParentId 0 marks a top-level element.
	/// </summary>
	[Serializable]
	public class FlexTableManagerCache : DataSet
	{
		/// <summary>
		/// The six tables are created once in the constructor and never replaced, so the typed
		/// properties, the Tables collection and the relations all refer to the same instances.
		/// </summary>
		private FlexTableRootElementDataTable m_tableFlexTableRootElement;
		private FlexTableElementDataTable m_tableFlexTableElement;
		private FlexTableDefinitionDataTable m_tableFlexTableDefinition;
		private TableFieldDataTable m_tableTableField;
		private SortContextDataTable m_tableSortContext;
		private FilterContextDataTable m_tableFilterContext;

		public FlexTableManagerCache()
		{
			// DataSetName is the root element of the XML that WriteXml produces.
			// FlexTableManagerStorageElement reads that XML back with IgnoreSchema, which matches
			// data only to existing data set, table and column names, so renaming any of them
			// leaves earlier saved data unread.
			DataSetName = "FlexTableManagerCache";
			m_tableFlexTableRootElement = new FlexTableRootElementDataTable();
			m_tableFlexTableElement = new FlexTableElementDataTable();
			m_tableFlexTableDefinition = new FlexTableDefinitionDataTable();
			m_tableTableField = new TableFieldDataTable();
			m_tableSortContext = new SortContextDataTable();
			m_tableFilterContext = new FilterContextDataTable();
			// All tables join the set before any relation is added, since a relation needs both of
			// its tables in the same DataSet.
			Tables.Add(m_tableFlexTableRootElement);
			Tables.Add(m_tableFlexTableElement);
			Tables.Add(m_tableFlexTableDefinition);
			Tables.Add(m_tableTableField);
			Tables.Add(m_tableSortContext);
			Tables.Add(m_tableFilterContext);

			// Removing a table element removes its definition, and with it the columns, sorts and
			// filters (the relations' constraints cascade deletes).
			Relations.Add(FlexTableDefinitionDataTable.RelationName, m_tableFlexTableElement.IdColumn, m_tableFlexTableDefinition.FlexTableElementIdColumn);
			// Each relation's parent column is a primary key and so unique, and Relations.Add also
			// builds a foreign key constraint on the child column. While constraints are enforced,
			// a child row whose parent id matches no row is refused, for example one left at the
			// column default 0.
			Relations.Add(TableFieldDataTable.RelationName, m_tableFlexTableDefinition.IdColumn, m_tableTableField.FlexTableDefinitionIdColumn);
			Relations.Add(SortContextDataTable.RelationName, m_tableFlexTableDefinition.IdColumn, m_tableSortContext.FlexTableDefinitionIdColumn);
			Relations.Add(FilterContextDataTable.RelationName, m_tableFlexTableDefinition.IdColumn, m_tableFilterContext.FlexTableDefinitionIdColumn);
		}

		/// <summary>
		/// The table properties hand out the live tables, so rows added or removed through them
		/// change this data set.
		/// </summary>
		public FlexTableRootElementDataTable FlexTableRootElement
		{
			get { return m_tableFlexTableRootElement; }
		}

		public FlexTableElementDataTable FlexTableElement
		{
			get { return m_tableFlexTableElement; }
		}

		public FlexTableDefinitionDataTable FlexTableDefinition
		{
			get { return m_tableFlexTableDefinition; }
		}

		public TableFieldDataTable TableField
		{
			get { return m_tableTableField; }
		}

		public SortContextDataTable SortContext
		{
			get { return m_tableSortContext; }
		}

		public FilterContextDataTable FilterContext
		{
			get { return m_tableFilterContext; }
		}

		/// <summary>
		/// Built anew for each table because a DataColumn can belong to only one table. The first
		/// row gets Id 1, the next 2, and so on. The column is also the table's primary key, so an
		/// explicit duplicate Id is refused.
		/// </summary>
		private static DataColumn NewIdColumn()
		{
			DataColumn column = new DataColumn("Id", typeof(int));
			column.AutoIncrement = true;
			column.AutoIncrementSeed = 1;
			column.AutoIncrementStep = 1;
			column.AllowDBNull = false;
			return column;
		}

		/// <summary>
		/// Looks the relation up by name among the child relations of the row's table, then copies
		/// the untyped result into an array of T. The copy works because the tables'
		/// NewRowFromBuilder overrides create every row as its typed class. A row with no children
		/// gives an empty array.
		/// </summary>
		private static T[] ChildRows<T>(DataRow row, string relationName) where T : DataRow
		{
			DataRow[] rows = row.GetChildRows(row.Table.ChildRelations[relationName]);
			T[] typedRows = new T[rows.Length];
			rows.CopyTo(typedRows, 0);
			return typedRows;
		}

		/// <summary>
		/// The default fills any column not set when a row is created, so the typed getters' casts
		/// do not meet DBNull on a fresh row.
		/// </summary>
		private static DataColumn NewColumn(string name, Type type, object defaultValue)
		{
			DataColumn column = new DataColumn(name, type);
			column.DefaultValue = defaultValue;
			return column;
		}

		#region FlexTableRootElement

		/// <summary>
		/// Holds the root node's state apart from the elements; no relation ties it to
		/// FlexTableElement.
		/// </summary>
		public class FlexTableRootElementDataTable : DataTable
		{
			public FlexTableRootElementDataTable() : base("FlexTableRootElement")
			{
				Columns.Add(NewIdColumn());
				// A root row created without setting Expanded starts expanded.
				Columns.Add(NewColumn("Expanded", typeof(bool), true));
				PrimaryKey = new DataColumn[] { Columns["Id"] };
			}

			/// <summary>
			/// The auto-increment column gives the row its Id when NewRow creates it, so the
			/// returned row already carries that Id.
			/// </summary>
			public FlexTableRootElementRow AddFlexTableRootElementRow(bool expanded)
			{
				FlexTableRootElementRow row = (FlexTableRootElementRow)NewRow();
				row.Expanded = expanded;
				Rows.Add(row);
				return row;
			}

			/// <summary>
			/// CreateInstance lets Clone and Copy produce this typed table. GetRowType and
			/// NewRowFromBuilder make NewRow, and rows loaded from XML, instances of the typed row,
			/// which the casts in the Add methods rely on.
			/// </summary>
			protected override DataTable CreateInstance()
			{
				return new FlexTableRootElementDataTable();
			}

			protected override Type GetRowType()
			{
				return typeof(FlexTableRootElementRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new FlexTableRootElementRow(builder);
			}
		}

		public class FlexTableRootElementRow : DataRow
		{
			/// <summary>
			/// Internal, so only the table's NewRowFromBuilder creates these rows.
			/// </summary>
			internal FlexTableRootElementRow(DataRowBuilder builder) : base(builder)
			{
			}

			public bool Expanded
			{
				get { return (bool)this["Expanded"]; }
				set { this["Expanded"] = value; }
			}
		}

		#endregion

		#region FlexTableElement

		/// <summary>
		/// Parent-child structure among elements lives only in the ParentId column, which no
		/// relation or constraint checks. Removing a folder row therefore leaves its children's
		/// rows in place with their ParentId unchanged.
		/// </summary>
		public class FlexTableElementDataTable : DataTable
		{
			public FlexTableElementDataTable() : base("FlexTableElement")
			{
				Columns.Add(NewIdColumn());
				Columns.Add(NewColumn("Label", typeof(string), string.Empty));
				// ElementType holds a FlexTableElementType value as an int; the default 0 is Root.
				Columns.Add(NewColumn("ElementType", typeof(int), 0));
				Columns.Add(NewColumn("ParentId", typeof(int), 0));
				Columns.Add(NewColumn("Expanded", typeof(bool), true));
				PrimaryKey = new DataColumn[] { Columns["Id"] };
			}

			/// <summary>
			/// Count and the indexer work by position in Rows, which is not the Id; FindById looks
			/// a row up by its Id.
			/// </summary>
			public int Count
			{
				get { return Rows.Count; }
			}

			public FlexTableElementRow this[int index]
			{
				get { return (FlexTableElementRow)Rows[index]; }
			}

			internal DataColumn IdColumn
			{
				get { return Columns["Id"]; }
			}

			public FlexTableElementRow AddFlexTableElementRow(string label, int elementType, int parentId, bool expanded)
			{
				FlexTableElementRow row = (FlexTableElementRow)NewRow();
				row.Label = label;
				row.ElementType = elementType;
				row.ParentId = parentId;
				row.Expanded = expanded;
				Rows.Add(row);
				return row;
			}

			/// <summary>
			/// Searches by the primary key and returns null when no row has that Id.
			/// </summary>
			public FlexTableElementRow FindById(int id)
			{
				return (FlexTableElementRow)Rows.Find(id);
			}

			/// <summary>
			/// Rows.Remove takes the row out of the table at once, rather than leaving it marked
			/// Deleted until a later AcceptChanges.
			/// </summary>
			public void RemoveFlexTableElementRow(FlexTableElementRow row)
			{
				Rows.Remove(row);
			}

			protected override DataTable CreateInstance()
			{
				return new FlexTableElementDataTable();
			}

			protected override Type GetRowType()
			{
				return typeof(FlexTableElementRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new FlexTableElementRow(builder);
			}
		}

		public class FlexTableElementRow : DataRow
		{
			internal FlexTableElementRow(DataRowBuilder builder) : base(builder)
			{
			}

			/// <summary>
			/// Read-only, because the value comes from the auto-increment column.
			/// </summary>
			public int Id
			{
				get { return (int)this["Id"]; }
			}

			public string Label
			{
				get { return (string)this["Label"]; }
				set { this["Label"] = value; }
			}

			public int ElementType
			{
				get { return (int)this["ElementType"]; }
				set { this["ElementType"] = value; }
			}

			public int ParentId
			{
				get { return (int)this["ParentId"]; }
				set { this["ParentId"] = value; }
			}

			public bool Expanded
			{
				get { return (bool)this["Expanded"]; }
				set { this["Expanded"] = value; }
			}

			/// <summary>
			/// Returns the definition rows whose FlexTableElementId equals this row's Id, found
			/// through the named relation.
			/// </summary>
			public FlexTableDefinitionRow[] GetFlexTableDefinitionRows()
			{
				return ChildRows<FlexTableDefinitionRow>(this, FlexTableDefinitionDataTable.RelationName);
			}
		}

		#endregion

		#region FlexTableDefinition

		public class FlexTableDefinitionDataTable : DataTable
		{
			/// <summary>
			/// Each RelationName is used both by Relations.Add in the set's constructor and by the
			/// ChildRows lookups, so both sides always see the same string.
			/// </summary>
			internal const string RelationName = "FlexTableElement_FlexTableDefinition";

			public FlexTableDefinitionDataTable() : base("FlexTableDefinition")
			{
				Columns.Add(NewIdColumn());
				Columns.Add(NewColumn("FlexTableElementId", typeof(int), 0));
				Columns.Add(NewColumn("Width", typeof(int), 0));
				Columns.Add(NewColumn("Heigth", typeof(int), 0));
				// DomainElementTypeID and FlexTableID default to -1 rather than 0.
				Columns.Add(NewColumn("DomainElementTypeID", typeof(int), -1));
				Columns.Add(NewColumn("FlexTableID", typeof(int), -1));
				Columns.Add(NewColumn("Top", typeof(int), 0));
				Columns.Add(NewColumn("Left", typeof(int), 0));
				Columns.Add(NewColumn("SpecialTableTag", typeof(string), string.Empty));
				PrimaryKey = new DataColumn[] { Columns["Id"] };
			}

			internal DataColumn IdColumn
			{
				get { return Columns["Id"]; }
			}

			internal DataColumn FlexTableElementIdColumn
			{
				get { return Columns["FlexTableElementId"]; }
			}

			/// <summary>
			/// The parent's Id is written before Rows.Add so the foreign key check finds an
			/// existing element row. A parent row that was never added to its table has no match
			/// there, so the add is refused.
			/// </summary>
			public FlexTableDefinitionRow AddFlexTableDefinitionRow(FlexTableElementRow parentFlexTableElementRow, int width, int heigth,
				int domainElementTypeID, int flexTableID, int top, int left, string specialTableTag)
			{
				FlexTableDefinitionRow row = (FlexTableDefinitionRow)NewRow();
				row["FlexTableElementId"] = parentFlexTableElementRow.Id;
				row.Width = width;
				row.Heigth = heigth;
				row.DomainElementTypeID = domainElementTypeID;
				row.FlexTableID = flexTableID;
				row.Top = top;
				row.Left = left;
				row.SpecialTableTag = specialTableTag;
				Rows.Add(row);
				return row;
			}

			protected override DataTable CreateInstance()
			{
				return new FlexTableDefinitionDataTable();
			}

			protected override Type GetRowType()
			{
				return typeof(FlexTableDefinitionRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new FlexTableDefinitionRow(builder);
			}
		}

		public class FlexTableDefinitionRow : DataRow
		{
			internal FlexTableDefinitionRow(DataRowBuilder builder) : base(builder)
			{
			}

			public int Width
			{
				get { return (int)this["Width"]; }
				set { this["Width"] = value; }
			}

			public int Heigth
			{
				get { return (int)this["Heigth"]; }
				set { this["Heigth"] = value; }
			}

			/// <summary>
			/// -1 until a table type is chosen.
			/// </summary>
			public int DomainElementTypeID
			{
				get { return (int)this["DomainElementTypeID"]; }
				set { this["DomainElementTypeID"] = value; }
			}

			/// <summary>
			/// The id of the factory table this one stands for; -1 for a table of the user's own.
			/// </summary>
			public int FlexTableID
			{
				get { return (int)this["FlexTableID"]; }
				set { this["FlexTableID"] = value; }
			}

			public int Top
			{
				get { return (int)this["Top"]; }
				set { this["Top"] = value; }
			}

			public int Left
			{
				get { return (int)this["Left"]; }
				set { this["Left"] = value; }
			}

			public string SpecialTableTag
			{
				get { return (string)this["SpecialTableTag"]; }
				set { this["SpecialTableTag"] = value; }
			}

			/// <summary>
			/// Each of the three getters returns an empty array when the definition has no rows of
			/// that kind.
			/// </summary>
			public TableFieldRow[] GetTableFieldRows()
			{
				return ChildRows<TableFieldRow>(this, TableFieldDataTable.RelationName);
			}

			public SortContextRow[] GetSortContextRows()
			{
				return ChildRows<SortContextRow>(this, SortContextDataTable.RelationName);
			}

			public FilterContextRow[] GetFilterContextRows()
			{
				return ChildRows<FilterContextRow>(this, FilterContextDataTable.RelationName);
			}
		}

		#endregion

		#region TableField

		public class TableFieldDataTable : DataTable
		{
			internal const string RelationName = "FlexTableDefinition_TableField";

			public TableFieldDataTable() : base("TableField")
			{
				Columns.Add(NewIdColumn());
				Columns.Add(NewColumn("FlexTableDefinitionId", typeof(int), 0));
				Columns.Add(NewColumn("Name", typeof(string), string.Empty));
				Columns.Add(NewColumn("Type", typeof(string), string.Empty));
				Columns.Add(NewColumn("ColumnWidth", typeof(int), 0));
				Columns.Add(NewColumn("Label", typeof(string), string.Empty));
				Columns.Add(NewColumn("Descriptor1", typeof(string), string.Empty));
				Columns.Add(NewColumn("Descriptor2", typeof(string), string.Empty));
				// FieldId has no typed property on TableFieldRow, so it is read and written
				// through the column name, as AddTableFieldRow does.
				Columns.Add(NewColumn("FieldId", typeof(int), 0));
				Columns.Add(NewColumn("SpecialFieldTag", typeof(string), string.Empty));
				PrimaryKey = new DataColumn[] { Columns["Id"] };
			}

			internal DataColumn FlexTableDefinitionIdColumn
			{
				get { return Columns["FlexTableDefinitionId"]; }
			}

			public TableFieldRow AddTableFieldRow(FlexTableDefinitionRow parentFlexTableDefinitionRow, string name, string type, int columnWidth,
				string label, string descriptor1, string descriptor2, int fieldId, string specialFieldTag)
			{
				TableFieldRow row = (TableFieldRow)NewRow();
				// Links the row to its parent exactly as AddFlexTableDefinitionRow does, reading
				// the parent's auto-increment Id through the indexer.
				row["FlexTableDefinitionId"] = parentFlexTableDefinitionRow["Id"];
				row.Name = name;
				row.Type = type;
				row.ColumnWidth = columnWidth;
				row.Label = label;
				row.Descriptor1 = descriptor1;
				row.Descriptor2 = descriptor2;
				row["FieldId"] = fieldId;
				row.SpecialFieldTag = specialFieldTag;
				Rows.Add(row);
				return row;
			}

			protected override DataTable CreateInstance()
			{
				return new TableFieldDataTable();
			}

			protected override Type GetRowType()
			{
				return typeof(TableFieldRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new TableFieldRow(builder);
			}
		}

		public class TableFieldRow : DataRow
		{
			internal TableFieldRow(DataRowBuilder builder) : base(builder)
			{
			}

			public string Name
			{
				get { return (string)this["Name"]; }
				set { this["Name"] = value; }
			}

			/// <summary>
			/// The name of the field's DomainFieldType.
			/// </summary>
			public string Type
			{
				get { return (string)this["Type"]; }
				set { this["Type"] = value; }
			}

			public int ColumnWidth
			{
				get { return (int)this["ColumnWidth"]; }
				set { this["ColumnWidth"] = value; }
			}

			public string Label
			{
				get { return (string)this["Label"]; }
				set { this["Label"] = value; }
			}

			public string Descriptor1
			{
				get { return (string)this["Descriptor1"]; }
				set { this["Descriptor1"] = value; }
			}

			public string Descriptor2
			{
				get { return (string)this["Descriptor2"]; }
				set { this["Descriptor2"] = value; }
			}

			public string SpecialFieldTag
			{
				get { return (string)this["SpecialFieldTag"]; }
				set { this["SpecialFieldTag"] = value; }
			}
		}

		#endregion

		#region SortContext

		public class SortContextDataTable : DataTable
		{
			internal const string RelationName = "FlexTableDefinition_SortContext";

			public SortContextDataTable() : base("SortContext")
			{
				Columns.Add(NewIdColumn());
				Columns.Add(NewColumn("FlexTableDefinitionId", typeof(int), 0));
				Columns.Add(NewColumn("FieldTypeId", typeof(int), 0));
				// SortOrder stores a value's name as text, not a number.
				Columns.Add(NewColumn("SortOrder", typeof(string), string.Empty));
				PrimaryKey = new DataColumn[] { Columns["Id"] };
			}

			internal DataColumn FlexTableDefinitionIdColumn
			{
				get { return Columns["FlexTableDefinitionId"]; }
			}

			public SortContextRow AddSortContextRow(FlexTableDefinitionRow parentFlexTableDefinitionRow, int fieldTypeId, string sortOrder)
			{
				SortContextRow row = (SortContextRow)NewRow();
				row["FlexTableDefinitionId"] = parentFlexTableDefinitionRow["Id"];
				row.FieldTypeId = fieldTypeId;
				row.SortOrder = sortOrder;
				Rows.Add(row);
				return row;
			}

			protected override DataTable CreateInstance()
			{
				return new SortContextDataTable();
			}

			protected override Type GetRowType()
			{
				return typeof(SortContextRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new SortContextRow(builder);
			}
		}

		public class SortContextRow : DataRow
		{
			internal SortContextRow(DataRowBuilder builder) : base(builder)
			{
			}

			public int FieldTypeId
			{
				get { return (int)this["FieldTypeId"]; }
				set { this["FieldTypeId"] = value; }
			}

			/// <summary>
			/// The name of the SortOrder value.
			/// </summary>
			public string SortOrder
			{
				get { return (string)this["SortOrder"]; }
				set { this["SortOrder"] = value; }
			}
		}

		#endregion

		#region FilterContext

		public class FilterContextDataTable : DataTable
		{
			internal const string RelationName = "FlexTableDefinition_FilterContext";

			public FilterContextDataTable() : base("FilterContext")
			{
				Columns.Add(NewIdColumn());
				Columns.Add(NewColumn("FlexTableDefinitionId", typeof(int), 0));
				Columns.Add(NewColumn("FieldTypeId", typeof(int), 0));
				// The operator and the value are both kept as text whatever the field's type.
				Columns.Add(NewColumn("ComparisonOperator", typeof(string), string.Empty));
				Columns.Add(NewColumn("Value", typeof(string), string.Empty));
				Columns.Add(NewColumn("Descriptor1", typeof(string), string.Empty));
				// IsQueryBased defaults to false and SQLStatement to empty, so a plain filter row
				// leaves both at their defaults.
				Columns.Add(NewColumn("IsQueryBased", typeof(bool), false));
				Columns.Add(NewColumn("SQLStatement", typeof(string), string.Empty));
				PrimaryKey = new DataColumn[] { Columns["Id"] };
			}

			internal DataColumn FlexTableDefinitionIdColumn
			{
				get { return Columns["FlexTableDefinitionId"]; }
			}

			/// <summary>
			/// Every column is assigned from the arguments, so the defaults only matter for filter
			/// rows created some other way.
			/// </summary>
			public FilterContextRow AddFilterContextRow(FlexTableDefinitionRow parentFlexTableDefinitionRow, int fieldTypeId, string comparisonOperator,
				string value, string descriptor1, bool isQueryBased, string sqlStatement)
			{
				FilterContextRow row = (FilterContextRow)NewRow();
				row["FlexTableDefinitionId"] = parentFlexTableDefinitionRow["Id"];
				row.FieldTypeId = fieldTypeId;
				row.ComparisonOperator = comparisonOperator;
				row.Value = value;
				row.Descriptor1 = descriptor1;
				row.IsQueryBased = isQueryBased;
				row.SQLStatement = sqlStatement;
				Rows.Add(row);
				return row;
			}

			protected override DataTable CreateInstance()
			{
				return new FilterContextDataTable();
			}

			protected override Type GetRowType()
			{
				return typeof(FilterContextRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new FilterContextRow(builder);
			}
		}

		public class FilterContextRow : DataRow
		{
			internal FilterContextRow(DataRowBuilder builder) : base(builder)
			{
			}

			public int FieldTypeId
			{
				get { return (int)this["FieldTypeId"]; }
				set { this["FieldTypeId"] = value; }
			}

			/// <summary>
			/// The name of the ComparisonOperator value.
			/// </summary>
			public string ComparisonOperator
			{
				get { return (string)this["ComparisonOperator"]; }
				set { this["ComparisonOperator"] = value; }
			}

			public string Value
			{
				get { return (string)this["Value"]; }
				set { this["Value"] = value; }
			}

			public string Descriptor1
			{
				get { return (string)this["Descriptor1"]; }
				set { this["Descriptor1"] = value; }
			}

			public bool IsQueryBased
			{
				get { return (bool)this["IsQueryBased"]; }
				set { this["IsQueryBased"] = value; }
			}

			public string SQLStatement
			{
				get { return (string)this["SQLStatement"]; }
				set { this["SQLStatement"] = value; }
			}
		}

		#endregion
	}
}
