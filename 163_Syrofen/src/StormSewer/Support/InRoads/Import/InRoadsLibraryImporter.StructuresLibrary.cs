// The rest of InRoadsLibraryImporter (see InRoadsLibraryImporter.cs): its constructor, the lookup
// of the installed InRoads program, the reading of
// an InRoads structures library (.dat) and the import of what was read. The structures library is
// InRoads' own native format, read by InRoads' native library code, which is outside code that can't
// be had: this half opens no structures library and says so (PopulateDataLayer answers false, which
// the drainage importer reports as the InRoadsInvalidDATData warning), so ImportAll has no structure
// or pipe sizes to write and the catalog name maps stay empty.
using System.Collections;

namespace Syrofen.StormSewer.Support.InRoads.Import
{
    public partial class InRoadsLibraryImporter
    {
        /// <summary>
        /// A library importer for the given import project, in the project's unit system.
        /// </summary>
        public InRoadsLibraryImporter(InRoadsImportProject pProject)
        {
            m_pProject = pProject;
            m_Metric = pProject != null && pProject.IsMetric;
            m_conduitNameMap = new Hashtable();
            m_inletNameMap = new Hashtable();
        }

        /// <summary>
        /// The path of the installed InRoads program, from which the default structures library is
        /// found. InRoads is not installed with this program, so there is none (null).
        /// </summary>
        protected string GetInRoadsExePath()
        {
            return null;
        }

        /// <summary>
        /// Reads the structures library at dataPath. The library is read by InRoads' native library
        /// code, which is not here: nothing is read, and false says so.
        /// </summary>
        public bool PopulateDataLayer(string dataPath)
        {
            return false;
        }

        /// <summary>
        /// Writes the structures and pipe sizes that PopulateDataLayer read into the model's catalogs,
        /// naming each in InletNameMap and ConduitNameMap. With no library read there is nothing to
        /// write, and the maps stay as they are.
        /// </summary>
        public void ImportAll()
        {
        }
    }
}
