using System.IO;

using Syrofen.Domain;
using Syrofen.Drawing.Control.Support.Actions.File.Import;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.FlowMaster.Domain;
using Syrofen.Support.Support;

namespace Syrofen.FlowMaster.Support.Actions.File.Import
{
	/// <summary>
	/// Opens a project database as a new untitled project: a .sqlite project store directly, a
	/// legacy .mdb project after the SQLite converter has converted it.
	/// </summary>
	public class FlowMasterImportDatabaseAction : ImportDatabaseActionBase<IQueryApplicationState, FlowMasterDataSource>
	{
		public FlowMasterImportDatabaseAction(IQueryApplicationState queryApplicationState, bool fromLocalFile, string fileName)
			: base("FlowMasterImportDatabaseAction", queryApplicationState,
				TextManager.Current["fileimport"],
				TextManager.Current["fileimport"],
				null,
				fromLocalFile,
				fileName,
				TextManager.Current["fileInvalidFormat"],
				null,
				false)
		{
		}

		protected override System.Guid FeatureTrackingMark
		{
			get { return FeatureTrackingGUIDs.FileImportDatabase; }
		}

		/// <summary>
		/// A legacy project (.mdb, the Jet extension) is converted to SQLite by the base, as the
		/// current database extensions are.
		/// </summary>
		protected override bool HasDomainDBExtension()
		{
			return base.HasDomainDBExtension() ||
				Path.GetExtension(FileName).ToLowerInvariant() == "." + DomainApplicationModel.GetDatabaseFileExtension(ConnectionType.Jet4pt0);
		}
	}
}
