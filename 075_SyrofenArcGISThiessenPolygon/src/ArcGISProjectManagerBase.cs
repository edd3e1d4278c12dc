// Written for the build: the GIS core's project manager as the plug-in's commands reach it (namespace
// Syrofen.ArcGIS, which no part declares), with only the members its callers use (219's
// CompactDatabaseCommand). The GIS core's manager derives from it.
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
	}
}
