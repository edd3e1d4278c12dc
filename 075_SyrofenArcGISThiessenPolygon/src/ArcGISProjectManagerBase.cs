// The GIS core's project manager as the plug-in's commands reach it (namespace Syrofen.ArcGIS), with
// only the members its callers use (219's CompactDatabaseCommand and IdahoProjectCommands). The GIS
// core's manager derives from it. An import in the host makes a new project: the commands ask where it
// goes before the import, and have the manager save it there after.
using Syrofen.Framework.Application;

namespace Syrofen.ArcGIS
{
	public abstract class ArcGISProjectManagerBase : ProjectManagerBase
	{
		protected ArcGISProjectManagerBase(IProjectApplicationModel applicationModel)
			: base(applicationModel)
		{
		}

		/// <summary>Set while the core compacts the project's database (it closes and reopens the database file meanwhile).</summary>
		public bool IsCompactingDatabase { get; set; }

		/// <summary>
		/// Set while an import runs: the project the import makes is given its database without asking
		/// (the GIS core reads it when it makes the project's geodatabase).
		/// </summary>
		public bool ImportDatabase { get; set; }

		/// <summary>The project file the import's project is saved to after the import; empty while none runs.</summary>
		public string ImportTargetFile { get; set; }

		/// <summary>Saves the current project under the given project file name.</summary>
		public void SaveCurrentProjectAs(string fileName)
		{
			CurrentProject.SaveAs(ProjectProperties.DefaultNominalProjectPath(fileName));
		}
	}
}
