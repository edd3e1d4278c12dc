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
    internal class ComboButton : UserControl, IDataGridViewComboBoxEditingControl
    {
        public event EventHandler<DropDownShowingEventArgs> DropDownShowing;

        #region Constructor

        public ComboButton()
        {
            InitializeComponent();

            innerComboBox.SelectedIndexChanged += new EventHandler(innerComboBox_SelectedIndexChanged);
            innerComboBox.SelectionChangeCommitted += new EventHandler(innerComboBox_SelectionChangeCommitted);
            innerComboBox.DropDown += new EventHandler(innerComboBox_DropDown);
            innerComboBox.TextChanged += new EventHandler(innerComboBox_TextChanged);
            innerComboBox.LostFocus += new EventHandler(HandleInnerComboBox_LostFocus);
            innerComboBox.DataSourceChanged += new EventHandler(innerComboBox_DataSourceChanged);
            innerComboBox.PostSelectedIndexChanged += new EventHandler<EventArgs>(innerComboBox_PostSelectedIndexChanged);

            // Keeps WinForms focus validation off for the inner combo, so moving focus into or out
            // of it does not raise Validating or Validated.
            innerComboBox.CausesValidation = false;
        }

        #endregion

        #region Event Handlers

        private void innerComboBox_DataSourceChanged(object sender, EventArgs e)
        {
            // A rebind is not a user edit, so the grid is told the current cell is not dirty.
            // EditingControlDataGridView must already be set, or this throws.
            EditingControlDataGridView.NotifyCurrentCellDirty(false);
        }

        private void innerComboBox_PostSelectedIndexChanged(object sender, EventArgs e)
        {
            EditingControlDataGridView.NotifyCurrentCellDirty(false);
        }

        /// <summary>
        /// A pick from the list is not typing, so it clears the typed-text flag. HasTextChanged
        /// then stays false until the user types again.
        /// </summary>
        private void innerComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Any time we change our index via dropdown or autopopulate we want to set this to false.
            m_hasTextChangedFired = false;
        }

        private void innerComboBox_TextChanged(object sender, EventArgs e)
        {
            // Text changes made while IsUpdatingDataSource is set are programmatic and must not
            // count as user edits.
            if (IsUpdatingDataSource)
            {
                return;
            }

            m_hasTextChangedFired = true;
        }

        /// <summary>
        /// Raises EditingControlLostFocus only in editable mode, and only when typed text differs
        /// from the baseline. Pick-only combos never raise it; their choices reach the grid through
        /// SelectionChangeCommitted.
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
            // Both conditions are needed. With baseline "Red", typing "Redd" and deleting back to
            // "Red" sets the flag but the text is equal, so this is false. Picking "Blue" from the
            // list clears the flag, so this is false too.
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
            // Commits that happen while the control is filled or given a value programmatically
            // are not forwarded.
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

        private void button_Click(object sender, EventArgs e)
        {
            // With no ButtonClick subscriber the click does nothing, and focus is not moved back
            // to the combo.
            if (ButtonClick != null)
            {
                ComboButtonEventArgs args = new ComboButtonEventArgs(innerComboBox.Text); // Should have already been commited.

                ButtonClick(this, args);

                // Text replaces the whole value of the edit text, not only the highlighted
                // part.
                if (args.Handled)
                {
                    innerComboBox.Text = args.Text;
                }

                innerComboBox.Focus();
            }
        }

        #endregion

        #region Overrides of Protected Methods

        /// <summary>
        /// Height is always forced to 18 and width to at least 40, whatever the grid requests: a 30
        /// x 22 request becomes 40 x 18.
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
        /// Remove the button for a certain set of combo-buttons.
        /// </summary>
        internal void RemoveButton()
        {
            button.Visible = false;
            // 25 is the button's designed width, so the combo takes over the space the hidden
            // button leaves.
            innerComboBox.Width += 25;
        }

        /// <summary>
        /// For initting a combo box to a dataSource, not to be used by subsequent calls.  Calling it a second
        /// time would be too time and memory intensive.
        /// </summary>
        /// <param name="dataSourceArg"></param>
        /// <param name="displayMember"></param>
        /// <param name="valueMember"></param>
        public void InitializeDataSource(object dataSourceArg, string displayMember, string valueMember)
        {
            // Serializes the Initialize methods per instance, since they share the
            // IsUpdatingDataSource flag.
            lock (m_lockObject)
            {
                BeginUpdate();
                try
                {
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
                    // An empty IList is bound as null. Only IList sources are checked; other empty
                    // collections are bound as given.
                    if (list != null && list.Count == 0)
                    {
                        data = null;
                    }

                    DataSource = data;
                }
                finally
                {
                    // Runs even if binding throws, so the update flag is always cleared.
                    // EditingControlDataGridView must be set before this call.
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
            // Null clears the selection instead of being assigned as a SelectedValue.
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
                        // A null read-back means no item carries the value. Editable mode then
                        // shows its ToString text; pick-only mode leaves nothing selected.
                        if (SelectedValue == null)
                        {
                            Text = selectedValue.ToString();
                        }

                        // Baseline for HasTextChanged, taken after any fallback text is written,
                        // so the shown value itself never counts as an edit.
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

                    // Cleared in finally so a throwing assignment never leaves
                    // IsUpdatingDataSource set, which would stop user edits from being tracked.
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
            // A plain flag, not a counter: an inner Begin/End pair would clear it while an outer
            // update is still running.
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
                // DropDownList allows only list items; DropDown allows free text, which is what
                // the text-change tracking watches.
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
        protected System.Windows.Forms.Button button;
        protected DataGridViewComboBoxEditingControlEx innerComboBox;

        #region DataGridViewComboBoxEditingControlEx Events

        public event EventHandler<ComboButtonEventArgs> ButtonClick;

        /// <summary>
        /// Text starts as the combo's current text. A handler sets Handled to have its Text written
        /// back into the combo.
        /// </summary>
        public sealed class ComboButtonEventArgs : EventArgs
        {
            public string Text;
            public bool Handled;

            public ComboButtonEventArgs(string text)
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
            this.button = new System.Windows.Forms.Button();
            this.innerComboBox = new DataGridViewComboBoxEditingControlEx();
            this.SuspendLayout();
            // 
            // button
            // 
            this.button.Dock = System.Windows.Forms.DockStyle.Right;
            this.button.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.button.Location = new System.Drawing.Point(200, 100);
            this.button.MaximumSize = new System.Drawing.Size(1000, 20);
            this.button.MinimumSize = new System.Drawing.Size(0, 18);
            this.button.Name = "button";
            this.button.Size = new System.Drawing.Size(25, 20);
            this.button.TabIndex = 2;
            this.button.Text = "...\r\n";
            this.button.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.button.UseVisualStyleBackColor = true;
            this.button.Click += new System.EventHandler(this.button_Click);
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
            this.innerComboBox.Size = new System.Drawing.Size(95, 20);
            this.innerComboBox.TabIndex = 1;
            this.innerComboBox.TabStop = false;
            // 
            // ComboButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.innerComboBox);
            this.Controls.Add(this.button);
            this.Name = "ComboButton";
            this.Size = new System.Drawing.Size(122, 20);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
