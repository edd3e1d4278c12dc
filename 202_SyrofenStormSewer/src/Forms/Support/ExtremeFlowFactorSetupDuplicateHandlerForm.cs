/*
 * Shows the duplicate rows of one group in a details list and returns the one the user keeps. The
 * constructor copies the grouping into m_rows in list order, so GetSelectedRow can map a selected
 * index straight back to its row. Labels for the setup, the unit load and each flow method are
 * read by id from the data set's support element managers.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Support.Support;
using ExtremeFlowSetupRow = Syrofen.Domain.StormSewer.Library.ExtremeFlowFactorSetupFixerUpper.ExtremeFlowSetupRow;

namespace Syrofen.StormSewer.Forms.Support
{
    /// <summary>
    /// Asks which of several rows of an extreme flow setup table that name the same unit sanitary
    /// load is kept, when EffSetupCollectionField repairs the table (ExtremeFlowFactorSetupFixerUpper
    /// hands it the rows grouped by unit load). The rows are listed with their use flag, extreme
    /// flow method, multiplier and constant; the first is selected until the user picks another.
    /// </summary>
    public class ExtremeFlowFactorSetupDuplicateHandlerForm : Form
    {
        private readonly ExtremeFlowSetupRow[] m_rows;
        private Label labelMessage;
        private ListView listViewRows;
        private Button buttonOK;

        public ExtremeFlowFactorSetupDuplicateHandlerForm(int extremeFlowSetupId, IGrouping<int?, ExtremeFlowSetupRow> rows, IDomainDataSet dataSet)
        {
            // The grouping is enumerated once into an array, so that the item indices added below
            // match the array indices.
            m_rows = rows.ToArray();
            InitializeComponent();

            Text = TextManager.Current["ExtremeFlowFactorSetupDuplicateHandlerForm"];
            // The message takes two arguments: the setup's label, then the unit load's label, or
            // an empty text when the group key is null.
            labelMessage.Text = TextManager.Current["ExtremeFlowFactorSetupDuplicateHandlerForm.Message",
                ElementLabel(dataSet, SupportElementType.ExtremeFlowSetupElementManager, extremeFlowSetupId),
                rows.Key.HasValue ? ElementLabel(dataSet, SupportElementType.UnitSanitaryLoadElementManager, rows.Key.Value) : string.Empty];
            listViewRows.Columns.Add(TextManager.Current["ExtremeFlowSetupCollection_Use"], 50);
            listViewRows.Columns.Add(TextManager.Current["ExtremeFlowSetupCollection_ExtremeFlowMethod"], 160);
            listViewRows.Columns.Add(TextManager.Current["ExtremeFlowSetupCollection_AdjustmentMultiplier"], 90);
            listViewRows.Columns.Add(TextManager.Current["ExtremeFlowSetupCollection_Constant"], 90);
            foreach (ExtremeFlowSetupRow row in m_rows)
            {
                ListViewItem item = new ListViewItem(row.Use.ToString(CultureInfo.CurrentCulture));
                // A row with no method shows the localized None text instead of a label.
                item.SubItems.Add(row.ExtremeFlowMethodID.HasValue
                    ? ElementLabel(dataSet, SupportElementType.ExtremeFlowFactorElementManager, row.ExtremeFlowMethodID.Value)
                    : TextManager.Current["None"]);
                item.SubItems.Add(row.AdjustmentMultiplier.ToString(CultureInfo.CurrentCulture));
                item.SubItems.Add(row.Constant.ToString(CultureInfo.CurrentCulture));
                listViewRows.Items.Add(item);
            }
            if (listViewRows.Items.Count > 0)
            {
                // Selecting the first row here means that pressing OK without a click keeps it.
                listViewRows.Items[0].Selected = true;
            }
        }

        /// <summary>
        /// The row the user picked; the first row when none is selected.
        /// </summary>
        public ExtremeFlowSetupRow GetSelectedRow()
        {
            return listViewRows.SelectedIndices.Count > 0 ? m_rows[listViewRows.SelectedIndices[0]] : m_rows[0];
        }

        private static string ElementLabel(IDomainDataSet dataSet, SupportElementType type, int id)
        {
            ISupportElementManager manager = dataSet.SupportElementManager((int)type);
            // The Label field's value is converted to text with the current culture.
            // Convert.ToString gives an empty string for null.
            return Convert.ToString(manager.ModelingElementField("Label").GetValue(id), CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// MultiSelect is off, so SelectedIndices holds at most one entry, which is the one
        /// GetSelectedRow reads.
        /// </summary>
        private void InitializeComponent()
        {
            labelMessage = new Label();
            listViewRows = new ListView();
            buttonOK = new Button();
            SuspendLayout();

            labelMessage.Location = new System.Drawing.Point(12, 9);
            labelMessage.Size = new System.Drawing.Size(400, 40);
            labelMessage.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            listViewRows.Location = new System.Drawing.Point(12, 52);
            listViewRows.Size = new System.Drawing.Size(400, 150);
            listViewRows.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            listViewRows.View = View.Details;
            listViewRows.FullRowSelect = true;
            listViewRows.MultiSelect = false;
            listViewRows.HideSelection = false;

            buttonOK.Location = new System.Drawing.Point(337, 210);
            buttonOK.Size = new System.Drawing.Size(75, 23);
            buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonOK.Text = TextManager.Current["OK"];
            buttonOK.DialogResult = DialogResult.OK;

            AcceptButton = buttonOK;
            ClientSize = new System.Drawing.Size(424, 245);
            Controls.Add(labelMessage);
            Controls.Add(listViewRows);
            Controls.Add(buttonOK);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "ExtremeFlowFactorSetupDuplicateHandlerForm";
            ResumeLayout(false);
        }
    }
}
