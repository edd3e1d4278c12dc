using System;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Forms
{
	/// <summary>
	/// A small dialog that picks a date and time, seeded from a given value; DateSelected holds
	/// the value picked when the dialog closes with OK. Its caller is 204's SWMM
	/// events collection table, which edits an event's start and end with it.
	/// </summary>
	public class DateTimePickinForm : Form
	{
		private DateTimePicker dateTimePicker;
		private Button buttonOK;
		private Button buttonCancel;

		public DateTimePickinForm(string label, DateTime dateTime)
		{
			InitializeComponent();
			this.Text = label;
			buttonOK.Text = TextManager.Current["OK"];
			buttonCancel.Text = TextManager.Current["Cancel"];
			// A value outside the picker's range is brought within it.
			if (dateTime < dateTimePicker.MinDate)
				dateTime = dateTimePicker.MinDate;
			if (dateTime > dateTimePicker.MaxDate)
				dateTime = dateTimePicker.MaxDate;
			dateTimePicker.Value = dateTime;
			DateSelected = dateTime;
		}

		/// <summary>
		/// The date and time picked; the seed value until OK is pressed.
		/// </summary>
		public DateTime DateSelected { get; private set; }

		private void buttonOK_Click(object sender, EventArgs e)
		{
			DateSelected = dateTimePicker.Value;
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void InitializeComponent()
		{
			this.dateTimePicker = new DateTimePicker();
			this.buttonOK = new Button();
			this.buttonCancel = new Button();
			this.SuspendLayout();
			this.dateTimePicker.Format = DateTimePickerFormat.Custom;
			this.dateTimePicker.CustomFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
			this.dateTimePicker.Location = new Point(8, 8);
			this.dateTimePicker.Name = "dateTimePicker";
			this.dateTimePicker.Size = new Size(232, 20);
			this.dateTimePicker.TabIndex = 0;
			this.buttonOK.Location = new Point(84, 40);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new Size(75, 23);
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new Point(165, 40);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new Size(75, 23);
			this.buttonCancel.TabIndex = 2;
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new Size(248, 71);
			this.Controls.Add(this.dateTimePicker);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DateTimePickinForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
	}
}
