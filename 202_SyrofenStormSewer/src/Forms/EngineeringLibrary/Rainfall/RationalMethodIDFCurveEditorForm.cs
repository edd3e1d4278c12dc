using Syrofen.Framework.Application;
using Syrofen.StormSewer.Forms.Components.Rainfall;
using Syrofen.Framework.Adapting;
using Syrofen.StormSewer.Application.Components.EngineeringLibraries.Rainfall;

namespace Syrofen.StormSewer.Forms.EngineeringLibrary.Rainfall
{
	/// <summary>
	/// The dialog in which the IDF curve of an engineering library storm event is edited: it shows the
	/// rational method intensity curve control over the curve's collection field and the storm event's
	/// notes and return period.
	/// (Its caller is StormEventEngineeringLibraryElementEditorModel.HandleEditIDFCurve.)
	/// </summary>
	public class RationalMethodIDFCurveEditorForm : RainfallLibraryElementEditorFormBase
	{
		public RationalMethodIDFCurveEditorForm(RationalMethodIDFCurveEditorFormModel aformmodel)
			: base(aformmodel, new RationalMethodIntensityCurveUserControl(), "RationalMethodIDFCurveEditorForm")
		{
		}

		protected override void LoadControl()
		{
			RationalMethodIDFCurveEditorFormModel model = (RationalMethodIDFCurveEditorFormModel)FormModel;
			// The storm event's notes and return period, bound at its current row.
			ElementEditorModelBase editorModel = (ElementEditorModelBase)model.EditorModel;
			((RationalMethodIntensityCurveUserControl)HostedControl).LoadIDFRainfallCurve(model.IDFCurve, null, editorModel.BindingFieldDefinitionNamed("Notes"),
				editorModel.BindingFieldDefinitionNamed("StormEvent_ReturnEvent"), model.EditorModel);
		}
	}
}
