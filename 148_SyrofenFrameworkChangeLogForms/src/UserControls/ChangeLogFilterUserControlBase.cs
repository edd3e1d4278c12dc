/*
 * IsLoaded is set by LoadControl and cleared by UnloadUserControl. ShouldCommit relies on it, so
 * derived panels commit only what the user has seen. The search, commit, worker and load-click
 * hooks are empty here, and each panel overrides those that match the buttons it enables. The two
 * Use…LoadButton properties switch the tool strip items on or off and hide the whole strip when
 * neither is available. Panels report changes through OnItemsChanged, which raises ItemsChanged.
 */
using System;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.ChangeLog.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;

namespace Syrofen.Framework.ChangeLog.Forms.UserControls
{
    /// <summary>
    /// Base of the change-log filter panels that the filter form shows one at a time: each is
    /// loaded with its filter's control model the first time it is shown, and holds a tool strip
    /// with a load button (the element filters) or a split load button whose default item reloads
    /// the unique values and whose other item retrieves all available values (the other lists).
    /// </summary>
    public class ChangeLogFilterUserControlBase : SyrofenUserControl
    {
        #region Constructors

        public ChangeLogFilterUserControlBase()
        {
            InitializeComponent();
        }

        #endregion

        #region Events

        /// <summary>
        /// Subclasses raise this only through OnItemsChanged.
        /// </summary>
        public event ItemsChangedEventHandler ItemsChanged;

        #endregion

        #region Public methods

        /// <summary>
        /// Loads the panel with its filter's model; true when the panel was bound here, so that no
        /// further refresh is needed.
        /// </summary>
        public virtual bool LoadControl(ChangeLogFilterUserControlModel model)
        {
            // IsLoaded is set only after LoadUserControl returns, so a load that throws leaves the
            // panel counted as unloaded.
            LoadUserControl(model);
            IsLoaded = true;
            return true;
        }

        /// <summary>
        /// Clearing IsLoaded makes ShouldCommit skip this panel until LoadControl runs again.
        /// </summary>
        public override void UnloadUserControl()
        {
            base.UnloadUserControl();
            IsLoaded = false;
        }

        /// <summary>
        /// These empty hooks let panels without search, pending edits or background work skip
        /// overriding them.
        /// </summary>
        public virtual void ClearSearch()
        {
        }

        public virtual void CommitUserControl()
        {
        }

        public virtual void CancelWorker()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Only LoadControl and UnloadUserControl set this.
        /// </summary>
        public bool IsLoaded { get; private set; }

        /// <summary>
        /// This base runs no background work, so it reports false. Panels that run a worker
        /// override it.
        /// </summary>
        public virtual bool IsBusy
        {
            get { return false; }
        }

        /// <summary>
        /// Available is used rather than Visible because a ToolStripItem reports Visible as false
        /// whenever its parent is not shown. Available returns the item's own setting.
        /// </summary>
        public bool UseLoadButton
        {
            get { return toolStripButtonLoad.Available; }
            set
            {
                toolStripButtonLoad.Available = value;
                UpdateToolStripVisibility();
            }
        }

        public bool UseAlternativeLoadButton
        {
            get { return toolStripDropDownButtonLoad.Available; }
            set
            {
                toolStripDropDownButtonLoad.Available = value;
                UpdateToolStripVisibility();
            }
        }

        /// <summary>
        /// This is null when no model is bound or the bound one is of another type; ShouldCommit
        /// checks for that.
        /// </summary>
        protected ChangeLogFilterUserControlModel ChangeLogFilterUserControlModel
        {
            get { return UserControlModel as ChangeLogFilterUserControlModel; }
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// A panel commits only once it has been loaded: an unvisited filter keeps its values.
        /// </summary>
        protected bool ShouldCommit()
        {
            return IsLoaded && ChangeLogFilterUserControlModel != null;
        }

        protected void OnItemsChanged(ItemsChangedEventArgs e)
        {
            if (ItemsChanged != null)
            {
                ItemsChanged(this, e);
            }
        }

        /// <summary>
        /// The split button displays only an image, so its localised text goes into the tooltip.
        /// </summary>
        protected override void InitializeText()
        {
            toolStripButtonLoad.Text = TextManager.Current[toolStripButtonLoad.Name];
            toolStripDropDownButtonLoad.ToolTipText = TextManager.Current[toolStripDropDownButtonLoad.Name];
            uniqueValuesToolStripMenuItem.Text = TextManager.Current[uniqueValuesToolStripMenuItem.Name];
            getAllAvailableUniqueValuesToolStripMenuItem.Text = TextManager.Current[getAllAvailableUniqueValuesToolStripMenuItem.Name];
        }

        /// <summary>
        /// These handlers do nothing by default. A panel overrides the ones for the buttons it
        /// makes available.
        /// </summary>
        protected virtual void toolStripButtonLoad_Click(object sender, EventArgs e)
        {
        }

        protected virtual void uniqueValuesToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        protected virtual void getAllAvailableUniqueValuesToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        #endregion

        #region Private methods

        /// <summary>
        /// For example, setting both UseLoadButton and UseAlternativeLoadButton to false hides the
        /// strip. Setting either one to true shows it again.
        /// </summary>
        private void UpdateToolStripVisibility()
        {
            toolStripElementIDLabels.Visible = toolStripButtonLoad.Available || toolStripDropDownButtonLoad.Available;
        }

        /// <summary>
        /// A click on the main part of the split button performs its default item. This base never
        /// assigns DefaultItem, so a panel must set it for that click to do anything.
        /// </summary>
        private void toolStripDropDownButtonLoad_ButtonClick(object sender, EventArgs e)
        {
            if (toolStripDropDownButtonLoad.DefaultItem != null)
            {
                toolStripDropDownButtonLoad.DefaultItem.PerformClick();
            }
        }

        #endregion

        #region Designer

        /// <summary>
        /// These are protected so that derived panels can show, hide and handle the load controls.
        /// </summary>
        protected ToolStrip toolStripElementIDLabels;
        protected ToolStripButton toolStripButtonLoad;
        protected ToolStripSplitButton toolStripDropDownButtonLoad;
        protected ToolStripMenuItem uniqueValuesToolStripMenuItem;
        protected ToolStripMenuItem getAllAvailableUniqueValuesToolStripMenuItem;

        private void InitializeComponent()
        {
            this.toolStripElementIDLabels = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonLoad = new System.Windows.Forms.ToolStripButton();
            this.toolStripDropDownButtonLoad = new System.Windows.Forms.ToolStripSplitButton();
            this.uniqueValuesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.getAllAvailableUniqueValuesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripElementIDLabels.SuspendLayout();
            this.SuspendLayout();
            this.toolStripElementIDLabels.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripElementIDLabels.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonLoad,
            this.toolStripDropDownButtonLoad});
            this.toolStripElementIDLabels.Location = new System.Drawing.Point(0, 0);
            this.toolStripElementIDLabels.Name = "toolStripElementIDLabels";
            this.toolStripElementIDLabels.Size = new System.Drawing.Size(210, 25);
            this.toolStripElementIDLabels.TabIndex = 0;
            this.toolStripButtonLoad.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonLoad.Name = "toolStripButtonLoad";
            this.toolStripButtonLoad.Click += new System.EventHandler(this.toolStripButtonLoad_Click);
            this.toolStripDropDownButtonLoad.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDropDownButtonLoad.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.uniqueValuesToolStripMenuItem,
            this.getAllAvailableUniqueValuesToolStripMenuItem});
            this.toolStripDropDownButtonLoad.Name = "toolStripDropDownButtonLoad";
            this.toolStripDropDownButtonLoad.ButtonClick += new System.EventHandler(this.toolStripDropDownButtonLoad_ButtonClick);
            this.uniqueValuesToolStripMenuItem.Name = "uniqueValuesToolStripMenuItem";
            this.uniqueValuesToolStripMenuItem.Click += new System.EventHandler(this.uniqueValuesToolStripMenuItem_Click);
            this.getAllAvailableUniqueValuesToolStripMenuItem.Name = "getAllAvailableUniqueValuesToolStripMenuItem";
            this.getAllAvailableUniqueValuesToolStripMenuItem.Click += new System.EventHandler(this.getAllAvailableUniqueValuesToolStripMenuItem_Click);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripElementIDLabels);
            this.Name = "ChangeLogFilterUserControlBase";
            this.Size = new System.Drawing.Size(210, 270);
            this.toolStripElementIDLabels.ResumeLayout(false);
            this.toolStripElementIDLabels.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
