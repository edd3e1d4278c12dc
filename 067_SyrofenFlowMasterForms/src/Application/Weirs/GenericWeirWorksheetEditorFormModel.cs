/*
 * Provides the form model for a generic weir worksheet window. The constructor names the form,
 * then sets ElementEditorModel from NewElementEditorModel, passing the editor model type and the
 * project's matching worksheet element manager.
 */
using Syrofen.Framework.Application;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Weirs;

namespace Syrofen.FlowMaster.Application.Weirs
{
	/// <summary>
	/// Form model of a GenericWeir worksheet window.
	/// </summary>
	public class GenericWeirWorksheetEditorFormModel : FlowMasterFormModel
	{
		public GenericWeirWorksheetEditorFormModel(IProjectApplicationModel applicationModel)
			: base("GenericWeirWorksheetEditorFormModel", applicationModel)
		{
			ElementEditorModel = NewElementEditorModel(typeof(GenericWeirElementEditorModel), FlowMasterProject.GenericWeirWorksheetElementManager);
		}

		/// <summary>
		/// Typed view of the base ElementEditorModel. The cast yields null when that is null, and
		/// throws if it holds another type.
		/// </summary>
		public GenericWeirElementEditorModel GenericWeirElementEditorModel
		{
			get { return (GenericWeirElementEditorModel)ElementEditorModel; }
		}
	}
}
