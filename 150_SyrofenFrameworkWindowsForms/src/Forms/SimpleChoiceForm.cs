using System;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Application;

namespace Syrofen.Framework.Windows.Forms.Forms
{
	/// <summary>
	/// The dialog of a SimpleChoiceFormModel: its message above a labelled drop-down list of the
	/// model's choices; OK hands the picked entry's value member back as the model's SelectedObject.
	/// </summary>
	public class SimpleChoiceForm : Form
	{
		private readonly SimpleChoiceFormModel m_formModel;
		private readonly Label m_labelMessage = new Label();
		private readonly Label m_labelCombobox = new Label();
		private readonly ComboBox m_comboBoxChoices = new ComboBox();
		private readonly Button m_buttonOK = new Button();
		private readonly Button m_buttonCancel = new Button();

		public SimpleChoiceForm(SimpleChoiceFormModel formModel)
		{
			m_formModel = formModel;

			Text = formModel.FormTitle;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(360, 130);

			m_labelMessage.Text = formModel.MessageString;
			m_labelMessage.SetBounds(12, 9, 336, 40);

			m_labelCombobox.Text = formModel.ComboboxLabel;
			m_labelCombobox.SetBounds(12, 57, 100, 21);
			m_labelCombobox.TextAlign = ContentAlignment.MiddleLeft;

			m_comboBoxChoices.DropDownStyle = ComboBoxStyle.DropDownList;
			m_comboBoxChoices.SetBounds(118, 57, 230, 21);
			m_comboBoxChoices.DisplayMember = formModel.DataSourceDisplayMember;
			m_comboBoxChoices.ValueMember = formModel.DataSourceValueMember;
			m_comboBoxChoices.DataSource = formModel.ChoiceDataSource;

			m_buttonOK.Text = "OK";
			m_buttonOK.DialogResult = DialogResult.OK;
			m_buttonOK.SetBounds(192, 95, 75, 23);
			m_buttonOK.Click += new EventHandler(ButtonOK_Click);

			m_buttonCancel.Text = "Cancel";
			m_buttonCancel.DialogResult = DialogResult.Cancel;
			m_buttonCancel.SetBounds(273, 95, 75, 23);

			AcceptButton = m_buttonOK;
			CancelButton = m_buttonCancel;
			Controls.AddRange(new Control[] { m_labelMessage, m_labelCombobox, m_comboBoxChoices, m_buttonOK, m_buttonCancel });
		}

		private void ButtonOK_Click(object sender, EventArgs e)
		{
			m_formModel.SelectedObject = m_comboBoxChoices.SelectedValue;
		}
	}
}
