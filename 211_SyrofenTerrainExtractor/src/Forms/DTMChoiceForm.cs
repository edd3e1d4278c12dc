/*
 * Modal dialog that lets the user pick one of several terrains held in a DTMChoiceFormModelBase.
 * The constructor binds the combo box to the model's data source using the model's display and
 * value member names, then fills the texts from the model. The low and high range labels show the
 * entry at the current index and are refreshed on each selection change, which also resizes the
 * form. On load the message panel grows to fit the text, and OK writes the combo's selected value
 * into the model's SelectedObject for the caller to read after ShowDialog returns OK.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.TerrainExtractor.Application;
using Syrofen.Support.Library;

namespace Syrofen.TerrainExtractor.Forms
{
	/// <summary>
	/// Summary description for DTMChoiceForm.
	/// </summary>
	public class DTMChoiceForm : System.Windows.Forms.Form
    {
        #region Class Variables

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TextBox textBoxMessage;
        private System.Windows.Forms.Label label;
        private System.Windows.Forms.ComboBox comboBoxChoice;
        private Syrofen.TerrainExtractor.Application.DTMChoiceFormModelBase m_formModel;
        private System.Windows.Forms.Label highRangeLabel;
        private System.Windows.Forms.Label lowRangeLabel;
        private System.Windows.Forms.Label highRange;
        private System.Windows.Forms.Label lowRange;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.ComponentModel.IContainer components;

        #endregion

		/// <summary>
		/// The model is stored before InitializeBindings and InitializeText, since both read it
		/// through FormModel.
		/// </summary>
		public DTMChoiceForm( Syrofen.TerrainExtractor.Application.DTMChoiceFormModelBase model )
		{
			//
			// Required for Windows Form Designer support
			//
            m_formModel = model;

            InitializeComponent();

            InitializeBindings();
            InitializeText();
		}

        /// <summary>
        /// The display and value member names are set before DataSource, so the items show by those
        /// members as soon as they are bound.
        /// </summary>
        private void InitializeBindings()
        {
            comboBoxChoice.DisplayMember = FormModel.DataSourceDisplayMember;
            comboBoxChoice.ValueMember = FormModel.DataSourceValueMember;
            comboBoxChoice.DataSource = FormModel.ChoiceDataSource;
        }
        
        private void InitializeText()
        {
            this.Text = FormModel.FormTitle;
            textBoxMessage.Text = FormModel.MessageString;
            label.Text = FormModel.ComboboxLabel;

            lowRangeLabel.Text = TextManager.Current[ "ht.mxdtmRangeLow" ];
            highRangeLabel.Text = TextManager.Current[ "ht.mxdtmRangeHigh" ];

            // Uses whatever index the binding left selected; the selection handler keeps these
            // labels current afterwards.
            lowRange.Text = FormModel.GetRangeForIndex( comboBoxChoice.SelectedIndex, DtmIndexRange.Low );
            highRange.Text = FormModel.GetRangeForIndex( comboBoxChoice.SelectedIndex, DtmIndexRange.High );
        }

        private void UpdateWidth()
        {
            const int widthPadding = 30;
            // Width is padding plus the wider label plus the wider value, e.g. labels 112 and 113
            // and values 178 and 196 give 30 + 113 + 196 = 339.
            this.Width = widthPadding + ( highRangeLabel.Width > lowRangeLabel.Width ? highRangeLabel.Width : lowRangeLabel.Width ) +
                ( highRange.Width > lowRange.Width ? highRange.Width : lowRange.Width );
        }


        #region Properties


        private DTMChoiceFormModelBase FormModel
        {
            get
            {
                return m_formModel;
            }
        }

        #endregion

        private void comboBoxChoice_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            lowRange.Text = FormModel.GetRangeForIndex( comboBoxChoice.SelectedIndex, DtmIndexRange.Low );
            highRange.Text = FormModel.GetRangeForIndex( comboBoxChoice.SelectedIndex, DtmIndexRange.High );
            UpdateWidth();
        }


        private void DTMChoiceForm_Load(object sender, System.EventArgs e)
        {
            // Empirical hack: measure the message text string.  If it needs more lines than it's currently set for,
            // resize the problming Panel to fit the text.
            using (Graphics graphics = CreateGraphics())
            {
                // Appending a newline and "a" measures one extra line, with wrapping at the text
                // box width.
                SizeF sz = graphics.MeasureString(textBoxMessage.Text + "\n" + "a", textBoxMessage.Font, textBoxMessage.Width);
                int diff = (int)Math.Ceiling(sz.Height) - textBoxMessage.Height;
                // Only growth is applied, e.g. a measured height of 45.2 rounds to 46, and against
                // a box height of 16 both the panel and the form grow by 30.
                if (diff > 0)
                {
                    panel2.Height += diff;
                    this.Height += diff;
                }
            }

            Syrofen.Framework.Windows.Forms.Library.ComboBoxLibrary.UpdateDropDownWidth( comboBoxChoice );

            this.UpdateWidth();
        }

        #region Model Interaction

        private void buttonOK_Click( object sender, EventArgs e )
        {
            // buttonOK carries DialogResult.OK, so the dialog closes with OK after this stores the
            // value; Cancel leaves SelectedObject unchanged.
            FormModel.SelectedObject = comboBoxChoice.SelectedValue;
        }

        #endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.highRange = new System.Windows.Forms.Label();
            this.lowRange = new System.Windows.Forms.Label();
            this.highRangeLabel = new System.Windows.Forms.Label();
            this.lowRangeLabel = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.comboBoxChoice = new System.Windows.Forms.ComboBox();
            this.label = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.textBoxMessage = new System.Windows.Forms.TextBox();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
                        | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right )));
            this.panel1.Controls.Add(this.buttonOK);
            this.panel1.Controls.Add(this.buttonCancel);
            this.panel1.Controls.Add(this.highRange);
            this.panel1.Controls.Add(this.lowRange);
            this.panel1.Controls.Add(this.highRangeLabel);
            this.panel1.Controls.Add(this.lowRangeLabel);
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Location = new System.Drawing.Point(12, 38);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(315, 140);
            this.panel1.TabIndex = 0;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(156, 114);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 6;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler( this.buttonOK_Click );
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point( 237, 114 );
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size( 75, 23 );
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // highRange
            // 
            this.highRange.AutoSize = true;
            this.highRange.Location = new System.Drawing.Point( 117, 66 );
            this.highRange.Name = "highRange";
            this.highRange.Size = new System.Drawing.Size( 178, 13 );
            this.highRange.TabIndex = 4;
            this.highRange.Text = "( 23564.23, 23666.12, 2462454.44 )";
            // 
            // lowRange
            // 
            this.lowRange.AutoSize = true;
            this.lowRange.Location = new System.Drawing.Point( 117, 45 );
            this.lowRange.Name = "lowRange";
            this.lowRange.Size = new System.Drawing.Size( 196, 13 );
            this.lowRange.TabIndex = 3;
            this.lowRange.Text = "( 235234.32, 6435345.34, 6345435.23 )";
            // 
            // highRangeLabel
            // 
            this.highRangeLabel.AutoSize = true;
            this.highRangeLabel.Location = new System.Drawing.Point( 0, 66 );
            this.highRangeLabel.Name = "highRangeLabel";
            this.highRangeLabel.Size = new System.Drawing.Size( 112, 13 );
            this.highRangeLabel.TabIndex = 2;
            this.highRangeLabel.Text = "Range, High ( x, y, z ):";
            // 
            // lowRangeLabel
            // 
            this.lowRangeLabel.AutoSize = true;
            this.lowRangeLabel.Location = new System.Drawing.Point(0, 44);
            this.lowRangeLabel.Margin = new System.Windows.Forms.Padding(0);
            this.lowRangeLabel.Name = "lowRangeLabel";
            this.lowRangeLabel.Size = new System.Drawing.Size(113, 13);
            this.lowRangeLabel.TabIndex = 1;
            this.lowRangeLabel.Text = "Range, Low ( x, y, z ) :";
            this.lowRangeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel3
            // 
            this.panel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
                        | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right )));
            this.panel3.Controls.Add( this.comboBoxChoice );
            this.panel3.Controls.Add( this.label );
            this.panel3.Location = new System.Drawing.Point( 0, 4 );
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size( 315, 104 );
            this.panel3.TabIndex = 0;
            // 
            // comboBoxChoice
            // 
            this.comboBoxChoice.Anchor = ((System.Windows.Forms.AnchorStyles)(((( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
                        | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right )));
            this.comboBoxChoice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxChoice.FormattingEnabled = true;
            this.comboBoxChoice.Location = new System.Drawing.Point( 72, 12 );
            this.comboBoxChoice.Name = "comboBoxChoice";
            this.comboBoxChoice.Size = new System.Drawing.Size( 240, 21 );
            this.comboBoxChoice.TabIndex = 1;
            this.comboBoxChoice.SelectedIndexChanged += new System.EventHandler(this.comboBoxChoice_SelectedIndexChanged);
            // 
            // label
            // 
            this.label.Anchor = ((System.Windows.Forms.AnchorStyles)(((( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
                        | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right )));
            this.label.AutoSize = true;
            this.label.Location = new System.Drawing.Point( 0, 15 );
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size( 29, 13 );
            this.label.TabIndex = 0;
            this.label.Text = "label";
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)((( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right )));
            this.panel2.Controls.Add( this.textBoxMessage );
            this.panel2.Location = new System.Drawing.Point(12, -7);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(315, 39);
            this.panel2.TabIndex = 1;
            // 
            // textBoxMessage
            // 
            this.textBoxMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
                        | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right )));
            this.textBoxMessage.BackColor = System.Drawing.SystemColors.Control;
            this.textBoxMessage.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxMessage.Location = new System.Drawing.Point(0, 15);
            this.textBoxMessage.MaximumSize = new System.Drawing.Size(1024, 1024);
            this.textBoxMessage.Multiline = true;
            this.textBoxMessage.Name = "textBoxMessage";
            this.textBoxMessage.ReadOnly = true;
            this.textBoxMessage.Size = new System.Drawing.Size(311, 16);
            this.textBoxMessage.TabIndex = 5;
            this.textBoxMessage.Text = "Message";
            // 
            // DTMChoiceForm
            // 
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(339, 190);
            this.ControlBox = false;
            this.Controls.Add( this.panel2 );
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MinimizeBox = false;
            this.Name = "DTMChoiceForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "DTMChoiceForm";
            this.Load += new System.EventHandler(this.DTMChoiceForm_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
        }
		#endregion
    }
}
