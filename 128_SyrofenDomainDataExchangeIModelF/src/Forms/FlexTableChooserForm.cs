/*
 * Shows a flex table chooser dialog that will only close on a non-cancel result if the selected
 * table's type matches Id. The constructor keeps the passed model in FlexTableChooserFormModel.
 * The closing handler casts that model to PublishIModelFlexTableChooserFormModel to read the
 * selected table. Id and FlexTableTypeLabel need to be set before the form closes, because the
 * check compares against Id and the warning shows the label.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Domain.DataExchange.IModel.Forms.Support;
using Syrofen.Domain.DataExchange.IModel.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Application;

namespace Syrofen.Domain.DataExchange.IModel.Forms.Forms
{
    public class FlexTableChooserForm : FlexTableEditGroupForm
    {
        #region Fields

        private object m_selectedItem;
        private int m_id;
        private string m_label;
        private object flexTableChooserFormModel = new object();

        #endregion//Fields

        /// <summary>
        /// The same model is cast to FlexTableEditGroupFormModel for the base, which throws
        /// InvalidCastException for any other type. It is also kept uncast for the closing check.
        /// </summary>
        public FlexTableChooserForm( SyrofenFormModel model ) : base( (FlexTableEditGroupFormModel)model )
        {
            FlexTableChooserFormModel = model;
        }

        protected override void InitializeText()
        {
            base.InitializeText();

            Text = FormModel.Label;
        }

        /// <summary>
        /// Closing goes ahead when nothing is selected or the dialog was cancelled; otherwise
        /// GetTableType() of the selected table must equal Id. For example, with Id 2, a selected
        /// type 5 and DialogResult OK, closing is cancelled and the warning names
        /// FlexTableTypeLabel.
        /// </summary>
        protected override void SyrofenForm_Closing( object sender, CancelEventArgs e )
        {
            if( ((PublishIModelFlexTableChooserFormModel)FlexTableChooserFormModel).SelectedFlexTable != null)
            {
                if( ((PublishIModelFlexTableChooserFormModel)FlexTableChooserFormModel).SelectedFlexTable.GetTableType() == Id || (DialogResult == DialogResult.Cancel))
                {
                    e.Cancel = false;
                }
                else
                {
                    e.Cancel = true;
                    FlexTableWarningMessage(FlexTableTypeLabel);
                }
            }
            else
            {
                e.Cancel = false;
            }
        }

        /// <summary>
        /// The body joins two TextManager entries with a newline and fills elementType into the
        /// first entry and into the caption.
        /// </summary>
        private void FlexTableWarningMessage(string elementType)
        {
            MessageBox.Show( TextManager.Current["chooseElementTypeFlexTable", elementType] + "\n" + TextManager.Current["incorrectTableForthisElementType"], TextManager.Current["ChooseTable", elementType], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        public object FlexTableChooserFormModel
        {
            get { return flexTableChooserFormModel; }
            set { flexTableChooserFormModel = value; }
        }

        public int Id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public object SelectedItem
        {
            get { return m_selectedItem; }
            set { m_selectedItem = value; }
        }

        public string FlexTableTypeLabel
        {
            get { return m_label; }
            set { m_label = value; }
        }
    }
}
