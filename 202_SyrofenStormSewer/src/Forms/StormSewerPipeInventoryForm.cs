/*
 * Builds a tabbed dialog from its form model: each ConduitShapeType value is turned into a table
 * model by the form model, and each shape that has data gets a page holding a grid docked to fill
 * it.
 */
using System;
using System.Windows.Forms;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.StormSewer.Application;
using Syrofen.StormSewer.EditorModel.Collections;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Forms
{
	/// <summary>
	/// The conduit inventory dialog (its caller is OpenPipeInventory): a page for each conduit shape
	/// whose inventory table has rows (more than
	/// one, the form model's own test for data), each showing that table, and OK to close.
	/// </summary>
	public class StormSewerPipeInventoryForm : SyrofenForm
	{
		public StormSewerPipeInventoryForm(StormSewerPipeInventoryFormModel formModel)
			: base(formModel)
		{
			// Set before InitializeComponent, which reads m_formModel.Label for the window title.
			m_formModel = formModel;
			InitializeComponent();

			foreach (int conduitShape in Enum.GetValues(typeof(ConduitShapeType)))
			{
				StormSewerPipeInventoryTableEditorModel tableModel = formModel.NewStormSewerPipeInventoryTableEditorModelFor(conduitShape);
				if (tableModel.Count <= 1)
				{
					continue;
				}
				FlexGridControl grid = new FlexGridControl();
				grid.Dock = DockStyle.Fill;
				grid.TableModel = tableModel;
				// The page title is the localized text stored under the enum member's name.
				TabPage page = new TabPage(TextManager.Current[((ConduitShapeType)conduitShape).ToString()]);
				page.Controls.Add(grid);
				tabControlShapes.TabPages.Add(page);
			}
		}

		public StormSewerPipeInventoryFormModel StormSewerPipeInventoryFormModel
		{
			get { return m_formModel; }
		}

		private void InitializeComponent()
		{
			tabControlShapes = new TabControl();
			buttonOK = new Button();
			SuspendLayout();

			tabControlShapes.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			tabControlShapes.Location = new System.Drawing.Point(8, 8);
			tabControlShapes.Size = new System.Drawing.Size(616, 352);
			tabControlShapes.Name = "tabControlShapes";

			buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			buttonOK.Location = new System.Drawing.Point(549, 368);
			buttonOK.Size = new System.Drawing.Size(75, 23);
			buttonOK.Name = "buttonOK";
			buttonOK.Text = TextManager.Current["OK"];
			buttonOK.DialogResult = DialogResult.OK;

			AcceptButton = buttonOK;
			ClientSize = new System.Drawing.Size(632, 400);
			Controls.Add(tabControlShapes);
			Controls.Add(buttonOK);
			Name = "StormSewerPipeInventoryForm";
			Text = m_formModel.Label;
			StartPosition = FormStartPosition.CenterParent;
			ResumeLayout(false);
		}

		private readonly StormSewerPipeInventoryFormModel m_formModel;
		private TabControl tabControlShapes;
		private Button buttonOK;
	}
}
