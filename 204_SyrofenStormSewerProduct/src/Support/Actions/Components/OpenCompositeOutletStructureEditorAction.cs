/*
 * Opens the composite outlet structure editor as a modeless window for the current project.
 * Execution records a feature-tracking mark, fills in default topology data when none was
 * supplied, builds the product's form model and preselects the given outlet structure when that ID
 * names an existing element. The registry receives a delegate that builds the form and links it
 * back into the model, so model and form end up referencing each other. Execution returns true in
 * every case.
 */
using System;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.StormSewer;
using Syrofen.StormSewer.Application.Components.Hydraulics;
using Syrofen.StormSewer.Forms.Components.Hydraulics;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Application.Components.Hydraulics;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.Actions.Components
{
	public class OpenCompositeOutletStructureEditorAction : FeatureTrackingActionBase<bool, IQueryApplicationState>
	{
		#region Constructors

		/// <summary>
		/// Topology data may be null and the ID may be zero or negative; both cases are handled in
		/// ExecuteImpl, not here.
		/// </summary>
		public OpenCompositeOutletStructureEditorAction(IQueryApplicationState queryApplicationState, IOutletStructureTopologyData outletStructureTopologyData, int outletStructureID)
			: base("OpenCompositeOutletStructureAction", queryApplicationState)
		{
			OutletStructureTopologyData = outletStructureTopologyData;
			OutletStructureID = outletStructureID;
		}

		#endregion

		#region Implementation

		protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
		{
			IApplicationModel appModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			appModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);
			IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();

			// The default is written back to the property, so executing the same action again
			// reuses it instead of creating another.
			if (OutletStructureTopologyData == null)
				OutletStructureTopologyData = new OutletStructureTopologyData(false, false, -1, -1);

			CompositeOutletStructureEditorFormModelBase formModel = new StormSewerProductCompositeOutletStructureEditorFormModel(appModel, OutletStructureTopologyData);
			formModel.OwnerWindow = appModel.UserInterface.OwnerWindow;

			// The positive check runs first, so IDs of zero or below never reach the dataset
			// lookup; an ID missing from the dataset leaves the model's selection at its default.
			if (OutletStructureID > 0 && project.DomainDataSet.Exists(OutletStructureID))
				formModel.SelectedOutletStructureId = OutletStructureID;

			ModelessFormRegistry.Current.ShowForm(project, typeof(CompositeOutletStructureEditorForm),
					delegate
					{
						CompositeOutletStructureEditorForm compositeOutletStructureEditorForm = new CompositeOutletStructureEditorForm(formModel);
						// The back reference is set inside the delegate, so it is only made for a
						// form the delegate actually builds.
						formModel.CompositeOutletStructureForm = compositeOutletStructureEditorForm;
						return compositeOutletStructureEditorForm;
					}, appModel.UserInterface.OwnerWindow, true, ApplicationChangeType.FormOpened, ApplicationChangeType.FormClosed);


			return true;
		}

		#endregion

		#region Properties

		protected override Guid FeatureTrackingMark
		{
            get { return Framework.Application.FeatureTrackingGUIDs.ComponentsCompositeOutletStructures; }
		}

		private IOutletStructureTopologyData OutletStructureTopologyData { get; set; }
		private int OutletStructureID { get; set; }

		#endregion
	}
}
