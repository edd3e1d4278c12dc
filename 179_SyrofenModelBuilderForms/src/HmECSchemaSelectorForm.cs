/*
 * Builds a fixed-size dialog in code that lists each given EC schema as a details row with the
 * schema object kept in the row's Tag, and preselects the row whose schema equals the one passed
 * in. OK stays disabled until a row is selected. Callers read SelectedSchema after the dialog
 * returns OK, since it comes from the list's current selection. Double-clicking a selected row
 * sets DialogResult to OK, which ends a modal ShowDialog just as the OK button does.
 */
namespace Syrofen.ModelBuilder.Forms
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    /// <summary>
    /// Lets the user pick one of the EC schemas an EC source offers (name, version, description),
    /// starting on the schema already chosen. DataExchangeForm's and CustomerExtSetupForm's
    /// ShowAvailableECSchemas open it.
    /// </summary>
    public class HmECSchemaSelectorForm : Form
    {
        private readonly ListView m_listViewSchemas;
        private readonly Button m_buttonOK;
        private readonly Button m_buttonCancel;

        public HmECSchemaSelectorForm(IEnumerable<IHmECSchemaAdapter> ecSchemas, IHmECSchemaAdapter selectedSchema)
        {
            Text = "EC Schemas";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(420, 260);

            m_listViewSchemas = new ListView();
            m_listViewSchemas.View = View.Details;
            m_listViewSchemas.FullRowSelect = true;
            m_listViewSchemas.HideSelection = false;
            m_listViewSchemas.MultiSelect = false;
            m_listViewSchemas.SetBounds(8, 8, 404, 208);
            m_listViewSchemas.Columns.Add("Name", 140);
            m_listViewSchemas.Columns.Add("Version", 60);
            m_listViewSchemas.Columns.Add("Description", 200);
            // These handlers read m_buttonOK, which is only assigned further down; no rows exist
            // until the loop at the end of the constructor, so by then the button is there.
            m_listViewSchemas.SelectedIndexChanged += (sender, e) => m_buttonOK.Enabled = SelectedSchema != null;
            m_listViewSchemas.DoubleClick += (sender, e) => { if (SelectedSchema != null) { DialogResult = DialogResult.OK; } };

            m_buttonOK = new Button();
            m_buttonOK.Text = "OK";
            m_buttonOK.DialogResult = DialogResult.OK;
            m_buttonOK.SetBounds(256, 226, 75, 25);

            m_buttonCancel = new Button();
            m_buttonCancel.Text = "Cancel";
            m_buttonCancel.DialogResult = DialogResult.Cancel;
            m_buttonCancel.SetBounds(337, 226, 75, 25);

            Controls.Add(m_listViewSchemas);
            Controls.Add(m_buttonOK);
            Controls.Add(m_buttonCancel);
            AcceptButton = m_buttonOK;
            CancelButton = m_buttonCancel;

            foreach (IHmECSchemaAdapter schema in ecSchemas)
            {
                // The version column joins the two parts with a dot, so major 2 and minor 1 show
                // as "2.1".
                ListViewItem item = new ListViewItem(new string[] { schema.Name, schema.VersionMajor + "." + schema.VersionMinor, schema.Description });
                item.Tag = schema;
                m_listViewSchemas.Items.Add(item);
                // A null selectedSchema preselects nothing, and OK then starts disabled.
                if (selectedSchema != null && schema.Equals(selectedSchema))
                {
                    item.Selected = true;
                }
            }
            // Sets OK's state directly after filling the list, so the preselected row enables it
            // without depending on the selection handler.
            m_buttonOK.Enabled = SelectedSchema != null;
        }

        /// <summary>The schema selected in the list, or null.</summary>
        public IHmECSchemaAdapter SelectedSchema
        {
            get
            {
                // With MultiSelect off at most one row is selected; no selection gives null.
                return m_listViewSchemas.SelectedItems.Count == 0 ? null : (IHmECSchemaAdapter)m_listViewSchemas.SelectedItems[0].Tag;
            }
        }
    }
}
