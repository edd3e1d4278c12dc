/*
 * Provides the form model for a slot inlet on grade worksheet window. The constructor names the
 * form, then sets ElementEditorModel from NewElementEditorModel, passing the editor model type and
 * the project's matching worksheet element manager.
 */
using Syrofen.Framework.Application;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Inlets;

namespace Syrofen.FlowMaster.Application.Inlets
{
	/// <summary>
	/// Form model of a SlotInletOnGrade worksheet window.
	/// </summary>
	public class SlotInletOnGradeEditorFormModel : FlowMasterFormModel
	{
		public SlotInletOnGradeEditorFormModel(IProjectApplicationModel applicationModel)
			: base("SlotInletOnGradeEditorFormModel", applicationModel)
		{
			ElementEditorModel = NewElementEditorModel(typeof(SlotInletOnGradeElementEditorModel), FlowMasterProject.SlotInletOnGradeWorksheetElementManager);
		}

		/// <summary>
		/// Typed view of the base ElementEditorModel. The cast yields null when that is null, and
		/// throws if it holds another type.
		/// </summary>
		public SlotInletOnGradeElementEditorModel SlotInletOnGradeElementEditorModel
		{
			get { return (SlotInletOnGradeElementEditorModel)ElementEditorModel; }
		}
	}
}
