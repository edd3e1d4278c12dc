/*
 * Gives a worksheet window an editor model over the current project's curb-inlet-in-sag
 * worksheets, made by the base class and exposed under its concrete type.
 */
using Syrofen.Framework.Application;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Inlets;

namespace Syrofen.FlowMaster.Application.Inlets
{
	/// <summary>
	/// Form model of a CurbInletInSag worksheet window.
	/// </summary>
	public class CurbInletInSagEditorFormModel : FlowMasterFormModel
	{
		public CurbInletInSagEditorFormModel(IProjectApplicationModel applicationModel)
			: base("CurbInletInSagEditorFormModel", applicationModel)
		{
			// The new model shares the project's undo manager, so edits in this window join the
			// project's undo history.
			ElementEditorModel = NewElementEditorModel(typeof(CurbInletInSagElementEditorModel), FlowMasterProject.CurbInletInSagWorksheetElementManager);
		}

		public CurbInletInSagElementEditorModel CurbInletInSagElementEditorModel
		{
			// The cast succeeds because NewElementEditorModel instantiated exactly this type.
			get { return (CurbInletInSagElementEditorModel)ElementEditorModel; }
		}
	}
}
