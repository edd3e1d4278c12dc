/*
 * Provides the form model for a curb inlet on grade worksheet window. The constructor names the
 * form, then sets ElementEditorModel from NewElementEditorModel, passing the editor model type and
 * the project's matching worksheet element manager.
 */
using Syrofen.Framework.Application;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Inlets;

namespace Syrofen.FlowMaster.Application.Inlets
{
	/// <summary>
	/// Form model of a CurbInletOnGrade worksheet window.
	/// </summary>
	public class CurbInletOnGradeEditorFormModel : FlowMasterFormModel
	{
		public CurbInletOnGradeEditorFormModel(IProjectApplicationModel applicationModel)
			: base("CurbInletOnGradeEditorFormModel", applicationModel)
		{
			ElementEditorModel = NewElementEditorModel(typeof(CurbInletOnGradeElementEditorModel), FlowMasterProject.CurbInletOnGradeWorksheetElementManager);
		}

		/// <summary>
		/// Typed view of the base ElementEditorModel. The cast yields null when that is null, and
		/// throws if it holds another type.
		/// </summary>
		public CurbInletOnGradeElementEditorModel CurbInletOnGradeElementEditorModel
		{
			get { return (CurbInletOnGradeElementEditorModel)ElementEditorModel; }
		}
	}
}
