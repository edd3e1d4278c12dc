/*
 * Builds a user control from a borderless text box that fills it and a 25-pixel "..." button
 * docked at the right edge, kept out of the tab order. The overridden Text reads and writes the
 * text box directly.
 */
using System;
using System.Windows.Forms;

namespace Syrofen.Framework.Windows.Forms.Grid
{
	/// <summary>
	/// A text box with a "..." button beside it. The button raises ButtonClick with the current
	/// text; a handler that sets Handled has its Text written back into the box.
	/// </summary>
	public class TextButton : UserControl
	{
		#region Constructor

		public TextButton()
		{
			InitializeComponent();
		}

		#endregion

		#region Events

		public event EventHandler<TextButtonEventArgs> ButtonClick;

		public sealed class TextButtonEventArgs : EventArgs
		{
			public string Text;
			public bool Handled;

			public TextButtonEventArgs(string text)
			{
				Text = text;
			}
		}

		#endregion

		#region Event Handlers

		private void button_Click(object sender, EventArgs e)
		{
			// With no subscriber, a click changes nothing and does not move focus to the text box.
			if (ButtonClick != null)
			{
				TextButtonEventArgs args = new TextButtonEventArgs(textBox.Text);
				ButtonClick(this, args);

				if (args.Handled)
				{
					textBox.Text = args.Text;
				}

				// Focus returns to the text box even when Handled stays false.
				textBox.Focus();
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

		protected TextBox textBox;
		protected Button button;

		#endregion

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.textBox = new System.Windows.Forms.TextBox();
			this.button = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// textBox
			// 
			this.textBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBox.Name = "textBox";
			this.textBox.TabIndex = 1;
			// 
			// button
			// 
			this.button.Dock = System.Windows.Forms.DockStyle.Right;
			this.button.Name = "button";
			this.button.Size = new System.Drawing.Size(25, 20);
			this.button.TabIndex = 2;
			this.button.TabStop = false;
			this.button.Text = "...";
			this.button.UseVisualStyleBackColor = true;
			this.button.Click += new System.EventHandler(this.button_Click);
			// 
			// TextButton
			// 
			this.Controls.Add(this.textBox);
			this.Controls.Add(this.button);
			this.Name = "TextButton";
			this.Size = new System.Drawing.Size(122, 20);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
