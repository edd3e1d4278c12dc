/*
 * List view control model for aquifers. It holds the id of the element that asked for the aquifer
 * list and lazily gets an AquiferElementListViewEditorModel for that id from the product's editor
 * model factory. It hands that model to the base class through GetListViewEditorModel. Graphing is
 * switched off: ShowGraph does nothing and the graph viewer factory method returns null. No
 * standard engineering library types are offered, and the synchronization image list holds a
 * single aquifer icon. Dispose releases the editor model only if one was built, and then disposes
 * the base.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Reporting;
using Syrofen.StormSewerProduct.EditorModel.Components.SWMM;
using Syrofen.StormSewerProduct.Support.Application;
using Syrofen.Support.Support;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.StormSewerProduct.Support;


namespace Syrofen.StormSewerProduct.Application.Components.SWMM
{
    #region Class AquiferManagerListViewControlModel

    /// <summary>
    ///  Hold the model data for the aquifer edit form.
    /// </summary>
    public class AquiferManagerListViewControlModel : StormSewerProductListViewControlModelBase
    {
        #region Constructors

        /// <summary>
        /// Create new board element list view control model for auqifer.
        /// </summary>
        /// <param name="aapplicationmodel"> application data (filename, calc options, etc)</param>
        /// <param name="elementID"> id of the component that requested this aquifer dialog/model </param>
        public AquiferManagerListViewControlModel(IApplicationModel aapplicationmodel, int elementID)
            : base("AquiferManagerListViewControlModel", aapplicationmodel)
        {
            // Kept for the lazy editor model property, which passes it to the factory on first
            // access.
            SelectedElementId = elementID; 
        }

        #endregion  // Constructors

        #region Methods

        public override void Dispose()
        {
            // The field is tested instead of the property so that Dispose never builds an editor
            // model just to dispose it.
            if (m_editormodelAquiferListView != null)
            {
                AquiferListViewEditorModel.Dispose();
            }

            base.Dispose();
        }

        public override void ShowGraph(Int32 aintPosition, object[] aobjectData)
        {
            // There is no graphing in SWMM
        }

        #endregion  // Methods

        #region Properties

        /// <summary>
        /// Return the AditorModel for the aquifer listview control.
        /// </summary>
        public AquiferElementListViewEditorModel AquiferListViewEditorModel
        {
            get
            {
                if (m_editormodelAquiferListView == null)
                {
                    // Both casts require DomainApplicationModel to be a
                    // StormSewerProductApplicationModel whose EditorModelFactory is a
                    // StormSewerProductEditorModelFactory; otherwise an InvalidCastException is
                    // thrown. The result is cached, so a later change of SelectedElementId is
                    // ignored.
                    m_editormodelAquiferListView = ((StormSewerProductEditorModelFactory)((StormSewerProductApplicationModel)DomainApplicationModel).EditorModelFactory).NewAquiferElementListViewEditorModel(SelectedElementId);
                }

                return m_editormodelAquiferListView;
            }
        }

        public override string[] StandardEngineeringLibraryTypes
        {
            get
            {
                // An empty array and never null, so callers that loop over the library types
                // simply do nothing.
                return new String[] {};
            }
        }

        #endregion  // Properties

        #region Methods (3)
        // Public Methods (1) 
 
        public override ImageList GetSynchronizationImageList(System.ComponentModel.IContainer components)
        {
            // The list is created without the components container, so no container will dispose
            // it and the caller owns it.
            ImageList imagelist = new ImageList();

            // If the stored resource is not an Icon, the as cast yields null instead of throwing.
            Icon icon = Syrofen.Support.Support.GraphicResourceManager.Current["aquifer"] as Icon;

            imagelist.Images.Add(icon);

            return imagelist;
        }
 
        // Protected Methods (2) 
 
        protected override SyrofenFormModel 
            NewGenericGraphViewerFormModel(string astringLabel,
                                           IDomainElementEditorModel aeditormodelDomain)
        {
            // Graphing not supported in SWMM

            return null;
        }

        protected override IListViewEditorModel GetListViewEditorModel()
        {
            // Returns the same cached instance that the public property exposes, so the base class
            // and callers of that property share one editor model.
            return this.AquiferListViewEditorModel;
        }

        #endregion  // Methods (3)

        #region Methods for Report

        private IReportEditorModel NewAquiferReportEditorModel(int aintId)
        {
            this.AquiferListViewEditorModel.Commit();

            return new AcquiferElementReportEditorModel("AquiferElementListViewEditorModel", 
                                                        (int)SupportElementType.AquifersElementManager, 
                                                        ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.SupportElementManager((int)SupportElementType.AquifersElementManager), 
                                                        DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, 
                                                        DomainApplicationModel.SupportElementEventChannel, 
                                                        DomainApplicationModel.ProjectManager.CurrentProject.UndoManager, 
                                                        aintId,
                                                        DomainApplicationModel);           
        }

        #endregion  // Methods for Report

        #region Fields
        /// <summary>
        /// Backing field for the lazy property. It stays null until the first read and is tested by
        /// Dispose.
        /// </summary>
        private AquiferElementListViewEditorModel m_editormodelAquiferListView;

        /// <summary>
        /// stores current component id associated with this dialog.
        /// </summary>
        private int SelectedElementId
        {
            get;
            set;
        }
        #endregion // fields
    }

    #endregion  // Class AquiferManagerListViewControlModel
}
