using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Grid.Forms;
using Syrofen.Framework.Windows.Forms.Library;

namespace Syrofen.Framework.Windows.Forms.Grid.Library
{
	/// <summary>
	/// Opens the sort and filter dialogs of the tables shown in grids and list views.
	/// </summary>
	public sealed class FilterSortFormLibrary
	{
		private FilterSortFormLibrary()
		{
		}

		/// <summary>
		/// Lets the user build a sort of several columns for the table; the sort is applied when
		/// the dialog returns OK. The sort may be saved as the default of this kind of table.
		/// </summary>
		public static void OpenCustomSortForm(ITableEditorModel tableModel, Control owner)
		{
			CustomSortTableEditorModel customSortTableEditorModel = new CustomSortTableEditorModel(tableModel);
			CustomSortEditorForm customSortEditorForm = new CustomSortEditorForm(new CustomSortEditorFormModel(tableModel.GetType(), true, customSortTableEditorModel));
			customSortEditorForm.TableEditorModel = customSortTableEditorModel;
			if (FormLibrary.ShowDialog(customSortEditorForm, owner, false) == DialogResult.OK)
			{
				Cursor.Current = Cursors.WaitCursor;
				customSortTableEditorModel.Commit();
				Cursor.Current = Cursors.Default;
			}
			customSortEditorForm.Dispose();
		}
	}
}
