/*
 * Provides the form model for a rectangular orifice worksheet window. The constructor names the
 * form, then sets ElementEditorModel from NewElementEditorModel, passing the rectangular orifice
 * editor model type and the project's matching worksheet element manager.
 */
using Syrofen.Framework.Application;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Orifices;

namespace Syrofen.FlowMaster.Application.Orifices
{
	/// <summary>
	/// Form model of a RectangularOrifice worksheet window.
	/// </summary>
	public class RectangularOrificeWorksheetEditorFormModel : FlowMasterFormModel
	{
		public RectangularOrificeWorksheetEditorFormModel(IProjectApplicationModel applicationModel)
			: base("RectangularOrificeWorksheetEditorFormModel", applicationModel)
		{
			ElementEditorModel = NewElementEditorModel(typeof(RectangularOrificeElementEditorModel), FlowMasterProject.RectangularOrificeWorksheetElementManager);
		}

		/// <summary>
		/// Typed view of the base ElementEditorModel. The cast yields null when that is null, and
		/// throws if it holds another type.
		/// </summary>
		public RectangularOrificeElementEditorModel RectangularOrificeElementEditorModel
		{
			get { return (RectangularOrificeElementEditorModel)ElementEditorModel; }
		}
	}
}
