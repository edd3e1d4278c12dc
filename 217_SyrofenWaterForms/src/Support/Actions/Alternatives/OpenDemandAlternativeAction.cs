/*
 * Builds the demand alternative editor for the alternative named in the edited-event args and
 * shows it modeless, owned by the application's main window. The action keeps the args from
 * construction. ExecuteImpl queries the application state for the application model, current
 * project, parent form UI model, feature manager and the layout controller's domain manager, and
 * wires all of them into the editor's form model.
 */
using Syrofen.Domain;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Mapping.Support;
using Syrofen.Water.Forms.Application.Alternatives;
using Syrofen.Water.Forms.Forms.Alternatives;

namespace Syrofen.Water.Forms.Support.Actions.Alternatives
{
    /// <summary>
    /// Opens the demand alternative editor on the alternative that was edited in the alternatives
    /// tree (as the storm-sewer factory's OpenHydrologyAlternativeAction opens its alternative's
    /// editor).
    /// </summary>
    public class OpenDemandAlternativeAction : ActionBase<bool, IQueryGraphicalApplicationState>
    {
        public OpenDemandAlternativeAction(IQueryGraphicalApplicationState queryApplicationState, AlternativeEditedEventArgs e)
            : base("OpenDemandAlternativeAction", queryApplicationState)
        {
            // The args are only stored here, so the alternative is looked up when the action runs,
            // against the project current at that time.
            EventArgs = e;
        }

        protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();

            GraphicalParentFormUIModelBase parentFormUIModel = queryApplicationState.QueryUIAdapter<GraphicalParentFormUIModelBase>();
            FeatureManagerBase featureManager = queryApplicationState.QueryFeatureManager<FeatureManagerBase>();
            IDomainManager domainManager = queryApplicationState.QueryLayoutController<LayoutControllerBase>().DomainManager;

            // The event's alternative type chooses the manager and its id chooses the element; the
            // cast expects that element to be an alternative.
            IAlternativeManager alternativeManager = project.DomainDataSet.AlternativeManager((int)EventArgs.AlternativeType);
            IAlternative alternative = (IAlternative)alternativeManager.Element(EventArgs.AlternativeId);

            // The feature manager fills two argument positions; the "as" cast hands null when the
            // domain manager does not implement ISelectionSetInteraction.
            DemandAlternativeEditorFormModel formModel = new DemandAlternativeEditorFormModel("DemandAlternativeEditor", applicationModel, alternative,
                featureManager, parentFormUIModel.NewZoomToElementHandler(), featureManager, domainManager as ISelectionSetInteraction);
            DemandAlternativeEditorForm form = new DemandAlternativeEditorForm(formModel);
            // Show returns at once, so the action reports true without waiting for the editor to
            // close.
            FormLibrary.Show(form, applicationModel.UserInterface.OwnerWindow);
            return true;
        }

        private AlternativeEditedEventArgs EventArgs { get; set; }
    }
}
