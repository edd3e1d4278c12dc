/*
 * A read-only colour field built from three docked controls: a swatch on the left, a text box
 * filling the rest and a button on the right. SetColor and a handled button click each update both
 * the swatch and the text. The Text property touches only the box, so a colour set through Text is
 * not painted in the swatch until a later update.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Library;

namespace Syrofen.Framework.Windows.Forms.Grid
{
	/// <summary>
	/// A colour swatch, the colour's text and a "..." button. The button raises ButtonClick; a
	/// handler that sets Handled gives the new colour as text ("R, G, B"), which is shown and
	/// painted in the swatch.
	/// </summary>
	public class ColorPicker : UserControl
	{
		#region Constructor

		public ColorPicker()
		{
			InitializeComponent();
		}

		#endregion

		#region Events

		public event EventHandler<ColorPickerEventArgs> ButtonClick;

		public sealed class ColorPickerEventArgs : EventArgs
		{
			public string Text;
			public bool Handled;

			public ColorPickerEventArgs(string text)
			{
				Text = text;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Shows the colour in the swatch and its channels as text.
		/// </summary>
		public void SetColor(Color color)
		{
			panelSwatch.BackColor = color;
			// Uses the culture's list separator, so an English culture gives "255, 128, 0" and a
			// culture whose separator is a semicolon gives "255; 128; 0".
			textBox.Text = string.Format("{1}{0} {2}{0} {3}", System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator, color.R, color.G, color.B);
		}

		#endregion

		#region Event Handlers

		private void button_Click(object sender, EventArgs e)
		{
			// Handlers get the current text and may replace it in the args.
			ColorPickerEventArgs args = new ColorPickerEventArgs(textBox.Text);
			OnButtonClick(args);

			if (args.Handled)
			{
				textBox.Text = args.Text;
				panelSwatch.BackColor = ColorLibrary.ParseColor(args.Text);
			}
		}

		protected virtual void OnButtonClick(ColorPickerEventArgs e)
		{
			if (ButtonClick != null)
			{
				ButtonClick(this, e);
			}
		}

		#endregion

		#region Properties

		public override string Text
		{
			get { return textBox.Text; }
			set { textBox.Text = value; }
		}

		#endregion

		#region Fields

		protected Panel panelSwatch;
		protected TextBox textBox;
		protected Button button;

		#endregion

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.panelSwatch = new System.Windows.Forms.Panel();
			this.textBox = new System.Windows.Forms.TextBox();
			this.button = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// panelSwatch
			// 
			this.panelSwatch.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelSwatch.Dock = System.Windows.Forms.DockStyle.Left;
			this.panelSwatch.Name = "panelSwatch";
			this.panelSwatch.Size = new System.Drawing.Size(20, 20);
			// 
			// textBox
			// 
			this.textBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBox.Name = "textBox";
			this.textBox.ReadOnly = true;
			this.textBox.TabIndex = 1;
			// 
			// button
			// 
			this.button.Dock = System.Windows.Forms.DockStyle.Right;
			this.button.Name = "button";
			this.button.Size = new System.Drawing.Size(25, 20);
			this.button.TabIndex = 2;
			this.button.Text = "...";
			this.button.UseVisualStyleBackColor = true;
			this.button.Click += new System.EventHandler(this.button_Click);
			// 
			// ColorPicker
			// 
			this.Controls.Add(this.textBox);
			this.Controls.Add(this.panelSwatch);
			this.Controls.Add(this.button);
			this.Name = "ColorPicker";
			this.Size = new System.Drawing.Size(122, 20);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
