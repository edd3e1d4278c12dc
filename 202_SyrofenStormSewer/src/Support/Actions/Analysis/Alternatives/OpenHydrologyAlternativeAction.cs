/*
 * Opens the hydrology alternative editor for the alternative named by an
 * AlternativeEditedEventArgs. The constructor keeps the event arguments. At execution, the action
 * records the analysis-alternatives feature mark. It then gathers the parent form's UI model, the
 * feature manager and the layout controller's domain manager from the application state. It
 * resolves the alternative from the manager of the event's alternative type and passes all of
 * these to the form model before showing the form.
 */
using System;
using Syrofen.Domain;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Mapping.Support;
using Syrofen.StormSewer.Application.Alternatives;
using Syrofen.StormSewer.Forms.Alternatives;

namespace Syrofen.StormSewer.Support.Actions.Analysis.Alternatives
{
    /// <summary>
    /// Opens the hydrology alternative editor on the alternative that was edited in the
    /// alternatives tree.
    /// </summary>
    public class OpenHydrologyAlternativeAction : FeatureTrackingActionBase<bool, IQueryApplicationState>
    {
        public OpenHydrologyAlternativeAction(IQueryApplicationState queryApplicationState, AlternativeEditedEventArgs e)
            : base("OpenHydrologyAlternativeAction", queryApplicationState)
        {
            // Only the arguments are stored, so the alternative type and id are read when the
            // action executes.
            EventArgs = e;
        }

        protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();
            // The same query state is cast to the graphical and, below, the UI interfaces, so it
            // must implement both or the casts throw.
            IQueryGraphicalApplicationState graphicalState = (IQueryGraphicalApplicationState)queryApplicationState;

            applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);

            GraphicalParentFormUIModelBase parentFormUIModel = ((IQueryUIApplicationState)queryApplicationState).QueryUIAdapter<GraphicalParentFormUIModelBase>();
            FeatureManagerBase featureManager = graphicalState.QueryFeatureManager<FeatureManagerBase>();
            IDomainManager domainManager = graphicalState.QueryLayoutController<LayoutControllerBase>().DomainManager;

            // The manager is chosen by the event's AlternativeType converted to its int id, so any
            // alternative type raised by the tree is handled the same way.
            IAlternativeManager alternativeManager = project.DomainDataSet.AlternativeManager((int)EventArgs.AlternativeType);
            IAlternative alternative = (IAlternative)alternativeManager.Element(EventArgs.AlternativeId);

            // The feature manager fills two arguments. The zoom handler comes from the parent form
            // model. The domain manager is passed through an as cast, so one that is not an
            // ISelectionSetInteraction arrives as null.
            HydrologyAlternativeEditorFormModel formModel = new HydrologyAlternativeEditorFormModel(parentFormUIModel,
                "Hydrologic", applicationModel, alternative, featureManager, parentFormUIModel.NewZoomToElementHandler(),
                featureManager, domainManager as ISelectionSetInteraction);
            HydrologyAlternativeEditorForm form = new HydrologyAlternativeEditorForm(formModel);
            FormLibrary.Show(form, applicationModel.UserInterface.OwnerWindow);
            return true;
        }

        protected override Guid FeatureTrackingMark
        {
            get { return FeatureTrackingGUIDs.AnalysisAlternatives; }
        }

        private AlternativeEditedEventArgs EventArgs { get; set; }
    }
}
