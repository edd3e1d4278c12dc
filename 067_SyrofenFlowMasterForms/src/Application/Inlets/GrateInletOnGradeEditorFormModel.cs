/*
 * Provides the form model for a grate inlet on grade worksheet window. The constructor names the
 * form, then sets ElementEditorModel from NewElementEditorModel, passing the editor model type and
 * the project's matching worksheet element manager.
 */
using Syrofen.Framework.Application;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Inlets;

namespace Syrofen.FlowMaster.Application.Inlets
{
	/// <summary>
	/// Form model of a GrateInletOnGrade worksheet window.
	/// </summary>
	public class GrateInletOnGradeEditorFormModel : FlowMasterFormModel
	{
		public GrateInletOnGradeEditorFormModel(IProjectApplicationModel applicationModel)
			: base("GrateInletOnGradeEditorFormModel", applicationModel)
		{
			ElementEditorModel = NewElementEditorModel(typeof(GrateInletOnGradeElementEditorModel), FlowMasterProject.GrateInletOnGradeWorksheetElementManager);
		}

		/// <summary>
		/// Typed view of the base ElementEditorModel. The cast yields null when that is null, and
		/// throws if it holds another type.
		/// </summary>
		public GrateInletOnGradeElementEditorModel GrateInletOnGradeElementEditorModel
		{
			get { return (GrateInletOnGradeElementEditorModel)ElementEditorModel; }
		}
	}
}
