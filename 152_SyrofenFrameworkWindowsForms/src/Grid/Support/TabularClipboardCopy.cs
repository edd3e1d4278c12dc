using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Grid.Support
{
	/// <summary>
	/// Copies grid selections to the clipboard as tab-separated text (one line per row, the way
	/// spreadsheets take it) and pastes such text back into a table model.
	/// </summary>
	public class TabularClipboardCopy
	{
		/// <summary>
		/// Puts the cells of the ranges on the clipboard as they are shown. Row ranges
		/// (RowSelectionRange) take every column; the rows of several ranges follow each other.
		/// With includeHeaders the first line holds the column labels.
		/// </summary>
		public void CopyToClipboard(SelectionRangeList ranges, ITableEditorModel tableModel, bool includeHeaders, Form parentForm)
		{
			if (ranges == null || ranges.Count == 0 || tableModel == null || tableModel.ColumnDefinitions.Count == 0)
			{
				return;
			}

			StringBuilder text = new StringBuilder();
			if (includeHeaders)
			{
				int firstColumn;
				int lastColumn;
				GetColumns(ranges[0], tableModel, out firstColumn, out lastColumn);
				for (int col = firstColumn; col <= lastColumn; col++)
				{
					if (col > firstColumn)
					{
						text.Append('\t');
					}
					text.Append(((ColumnDefinition)tableModel.ColumnDefinitions[col]).Label);
				}
				text.Append(Environment.NewLine);
			}

			foreach (SelectionRange range in ranges)
			{
				int firstColumn;
				int lastColumn;
				GetColumns(range, tableModel, out firstColumn, out lastColumn);
				// The new-row line past the last item holds nothing to copy.
				int lastRow = Math.Min(Math.Max(range.R1, range.R2), tableModel.Count - 1);
				for (int row = Math.Max(0, Math.Min(range.R1, range.R2)); row <= lastRow; row++)
				{
					for (int col = firstColumn; col <= lastColumn; col++)
					{
						if (col > firstColumn)
						{
							text.Append('\t');
						}
						text.Append(TableModelLibrary.GetCellDisplayValue(tableModel, (ColumnDefinition)tableModel.ColumnDefinitions[col], row));
					}
					text.Append(Environment.NewLine);
				}
			}

			if (text.Length > 0)
			{
				Clipboard.SetDataObject(text.ToString(), true);
			}
		}

		/// <summary>
		/// Writes the tab-separated text of the clipboard into the table from the start cell
		/// on, adding items past the last one where the table allows it. Read-only and collection
		/// cells are skipped; choice cells take the choice whose text matches. Values the table
		/// refuses are reported together at the end.
		/// </summary>
		public void PasteFromClipboard(Point startCell, ITableEditorModel tableModel, Form parentForm)
		{
			string clipboardText = Clipboard.GetText();
			if (string.IsNullOrEmpty(clipboardText))
			{
				return;
			}

			string[] lines = clipboardText.Replace("\r\n", "\n").Split('\n');
			int lineCount = lines.Length;
			// Copied text ends with a line break, which leaves an empty last line.
			if (lineCount > 0 && lines[lineCount - 1].Length == 0)
			{
				lineCount--;
			}

			int startRow = Math.Max(0, startCell.Y);
			int startColumn = Math.Max(0, startCell.X);
			StringBuilder errors = new StringBuilder();

			for (int line = 0; line < lineCount; line++)
			{
				int row = startRow + line;
				if (row >= tableModel.Count)
				{
					if (!tableModel.AllowNew)
					{
						break;
					}
					row = tableModel.AddNew();
				}

				string[] values = lines[line].Split('\t');
				for (int i = 0; i < values.Length; i++)
				{
					int col = startColumn + i;
					if (col >= tableModel.ColumnDefinitions.Count)
					{
						break;
					}

					ColumnDefinition columnDefinition = (ColumnDefinition)tableModel.ColumnDefinitions[col];
					if (columnDefinition.ColumnReadOnly || columnDefinition.FieldDataType == FieldDataType.Collection || columnDefinition.GetReadOnlyAt(row))
					{
						continue;
					}

					object value = values[i];
					IChoiceFieldDefinition choiceField = columnDefinition.FieldDefinition as IChoiceFieldDefinition;
					if (choiceField != null)
					{
						object choiceValue = TableModelLibrary.GetChoiceListValueForDisplayValue(choiceField.GetChoicesAt(row), values[i], choiceField.ChoiceDisplayMember, choiceField.ChoiceValueMember);
						if (choiceValue == null && choiceField.PickOnly)
						{
							continue;
						}
						value = choiceValue == null ? values[i] : choiceValue;
					}

					try
					{
						tableModel.Position = row;
						columnDefinition.SetValueAt(row, value);
					}
					catch (Exception ex)
					{
						errors.AppendLine(ex.Message);
					}
				}
			}

			if (errors.Length > 0)
			{
				MessageBoxLibrary.ShowWarning(parentForm, errors.ToString(), TextManager.Current["flexGridPaste"]);
			}
		}

		/// <summary>
		/// The columns a range covers, within the table's columns.
		/// </summary>
		private static void GetColumns(SelectionRange range, ITableEditorModel tableModel, out int firstColumn, out int lastColumn)
		{
			int columnCount = tableModel.ColumnDefinitions.Count;
			if (range is RowSelectionRange || range.C1 < 0 || range.C2 < 0)
			{
				firstColumn = 0;
				lastColumn = columnCount - 1;
				return;
			}
			firstColumn = Math.Min(range.C1, range.C2);
			lastColumn = Math.Min(Math.Max(range.C1, range.C2), columnCount - 1);
		}
	}
}
