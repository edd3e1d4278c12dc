// What the IDF table control's (IDFTableUserControl's) two range dialogs (AddDurationsEditorForm
// and AddReturnPeriodsEditorForm) share: a grid over the form model's table of values to add, where
// rows are entered, and OK/Cancel. OK ends the grid's edit and commits the table, whose rows the IDF
// table control model then adds (AddDurations, AddRangeReturnPeriods).
using System;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Forms.StormEvents
{
    public abstract class AddRangeEditorFormBase : SyrofenForm
    {
        private readonly FlexGridControl m_grid;
        private readonly Button m_buttonOK;
        private readonly Button m_buttonCancel;

        protected AddRangeEditorFormBase(SyrofenFormModel formModel)
            : base(formModel)
        {
            FormBorderStyle = FormBorderStyle.Sizable;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(260, 300);

            m_grid = new FlexGridControl();
            m_grid.SetBounds(12, 12, 236, 247);
            m_grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            m_buttonOK = new Button();
            m_buttonOK.Text = TextManager.Current["OK"];
            m_buttonOK.SetBounds(92, 267, 75, 23);
            m_buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            m_buttonOK.Click += buttonOK_Click;

            m_buttonCancel = new Button();
            m_buttonCancel.Text = TextManager.Current["Cancel"];
            m_buttonCancel.SetBounds(173, 267, 75, 23);
            m_buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            m_buttonCancel.Click += buttonCancel_Click;

            AcceptButton = m_buttonOK;
            CancelButton = m_buttonCancel;
            Controls.Add(m_grid);
            Controls.Add(m_buttonOK);
            Controls.Add(m_buttonCancel);
        }

        /// <summary>The table of values to add, held by the form model.</summary>
        protected abstract ITableEditorModel TableModel { get; }

        protected override void InitializeBindings()
        {
            base.InitializeBindings();
            m_grid.TableModel = TableModel;
        }

        protected override void InitializeText()
        {
            Text = TextManager.Current[FormModel.Name];
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            m_grid.GridEndEdit();
            TableModel.EndEdit();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
