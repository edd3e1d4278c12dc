/*
 * Provides the form model for a broad crested weir worksheet window. The constructor names the
 * form, then sets ElementEditorModel from NewElementEditorModel, passing the editor model type and
 * the project's matching worksheet element manager.
 */
using Syrofen.Framework.Application;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Weirs;

namespace Syrofen.FlowMaster.Application.Weirs
{
	/// <summary>
	/// Form model of a BroadCrestedWeir worksheet window.
	/// </summary>
	public class BroadCrestedWeirWorksheetEditorFormModel : FlowMasterFormModel
	{
		public BroadCrestedWeirWorksheetEditorFormModel(IProjectApplicationModel applicationModel)
			: base("BroadCrestedWeirWorksheetEditorFormModel", applicationModel)
		{
			ElementEditorModel = NewElementEditorModel(typeof(BroadCrestedWeirElementEditorModel), FlowMasterProject.BroadCrestedWeirWorksheetElementManager);
		}

		/// <summary>
		/// Typed view of the base ElementEditorModel. The cast yields null when that is null, and
		/// throws if it holds another type.
		/// </summary>
		public BroadCrestedWeirElementEditorModel BroadCrestedWeirElementEditorModel
		{
			get { return (BroadCrestedWeirElementEditorModel)ElementEditorModel; }
		}
	}
}
