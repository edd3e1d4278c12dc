/*
 * Provides the form model for a ditch inlet in sag worksheet window. The constructor names the
 * form, then sets ElementEditorModel from NewElementEditorModel, passing the editor model type and
 * the project's matching worksheet element manager.
 */
using Syrofen.Framework.Application;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Inlets;

namespace Syrofen.FlowMaster.Application.Inlets
{
	/// <summary>
	/// Form model of a DitchInletInSag worksheet window.
	/// </summary>
	public class DitchInletInSagEditorFormModel : FlowMasterFormModel
	{
		public DitchInletInSagEditorFormModel(IProjectApplicationModel applicationModel)
			: base("DitchInletInSagEditorFormModel", applicationModel)
		{
			ElementEditorModel = NewElementEditorModel(typeof(DitchInletInSagElementEditorModel), FlowMasterProject.DitchInletInSagWorksheetElementManager);
		}

		/// <summary>
		/// Typed view of the base ElementEditorModel. The cast yields null when that is null, and
		/// throws if it holds another type.
		/// </summary>
		public DitchInletInSagElementEditorModel DitchInletInSagElementEditorModel
		{
			get { return (DitchInletInSagElementEditorModel)ElementEditorModel; }
		}
	}
}
