/*
 * Provides the form model for a generic orifice worksheet window. The constructor names the form,
 * then sets ElementEditorModel from NewElementEditorModel, passing the editor model type and the
 * project's matching worksheet element manager.
 */
using Syrofen.Framework.Application;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Orifices;

namespace Syrofen.FlowMaster.Application.Orifices
{
	/// <summary>
	/// Form model of a GenericOrifice worksheet window.
	/// </summary>
	public class GenericOrificeWorksheetEditorFormModel : FlowMasterFormModel
	{
		public GenericOrificeWorksheetEditorFormModel(IProjectApplicationModel applicationModel)
			: base("GenericOrificeWorksheetEditorFormModel", applicationModel)
		{
			ElementEditorModel = NewElementEditorModel(typeof(GenericOrificeElementEditorModel), FlowMasterProject.GenericOrificeWorksheetElementManager);
		}

		/// <summary>
		/// Typed view of the base ElementEditorModel. The cast yields null when that is null, and
		/// throws if it holds another type.
		/// </summary>
		public GenericOrificeElementEditorModel GenericOrificeElementEditorModel
		{
			get { return (GenericOrificeElementEditorModel)ElementEditorModel; }
		}
	}
}
