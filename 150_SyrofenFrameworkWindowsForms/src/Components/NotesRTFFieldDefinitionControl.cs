/*
 * Shows a single bound notes field, with a label docked on top and a rich text box filling the
 * rest. Assigning FieldDefinition clears and rebuilds the data bindings. The label's text comes
 * from FormLabel, and the box's Text and ReadOnly come from Value and ReadOnly. The setter also
 * sets the box's tab stop from ReadOnly. RefreshControls resumes binding on the field's binding
 * manager and recomputes that tab stop, and it does nothing while no field definition is set.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;


namespace Syrofen.Framework.Windows.Forms.Components
{
    /// <summary>
    /// Control that contains one field with data for the notes in an element.
    /// </summary>
    public class NotesRTFFieldDefinitionControl : System.Windows.Forms.UserControl
    {
        private IBindingFieldDefinition m_fielddefinition;
        private System.Windows.Forms.Label m_labelLabel;
        private System.Windows.Forms.RichTextBox m_textBoxNotes;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public NotesRTFFieldDefinitionControl()
        {
            InitializeComponent();
        }

        public virtual void RefreshControls()
        {
            if (FieldDefinition != null)
            {
                // Gets the binding manager for the field object from the text box's binding
                // context and resumes pushing values between the two.
                ActiveInputControl.BindingContext[FieldDefinition].ResumeBinding();
                RefreshNonBoundState();
            }
        }

        #region Properties

        [Category("Syrofen")]
        public Control ActiveInputControl
        {
            get
            {
                return this.m_textBoxNotes;
            }
        }

        [Category("Syrofen")]
        public string NotesLabel
        {
            get
            {
                return m_labelLabel.Text;
            }
            set
            {
                m_labelLabel.Text = value;
            }
        }

        public IBindingFieldDefinition FieldDefinition
        {
            get
            {
                return this.m_fielddefinition;
            }
            set
            {
                // The field is stored first because InitializeBindings and RefreshNonBoundState
                // read it. Setting null clears the bindings and leaves TabStop unchanged.
                m_fielddefinition = value;
                InitializeBindings();
                RefreshNonBoundState();
            }
        }
        #endregion

        public void LoadFile(string filename)
        {
            // Reads the file as plain text, so any RTF markup in it appears literally in the box.
            this.m_textBoxNotes.LoadFile(filename, RichTextBoxStreamType.PlainText);
        }

        #region Private Helper Members

        private void BindTextBox()
        {
            Binding binding = new Binding("Text", FieldDefinition, "FormLabel");
            m_labelLabel.DataBindings.Add(binding);

            binding = new Binding("Text", FieldDefinition, "Value");
            m_textBoxNotes.DataBindings.Add(binding);

            binding = new Binding("ReadOnly", FieldDefinition, "ReadOnly");
            m_textBoxNotes.DataBindings.Add(binding);
        }

        private void ClearDataBindings()
        {
            m_labelLabel.DataBindings.Clear();
            m_textBoxNotes.DataBindings.Clear();
        }

        private void InitializeBindings()
        {
            // Clearing first is needed because WinForms rejects a second binding to the same
            // control property when FieldDefinition is reassigned.
            this.ClearDataBindings();

            if (FieldDefinition != null)
            {
                BindTextBox();
            }
        }

        private void RefreshNonBoundState()
        {
            if (FieldDefinition != null)
            {
                // A read-only field is dropped from the tab order.
                ActiveInputControl.TabStop = !FieldDefinition.ReadOnly;
            }
        }

        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_labelLabel = new System.Windows.Forms.Label();
            this.m_textBoxNotes = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // m_labelLabel
            // 
            this.m_labelLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_labelLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_labelLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_labelLabel.Location = new System.Drawing.Point(0, 0);
            this.m_labelLabel.Name = "m_labelLabel";
            this.m_labelLabel.Size = new System.Drawing.Size(320, 16);
            this.m_labelLabel.TabIndex = 2;
            this.m_labelLabel.Text = "<label>";
            this.m_labelLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_textBoxNotes
            // 
            this.m_textBoxNotes.DetectUrls = false;
            this.m_textBoxNotes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_textBoxNotes.Location = new System.Drawing.Point(0, 16);
            this.m_textBoxNotes.Name = "m_textBoxNotes";
            this.m_textBoxNotes.Size = new System.Drawing.Size(320, 224);
            this.m_textBoxNotes.TabIndex = 3;
            this.m_textBoxNotes.Text = "";
            // 
            // NotesRTFFieldDefinitionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_textBoxNotes);
            this.Controls.Add(this.m_labelLabel);
            this.Name = "NotesRTFFieldDefinitionControl";
            this.Size = new System.Drawing.Size(320, 240);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
