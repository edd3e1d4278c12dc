// Stand-in: the wastewater model importer's main window, an outside library of the maker that is not
// in this tree. Only the members 204's ImportBentleyWasteWaterAction calls. It reads no model: the
// synchronisation reports that nothing was imported, so the action leaves the drawing and undo history as they are.
using System.Windows.Forms;

namespace Syrofen.Sewer.Import.Bentley.Wastewater.Forms
{
    public class BWWImportMainForm : Form
    {
        private readonly object m_applicationModel;

        public BWWImportMainForm(object applicationModel)
        {
            m_applicationModel = applicationModel;
        }

        /// <summary>Imports the source model into the project; the stand-in has no source reader and imports nothing.</summary>
        public bool SynchronizeModel(object project)
        {
            return false;
        }
    }
}
