/*
 * Form model of an irregular worksheet window. Its constructor creates the irregular-section
 * editor model over the project's irregular worksheet manager, and the typed property returns that
 * model.
 */
using Syrofen.Framework.Application;
using Syrofen.FlowMaster.Adapting;

namespace Syrofen.FlowMaster.Application.Channels
{
	/// <summary>
	/// Form model of a Irregular worksheet window.
	/// </summary>
	public class IrregularWorksheetEditorFormModel : FlowMasterFormModel
	{
		public IrregularWorksheetEditorFormModel(IProjectApplicationModel applicationModel)
			: base("IrregularWorksheetEditorFormModel", applicationModel)
		{
			// The editor model is built here, so the typed property below works only after
			// construction finishes.
			ElementEditorModel = NewElementEditorModel(typeof(IrregularElementEditorModel), FlowMasterProject.IrregularWorksheetElementManager);
		}

		public IrregularElementEditorModel IrregularElementEditorModel
		{
			// Throws if ElementEditorModel has since been replaced by a model of another type.
			get { return (IrregularElementEditorModel)ElementEditorModel; }
		}
	}
}
