/*
 * Provides the form model for an ellipse worksheet window. The constructor names the form, then
 * sets ElementEditorModel from NewElementEditorModel, passing the editor model type and the
 * project's matching worksheet element manager.
 */
using Syrofen.Framework.Application;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Pipes;

namespace Syrofen.FlowMaster.Application.Pipes
{
	/// <summary>
	/// Form model of a Ellipse worksheet window.
	/// </summary>
	public class EllipseWorksheetEditorFormModel : FlowMasterFormModel
	{
		public EllipseWorksheetEditorFormModel(IProjectApplicationModel applicationModel)
			: base("EllipseWorksheetEditorFormModel", applicationModel)
		{
			ElementEditorModel = NewElementEditorModel(typeof(EllipseElementEditorModel), FlowMasterProject.EllipseWorksheetElementManager);
		}

		/// <summary>
		/// Typed view of the base ElementEditorModel. The cast yields null when that is null, and
		/// throws otherwise.
		/// </summary>
		public EllipseElementEditorModel EllipseElementEditorModel
		{
			get { return (EllipseElementEditorModel)ElementEditorModel; }
		}
	}
}
