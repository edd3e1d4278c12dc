/*
 * Form model of a gutter worksheet window. Its constructor creates the gutter editor model over
 * the project's gutter worksheet manager, and the typed property returns that model.
 */
using Syrofen.Framework.Application;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Channels;

namespace Syrofen.FlowMaster.Application.Channels
{
	/// <summary>
	/// Form model of a Gutter worksheet window.
	/// </summary>
	public class GutterWorksheetEditorFormModel : FlowMasterFormModel
	{
		public GutterWorksheetEditorFormModel(IProjectApplicationModel applicationModel)
			: base("GutterWorksheetEditorFormModel", applicationModel)
		{
			// The editor model is built here, so the typed property below works only after
			// construction finishes.
			ElementEditorModel = NewElementEditorModel(typeof(GutterElementEditorModel), FlowMasterProject.GutterWorksheetElementManager);
		}

		public GutterElementEditorModel GutterElementEditorModel
		{
			// Throws if ElementEditorModel has since been replaced by a model of another type.
			get { return (GutterElementEditorModel)ElementEditorModel; }
		}
	}
}
