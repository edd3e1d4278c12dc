/*
 * Keeps the saved widths of each named column and of the row header column for each table
 * identifier, and moves them between table models and XML storage. WriteColumnWidths copies a
 * model's columns into TableColumnWidths and RowHeaderColumnDefinitions. Write turns both
 * dictionaries into a Tables/Table/Widths/Width element tree, and Read with ReadTable rebuilds
 * them from that tree. ReadColumnWidths copies stored widths back onto a model's columns, matching
 * by field name. A model's widths can only be restored after its identifier has been captured or
 * read from storage.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using System;
using System.Collections.Generic;
using System.Xml;


namespace Syrofen.Framework.Support
{
	public class ColumnDefinitionsManager : StorageElementBase
	{
		/// <summary>
		/// Lower bound for restored character widths, so a stored 0 or a negative value comes back
		/// as 1.
		/// </summary>
		const int MINIMUMWIDTH = 1;

		public ColumnDefinitionsManager()
		{
			TableColumnWidths = new Dictionary<object, IList<ColumnDefinitionWidth>>();
			RowHeaderColumnDefinitions = new Dictionary<object, ColumnDefinition>();
		}

		public override void Write(IStorageWriteStream astream)
		{
			// The stream must be the XML kind: otherwise the cast yields null and the first write
			// call throws NullReferenceException.
			IStorageXmlWriteStream writer = astream as IStorageXmlWriteStream;
			writer.WriteStartElement("Tables");
			foreach (var tableColumnWidth in TableColumnWidths)
			{
				writer.WriteStartElement("Table");
				writer.WriteAttribute("Identifier", tableColumnWidth.Key.ToString());

				ColumnDefinition rowHeaderColumn;
				int rowHeaderWidth = 0;
				int rowHeaderWidthInCharacters = 0;
				// A table with no row header entry is written with both row header attributes set
				// to 0.
				if (RowHeaderColumnDefinitions.TryGetValue(tableColumnWidth.Key.ToString(), out rowHeaderColumn))
				{
					rowHeaderWidth = rowHeaderColumn.Width;
					rowHeaderWidthInCharacters = rowHeaderColumn.WidthInCharacters;
				}
				writer.WriteAttribute("RowHeaderWidthInCharacters", rowHeaderWidthInCharacters);
				writer.WriteAttribute("RowHeaderWidth", rowHeaderWidth);

				writer.WriteStartElement("Widths");
				var columnWidths = tableColumnWidth.Value;
				for (int i = 0; i < columnWidths.Count; i++)
				{
					writer.WriteStartElement("Width");
					writer.WriteAttribute("ColumnName", columnWidths[i].ColumnName);
					// The enum is stored as its integer value and is cast back in ReadWidth.
					writer.WriteAttribute("FieldDataType", (int)columnWidths[i].FieldDataType);
					writer.WriteAttribute("WidthInCharacters", columnWidths[i].WidthInCharacters);
					writer.WriteAttribute("Width", columnWidths[i].Width);
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}

		public override void Read(IStorageReadStream astream, int aiVersion)
		{
			IStorageXmlReadStream reader = astream as IStorageXmlReadStream;

			// Data written by a newer Version is skipped, and both dictionaries keep their current
			// contents.
			if (aiVersion > this.Version)
			{
				return;
			}

			// Cleared when the Tables end tag or an empty Tables element is reached, which stops
			// the scan so nodes after this block stay unread.
			bool readDone = true;
			while (reader.NextContentNode())
			{
				string name = reader.Name;
				XmlNodeType type = reader.NodeType;

				switch (name)
				{
					case "Tables":
						if (type == System.Xml.XmlNodeType.EndElement || reader.IsEmptyElement)
						{
							readDone = false;
						}
						break;
					case "Table":
						// ReadTable reads each Table element up to its own end tag, so the Width
						// children never reach this switch.
						ReadTable(reader);
						break;
					default:
						break;
				}

				if (!readDone)
				{
					break;
				}
			}
		}

		public void WriteColumnWidths(object identifier, ITableEditorModel tableModel)
		{
			// Only these models have a row header column. A placeholder of width 0 is stored first
			// so the identifier always has an entry, and it is replaced by the model's own
			// definition when one exists.
			if (tableModel is IFlexGridTableEditorModelEx)
			{
				if (!RowHeaderColumnDefinitions.ContainsKey(identifier))
				{
					RowHeaderColumnDefinitions.Add(identifier, new RowHeaderColumnDefinition(0));
				}
				if (((IFlexGridTableEditorModelEx)tableModel).RowHeaderColumnDefinition != null)
				{
					RowHeaderColumnDefinitions[identifier] = ((IFlexGridTableEditorModelEx)tableModel).RowHeaderColumnDefinition;
				}
			}

			IList<ColumnDefinitionWidth> columns = null;
			// Creates the list entry that AddColumnDefinitions looks up; without it that lookup
			// would throw KeyNotFoundException.
			if (!TableColumnWidths.TryGetValue(identifier, out columns))
			{
				columns = new List<ColumnDefinitionWidth>();
				TableColumnWidths.Add(identifier, columns);
			}

			AddColumnDefinitions(identifier, tableModel.ColumnDefinitions);
		}
		public void ReadColumnWidths(object identifier, ITableEditorModel tableModel)
		{
			IList<ColumnDefinitionWidth> columns = null;
			// An identifier that was never captured or read leaves the model unchanged, row header
			// included.
			if (TableColumnWidths.TryGetValue(identifier, out columns))
			{
				var columnMap = CreateColumnMap(tableModel);

				// Stored widths whose name is not in the model are skipped, and model columns with
				// no stored width keep their widths. Example: stored WidthInCharacters 0 and Width
				// 80 become 1 and 80 on the matching column.
				for (int i = 0; i < columns.Count; i++)
				{
					ColumnDefinition cd = null;
					if (columnMap.TryGetValue(columns[i].ColumnName, out cd))
					{
						cd.WidthInCharacters = Math.Max(MINIMUMWIDTH, columns[i].WidthInCharacters);
						cd.Width = columns[i].Width;
					}
				}

				if (tableModel is IFlexGridTableEditorModelEx)
				{
					// The row header is restored only when the model has one and a stored entry
					// exists.
					if (((IFlexGridTableEditorModelEx)tableModel).RowHeaderColumnDefinition != null)
					{
						ColumnDefinition defintion = null;
						if (RowHeaderColumnDefinitions.TryGetValue(identifier, out defintion))
						{
							((IFlexGridTableEditorModelEx)tableModel).RowHeaderColumnDefinition.Width = defintion.Width;
							((IFlexGridTableEditorModelEx)tableModel).RowHeaderColumnDefinition.WidthInCharacters = defintion.WidthInCharacters;
						}
					}
				}
			}
		}

		public override int Id
		{
			get { return 61; }
		}

		public override int Version
		{
			get { return 1; }
		}

		public override string Name
		{
			get { return "TableModelWidths"; }
			set { }
		}

		public IDictionary<object, IList<ColumnDefinitionWidth>> TableColumnWidths
		{
			get;
			private set;
		}

		private IDictionary<object, ColumnDefinition> RowHeaderColumnDefinitions
		{
			get;
			set;
		}

		#region Private Functions

		private void ReadTable(IStorageXmlReadStream reader)
		{
			// A Table without an Identifier is skipped here, and the default case in Read then
			// passes over its Width children.
			object identifier = reader.ReadStringAttribute("Identifier", null);
			if (identifier == null)
			{
				return;
			}

			int rowHeaderWidth = reader.ReadIntAttribute("RowHeaderWidth", 0);
			int rowHeaderWidthInCharacters = reader.ReadIntAttribute("RowHeaderWidthInCharacters", 0);


			ColumnDefinition rowHeaderDefinition = null;
			// An existing row header entry is updated in place; otherwise a new one is created.
			// Either way it takes the stored values.
			if (!RowHeaderColumnDefinitions.TryGetValue(identifier, out rowHeaderDefinition))
			{
				rowHeaderDefinition = new RowHeaderColumnDefinition(rowHeaderWidthInCharacters);
				RowHeaderColumnDefinitions.Add(identifier, rowHeaderDefinition);
			}
			rowHeaderDefinition.WidthInCharacters = rowHeaderWidthInCharacters;
			rowHeaderDefinition.Width = rowHeaderWidth;

			IList<ColumnDefinitionWidth> columnWidths = new List<ColumnDefinitionWidth>();
			// Collects Width elements until this Table's end tag, so tables are read one at a
			// time.
			while (reader.NextContentNode())
			{
				string name = reader.Name;
				XmlNodeType type = reader.NodeType;

				if (name == "Table" && reader.NodeType == System.Xml.XmlNodeType.EndElement)
				{
					break;
				}

				if (name == "Width")
				{
					ColumnDefinitionWidth width = ReadWidth(reader);
					columnWidths.Add(width);
				}
			}
			// Add throws if this identifier already has widths, for example when the stored data
			// has the same Table identifier twice.
			TableColumnWidths.Add(identifier, columnWidths);
		}

		/// <summary>
		/// Missing attributes fall back to an empty name, Text type and widths of 1.
		/// </summary>
		private ColumnDefinitionWidth ReadWidth(IStorageXmlReadStream reader)
		{
			ColumnDefinitionWidth width = new ColumnDefinitionWidth();
			width.ColumnName = reader.ReadStringAttribute("ColumnName", string.Empty);
			width.FieldDataType = (FieldDataType)reader.ReadIntAttribute("FieldDataType", (int)FieldDataType.Text);
			width.WidthInCharacters = reader.ReadIntAttribute("WidthInCharacters", 1);
			width.Width = reader.ReadIntAttribute("Width", 1);
			return width;
		}
		private void AddColumnDefinitions(object identifier, System.Collections.IList columns)
		{
			// Replaces the table's stored widths with the model's current columns, in model order.
			IList<ColumnDefinitionWidth> columnWidths = TableColumnWidths[identifier];
			columnWidths.Clear();
			for (int i = 0; i < columns.Count; i++)
			{
				ColumnDefinition current = (ColumnDefinition)columns[i];
				// A column without a field definition has no name that ReadColumnWidths could
				// match, so it is not stored.
				if (current.FieldDefinition == null)
				{
					continue;
				}
				ColumnDefinitionWidth column = new ColumnDefinitionWidth(current.FieldDefinition.Name, current.FieldDataType, current.WidthInCharacters, current.Width);
				columnWidths.Add(column);
			}
			TableColumnWidths[identifier] = columnWidths;
		}

		private IDictionary<string, ColumnDefinition> CreateColumnMap(ITableEditorModel tableModel)
		{
			// Maps field name to column definition. Null entries and columns without a field
			// definition are left out, and two columns with the same field name make Add throw.
			var columnMap = new Dictionary<string, ColumnDefinition>(tableModel.ColumnDefinitions.Count);

			for (int i = 0; i < tableModel.ColumnDefinitions.Count; i++)
			{
				var definition = (ColumnDefinition)tableModel.ColumnDefinitions[i];
				if ((definition != null) && (definition.FieldDefinition != null))
				{
					columnMap.Add(definition.FieldDefinition.Name, definition);
				}
			}

			return columnMap;
		}
		#endregion
	}

	/// <summary>
	/// Plain record of one column's saved width, matched back to a model column by ColumnName.
	/// </summary>
	public class ColumnDefinitionWidth
	{
		public ColumnDefinitionWidth()
		{

		}
		public ColumnDefinitionWidth(string name, FieldDataType fieldDataType, int widthInCharacters, int width)
		{
			ColumnName = name;
			FieldDataType = fieldDataType;
			WidthInCharacters = widthInCharacters;
			Width = width;
		}

		public string ColumnName
		{
			get;
			set;
		}

		public FieldDataType FieldDataType
		{
			get;
			set;
		}

		public int WidthInCharacters
		{
			get;
			set;
		}

		public int Width
		{
			get;
			set;
		}
	}
}
