/*
 * Provides the form model for a grate inlet in sag worksheet window. The constructor names the
 * form, then sets ElementEditorModel from NewElementEditorModel, passing the editor model type and
 * the project's matching worksheet element manager.
 */
using Syrofen.Framework.Application;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Inlets;

namespace Syrofen.FlowMaster.Application.Inlets
{
	/// <summary>
	/// Form model of a GrateInletInSag worksheet window.
	/// </summary>
	public class GrateInletInSagEditorFormModel : FlowMasterFormModel
	{
		public GrateInletInSagEditorFormModel(IProjectApplicationModel applicationModel)
			: base("GrateInletInSagEditorFormModel", applicationModel)
		{
			ElementEditorModel = NewElementEditorModel(typeof(GrateInletInSagElementEditorModel), FlowMasterProject.GrateInletInSagWorksheetElementManager);
		}

		/// <summary>
		/// Typed view of the base ElementEditorModel. The cast yields null when that is null, and
		/// throws if it holds another type.
		/// </summary>
		public GrateInletInSagElementEditorModel GrateInletInSagElementEditorModel
		{
			get { return (GrateInletInSagElementEditorModel)ElementEditorModel; }
		}
	}
}
