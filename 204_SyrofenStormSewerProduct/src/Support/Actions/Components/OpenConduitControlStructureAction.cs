/*
 * Two modal editor actions that follow one pattern. Each records its class's feature-tracking
 * mark, builds a form model around the base class's ElementId and shows the form as a blocking
 * dialog owned by the application window. After the dialog closes, the model is read for its
 * selected element ID. That ID is returned only on a Yes result, and every other result gives -2.
 * The classes differ only in model and form types, action name and tracking GUID.
 */
using System.Windows.Forms;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Control.Support.Actions.Components;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Application.Components;
using Syrofen.StormSewerProduct.Forms.Components;
using Syrofen.StormSewerProduct.Forms.Components.Hydraulics;
using Syrofen.StormSewerProduct.Application.Components.Hydraulics;
using Syrofen.StormSewer;
using Syrofen.StormSewerProduct.Drawing;
using System;

namespace Syrofen.StormSewerProduct.Support.Actions.Components
{
	/// <summary>
	/// Edits the RTK tables for the element whose id is passed in, returning the editor's selection
	/// to the caller.
	/// </summary>
	public class OpenRTKTablesEditorAction: EditComponentActionBase
	{
		#region Constructors

		/// <summary>
		/// The id goes to the base constructor and comes back as ElementId when the editor model is
		/// built.
		/// </summary>
		public OpenRTKTablesEditorAction(IQueryGraphicalApplicationState queryApplicationState, int id)
			: base("OpenRTKTablesEditorAction", queryApplicationState, id)
		{
        }

		#endregion

		#region Implementation

		/// <summary>
		/// Returns the id chosen in the editor only when the dialog ends with Yes. Any other result
		/// returns -2 (nothing chosen, as 202's component editors give).
		/// </summary>
		protected override int ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
		{
			IApplicationModel appModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			appModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);
			RealTimeKinematicManagerEditorFormModel model = new RealTimeKinematicManagerEditorFormModel(appModel, ElementId);
			RealTimeKinematicManagerEditorForm form = new RealTimeKinematicManagerEditorForm(model);
			// ShowDialog blocks until the editor closes, so the model read below holds the user's
			// final selection.
			DialogResult dr = FormLibrary.ShowDialog(form, appModel.UserInterface.OwnerWindow, true);
			if (dr == DialogResult.Yes)
			{
				return model.SelectedElementId;
			}

			return -2;
		}

		#endregion

		#region Properties

		protected override Guid FeatureTrackingMark
		{
            get { return Framework.Application.FeatureTrackingGUIDs.ComponentsRTKTables; }
		}
		#endregion

	}
    
    /// <summary>
    /// Edits the conduit control structure for elementID; its result contract is the same as the
    /// RTK tables action above.
    /// </summary>
    public class OpenConduitControlStructureAction: EditComponentActionBase
	{
		#region Constructors

		public OpenConduitControlStructureAction(IQueryGraphicalApplicationState queryApplicationState, int elementID)
			: base("OpenConduitControlStructureAction", queryApplicationState, elementID)
		{
		}

		#endregion

		#region Implementation

		/// <summary>
		/// Returns the editor's selected element id only on a Yes result. Cancel or any other close
		/// returns -2 (nothing chosen, as 202's component editors give).
		/// </summary>
		protected override int ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
		{
			IApplicationModel appModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			appModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);

			ConduitControlStructureEditorFormModel model = new ConduitControlStructureEditorFormModel(appModel, ElementId);
			ConduitControlStructureEditorForm form = new ConduitControlStructureEditorForm(model);

			DialogResult dr = FormLibrary.ShowDialog(form, appModel.UserInterface.OwnerWindow, true);
			// Only Yes counts as acceptance; an OK result falls through to -2 just like Cancel.
			if(dr == DialogResult.Yes)
			{
				return model.SelectedElementId;
			}

			return -2;
		}

		#endregion

		#region Properties

		protected override Guid FeatureTrackingMark
		{
            get { return Framework.Application.FeatureTrackingGUIDs.ComponentsConduitControlStructures; }
		}
		#endregion
	}

}
