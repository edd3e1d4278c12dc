/*
 * Provides the form model for a slot inlet in sag worksheet window. The constructor names the
 * form, then sets ElementEditorModel from NewElementEditorModel, passing the editor model type and
 * the project's matching worksheet element manager.
 */
using Syrofen.Framework.Application;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Inlets;

namespace Syrofen.FlowMaster.Application.Inlets
{
	/// <summary>
	/// Form model of a SlotInletInSag worksheet window.
	/// </summary>
	public class SlotInletInSagEditorFormModel : FlowMasterFormModel
	{
		public SlotInletInSagEditorFormModel(IProjectApplicationModel applicationModel)
			: base("SlotInletInSagEditorFormModel", applicationModel)
		{
			ElementEditorModel = NewElementEditorModel(typeof(SlotInletInSagElementEditorModel), FlowMasterProject.SlotInletInSagWorksheetElementManager);
		}

		/// <summary>
		/// Typed view of the base ElementEditorModel. The cast yields null when that is null, and
		/// throws if it holds another type.
		/// </summary>
		public SlotInletInSagElementEditorModel SlotInletInSagElementEditorModel
		{
			get { return (SlotInletInSagElementEditorModel)ElementEditorModel; }
		}
	}
}
