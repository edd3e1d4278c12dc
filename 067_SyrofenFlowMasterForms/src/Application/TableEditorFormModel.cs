using Syrofen.Framework.Application;

namespace Syrofen.FlowMaster.Application
{
	/// <summary>
	/// Form model of the dialogs opened from a table window (the column editor of a worksheet
	/// table), with the help topic they show.
	/// </summary>
	public class TableEditorFormModel : SyrofenFormModel
	{
		private readonly string m_helpId;

		public TableEditorFormModel(string name, IApplicationModel applicationModel, string helpId)
			: base(name, applicationModel)
		{
			m_helpId = helpId;
		}

		public override string HelpId
		{
			get { return m_helpId; }
		}
	}
}
