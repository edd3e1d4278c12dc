using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.FlowMaster.Support.Actions.File.Import;

namespace Syrofen.FlowMaster.Support.Actions
{
	/// <summary>
	/// The action factory of the hydraulic calculator: the framework's actions, and the import of a
	/// project database (.sqlite, or a legacy .mdb that the SQLite converter converts first).
	/// </summary>
	public class FlowMasterActionFactory : ActionFactory
	{
		public FlowMasterActionFactory(IQueryApplicationState queryApplicationState)
			: base(queryApplicationState)
		{
		}

		public FlowMasterImportDatabaseAction GetFlowMasterImportDatabaseAction(bool fromLocalFile, string fileName)
		{
			return new FlowMasterImportDatabaseAction(GetQueryApplicationState<IQueryApplicationState>(), fromLocalFile, fileName);
		}
	}
}
