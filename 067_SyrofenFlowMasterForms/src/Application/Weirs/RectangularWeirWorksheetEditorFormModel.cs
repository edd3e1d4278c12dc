/*
 * Provides the form model for a rectangular weir worksheet window. The constructor names the form,
 * then sets ElementEditorModel from NewElementEditorModel, passing the editor model type and the
 * project's matching worksheet element manager.
 */
using Syrofen.Framework.Application;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Weirs;

namespace Syrofen.FlowMaster.Application.Weirs
{
	/// <summary>
	/// Form model of a RectangularWeir worksheet window.
	/// </summary>
	public class RectangularWeirWorksheetEditorFormModel : FlowMasterFormModel
	{
		public RectangularWeirWorksheetEditorFormModel(IProjectApplicationModel applicationModel)
			: base("RectangularWeirWorksheetEditorFormModel", applicationModel)
		{
			ElementEditorModel = NewElementEditorModel(typeof(RectangularWeirElementEditorModel), FlowMasterProject.RectangularWeirWorksheetElementManager);
		}

		/// <summary>
		/// Typed view of the base ElementEditorModel. The cast yields null when that is null, and
		/// throws if it holds another type.
		/// </summary>
		public RectangularWeirElementEditorModel RectangularWeirElementEditorModel
		{
			get { return (RectangularWeirElementEditorModel)ElementEditorModel; }
		}
	}
}
