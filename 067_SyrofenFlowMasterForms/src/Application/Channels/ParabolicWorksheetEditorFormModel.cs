/*
 * Gives a worksheet window an editor model over the current project's parabolic worksheets, built
 * by the base class and shown again under its own type.
 */
using Syrofen.Framework.Application;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Channels;

namespace Syrofen.FlowMaster.Application.Channels
{
	/// <summary>
	/// Form model of a Parabolic worksheet window.
	/// </summary>
	public class ParabolicWorksheetEditorFormModel : FlowMasterFormModel
	{
		public ParabolicWorksheetEditorFormModel(IProjectApplicationModel applicationModel)
			: base("ParabolicWorksheetEditorFormModel", applicationModel)
		{
			// NewElementEditorModel reads the current project and calls the editor type's
			// eight-argument constructor, so a FlowMasterProject must be open when this window is
			// made.
			ElementEditorModel = NewElementEditorModel(typeof(ParabolicElementEditorModel), FlowMasterProject.ParabolicWorksheetElementManager);
		}

		public ParabolicElementEditorModel ParabolicElementEditorModel
		{
			get { return (ParabolicElementEditorModel)ElementEditorModel; }
		}
	}
}
