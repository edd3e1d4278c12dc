using System.Data;
using System.Windows.Forms;

namespace Syrofen.ModelBuilder.Forms.Support
{
	/// <summary>
	/// Helpers the model builder pages share.
	/// </summary>
	public static class ModelBuilderFormLibrary
	{
		/// <summary>
		/// The text a table link is listed under.
		/// </summary>
		public static string GetTableLinkDescription(IExternalTableLink tableLink)
		{
			return tableLink.Description;
		}

		/// <summary>
		/// Widens the preview grid's columns to their headings.
		/// </summary>
		public static void UpdateDataGridColumnWidths(DataGrid dataGrid, DataTable table)
		{
			DataGridTableStyle style = new DataGridTableStyle();
			style.MappingName = table.TableName;
			using (System.Drawing.Graphics graphics = dataGrid.CreateGraphics())
			{
				foreach (DataColumn column in table.Columns)
				{
					DataGridTextBoxColumn gridColumn = new DataGridTextBoxColumn();
					gridColumn.MappingName = column.ColumnName;
					gridColumn.HeaderText = column.ColumnName;
					gridColumn.Width = (int)graphics.MeasureString(column.ColumnName, dataGrid.Font).Width + 16;
					style.GridColumnStyles.Add(gridColumn);
				}
			}
			dataGrid.TableStyles.Clear();
			dataGrid.TableStyles.Add(style);
		}
	}
}
