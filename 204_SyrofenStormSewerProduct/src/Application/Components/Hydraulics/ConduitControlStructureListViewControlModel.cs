/*
 * Supplies the list view and the property grid for the control structure support elements of the
 * current project. Both editor models are built the same way, from the project's control structure
 * support element manager, its numeric presentation manager and undo manager, and the
 * application's support element event channel, so both work through the same manager and the same
 * undo manager. No engineering library types are offered, and the detailed report has no body.
 */
using Syrofen.Framework.Application;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.StormSewerProduct.Support;
using Syrofen.StormSewerProduct.EditorModel.Components.Hydraulics;

namespace Syrofen.StormSewerProduct.Application.Components.Hydraulics
{
    public class ConduitControlStructureListViewControlModel : StormSewerProductListViewControlModelBase
    {
        #region Constructors
        public ConduitControlStructureListViewControlModel(IApplicationModel aapplicationModel)
            : base("ConduitControlStructureListViewControlModel", aapplicationModel)
        {
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Builds a new grid editor model on every call instead of caching one.
        /// </summary>
        public ConduitControlStructurePropertyGridEditorModel GetPropertyGridEditorModel()
        {
            IDomainProject project = ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject;
            return new ConduitControlStructurePropertyGridEditorModel(project.DomainDataSet.SupportElementManager((int)Syrofen.Domain.SupportElementType.ControlStructureElementElementManager),
                 project.NumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, project.UndoManager, DomainApplicationModel, project);
        }


        public override void ShowDetailedReport(int aintPosition)
        {
            
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Override that creates the list editor model for control structures; the typed property
        /// below reads it back through ListViewEditorModel.
        /// </summary>
        protected override IListViewEditorModel GetListViewEditorModel()
        {
            IDomainProject project = ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject;
            return new ConduitControlStructureListViewEditorModel(project.DomainDataSet.SupportElementManager((int)Syrofen.Domain.SupportElementType.ControlStructureElementElementManager),
                project.NumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, project.UndoManager, DomainApplicationModel, project);
        }
        #endregion

        #region Properties
        public ConduitControlStructureListViewEditorModel ConduitControlStructureListViewEditorModel
        {
            get
            {
                // The as cast gives null if the base list editor model is of another type.
                return ListViewEditorModel as ConduitControlStructureListViewEditorModel;
            }
        }

        /// <summary>
        /// An empty array, so no engineering library type is tied to this list.
        /// </summary>
        public override string[] StandardEngineeringLibraryTypes
        {
            get { return new string[0]; }
        }
        #endregion
    }
}
