/*
 * Provides the form model for a circular pipe worksheet window. The constructor names the form,
 * then sets ElementEditorModel from NewElementEditorModel, passing the editor model type and the
 * project's matching worksheet element manager.
 */
using Syrofen.Framework.Application;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Pipes;

namespace Syrofen.FlowMaster.Application.Pipes
{
	/// <summary>
	/// Form model of a Circular worksheet window.
	/// </summary>
	public class CircularWorksheetEditorFormModel : FlowMasterFormModel
	{
		public CircularWorksheetEditorFormModel(IProjectApplicationModel applicationModel)
			: base("CircularWorksheetEditorFormModel", applicationModel)
		{
			ElementEditorModel = NewElementEditorModel(typeof(CircularElementEditorModel), FlowMasterProject.CircularWorksheetElementManager);
		}

		/// <summary>
		/// Typed view of the base ElementEditorModel. The cast yields null when that is null, and
		/// throws otherwise.
		/// </summary>
		public CircularElementEditorModel CircularElementEditorModel
		{
			get { return (CircularElementEditorModel)ElementEditorModel; }
		}
	}
}
