/*
 * Opens the design constraints editor on one alternative of the data set's "Design" alternative
 * manager. The constructor stores only the alternative id. When the action is executed, it records
 * the analysis-alternatives feature mark, looks the alternative up by that id, wraps it in a form
 * model and shows the form owned by the application's owner window.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewer.Application.Alternatives;
using Syrofen.StormSewer.Forms.Alternatives;

namespace Syrofen.StormSewer.Support.Actions.Analysis.Alternatives
{
    /// <summary>
    /// Opens the design constraints alternative editor on one design alternative.
    /// </summary>
    public class OpenDesignConstraintsAlternativeAction : FeatureTrackingActionBase<bool, IQueryApplicationState>
    {
        public OpenDesignConstraintsAlternativeAction(IQueryApplicationState queryApplicationState, int alternativeID)
            : base("OpenDesignConstraintsAlternativeAction", queryApplicationState)
        {
            // The id is kept and resolved only at execution, so the alternative is looked up in
            // whichever project is current then.
            AlternativeID = alternativeID;
        }

        protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();

            applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);

            // The manager is found by the name "Design", not by an alternative type id as the
            // hydrology action does.
            IAlternativeManager alternativeManager = project.DomainDataSet.AlternativeManager("Design");
            // An element that is not an IAlternative makes this cast throw before any form is
            // built.
            IAlternative alternative = (IAlternative)alternativeManager.Element(AlternativeID);

            DesignConstraintsSystemAlternativeEditorFormModel formModel = new DesignConstraintsSystemAlternativeEditorFormModel(applicationModel, alternative);
            DesignConstraintsSystemAlternativeEditorForm form = new DesignConstraintsSystemAlternativeEditorForm(formModel);
            FormLibrary.Show(form, applicationModel.UserInterface.OwnerWindow);
            // The action reports true once the form is shown, whatever the user later does in it.
            return true;
        }

        protected override Guid FeatureTrackingMark
        {
            get { return FeatureTrackingGUIDs.AnalysisAlternatives; }
        }

        private int AlternativeID { get; set; }
    }
}
