/*
 * List view control model for RTK unit hydrographs. It keeps the element id it was made for. When
 * the base class asks through GetListViewEditorModel, it gets a
 * SWMMRTKUnitHydrographListViewEditorModel for that id from the product's editor model factory.
 * The typed property casts the base class's ListViewEditorModel back to that type. The
 * synchronization image list holds a single icon and is created inside a component container.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.StormSewerProduct.EditorModel.Components.SWMM;
using Syrofen.StormSewerProduct.Support.Application;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Application.Components.SWMM
{
    #region Class RTKUnitHydrographListViewControlModel

    public class RTKUnitHydrographListViewControlModel : StormSewerProductListViewControlModelBase
    {
        #region Constructors
        public RTKUnitHydrographListViewControlModel(IApplicationModel appModel, int elementID)
            : base("SWMMRTKUnitHydrographListViewControlModel", appModel)
        {
            SelectedElementId = elementID ;
        }
        #endregion  // Constructors

        #region Methods
        public override void ShowGraph(int aintPosition, object[] aobjectData)
        {
            throw new Exception("The method or operation is not implemented.");
        }


        public override string[] StandardEngineeringLibraryTypes
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }
        #endregion  // Methods

        #region Properties

        public override ImageList GetSynchronizationImageList(System.ComponentModel.IContainer components)
        {
            // When the caller gives no container, a new one is made so that the ImageList
            // constructor always receives one to join.
            if (components == null)
            {
                components = new System.ComponentModel.Container();
            }

            ImageList imagelist = new ImageList(components);

            Icon icon = null;

            // If the stored resource is not an Icon, the as cast leaves icon null.
            icon = Syrofen.Support.Support.GraphicResourceManager.Current["rtk_swmm"] as Icon ;
            

            imagelist.Images.Add(icon);

            return imagelist;
        }

        public SWMMRTKUnitHydrographListViewEditorModel SWMMRTKUnitHydrographListViewEditorModel
        {
            get
            {
                // Throws InvalidCastException if the base class holds an editor model of another
                // type.
                return (SWMMRTKUnitHydrographListViewEditorModel)ListViewEditorModel;
            }
        }

        #endregion  // Properties

        #region Methods

        protected override IListViewEditorModel GetListViewEditorModel()
        {
            // Each call asks the factory for a new editor model, and only the base class decides
            // how often that happens. The casts require a StormSewerProductApplicationModel whose
            // factory is a StormSewerProductEditorModelFactory.
            return ((StormSewerProductEditorModelFactory)((StormSewerProductApplicationModel)ApplicationModel).EditorModelFactory).NewSWMMRTKUnitHydrographListViewEditorModel(SelectedElementId);
        }

        protected override SyrofenFormModel
        NewGenericGraphViewerFormModel(string astringLabel,
                                       IDomainElementEditorModel aeditormodelDomain)
        {
            throw new Exception("The method or operation is not implemented.");
        }


        #endregion  // Methods (1)


        private int SelectedElementId { get; set; }
    }

    #endregion  // Class RTKUnitHydrographListViewControlModel
}
