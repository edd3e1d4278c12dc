/*
 * Provides the form model for a Cipolletti weir worksheet window. The constructor names the form,
 * then sets ElementEditorModel from NewElementEditorModel, passing the editor model type and the
 * project's matching worksheet element manager.
 */
using Syrofen.Framework.Application;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Weirs;

namespace Syrofen.FlowMaster.Application.Weirs
{
	/// <summary>
	/// Form model of a CipollettiWeir worksheet window.
	/// </summary>
	public class CipollettiWeirWorksheetEditorFormModel : FlowMasterFormModel
	{
		public CipollettiWeirWorksheetEditorFormModel(IProjectApplicationModel applicationModel)
			: base("CipollettiWeirWorksheetEditorFormModel", applicationModel)
		{
			ElementEditorModel = NewElementEditorModel(typeof(CipollettiWeirElementEditorModel), FlowMasterProject.CipollettiWeirWorksheetElementManager);
		}

		/// <summary>
		/// Typed view of the base ElementEditorModel. The cast yields null when that is null, and
		/// throws if it holds another type.
		/// </summary>
		public CipollettiWeirElementEditorModel CipollettiWeirElementEditorModel
		{
			get { return (CipollettiWeirElementEditorModel)ElementEditorModel; }
		}
	}
}
