/*
 * List view control model for the RTK set of one selected element. Its editor model is obtained
 * lazily from the storm sewer editor model factory, using the element id fixed in the constructor.
 * The base class reaches that editor model through GetListViewEditorModel. ShowGraph has an empty
 * body, the library type list is empty and the graph viewer factory returns null.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.EditorModel.Components.SWMM;
using Syrofen.StormSewerProduct.Support.Application;

namespace Syrofen.StormSewerProduct.Application.Components
{
    public class RealTimeKinematicManagerListViewControlModel : StormSewerProductListViewControlModelBase
    {
        private RealTimeKinematicElementListViewEditorModel m_editormodelRealTimeKinematicListView = null;

        public RealTimeKinematicManagerListViewControlModel(IApplicationModel aapplicationmodel, int elementID)
                : base("RealTimeKinematicManagerListViewControlModel", aapplicationmodel)
        {
            SelectedElementId = elementID;
        }
        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public override void Dispose()
        {
            if (m_editormodelRealTimeKinematicListView != null)
            {
                m_editormodelRealTimeKinematicListView.Dispose();
            }
            base.Dispose();
        }

        public override void ShowGraph(int aintPosition, object[] aobjectData)
        {
        }
               
       
        public RealTimeKinematicElementListViewEditorModel RealTimeKinematicListViewEditorModel
        {
            get
            {
                // Uses direct casts: DomainApplicationModel must be a
                // StormSewerProductApplicationModel and its EditorModelFactory a
                // StormSewerProductEditorModelFactory, or an InvalidCastException is thrown. The
                // result is cached for later reads and disposed in Dispose.
                if (m_editormodelRealTimeKinematicListView == null)
                {
                    m_editormodelRealTimeKinematicListView = ((StormSewerProductEditorModelFactory)((StormSewerProductApplicationModel)(DomainApplicationModel)).EditorModelFactory).NewRealTimeKinematicElementListViewEditorModel(SelectedElementId);
                }
                return m_editormodelRealTimeKinematicListView;
            }
        }

        public override string[] StandardEngineeringLibraryTypes
        {
            get
            {
                // Returns a new empty array on every read, so callers get no library types and
                // cannot affect one another by writing to it.
                return new string[0];
            }
        }
        protected override Syrofen.Framework.Adapting.IListViewEditorModel GetListViewEditorModel()
        {
            // Routing through the property means the base class triggers the lazy creation on its
            // first request.
            return RealTimeKinematicListViewEditorModel;
        }

        public override ImageList GetSynchronizationImageList(IContainer components)
        {
            // Builds a single-image list holding the rtktable icon from GraphicResourceManager.
            // The cast throws if that resource is not an Icon.
            ImageList imageList = new ImageList();
            System.Drawing.Icon imageIcon = (System.Drawing.Icon)GraphicResourceManager.Current["rtktable"];
            imageList.Images.Add(imageIcon);
            return imageList;
        }

        protected override SyrofenFormModel NewGenericGraphViewerFormModel(string astringLabel, IDomainElementEditorModel aeditormodelDomain)
        {
            return null;
        }

        private IReportEditorModel NewRealTimeKinematicReportEditorModel(int aintId)
        {
            RealTimeKinematicListViewEditorModel.Commit();

            return new RealTimeKinematicElementReportEditorModel("RealTimeKinematicElementListViewEditorModel",
                (int)SupportElementType.RTKSetElementManager,
                ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.
                SupportElementManager((int)SupportElementType.RTKSetElementManager),
                DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
                DomainApplicationModel.SupportElementEventChannel,
                DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
                aintId, DomainApplicationModel);
        }

        /// <summary>
        /// Set only by the constructor and read when the editor model is first built.
        /// </summary>
        private int SelectedElementId { get; set; } 

    }
}
