/*
 * Adapts the shared storm sewer component list view to pollutographs for one element ID. It
 * obtains its editor model from the storm sewer editor model factory and exposes it typed as
 * PollutographElementEditorModel. It reports no support element connection, no standard library
 * types and no graph viewer. Its graph, library synchronization, import and export overrides do
 * nothing.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.StormSewer.EditorModel.Support.SWMM;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.StormSewer.Application.Support.SWMM
{
    /// <summary>
    /// Control model for the pollutograph list editor.
    /// </summary>
    public class PollutographListViewControlModel : StormSewerComponentElementListViewControlModelBase
    {
        public PollutographListViewControlModel(IApplicationModel aapplicationmodel, int elementID) : base("PollutographListViewControlModel", aapplicationmodel)
        {
            SelectedElementId = elementID;
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        public PollutographElementEditorModel PollutographElementEditorModel
        {
            get
            {
                // The cast throws InvalidCastException if the base list view editor model is of
                // any other type.
                return (PollutographElementEditorModel)ListViewEditorModel;
            }
        }

        public override bool IsSupportElementConnected
        {
            get { return false; }
        }

        public override string[] StandardEngineeringLibraryTypes
        {
            get
            {
                return new string[0];
            }
        }

        protected override IListViewEditorModel GetListViewEditorModel()
        {
            // Requires the application model to be a GraphicalApplicationModel whose editor model
            // factory is a StormSewerEditorModelFactory, or one of the casts throws; the editor
            // model is built for SelectedElementId.
            return ((StormSewerEditorModelFactory)((GraphicalApplicationModel)ApplicationModel).EditorModelFactory).NewPollutographListViewEditorModel(SelectedElementId);
        }

        protected override SyrofenFormModel NewGenericGraphViewerFormModel(string astringLabel, IDomainElementEditorModel aeditormodelDomain)
        {
            // Returning null means no graph viewer form model is created for pollutographs.
            return null;
        }

        public override void ShowGraph(int aintPosition, object[] aobjectData)
        {

        }

        public override ImageList GetSynchronizationImageList(IContainer components)
        {
            // The synchronization image list holds a single icon, read from the graphic resources
            // under the key "pollutograph".
            ImageList imageList = new ImageList();
            System.Drawing.Icon icon = (System.Drawing.Icon)GraphicResourceManager.Current["pollutograph"];
            imageList.Images.Add(icon);
            return imageList;
        }

        public override void SynchronizeFromLibrary()
        {

        }

        public override void SynchronizeToLibrary()
        {

        }

        public override void ImportFromLibrary(IEngineeringReference alibraryreference)
        {
        }

        public override void ImportFromLibrary(IDictionary<object, ICheckedEngineeringLibraryItem> checkedEngineeringReferenceItems)
        {
        }

        public override void ExportToLibrary(IEngineeringLibrary aengineeringlibrary, ITreeElement folder, string astringEngineeringReferenceName)
        {
        }

        /// <summary>
        /// Gets the ID of the selected element.
        /// </summary>
        public int SelectedElementId
        {
            get;
            private set;
        }
    }
}
