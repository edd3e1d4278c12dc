/*
 * Builds a fixed modal dialog whose property grid edits the current element of the properties
 * model in place; OK and Cancel close it with their DialogResult, which the caller reads.
 */
using System.Windows.Forms;

using Syrofen.Support.Support;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Application;

namespace Syrofen.FlowMaster.Forms
{
	/// <summary>
	/// The project properties dialog: the engineer, company, logo, notes, date and file of the
	/// project in a property grid, with OK and Cancel.
	/// </summary>
	public class PropertiesForm : Form
	{
		private readonly PropertyGrid m_propertyGrid = new PropertyGrid();
		private readonly Button m_buttonOk = new Button();
		private readonly Button m_buttonCancel = new Button();

		public PropertiesForm(ProjectPropertiesPropertyEditorModel amodel, FlowMasterParentFormModel aparentFormModel)
		{
			Text = TextManager.Current["fmProjectProperties"];
			ClientSize = new System.Drawing.Size(380, 320);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;

			// In the 380 by 320 client area the grid spans 8 to 372 across and 8 to 276 down; the
			// buttons also end at 372 (297 + 75), with a 6-pixel gap between them.
			m_propertyGrid.SetBounds(8, 8, 364, 268);
			m_propertyGrid.ToolbarVisible = false;
			m_propertyGrid.SelectedObject = amodel.CurrentElement;

			m_buttonOk.Text = TextManager.Current["OK"];
			m_buttonOk.DialogResult = DialogResult.OK;
			m_buttonOk.SetBounds(216, 286, 75, 24);
			m_buttonCancel.Text = TextManager.Current["Cancel"];
			m_buttonCancel.DialogResult = DialogResult.Cancel;
			m_buttonCancel.SetBounds(297, 286, 75, 24);

			Controls.Add(m_propertyGrid);
			Controls.Add(m_buttonOk);
			Controls.Add(m_buttonCancel);
			// Enter presses OK and Esc presses Cancel.
			AcceptButton = m_buttonOk;
			CancelButton = m_buttonCancel;
		}
	}
}
