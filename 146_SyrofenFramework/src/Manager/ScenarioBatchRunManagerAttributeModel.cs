/*
 * Field model whose rows are found by primary key in the manager's DataTable, not by position.
 */
using System.Data;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Manager
{
	public class ScenarioBatchRunManagerAttributeModel : DataTableAttributeModel
	{
		private IDataTableManager _dataTableManager;

		public ScenarioBatchRunManagerAttributeModel(IAttributeDefinition aiad, IDataTableManager amanager, string astringField)
			: base(aiad, amanager, astringField)
		{
			_dataTableManager = amanager;
		}

		protected override DataRow DataRowAt(int aiIndex)
		{
			// aiIndex is matched against the ElementID key; an unknown id yields null.
			return _dataTableManager.DataTable.Rows.Find(aiIndex);
		}
	}
}
