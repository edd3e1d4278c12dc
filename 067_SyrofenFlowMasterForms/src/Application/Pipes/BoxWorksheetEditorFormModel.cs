/*
 * Provides the form model for a box worksheet window. The constructor names the form, then sets
 * ElementEditorModel from NewElementEditorModel, passing the editor model type and the project's
 * box worksheet element manager.
 */
using Syrofen.Framework.Application;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Pipes;

namespace Syrofen.FlowMaster.Application.Pipes
{
	/// <summary>
	/// Form model of a Box worksheet window.
	/// </summary>
	public class BoxWorksheetEditorFormModel : FlowMasterFormModel
	{
		public BoxWorksheetEditorFormModel(IProjectApplicationModel applicationModel)
			: base("BoxWorksheetEditorFormModel", applicationModel)
		{
			ElementEditorModel = NewElementEditorModel(typeof(BoxElementEditorModel), FlowMasterProject.BoxWorksheetElementManager);
		}

		/// <summary>
		/// Typed view of the base ElementEditorModel. The cast yields null when that is null, and
		/// throws otherwise.
		/// </summary>
		public BoxElementEditorModel BoxElementEditorModel
		{
			get { return (BoxElementEditorModel)ElementEditorModel; }
		}
	}
}
