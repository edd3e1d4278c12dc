using System;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Data;

using Syrofen.Support.Library;

namespace Syrofen.Framework.Windows.Forms.Library
{
	using Support = Syrofen.Support;
	public sealed class DataGridLibrary
	{
        // Windows constant for table row header width.
        private static readonly int ROW_HEADER_WIDTH = 40;
        private static readonly int VERTICAL_SCROLLBAR_WIDTH = 15;

		private DataGridLibrary()
		{}

		/// <summary>
		/// The width array, when given, must have at least as many entries as there are column
		/// names.
		/// </summary>
		public static DataGridTableStyle NewTableStyle(string astringMappingName, string[] argsColumn, int[] argintWidth)
		{
			DataGridTableStyle ltableStyle = new DataGridTableStyle();
			ltableStyle.MappingName = astringMappingName;

			for (int iColumn = 0; iColumn < argsColumn.Length; ++ iColumn)
			{
				DataGridTextBoxColumn lcol1 = new DataGridTextBoxColumn();
				lcol1.MappingName = argsColumn[iColumn];
				lcol1.HeaderText = argsColumn[iColumn];
				if (argintWidth != null)
				{
					lcol1.Width = argintWidth[iColumn];
				}
				ltableStyle.GridColumnStyles.Add(lcol1);
			}
            
            return ltableStyle;
		}
		
		public static void ClipboardPaste(DataGrid adatagrid)
		{			
			IDataObject ido = Clipboard.GetDataObject();

			// The datagrid Copy with header option isn't useful if you are intending to Paste
			// the copied data so don't check for that format.

			if (ido.GetDataPresent(DataFormats.CommaSeparatedValue) 
                || ido.GetDataPresent(DataFormats.Text))
			{
				string[] strs;

				if (!ido.GetDataPresent(DataFormats.CommaSeparatedValue))
				{
					// CSV is preferred over plain text when both are present; the text is trimmed
					// first so a trailing newline gives no empty row.
					string hi = ((string) ido.GetData(DataFormats.Text)).Trim();
					strs = hi.Split('\n');
				}
				else
				{
					MemoryStream ms = (MemoryStream)ido.GetData(DataFormats.CommaSeparatedValue);
					StringBuilder sb = new StringBuilder();
					// Reads the CSV stream a byte at a time up to the first zero byte, since the
					// clipboard block may end with a null terminator.
					for (int c = ms.ReadByte(); c != -1 && c != 0; c = ms.ReadByte())
					   sb.Append((char)c);

					strs = sb.ToString().Split('\n');
				}

				strs = ArrayLibrary.TrimLine(strs);

				DataView dataView = (DataView)adatagrid.DataSource;
				string oldsort = dataView.Sort;

                // this must be unset or else inefficiencies occur
				dataView.Sort = null;

				// Adds only enough rows for the pasted lines to fit; existing rows are overwritten
				// from row 0 and are never removed.
				int cntExtraRows = strs.Length - dataView.Count;
				for (int i = 0; i < cntExtraRows; ++i)
				{
					// This will add a new row, and endEdit() it.
					dataView.AddNew().EndEdit();
				}

				int irow = 0;
				foreach (string roww in strs)
				{
					int icol = 0;

                    string[] arrayCells = StringLibrary.TokenizeCsv(roww);
					foreach (string str in arrayCells)
					{
						// Cells past the last column of the first table style are skipped.
						if (icol < ColumnCount(adatagrid))
						{
							string fieldName = adatagrid.TableStyles[0].GridColumnStyles[icol].MappingName;
							Type type = dataView.Table.Columns[fieldName].DataType;
                            adatagrid[irow, icol] = Support.Library.TypeLibrary.NewFromStringDefault(type, str);
						}
						icol++;
					}
					irow++;
				}
				dataView.Sort = oldsort;
			}
		}
		
        public static void ClipboardPasteGeneric(object aobject, string asNameDataGrid)
		{
            Form aform = ((Control) aobject).FindForm();
            Control control = ControlLibrary.ControlNamed(aform, asNameDataGrid, true);
			ClipboardPaste((DataGrid) control);
		}
		
		
		public static int ColumnCount(DataGrid adatagrid)
		{
			return adatagrid.TableStyles[0].GridColumnStyles.Count;
		}

        public static int VisibleColumnPixels(DataGrid adatagrid)
        {
            // Width left for columns after the row header and the vertical scroll bar; for example
            // 500 - 40 - 15 = 455.
            return adatagrid.Width - ROW_HEADER_WIDTH - VERTICAL_SCROLLBAR_WIDTH;
        }
	}
}
