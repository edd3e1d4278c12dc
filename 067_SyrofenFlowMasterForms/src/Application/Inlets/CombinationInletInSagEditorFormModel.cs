/*
 * Gives a worksheet window an editor model over the current project's combination-inlet-in-sag
 * worksheets, built by the base class and shown again under its own type.
 */
using Syrofen.Framework.Application;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Inlets;

namespace Syrofen.FlowMaster.Application.Inlets
{
	/// <summary>
	/// Form model of a CombinationInletInSag worksheet window.
	/// </summary>
	public class CombinationInletInSagEditorFormModel : FlowMasterFormModel
	{
		public CombinationInletInSagEditorFormModel(IProjectApplicationModel applicationModel)
			: base("CombinationInletInSagEditorFormModel", applicationModel)
		{
			// Needs an open FlowMasterProject, since both the manager property and
			// NewElementEditorModel read the current project's data set.
			ElementEditorModel = NewElementEditorModel(typeof(CombinationInletInSagElementEditorModel), FlowMasterProject.CombinationInletInSagWorksheetElementManager);
		}

		public CombinationInletInSagElementEditorModel CombinationInletInSagElementEditorModel
		{
			// The cast holds while only the constructor assigns ElementEditorModel, since it
			// builds exactly this type.
			get { return (CombinationInletInSagElementEditorModel)ElementEditorModel; }
		}
	}
}
