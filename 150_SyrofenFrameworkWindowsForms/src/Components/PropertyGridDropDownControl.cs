/*
 * Hosts a borderless list box as the drop-down content for a Windows Forms property editor and
 * records whether the user actually picked an entry. A mouse down, or releasing Return or Menu,
 * marks a pick; Escape or Alt+Down clears it. Alt+Down and any click also close the drop-down
 * through the editor service, so EditorService must be set before the list is shown. The caller
 * reads UserMadeSelection once the drop-down has closed. When the control changes visibility or
 * parent while inside a form, that form's TopMost is switched off.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Syrofen.Framework.Windows.Forms.Components
{
    public class PropertyGridDropDownControl : UserControl
    {
        #region Private variables

        private ListBoxEx listBoxList = null;
        private Container components = null;

        private Rectangle m_Rectangle;
        private IWindowsFormsEditorService m_editorService;
        private bool m_userMadeSelection = false;
        private string m_stringChoiceDisplayMember;
        private string m_stringChoiceValueMember;
        private IList m_Choices;
        private object m_SelectedValue;

        #endregion Private variables

        public PropertyGridDropDownControl()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which sets Dock from the resource file; if this
            // line came earlier, that value would overwrite Fill.
            listBoxList.Dock = DockStyle.Fill;

            Load += new EventHandler(PropertyGridDropDownControl_Load);
            this.ParentChanged += new EventHandler(PropertyGridDropDownControl_ParentChanged);
            this.VisibleChanged += new EventHandler(PropertyGridDropDownControl_VisibleChanged);
        }

        #region Properties

        /// <summary>
        /// Write-only; sizes the control to show at most value rows, using the measured text height
        /// rather than ItemHeight, so the items must already be in the list. Example: 12 items,
        /// MaxItems = 8 and a measured height of 13 give 8 * 13 = 104 pixels; with 3 items the
        /// height is 3 * 13 = 39.
        /// </summary>
        public int MaxItems
        {
            set
            {
                int maxItems = Math.Min(ListBox.Items.Count, value);
                this.Height = maxItems * GetListBoxItemHeight();
            }
        }

        public IWindowsFormsEditorService EditorService
        {
            get { return m_editorService; }
            set { m_editorService = value; }
        }

        public Rectangle Rectangle
        {
            get { return m_Rectangle; }
            set { m_Rectangle = value; }
        }

        public ListBox ListBox
        {
            get { return this.listBoxList; }
        }

        /// <summary>
        /// Stays false after Escape even if an earlier mouse down set the flag, because the list
        /// box's own Escape flag is checked too.
        /// </summary>
        public bool UserMadeSelection
        {
            get { return m_userMadeSelection && !listBoxList.WasEscPressed; }
        }

        public string ChoiceDisplayMember
        {
            get { return m_stringChoiceDisplayMember; }
            set { m_stringChoiceDisplayMember = value; }
        }

        public string ChoiceValueMember
        {
            get { return m_stringChoiceValueMember; }
            set { m_stringChoiceValueMember = value; }
        }

        public IList Choices
        {
            get { return m_Choices; }
            set { m_Choices = value; }
        }

        public object SelectedValue
        {
            get { return m_SelectedValue; }
            set { m_SelectedValue = value; }
        }

        #endregion Properties

        #region Private members

        /// <summary>
        /// Measures one capital letter in the list font and truncates the float height to whole
        /// pixels; each call creates a new Graphics and disposes it at once.
        /// </summary>
        private int GetListBoxItemHeight()
        {
            using (Graphics gridGraphics = this.CreateGraphics())
            {
                SizeF size = gridGraphics.MeasureString("A", this.ListBox.Font);
                int height = (int)size.Height;

                return height;
            }
        }

        #endregion Private members

        #region Event handlers

        /// <summary>
        /// Closes on any click, so a mouse pick is reported through the flag already set in
        /// MouseDown.
        /// </summary>
        private void listBoxList_Click(object sender, EventArgs e)
        {
            EditorService.CloseDropDown();
        }

        private void listBoxList_MouseDown(object sender, MouseEventArgs e)
        {
            m_userMadeSelection = true;
        }

        private void listBoxList_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape only clears the flag; it does not call CloseDropDown here.
            if (e.KeyCode == Keys.Escape)
            {
                m_userMadeSelection = false;
            }
            else if ((e.KeyCode == Keys.Down) && (e.Modifiers == Keys.Alt))
            {
                m_userMadeSelection = false;
                EditorService.CloseDropDown();
            }
        }

        private void listBoxList_KeyUp(object sender, KeyEventArgs e)
        {
            if ((e.KeyCode == Keys.Return) ||
                (e.KeyCode == Keys.Menu))
            {
                m_userMadeSelection = true;
            }
        }

        /// <summary>
        /// Repaints the list and the control only once they are hosted inside a form.
        /// </summary>
        private void PropertyGridDropDownControl_Load(object sender, EventArgs e)
        {
            if (this.ParentForm != null)
            {
                ListBox.Refresh();
                this.Refresh();
            }
        }

        private void PropertyGridDropDownControl_ParentChanged(object sender, EventArgs e)
        {
            if ((this.Parent != null) &&
                (this.ParentForm != null))
            {
                this.ParentForm.TopMost = false;
            }
        }

        private void PropertyGridDropDownControl_VisibleChanged(object sender, EventArgs e)
        {
            if (this.ParentForm != null)
            {
                this.ParentForm.TopMost = false;
            }
        }

        #endregion Event handlers

        #region Overridden methods

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                    if (components != null)
                    {
                        components.Dispose();
                    }
            }

            base.Dispose(disposing);
        }

        #endregion Overridden methods

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PropertyGridDropDownControl));
            this.listBoxList = new Syrofen.Framework.Windows.Forms.Components.ListBoxEx();
            this.SuspendLayout();
            // 
            // listBoxList
            // 
            this.listBoxList.AccessibleDescription = ((string)(resources.GetObject("listBoxList.AccessibleDescription")));
            this.listBoxList.AccessibleName = ((string)(resources.GetObject("listBoxList.AccessibleName")));
            this.listBoxList.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("listBoxList.Anchor")));
            this.listBoxList.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("listBoxList.BackgroundImage")));
            this.listBoxList.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listBoxList.ColumnWidth = ((int)(resources.GetObject("listBoxList.ColumnWidth")));
            this.listBoxList.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("listBoxList.Dock")));
            this.listBoxList.Enabled = ((bool)(resources.GetObject("listBoxList.Enabled")));
            this.listBoxList.Font = ((System.Drawing.Font)(resources.GetObject("listBoxList.Font")));
            this.listBoxList.HorizontalExtent = ((int)(resources.GetObject("listBoxList.HorizontalExtent")));
            this.listBoxList.HorizontalScrollbar = ((bool)(resources.GetObject("listBoxList.HorizontalScrollbar")));
            this.listBoxList.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("listBoxList.ImeMode")));
            this.listBoxList.IntegralHeight = ((bool)(resources.GetObject("listBoxList.IntegralHeight")));
            this.listBoxList.ItemHeight = ((int)(resources.GetObject("listBoxList.ItemHeight")));
            this.listBoxList.Location = ((System.Drawing.Point)(resources.GetObject("listBoxList.Location")));
            this.listBoxList.Name = "listBoxList";
            this.listBoxList.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("listBoxList.RightToLeft")));
            this.listBoxList.ScrollAlwaysVisible = ((bool)(resources.GetObject("listBoxList.ScrollAlwaysVisible")));
            this.listBoxList.Size = ((System.Drawing.Size)(resources.GetObject("listBoxList.Size")));
            this.listBoxList.TabIndex = ((int)(resources.GetObject("listBoxList.TabIndex")));
            this.listBoxList.Visible = ((bool)(resources.GetObject("listBoxList.Visible")));
            this.listBoxList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listBoxList_KeyDown);
            this.listBoxList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listBoxList_MouseDown);
            this.listBoxList.KeyUp += new System.Windows.Forms.KeyEventHandler(this.listBoxList_KeyUp);
            this.listBoxList.Click += new System.EventHandler(this.listBoxList_Click);
            // 
            // PropertyGridDropDownControl
            // 
            this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
            this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.listBoxList);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "PropertyGridDropDownControl";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.ResumeLayout(false);

        }
        #endregion Component Designer generated code
    }
}
