/*
 * List view control model for dimensionless unit hydrograph support elements, opened for a given
 * element id. The id is stored at construction and later handed to the editor model built from the
 * current project. The typed UnitHydrographListViewEditorModel accessor casts that editor model
 * back. Library support is limited: the library type list names the unit hydrograph library, and
 * batch import does nothing.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Adapting;
using System.Windows.Forms;
using Syrofen.Support.Support;
using System.ComponentModel;
using Syrofen.Domain;
using Syrofen.StormSewer.EditorModel.Support;
using System.Drawing;
using Syrofen.Framework.Adapting;
using Syrofen.StormSewer.Application.Support;
using Syrofen.Domain.StormSewer;

namespace Syrofen.StormSewer.Application.Components.Hydrology
{
    /// <summary>
    /// This class defines the model for a Dimensionless Unit Hydrograph list view control object that is shared by one or more forms.
    /// </summary>
    public class DimensionlessUnitHydrographListViewControlModel : StormSewerComponentElementListViewControlModelBase
    {
        #region Constructors
        /// <summary>
        /// The id goes into a private property that only GetListViewEditorModel reads.
        /// </summary>
        public DimensionlessUnitHydrographListViewControlModel(string astringName, IApplicationModel aapplicationmodel, int elementID)
            : base(astringName, aapplicationmodel)
        {
            SelectedElementId = elementID;
        }
        #endregion Constructors

        #region Properties

        public override ImageList GetSynchronizationImageList(IContainer components)
        {
            // When no container is passed, a new one is created, so the image list always has a
            // container to be added to.
            if (components == null) { components = new Container(); }

            ImageList imageList = new ImageList(components);
            Icon icon;
            icon = (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["dimensionlessunithydrograph"];
            imageList.Images.Add(icon);
            icon = (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["dimensionlessunithydrographsynced"];
            imageList.Images.Add(icon);
            icon = (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["dimensionlessunithydrograph"];
            imageList.Images.Add(icon);
            // The fourth image is the engineering reference icon rather than a repeat of the
            // synced icon.
            icon = (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["engineeringreferencex"];
            imageList.Images.Add(icon);
            return imageList;
        }

        /// <summary>
        /// Passes the stored element id together with the standard type name and enum for
        /// dimensionless unit hydrographs. This way the support element manager, type name and type
        /// all refer to the same support element type.
        /// </summary>
        protected override IListViewEditorModel GetListViewEditorModel()
        {
            IDomainProject domainProject = this.DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;

            return new DimensionlessUnitHydrographListViewEditorModel(SelectedElementId,
                StandardSupportElementTypeName.GetStandardSupportElementTypeName(StormSewerSupportElementTypeEnum.DimensionlessUnitHydrograph),
                StormSewerSupportElementTypeEnum.DimensionlessUnitHydrograph,
                domainProject.DomainDataSet.SupportElementManager(StormSewerSupportElementTypeEnum.DimensionlessUnitHydrograph),
                domainProject.NumericPresentationManager,
                this.DomainApplicationModel.SupportElementEventChannel,
                domainProject.UndoManager,
                this.DomainApplicationModel);
        }



        public override string[] StandardEngineeringLibraryTypes
        {
            get { return new string[] { "DimensionlessUnitHydrographLibrary" }; }
        }

        // No batch import from the library for unit hydrographs (the list is not an
        // ISynchronizableListViewUserControlModelEx), as with the gutter catalog.
        public override void ImportFromLibrary(System.Collections.Generic.IDictionary<object, ICheckedEngineeringLibraryItem> checkedEngineeringReferenceItems)
        {
        }

        /// <summary>
        /// Uses a direct cast, so it throws InvalidCastException instead of returning null if the
        /// editor model is of another type.
        /// </summary>
        public DimensionlessUnitHydrographListViewEditorModel UnitHydrographListViewEditorModel
        {
            get
            {
                return (DimensionlessUnitHydrographListViewEditorModel)ListViewEditorModel;
            }
        }

        private int SelectedElementId { get; set; }

        #endregion


    }
}
