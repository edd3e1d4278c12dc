/*
 * Supplies the hydrograph list view control by overriding base-class hooks. It builds an editor
 * model over the current project's hydrograph support element manager, exposes that model under
 * its hydrograph type, and opens a modal hydrograph comparison dialog when a graph is requested.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Application.Components.Hydrology
{
    public class HydrographListViewControlModel : StormSewerProductListViewControlModelBase
    {
        public HydrographListViewControlModel(string astringName, IApplicationModel aapplicationmodel)
            : base(astringName, aapplicationmodel)
        {
        }

        /// <summary>
        /// Both arguments go unused, so the dialog is built from the domain application model
        /// alone, whichever row or data is passed.
        /// </summary>
        public override void ShowGraph(int aintPosition, object[] aobjectData)
        {
            // Build a form that can be launched from this control model.
            CompareHydrographFormModel formModel = new CompareHydrographFormModel(DomainApplicationModel);
            Forms.Components.Hydrology.CompareHydrographForm compareHydrographForm = new Forms.Components.Hydrology.CompareHydrographForm(formModel);

            // Launch the form.
            Framework.Windows.Forms.Library.FormLibrary.ShowDialog(compareHydrographForm, DomainApplicationModel.UserInterface.OwnerWindow, true);
        }

        public override string[] StandardEngineeringLibraryTypes
        {
            get
            {
                // An empty array offers no standard engineering library types for hydrographs.
                return new string[] { };
            }
        }

        public Syrofen.StormSewerProduct.EditorModel.Components.Hydrology.HydrographListViewEditorModel HydrographListViewEditorModel
        {
            // Yields null rather than throwing when the stored editor model is of another type.
            get { return ListViewEditorModel as Syrofen.StormSewerProduct.EditorModel.Components.Hydrology.HydrographListViewEditorModel; }
        }

        protected override IListViewEditorModel GetListViewEditorModel()
        {
            // The current project must implement IDomainProject; otherwise the as-cast gives null
            // and the member access throws.
            ISupportElementManager supportElementManager = (base.DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet.SupportElementManager((int)SupportElementType.HydrographManager);
            return new Syrofen.StormSewerProduct.EditorModel.Components.Hydrology.HydrographListViewEditorModel(supportElementManager, CurrentNumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, DomainApplicationModel.ProjectManager.CurrentProject.UndoManager, DomainApplicationModel);
        }
    }
}
