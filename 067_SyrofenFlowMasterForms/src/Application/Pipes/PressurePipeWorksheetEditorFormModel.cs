/*
 * Provides the form model for a pressure pipe worksheet window. The constructor names the form,
 * then sets ElementEditorModel from NewElementEditorModel, passing the editor model type and the
 * project's matching worksheet element manager.
 */
using Syrofen.Framework.Application;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Pipes;

namespace Syrofen.FlowMaster.Application.Pipes
{
	/// <summary>
	/// Form model of a PressurePipe worksheet window.
	/// </summary>
	public class PressurePipeWorksheetEditorFormModel : FlowMasterFormModel
	{
		public PressurePipeWorksheetEditorFormModel(IProjectApplicationModel applicationModel)
			: base("PressurePipeWorksheetEditorFormModel", applicationModel)
		{
			ElementEditorModel = NewElementEditorModel(typeof(PressurePipeElementEditorModel), FlowMasterProject.PressurePipeWorksheetElementManager);
		}

		/// <summary>
		/// Typed view of the base ElementEditorModel. The cast yields null when that is null, and
		/// throws if it holds another type.
		/// </summary>
		public PressurePipeElementEditorModel PressurePipeElementEditorModel
		{
			get { return (PressurePipeElementEditorModel)ElementEditorModel; }
		}
	}
}
