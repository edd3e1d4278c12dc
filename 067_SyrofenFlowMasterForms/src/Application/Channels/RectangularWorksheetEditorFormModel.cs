/*
 * Gives a worksheet window an editor model over the current project's rectangular worksheets, made
 * by the base class and exposed again under its concrete type.
 */
using Syrofen.Framework.Application;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Channels;

namespace Syrofen.FlowMaster.Application.Channels
{
	/// <summary>
	/// Form model of a Rectangular worksheet window.
	/// </summary>
	public class RectangularWorksheetEditorFormModel : FlowMasterFormModel
	{
		public RectangularWorksheetEditorFormModel(IProjectApplicationModel applicationModel)
			: base("RectangularWorksheetEditorFormModel", applicationModel)
		{
			// Both FlowMasterProject and NewElementEditorModel read the current project, so this
			// throws if none is open or its data set is missing.
			ElementEditorModel = NewElementEditorModel(typeof(RectangularElementEditorModel), FlowMasterProject.RectangularWorksheetElementManager);
		}

		public RectangularElementEditorModel RectangularElementEditorModel
		{
			// The cast holds because the constructor stores an instance made, by reflection, from
			// exactly this type.
			get { return (RectangularElementEditorModel)ElementEditorModel; }
		}
	}
}
