/*
 * Provides the form model for a ditch inlet on grade worksheet window. The constructor names the
 * form, then sets ElementEditorModel from NewElementEditorModel, passing the editor model type and
 * the project's matching worksheet element manager.
 */
using Syrofen.Framework.Application;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Inlets;

namespace Syrofen.FlowMaster.Application.Inlets
{
	/// <summary>
	/// Form model of a DitchInletOnGrade worksheet window.
	/// </summary>
	public class DitchInletOnGradeEditorFormModel : FlowMasterFormModel
	{
		public DitchInletOnGradeEditorFormModel(IProjectApplicationModel applicationModel)
			: base("DitchInletOnGradeEditorFormModel", applicationModel)
		{
			ElementEditorModel = NewElementEditorModel(typeof(DitchInletOnGradeElementEditorModel), FlowMasterProject.DitchInletOnGradeWorksheetElementManager);
		}

		/// <summary>
		/// Typed view of the base ElementEditorModel. The cast yields null when that is null, and
		/// throws if it holds another type.
		/// </summary>
		public DitchInletOnGradeElementEditorModel DitchInletOnGradeElementEditorModel
		{
			get { return (DitchInletOnGradeElementEditorModel)ElementEditorModel; }
		}
	}
}
