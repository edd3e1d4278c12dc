/*
 * Runs the assign-taps-to-links tool. It records a feature-tracking mark, shows a modal options
 * dialog, then asks the form model for the taps to process. Those taps go to a nearest-link
 * search, along with the dialog's reassign and include-inactive choices, and the search reports
 * progress through a progress window. A cancelled dialog returns false. Every other completed path
 * returns true, including an empty tap list and a search that throws. The tracking context is
 * reset and the dialog disposed in the outer finally, so both happen on every exit from the outer
 * try, cancel included.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application.Tools;
using Syrofen.Water.Forms.Forms.Tools;
using Syrofen.Water.Forms.Support.Tools;
using System.Windows.Forms;

namespace Syrofen.Water.Forms.Support.Actions.Tools {
	public class AssignTapsToLinksAction : FeatureTrackingActionBase<bool, IQueryGraphicalApplicationState>  {
		public AssignTapsToLinksAction(IQueryGraphicalApplicationState queryApplicationState) : base("AssignTapsToLinksAction", queryApplicationState)
		{
		}

		protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
		{
			IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			// The mark is recorded before the dialog opens, so it counts even when the user
			// cancels.
			applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);

			IDomainProject domainProject = queryApplicationState.QueryCurrentProject<IDomainProject>();
			IDomainElementManager tapsManagerTest = domainProject.DomainDataSet.DomainElementManager((int)DomainElementType.TapNodeElementManager);
            
            IFeatureManager featureManager = queryApplicationState.QueryFeatureManager<IFeatureManager>();

			AssignTapsToLinksToolFormModel formModel = new AssignTapsToLinksToolFormModel(domainProject, featureManager, applicationModel);
            AssignTapsToLinksToolForm assignTapsForm = new AssignTapsToLinksToolForm(formModel);

			try
			{
                // The dialog is modal against the application's owner window. Only Cancel aborts;
                // any other result goes on to the assignment.
                if (FormLibrary.ShowDialog(assignTapsForm, applicationModel.UserInterface.OwnerWindow, false) == DialogResult.Cancel)
                {
					return false;
				}

                ContextManager.Context = FeatureTrackingGUIDs.ToolsAssignTapsToLinks;

				HmIDCollection tapListToProcess = formModel.GetTapListToProcess();
				// With no taps to process the user is told so, and true is still returned because
				// the action itself ran to completion.
				if (tapListToProcess.Count == 0)
				{
					MessageBoxLibrary.ShowInfo(applicationModel.UserInterface.OwnerWindow as IWin32Window, TextManager.Current["noTapsToProcess"], applicationModel.Description.Label);
					return true;
				}

				// Created before the inner try so its finally can close the progress window
				// whether the search succeeds or throws.
				ProgressIndicatorForm progressIndicator = new ProgressIndicatorForm(false, applicationModel.UserInterface.OwnerWindow);

				try
				{
					AssignTapToLinkSearch assignTapToLinkSearch = new AssignTapToLinkSearch(domainProject, ((IDomainApplicationModel)applicationModel).DomainElementEventChannel, new int[] { 69, 14, 3, 4 });
					// The count is the number of taps that got a link. The project is marked dirty
					// only when it is above zero, so a run that assigns nothing leaves the project
					// unmodified.
					int assignedTapToLinkCount = assignTapToLinkSearch.AssignTapsToNearestLink(tapListToProcess, formModel.ReassignTapsWithLinks, formModel.IncludeInactiveLinks, progressIndicator);
					if (assignedTapToLinkCount > 0)
					{
						((ProjectBase)domainProject).MakeDirty();
					}
				}
				catch (System.Exception ex)
				{
					// A failed search is shown to the user instead of propagating, and the action
					// still returns true afterwards.
					MessageBoxLibrary.ShowException(applicationModel.UserInterface.OwnerWindow as IWin32Window, ex, applicationModel.Description.Label, this);
				}
				finally
				{
					progressIndicator.Done();
				}
			}
			finally
			{
				ContextManager.ResetContext();
				assignTapsForm.Dispose();
			}
			return true;
		}

		protected override System.Guid FeatureTrackingMark
		{
			get { return FeatureTrackingGUIDs.ToolsAssignTapsToLinks; }
		}
	}
}
