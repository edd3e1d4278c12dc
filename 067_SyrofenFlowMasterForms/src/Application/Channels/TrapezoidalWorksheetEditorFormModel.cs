/*
 * Gives a worksheet window an editor model over the current project's trapezoidal worksheets, made
 * by the base class and exposed again under its concrete type.
 */
using Syrofen.Framework.Application;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Channels;

namespace Syrofen.FlowMaster.Application.Channels
{
	/// <summary>
	/// Form model of a Trapezoidal worksheet window.
	/// </summary>
	public class TrapezoidalWorksheetEditorFormModel : FlowMasterFormModel
	{
		public TrapezoidalWorksheetEditorFormModel(IProjectApplicationModel applicationModel)
			: base("TrapezoidalWorksheetEditorFormModel", applicationModel)
		{
			// The editor type must declare the exact constructor signature that
			// NewElementEditorModel looks up, or GetConstructor returns null and the call fails.
			ElementEditorModel = NewElementEditorModel(typeof(TrapezoidalElementEditorModel), FlowMasterProject.TrapezoidalWorksheetElementManager);
		}

		public TrapezoidalElementEditorModel TrapezoidalElementEditorModel
		{
			// Safe to cast while only the constructor assigns ElementEditorModel, since it builds
			// this very type.
			get { return (TrapezoidalElementEditorModel)ElementEditorModel; }
		}
	}
}
