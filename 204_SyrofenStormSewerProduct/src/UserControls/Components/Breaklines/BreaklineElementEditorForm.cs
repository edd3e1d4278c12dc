/*
 * Each breakline edit is opened and closed as a pair on the form model. The constructor opens it,
 * and the Closed handler ends it exactly once, with Ok or Cancel chosen from DialogResult.
 * DialogResult starts as Cancel, and the shown code sets it to OK only in the OK button's handler.
 * So Escape, the Cancel button and the close box all reach Cancel. The label control and the
 * points grid bind to the form model's two editor models, and the grid is unbound again before the
 * edit ends.
 */
using System;
using System.Windows.Forms;

using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewerProduct.Application.Components.Breaklines;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.UserControls.Components.Breaklines
{
    /// <summary>
    /// The dialog the breaklines panel opens to edit one breakline (BreaklinesDockingUserControl's
    /// EditBreakline): its label, bound to the single element editor model, and its points (X, Y,
    /// elevation) in a table bound to the points table editor model. OK keeps the edit (the form
    /// model's Ok), Cancel and the close box undo it (Cancel); either way the owner window that the
    /// panel disabled is enabled again.
    /// </summary>
    public class BreaklineElementEditorForm : SyrofenForm
    {
        /// <summary>
        /// When true, the title shows the NewBreakline text instead of the element's label.
        /// </summary>
        private readonly bool m_isNew;
        private FieldDefinitionControl fieldDefinitionControlLabel;
        private FlexGridControl flexGridControlPoints;
        private Panel panelBottom;
        private Button buttonOK;
        private Button buttonCancel;

        /// <summary>
        /// Begin opens the edit that OK or Cancel ends, before the controls bind.
        /// </summary>
        public BreaklineElementEditorForm(BreaklineElementEditorFormModel formModel, bool isNew)
            : base(formModel)
        {
            m_isNew = isNew;
            // Cancel is the default that the Closed handler sees unless the OK button replaces it.
            DialogResult = DialogResult.Cancel;
            formModel.Begin();
            InitializeComponent();
        }

        private BreaklineElementEditorFormModel BreaklineElementEditorFormModel
        {
            get { return (BreaklineElementEditorFormModel)FormModel; }
        }

        protected override void InitializeBindings()
        {
            // The label control is bound by field name, so the breakline editor model must expose
            // a binding field named Label.
            fieldDefinitionControlLabel.FieldDefinition = BreaklineElementEditorFormModel.BreaklineEditorModel.BindingFieldDefinitionNamed("Label");
            flexGridControlPoints.TableModel = BreaklineElementEditorFormModel.BreaklinePointsTableModel;
            base.InitializeBindings();
        }

        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            // Only the label control is refreshed here; this handler does not touch the grid.
            fieldDefinitionControlLabel.RefreshControls();
        }

        protected override void InitializeText()
        {
            // New breaklines get the NewBreakline text as title, and existing ones get their
            // current label.
            Text = m_isNew ? TextManager.Current["NewBreakline"] : BreaklineElementEditorFormModel.CurrentElement.Label;
            buttonOK.Text = TextManager.Current["OK"];
            buttonCancel.Text = TextManager.Current["Cancel"];
            base.InitializeText();
        }

        protected override void SyrofenForm_Closed(object sender, EventArgs e)
        {
            // The grid lets go of the points table model before Ok or Cancel ends the edit.
            flexGridControlPoints.TableModel = null;
            if (DialogResult == DialogResult.Cancel)
                BreaklineElementEditorFormModel.Cancel();
            else
                BreaklineElementEditorFormModel.Ok();
            // The owner window is enabled again whichever way the edit ended, before the base
            // close handling runs.
            FormLibrary.EnableOwnerWindow(BreaklineElementEditorFormModel.OwnerWindow);
            base.SyrofenForm_Closed(sender, e);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Setting OK before Close is what makes the Closed handler keep the edit.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void InitializeComponent()
        {
            fieldDefinitionControlLabel = new FieldDefinitionControl();
            flexGridControlPoints = new FlexGridControl();
            panelBottom = new Panel();
            buttonOK = new Button();
            buttonCancel = new Button();
            SuspendLayout();

            fieldDefinitionControlLabel.Name = "fieldDefinitionControlLabel";
            fieldDefinitionControlLabel.Dock = DockStyle.Top;
            fieldDefinitionControlLabel.Height = 24;

            flexGridControlPoints.Name = "flexGridControlPoints";
            flexGridControlPoints.Dock = DockStyle.Fill;

            buttonOK.Name = "buttonOK";
            buttonOK.Size = new System.Drawing.Size(75, 23);
            buttonOK.Location = new System.Drawing.Point(222, 6);
            buttonOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonOK.Click += new EventHandler(buttonOK_Click);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(75, 23);
            buttonCancel.Location = new System.Drawing.Point(303, 6);
            buttonCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonCancel.Click += new EventHandler(buttonCancel_Click);
            panelBottom.Name = "panelBottom";
            panelBottom.Dock = DockStyle.Bottom;
            panelBottom.Height = 35;
            panelBottom.Controls.Add(buttonOK);
            panelBottom.Controls.Add(buttonCancel);

            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new System.Drawing.Size(384, 320);
            Controls.Add(flexGridControlPoints);
            Controls.Add(fieldDefinitionControlLabel);
            Controls.Add(panelBottom);
            Name = "BreaklineElementEditorForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
        }
    }
}
