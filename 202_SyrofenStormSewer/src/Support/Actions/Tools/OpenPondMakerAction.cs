/*
 * Opens the pond maker worksheet as a modeless form for the current project, starting from an
 * initial pond maker record chosen from the project's data set and the pond ID given at
 * construction. ExecuteImpl finds that record, builds the form model through an overridable
 * factory method, and hands the registry a delegate that creates the form. Feature tracking for
 * the pond maker starts when that delegate builds the form and stops when the form closes. When no
 * record is found, no form is shown and the action returns false.
 */
using System;
using Syrofen.Domain;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Mapping.Support;
using Syrofen.StormSewer.Application.PondMaker;
using Syrofen.StormSewer.Forms.PondMaker;
using Syrofen.StormSewer.Support.PondMaker;

namespace Syrofen.StormSewer.Support.Actions.Tools
{
    public class OpenPondMakerAction : FeatureTrackingActionBase<bool, IQueryGraphicalApplicationState>
    {
        public OpenPondMakerAction(IQueryGraphicalApplicationState queryApplicationState, int pondID, IPondMakerFactory pondMakerFactory, IParentFormUIModel parentFormUIModel) : base("OpenPondMakerAction", queryApplicationState)               
        {
            PondID = pondID;
            PondMakerFactory = pondMakerFactory;
            ParentFormUIModel = parentFormUIModel;                      
        }

        protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            IDomainApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IDomainApplicationModel>();
            IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();

            //since we get here from the tools menu we need to find a default value
            IDomainDataSet domainDataSet = project.DomainDataSet;
            // A negative result means no pond maker record could be chosen, and the check below
            // then skips the form entirely.
            int initialPondMakerID = PondMakerLibrary.DetermineInitialPondMakerId(domainDataSet, PondID);

            if (initialPondMakerID >= 0)
            {
                IFeatureManager featureManager = queryApplicationState.QueryFeatureManager<IFeatureManager>();

                PondMakerWorksheetFormModel formModel = NewPondMakerWorksheetFormModel(initialPondMakerID, featureManager, applicationModel);

                // Feature tracking starts inside the delegate rather than here, so it begins only
                // if the delegate is invoked. The FormClosed handler pairs it with the matching
                // stop for the same project and GUID.
                CreateFormDelegate createFormDelegate = () =>
                {
						  applicationModel.LicensedFeatureSet.StartFeatureTracking(project, FeatureTrackingGUIDs.ToolsPondMaker);

                  PondMakerWorksheetForm form = new PondMakerWorksheetForm(formModel);
						  form.FormClosed += (sender, e) => applicationModel.LicensedFeatureSet.StopFeatureTracking(project, FeatureTrackingGUIDs.ToolsPondMaker);
                  // The model is handed its form before the delegate returns, so it holds the form
                  // from the moment the form exists.
                  formModel.LockdownOwner = form;

                  return form;
                };

                ModelessFormRegistry.Current.ShowForm(project, typeof (PondMakerWorksheetForm), createFormDelegate, applicationModel.UserInterface.OwnerWindow, true, ApplicationChangeType.ToolsOpenSanitaryLoadsControlCenter, ApplicationChangeType.ToolsCloseSanitaryLoadsControlCenter);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Virtual so that a derived action can supply a different form model. The default passes
        /// in the factory and the parent form model stored by the constructor.
        /// </summary>
        protected virtual PondMakerWorksheetFormModel NewPondMakerWorksheetFormModel(int pondMakerID, IFeatureManager featureManager, IDomainApplicationModel applicationModel)
        {
            return new PondMakerWorksheetFormModel(pondMakerID, PondMakerFactory, featureManager, ParentFormUIModel, applicationModel);
        }

       protected int PondID { get; set; }
        protected IPondMakerFactory PondMakerFactory { get; set; }
        protected IParentFormUIModel ParentFormUIModel { get; set; }

		  protected override Guid FeatureTrackingMark { get { return FeatureTrackingGUIDs.ToolsPondMaker; } }
    }
}
