// The dialog the Chicago storm generator (GenerateChicagoStormEventFormModel)
// shows to pick the IDF storm of an imported rainfall file or of the model, and to ask for a new time
// interval when the IDF times are not equally spaced. With its form model (IDFStormSelectorFormModel
// or ChicagoStormTimeIntervalFormModel) it shows the fields of the form model's editor model (the IDF
// storm choice, or the time interval),
// and OK checks them (the editor model's Validate) before the form model commits them; Cancel takes
// the edit back.
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewer.Application.StormEvents;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Forms.StormEvents
{
    public class IDFStormSelectorForm : SyrofenForm
    {
        private readonly FlowLayoutPanel m_fieldPanel;
        private readonly Button m_buttonOK;
        private readonly Button m_buttonCancel;

        public IDFStormSelectorForm(IDFStormSelectorFormModel formModel)
            : base(formModel)
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(360, 120);

            m_fieldPanel = new FlowLayoutPanel();
            m_fieldPanel.FlowDirection = FlowDirection.TopDown;
            m_fieldPanel.WrapContents = false;
            m_fieldPanel.SetBounds(12, 12, 336, 66);
            m_fieldPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            m_buttonOK = new Button();
            m_buttonOK.Text = TextManager.Current["OK"];
            m_buttonOK.SetBounds(192, 88, 75, 23);
            m_buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            m_buttonOK.Click += buttonOK_Click;

            m_buttonCancel = new Button();
            m_buttonCancel.Text = TextManager.Current["Cancel"];
            m_buttonCancel.SetBounds(273, 88, 75, 23);
            m_buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            m_buttonCancel.Click += buttonCancel_Click;

            AcceptButton = m_buttonOK;
            CancelButton = m_buttonCancel;
            Controls.Add(m_fieldPanel);
            Controls.Add(m_buttonOK);
            Controls.Add(m_buttonCancel);
        }

        /// <summary>One control for each field of the editor model (the storm choice or the time interval).</summary>
        protected override void InitializeBindings()
        {
            base.InitializeBindings();
            foreach (IFieldDefinition fieldDefinition in SelectorFormModel.ChicagoStormEditorModel.FieldDefinitions)
            {
                FieldDefinitionControl control = new FieldDefinitionControl();
                control.Width = m_fieldPanel.Width - 6;
                control.FieldDefinition = (IBindingFieldDefinition)fieldDefinition;
                m_fieldPanel.Controls.Add(control);
            }
        }

        protected override void InitializeText()
        {
            Text = TextManager.Current[FormModel.Name];
        }

        private IDFStormSelectorFormModel SelectorFormModel
        {
            get { return (IDFStormSelectorFormModel)FormModel; }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// OK with fields the editor model finds wrong keeps the dialog open with the message; else
        /// OK commits the fields and any other close takes the edit back.
        /// </summary>
        protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                string error = SelectorFormModel.ChicagoStormEditorModel.Validate();
                if (!string.IsNullOrEmpty(error))
                {
                    e.Cancel = true;
                    if (error.Trim().Length > 0)
                    {
                        MessageBoxLibrary.ShowWarning(this, error, FormModel.ApplicationDescription.Label);
                    }
                }
                else
                {
                    SelectorFormModel.Ok();
                }
            }
            else
            {
                SelectorFormModel.Cancel();
            }
            base.SyrofenForm_Closing(sender, e);
        }
    }
}
