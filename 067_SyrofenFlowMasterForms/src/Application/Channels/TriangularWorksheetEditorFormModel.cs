/*
 * Gives a worksheet window an editor model over the current project's triangular worksheets, made
 * by the base class and exposed again under its concrete type.
 */
using Syrofen.Framework.Application;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Channels;

namespace Syrofen.FlowMaster.Application.Channels
{
	/// <summary>
	/// Form model of a Triangular worksheet window.
	/// </summary>
	public class TriangularWorksheetEditorFormModel : FlowMasterFormModel
	{
		public TriangularWorksheetEditorFormModel(IProjectApplicationModel applicationModel)
			: base("TriangularWorksheetEditorFormModel", applicationModel)
		{
			// The model gets the project's undo manager and presentation manager, so edits here
			// share undo history with the project's other editors.
			ElementEditorModel = NewElementEditorModel(typeof(TriangularElementEditorModel), FlowMasterProject.TriangularWorksheetElementManager);
		}

		public TriangularElementEditorModel TriangularElementEditorModel
		{
			// The cast succeeds because NewElementEditorModel instantiated exactly this type in
			// the constructor.
			get { return (TriangularElementEditorModel)ElementEditorModel; }
		}
	}
}
