/*
 * Provides the form model for a V-notch weir worksheet window. The constructor names the form,
 * then sets ElementEditorModel from NewElementEditorModel, passing the editor model type and the
 * project's matching worksheet element manager.
 */
using Syrofen.Framework.Application;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Weirs;

namespace Syrofen.FlowMaster.Application.Weirs
{
	/// <summary>
	/// Form model of a VNotchWeir worksheet window.
	/// </summary>
	public class VNotchWeirWorksheetEditorFormModel : FlowMasterFormModel
	{
		public VNotchWeirWorksheetEditorFormModel(IProjectApplicationModel applicationModel)
			: base("VNotchWeirWorksheetEditorFormModel", applicationModel)
		{
			ElementEditorModel = NewElementEditorModel(typeof(VNotchWeirElementEditorModel), FlowMasterProject.VNotchWeirWorksheetElementManager);
		}

		/// <summary>
		/// Typed view of the base ElementEditorModel. The cast yields null when that is null, and
		/// throws if it holds another type.
		/// </summary>
		public VNotchWeirElementEditorModel VNotchWeirElementEditorModel
		{
			get { return (VNotchWeirElementEditorModel)ElementEditorModel; }
		}
	}
}
