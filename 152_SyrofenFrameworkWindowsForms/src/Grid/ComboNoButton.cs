using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Support;

namespace Syrofen.Framework.Windows.Forms.Grid
{
    /// <summary>
    /// A combo box is intersperssed among regular grid text boxes.  It can be editable or pick-only.  It works
    /// properly in these situations:
    /// 1. When you're changing the combo box value and press Tab
    /// 2. When you're changing the combo box value and change your mind, and press Escape
    /// 3. When you're changing the combo box value and want to hit \n
    /// 4. When you're changing the combo box value and you then press left and right arrows, and the text changes -- Escape word and char
    /// 5. From autopopulate -- doesn't set "dirty" bit on grid when setting the value programmatically from an app
    /// 6. When you pop open a combo box and choose an item using the mouse or cursor, it should mark the dirty bit without leaving the cell.
    /// 7. Does not clear the undo after an auto applied action
    /// 8. When the user has changed the combo's selected value, and WITHOUT EDITING THE TEXT, they return to the combo and hit the drop down list,
    ///    the value does not change.
    /// </summary>
    internal class ComboNoButton : UserControl, IDataGridViewComboBoxEditingControl
    {
        public event EventHandler<DropDownShowingEventArgs> DropDownShowing;

        #region Constructor

        public ComboNoButton()
        {
            InitializeComponent();
                       
            innerComboBox.SelectionChangeCommitted += new EventHandler(innerComboBox_SelectionChangeCommitted);
            innerComboBox.SelectedIndexChanged += new EventHandler(innerComboBox_SelectedIndexChanged);
            innerComboBox.DropDown += new EventHandler(innerComboBox_DropDown);
            innerComboBox.TextChanged += new EventHandler(innerComboBox_TextChanged);
            innerComboBox.LostFocus += new EventHandler(HandleInnerComboBox_LostFocus);
            innerComboBox.DataSourceChanged += new EventHandler(innerComboBox_DataSourceChanged);
            innerComboBox.PostSelectedIndexChanged += new EventHandler<EventArgs>(innerComboBox_PostSelectedIndexChanged);

            // Keeps WinForms focus validation off for the inner combo, so focus moves do not raise
            // Validating or Validated for it.
            innerComboBox.CausesValidation = false;
        }

        #endregion

        #region Event Handlers

        private void innerComboBox_DataSourceChanged(object sender, EventArgs e)
        {
            // Rebinding is not a user edit, so the current cell is reported not dirty.
            // EditingControlDataGridView must already be set, or this throws.
            EditingControlDataGridView.NotifyCurrentCellDirty(false);
        }

        private void innerComboBox_PostSelectedIndexChanged(object sender, EventArgs e)
        {
            // Every PostSelectedIndexChanged from the inner control likewise reports the cell as
            // not dirty.
            EditingControlDataGridView.NotifyCurrentCellDirty(false);
        }

        /// <summary>
        /// Choosing from the list is not typing, so the typed-text flag is cleared until the user
        /// types again.
        /// </summary>
        private void innerComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Any time we change our index via dropdown or autopopulate we want to set this to false.
            m_hasTextChangedFired = false;
        }

        private void innerComboBox_TextChanged(object sender, EventArgs e)
        {
            // Programmatic text changes during an update must not arm the lost-focus notification.
            if (IsUpdatingDataSource)
            {
                return;
            }

            m_hasTextChangedFired = true;
        }

        /// <summary>
        /// Only editable combos with typed text that differs from the baseline raise
        /// EditingControlLostFocus; pick-only choices arrive through SelectionChangeCommitted.
        /// </summary>
        protected void HandleInnerComboBox_LostFocus(object sender, EventArgs e)
        {
            if (!HasTextChanged())
            {
                return;
            }

            if (!PickOnly)
            {
                OnEditingControlLostFocus(e);
            }
        }

        private bool HasTextChanged()
        {
            // Example: baseline "Red", the user types "Reds" then deletes back to "Red". The flag
            // is set but the text matches, so no change is reported.
            return m_hasTextChangedFired && (Text != m_textBefore);
        }

        private void OnEditingControlLostFocus(EventArgs e)
        {
            if (EditingControlLostFocus != null)
            {
                EditingControlLostFocus(this, e);
            }
        }

        private void innerComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Commits raised while filling or setting a value programmatically are swallowed.
            if (IsUpdatingDataSource)
            {
                return;
            }
            
            OnSelectionChangeCommitted(e);
        }

        private void OnSelectionChangeCommitted(EventArgs e)
        {
            if (SelectionChangeCommitted != null)
            {
                SelectionChangeCommitted(this, e);
            }
        }

        private void innerComboBox_DropDown(object sender, EventArgs e)
        {
            OnDropDownShowing(new DropDownShowingEventArgs());
        }

        private void OnDropDownShowing(DropDownShowingEventArgs e)
        {
            if (DropDownShowing != null)
            {
                DropDownShowing(this, e);
            }
        }

        public override string Text // Exposing base class Text property here to be consistent with the rest of the implementation.
        {
            get
            {
                return innerComboBox.Text;
            }

            set
            {
                innerComboBox.Text = value;
            }
        }

        public object DataSource
        {
            get { return innerComboBox.DataSource; }

            protected set { innerComboBox.DataSource = value; }
        }

        public object SelectedValue
        {
            get { return innerComboBox.SelectedValue; }

            protected set { innerComboBox.SelectedValue = value; }
        }

        public int SelectedIndex
        {
            get { return innerComboBox.SelectedIndex; }

            protected set { innerComboBox.SelectedIndex = value; }
        }

        public string DisplayMember
        {
            get { return innerComboBox.DisplayMember; }

            protected set { innerComboBox.DisplayMember = value; }
        }

        public string ValueMember
        {
            get { return innerComboBox.ValueMember; }

            protected set { innerComboBox.ValueMember = value; }
        }
        #endregion

        #region Overrides of Protected Methods

        /// <summary>
        /// Height is fixed at 18 and width raised to at least 40: a request of 25 x 24 becomes 40 x
        /// 18.
        /// </summary>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // Ensure the buttons width is at least 40
            base.SetBoundsCore(x, y, Math.Max(40, width), 18, specified);
        }

        #endregion

        #region IDataGridViewComboBoxEditingControl Implementation

        /// <summary>
        /// Does nothing, so the interface's undo clearing never reaches the inner combo.
        /// </summary>
        public void ClearUndo()
        {
        }

        #endregion

        #region Private Implementation

        /// <summary>
        /// For initting a combo box to a dataSource, not to be used by subsequent calls.  Calling it a second
        /// time would be too time and memory intensive.
        /// </summary>
        /// <param name="dataSourceArg"></param>
        /// <param name="displayMember"></param>
        /// <param name="valueMember"></param>
        public void InitializeDataSource(object dataSourceArg, string displayMember, string valueMember)
        {
            // Serializes the Initialize methods on this instance, since they share the
            // IsUpdatingDataSource flag.
            lock (m_lockObject)
            {
                BeginUpdate();
                try
                {
                    // Assigned only when different, so an unchanged member name does not hit the
                    // setter again.
                    if (DisplayMember != displayMember)
                    {
                        DisplayMember = displayMember;
                    }

                    if (ValueMember != valueMember)
                    {
                        ValueMember = valueMember;
                    }

                    object data = dataSourceArg;
                    IList list = data as IList;
                    // An empty IList binds as null; sources that are not an IList are bound
                    // unchanged, even when empty.
                    if (list != null && list.Count == 0)
                    {
                        data = null;
                    }

                    DataSource = data;
                }
                finally
                {
                    // Runs even if binding throws, so the update flag is always cleared.
                    // EditingControlDataGridView must be set first.
                    EditingControlDataGridView.NotifyCurrentCellDirty(false);
                    EndUpdate();
                }
            }
        }

        /// <summary>
        /// For initing a combo box to a selectedValue, probably called many times, most often when
        /// selectRow is called in the grid.
        /// </summary>
        /// <param name="selectedValue"></param>
        public void InitializeSelectedValue(object selectedValue)
        {
            // Null takes the clearing path rather than being assigned to SelectedValue.
            if (selectedValue == null)
            {
                InitializeNoSelectedValue();
                return;
            }

            lock (m_lockObject)
            {
                BeginUpdate();
                try
                {
                    SelectedValue = selectedValue;

                    // ZAR 25595: if we didn't find it in the collection, add the non-compliant text anyway so the user sees it in the cell.
                    if (!PickOnly)
                    {
                        // Null after the assignment means no item matched. Editable mode shows the
                        // raw value's ToString text; pick-only mode shows no selection.
                        if (SelectedValue == null)
                        {
                            Text = selectedValue.ToString();
                        }

                        // Baseline taken after the fallback text is written, so the displayed
                        // value is not mistaken for a user edit.
                        m_textBefore = Text;

                        // ZAR 25476: We want to select the string always in editable mode.
                        innerComboBox.SelectionStart = 0;
                        innerComboBox.SelectionLength = innerComboBox.Text.Length;
                    }
                }
                finally
                {
                    // NOTE: Keep this in synch with Handled == true behavior as well!!
                    EditingControlDataGridView.NotifyCurrentCellDirty(false);

                    // We need to reset this because any time we do this we've just changed the selectedValue.
                    m_hasTextChangedFired = false;

                    // In finally so an exception never leaves IsUpdatingDataSource set, which
                    // would hide later user edits.
                    EndUpdate();
                }
            }
        }

        /// <summary>
        /// For initing a combo box to no selectedValue, probably called many times, most often when
        /// selectRow is called in the grid.
        /// </summary>
        private void InitializeNoSelectedValue()
        {
            lock (m_lockObject)
            {
                BeginUpdate();
                try
                {
                    SelectedIndex = -1;

                    if (!PickOnly)
                    {
                        // Baseline is whatever text remains after the selection is cleared.
                        m_textBefore = Text;

                        // ZAR 25476: We want to select the string always in editable mode.
                        innerComboBox.SelectionStart = 0;
                        innerComboBox.SelectionLength = innerComboBox.Text.Length;
                    }
                }
                finally
                {
                    // NOTE: Keep this in synch with Handled == true behavior as well!!
                    EditingControlDataGridView.NotifyCurrentCellDirty(false);

                    // We need to reset this because any time we do this we've just changed the selectedValue.
                    m_hasTextChangedFired = false;

                    EndUpdate();
                }
            }
        }

        private delegate void ChangeComboBoxTextInvoker(object selectedValue);

        // Used by setting DataSource, SelectedValue, and SelectedRow
        protected void BeginUpdate()
        {
            // A plain flag, not a counter: a nested Begin/End pair would clear it before the outer
            // update finishes.
            IsUpdatingDataSource = true;
        }

        // Used by setting DataSource, SelectedValue, and SelectedRow
        protected void EndUpdate()
        {
            IsUpdatingDataSource = false;
        }

        public bool IsUpdatingDataSource { get; protected set; }

        private object m_lockObject = new object();

        #endregion

        #region Public Properties

        public bool PickOnly
        {
            get
            {
                return m_pickOnly;
            }
            set
            {
                m_pickOnly = value;
                // DropDownList allows only list items; DropDown allows typed text, the only case
                // that raises EditingControlLostFocus.
                innerComboBox.DropDownStyle = m_pickOnly ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
            }
        }

        public System.Windows.Forms.DataGridView EditingControlDataGridView
        {
            get
            {
                return innerComboBox.EditingControlDataGridView;
            }

            set
            {
                innerComboBox.EditingControlDataGridView = value;
            }
        }

        #endregion

        #region Private and Protected Fields

        protected bool m_pickOnly = false;

        private bool m_hasTextChangedFired;
        private string m_textBefore;

        private System.ComponentModel.IContainer components;
        protected DataGridViewComboBoxEditingControlEx innerComboBox;

        #region DataGridViewComboBoxEditingControlEx Events

        public sealed class ComboNoButtonEventArgs : EventArgs
        {
            public string Text;
            public bool Handled;

            public ComboNoButtonEventArgs(string text)
            {
                Text = text;
            }
        }

        public event EventHandler<EventArgs> SelectionChangeCommitted;

        public event EventHandler<EventArgs> EditingControlLostFocus;

        #endregion

        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.innerComboBox = new DataGridViewComboBoxEditingControlEx();
            this.SuspendLayout();
            // 
            // innerComboBox
            // 
            this.innerComboBox.Dock = System.Windows.Forms.DockStyle.Left;
            this.innerComboBox.EditingControlDataGridView = null;
            this.innerComboBox.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.innerComboBox.EditingControlFormattedValue = "";
            this.innerComboBox.EditingControlRowIndex = 0;
            this.innerComboBox.EditingControlValueChanged = false;
            this.innerComboBox.FormattingEnabled = true;
            this.innerComboBox.Location = new System.Drawing.Point(0, 0);
            this.innerComboBox.Name = "innerComboBox";
            this.innerComboBox.Size = new System.Drawing.Size(122, 20);
            this.innerComboBox.TabIndex = 2;
            this.innerComboBox.TabStop = false;
            // 
            // ComboNoButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.innerComboBox);
            this.Name = "ComboNoButton";
            this.Size = new System.Drawing.Size(122, 20);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
