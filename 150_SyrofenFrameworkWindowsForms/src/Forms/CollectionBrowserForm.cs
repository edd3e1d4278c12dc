/*
 * Shows any collection in a DataGrid. The constructor turns the items into a one-table DataSet by
 * reflection, adds a table style built from column names and widths when they are given, and binds
 * the grid to that table. Whenever the form's size changes, the grid is resized to fill the client
 * area.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Support.Library;
using Syrofen.Framework.Windows.Forms.Library;

namespace Syrofen.Framework.Windows.Forms.Forms
{
    public class CollectionBrowserForm : Form
    {
        private DataGrid m_datagrid;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Without a title or columns, the caption falls back to the form's type name and the grid
        /// uses its default columns.
        /// </summary>
        public CollectionBrowserForm(ICollection aicollection) : this(aicollection, null,null,null)
        {
        }

        public CollectionBrowserForm(ICollection aicollection, string astringTitle, string[] argsColumn, int[] argintWidth)
        {
            InitializeComponent();
            if (astringTitle == null)
            {
                astringTitle = GetType().Name;
            }
            Text = astringTitle;

            System.Data.DataSet dataset = ToDataSet(aicollection);
            if (argsColumn != null)
            {
                // The style is keyed by the table's name, so the grid applies it to the bound
                // table. argintWidth is passed along with argsColumn to
                // DataGridLibrary.NewTableStyle.
                m_datagrid.TableStyles.Add(DataGridLibrary.NewTableStyle(dataset.Tables[0].TableName, argsColumn, argintWidth));
            }
            m_datagrid.SetDataBinding(dataset, dataset.Tables[0].TableName);
        }

        /// <summary>
        /// One table named after the item type; a column per public readable property (a single
        /// "Value" column for simple items) and a row per item.
        /// </summary>
        private static System.Data.DataSet ToDataSet(ICollection aicollection)
        {
            System.Data.DataSet dataset = new System.Data.DataSet();
            // The first non-null item fixes the type for the whole table. For example, a list of
            // {null, "x", "y"} gives a table named String.
            Type itemType = null;
            foreach (object item in aicollection)
            {
                if (item != null) { itemType = item.GetType(); break; }
            }
            System.Data.DataTable table = new System.Data.DataTable(itemType == null ? "Items" : itemType.Name);
            dataset.Tables.Add(table);
            // An empty or all-null collection has no type and falls back to a table named Items
            // with one Value column. Primitives, strings and enums are also shown as their
            // ToString text in that single column.
            bool simple = itemType == null || itemType.IsPrimitive || itemType == typeof(string) || itemType.IsEnum;
            System.Collections.Generic.List<System.Reflection.PropertyInfo> properties = new System.Collections.Generic.List<System.Reflection.PropertyInfo>();
            if (simple)
            {
                table.Columns.Add("Value", typeof(string));
            }
            else
            {
                foreach (System.Reflection.PropertyInfo property in itemType.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
                {
                    // Indexers are skipped because GetValue without index arguments cannot read
                    // them.
                    if (property.CanRead && property.GetIndexParameters().Length == 0)
                    {
                        properties.Add(property);
                        table.Columns.Add(property.Name, typeof(string));
                    }
                }
            }
            // Null items still produce a row, with every cell empty.
            foreach (object item in aicollection)
            {
                System.Data.DataRow row = table.NewRow();
                if (simple)
                {
                    row[0] = item == null ? string.Empty : item.ToString();
                }
                else
                {
                    for (int i = 0; i < properties.Count; i++)
                    {
                        object value = null;
                        // Exceptions thrown by a getter are swallowed and leave that cell empty.
                        // The same happens when a later item's type lacks a property taken from
                        // the first item.
                        try { value = item == null ? null : properties[i].GetValue(item, null); }
                        catch (Exception) { }
                        // Every cell holds a string, so the grid shows ToString text rather than
                        // typed values.
                        row[i] = value == null ? string.Empty : value.ToString();
                    }
                }
                table.Rows.Add(row);
            }
            return dataset;
        }

        protected override void Dispose( bool disposing )
        {
            if(disposing)
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CollectionBrowserForm));
            this.m_datagrid = new System.Windows.Forms.DataGrid();
            ((System.ComponentModel.ISupportInitialize)(this.m_datagrid)).BeginInit();
            this.SuspendLayout();
            // 
            // m_datagrid
            // 
            this.m_datagrid.AccessibleDescription = ((string)(resources.GetObject("m_datagrid.AccessibleDescription")));
            this.m_datagrid.AccessibleName = ((string)(resources.GetObject("m_datagrid.AccessibleName")));
            this.m_datagrid.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_datagrid.Anchor")));
            this.m_datagrid.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_datagrid.BackgroundImage")));
            this.m_datagrid.CaptionFont = ((System.Drawing.Font)(resources.GetObject("m_datagrid.CaptionFont")));
            this.m_datagrid.CaptionText = resources.GetString("m_datagrid.CaptionText");
            this.m_datagrid.DataMember = "";
            this.m_datagrid.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_datagrid.Dock")));
            this.m_datagrid.Enabled = ((bool)(resources.GetObject("m_datagrid.Enabled")));
            this.m_datagrid.Font = ((System.Drawing.Font)(resources.GetObject("m_datagrid.Font")));
            this.m_datagrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.m_datagrid.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_datagrid.ImeMode")));
            this.m_datagrid.Location = ((System.Drawing.Point)(resources.GetObject("m_datagrid.Location")));
            this.m_datagrid.Name = "m_datagrid";
            this.m_datagrid.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_datagrid.RightToLeft")));
            this.m_datagrid.Size = ((System.Drawing.Size)(resources.GetObject("m_datagrid.Size")));
            this.m_datagrid.TabIndex = ((int)(resources.GetObject("m_datagrid.TabIndex")));
            this.m_datagrid.Visible = ((bool)(resources.GetObject("m_datagrid.Visible")));
            // 
            // CollectionBrowserForm
            // 
            this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
            this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Controls.Add(this.m_datagrid);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "CollectionBrowserForm";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.SizeChanged += new System.EventHandler(this.CollectionBrowserForm_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.m_datagrid)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private void CollectionBrowserForm_SizeChanged(object sender, System.EventArgs e)
        {
            m_datagrid.Size = ClientSize;
        }
    }
}
