/*
 * Gives a worksheet window an editor model over the current project's combination-inlet-on-grade
 * worksheets, made by the base class and exposed under its concrete type.
 */
using Syrofen.Framework.Application;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Inlets;

namespace Syrofen.FlowMaster.Application.Inlets
{
	/// <summary>
	/// Form model of a CombinationInletOnGrade worksheet window.
	/// </summary>
	public class CombinationInletOnGradeEditorFormModel : FlowMasterFormModel
	{
		public CombinationInletOnGradeEditorFormModel(IProjectApplicationModel applicationModel)
			: base("CombinationInletOnGradeEditorFormModel", applicationModel)
		{
			// The editor type must declare the exact constructor signature NewElementEditorModel
			// looks up by reflection, or the constructor lookup returns null and the call fails.
			ElementEditorModel = NewElementEditorModel(typeof(CombinationInletOnGradeElementEditorModel), FlowMasterProject.CombinationInletOnGradeWorksheetElementManager);
		}

		public CombinationInletOnGradeElementEditorModel CombinationInletOnGradeElementEditorModel
		{
			// Safe to cast because the constructor built the model from this very type.
			get { return (CombinationInletOnGradeElementEditorModel)ElementEditorModel; }
		}
	}
}
