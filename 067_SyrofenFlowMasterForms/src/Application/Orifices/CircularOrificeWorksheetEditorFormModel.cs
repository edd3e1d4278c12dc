/*
 * Provides the form model for a circular orifice worksheet window. The constructor names the form,
 * then sets ElementEditorModel from NewElementEditorModel, passing the circular orifice editor
 * model type and the project's matching worksheet element manager.
 */
using Syrofen.Framework.Application;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Orifices;

namespace Syrofen.FlowMaster.Application.Orifices
{
	/// <summary>
	/// Form model of a CircularOrifice worksheet window.
	/// </summary>
	public class CircularOrificeWorksheetEditorFormModel : FlowMasterFormModel
	{
		public CircularOrificeWorksheetEditorFormModel(IProjectApplicationModel applicationModel)
			: base("CircularOrificeWorksheetEditorFormModel", applicationModel)
		{
			ElementEditorModel = NewElementEditorModel(typeof(CircularOrificeElementEditorModel), FlowMasterProject.CircularOrificeWorksheetElementManager);
		}

		/// <summary>
		/// Typed view of the base ElementEditorModel. The cast yields null when that is null, and
		/// throws if it holds another type.
		/// </summary>
		public CircularOrificeElementEditorModel CircularOrificeElementEditorModel
		{
			get { return (CircularOrificeElementEditorModel)ElementEditorModel; }
		}
	}
}
