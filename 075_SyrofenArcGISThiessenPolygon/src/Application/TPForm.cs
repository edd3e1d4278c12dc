/*
 * Shows a fixed-size dialog that loads a TpFormModel's output name, ID field name and buffer
 * percentage into editors. On OK it writes the edits back to the model and runs the model's
 * polygon creation.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Application;

namespace Syrofen.ArcGIS.ThiessenPolygon.Application
{
	/// <summary>
	/// The Thiessen-polygon dialog, which HThiessenPolygon opens: the output feature class name, the
	/// node ID field and the buffer percentage round the points; OK builds the polygons through its
	/// model.
	/// </summary>
	public class TPForm : Form
	{
		private readonly TpFormModel m_Model;
		private readonly TextBox m_OutputName = new TextBox();
		private readonly TextBox m_IDFieldName = new TextBox();
		private readonly NumericUpDown m_BufferPercentage = new NumericUpDown();
		private readonly Button m_OK = new Button();
		private readonly Button m_Cancel = new Button();

		public TPForm(IDomainProject currentProject, TpFormModel model)
		{
			m_Model = model;
			Text = "Thiessen Polygon";
			ClientSize = new Size(320, 140);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;

			// Rows sit 28 pixels apart, at tops 12, 40 and 68.
			AddRow("Output Feature Class:", m_OutputName, 12);
			AddRow("Node ID Field:", m_IDFieldName, 40);
			AddRow("Buffering Percentage:", m_BufferPercentage, 68);
			m_OutputName.Text = model.OutputName;
			m_IDFieldName.Text = model.IDFieldName;
			// Maximum is set before Value because NumericUpDown throws when Value falls outside 0
			// to Maximum. A model percentage above 1000 or below zero would still throw here.
			m_BufferPercentage.Maximum = 1000;
			m_BufferPercentage.DecimalPlaces = 1;
			m_BufferPercentage.Value = (decimal)model.BufferPercentage;

			m_OK.Text = "OK";
			m_OK.SetBounds(152, 104, 75, 23);
			m_OK.Click += OnOK;
			m_Cancel.Text = "Cancel";
			m_Cancel.SetBounds(233, 104, 75, 23);
			// Cancel closes the form through its DialogResult alone. OK has none, so the form
			// stays open until OnOK sets one.
			m_Cancel.DialogResult = DialogResult.Cancel;
			Controls.AddRange(new Control[] { m_OK, m_Cancel });
			AcceptButton = m_OK;
			CancelButton = m_Cancel;
		}

		private void AddRow(string label, Control editor, int top)
		{
			Label caption = new Label { Text = label, AutoSize = false };
			caption.SetBounds(12, top + 3, 130, 20);
			editor.SetBounds(148, top, 160, 20);
			Controls.AddRange(new Control[] { caption, editor });
		}

		private void OnOK(object sender, EventArgs e)
		{
			m_Model.OutputName = m_OutputName.Text;
			m_Model.IDFieldName = m_IDFieldName.Text;
			m_Model.BufferPercentage = (double)m_BufferPercentage.Value;
			// Abort lets the caller tell a failed build from a cancel. The model keeps the edited
			// values either way.
			DialogResult = m_Model.CreatePolygons(this) ? DialogResult.OK : DialogResult.Abort;
		}
	}
}
