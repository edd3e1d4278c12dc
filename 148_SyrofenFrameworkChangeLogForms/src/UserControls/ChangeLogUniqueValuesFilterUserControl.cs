/*
 * A filter panel that hosts one docked unique-values control and forwards its lifecycle calls to
 * it. ClearSearch and RefreshUserControl pass through only once this panel IsLoaded.
 * CommitUserControl passes through only when the base ShouldCommit allows it, and CancelWorker
 * passes through unconditionally. InitializeBindings loads the child with a new unique-values
 * model, and ItemsChanged raised by the child is re-raised from this panel. The two menu handlers
 * mark the child as needing refresh, then ask it to reload either every available value or only
 * the current ones.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.ChangeLog;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Support.Support;

namespace Syrofen.Framework.ChangeLog.Forms.UserControls
{
    public class ChangeLogUniqueValuesFilterUserControl : ChangeLogFilterUserControlBase
    {
        #region Constructors

        public ChangeLogUniqueValuesFilterUserControl()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Methods

        public override void ClearSearch()
        {
            if (IsLoaded)
            {
                changeLogUniqueValuesUserControl.ClearSearch();
            }
        }

        public override void CommitUserControl()
        {
            if (ShouldCommit())
            {
                changeLogUniqueValuesUserControl.CommitUserControl();
            }
        }

        public override void RefreshUserControl()
        {
            if (IsLoaded)
            {
                changeLogUniqueValuesUserControl.RefreshUserControl();
            }
        }

        public override void CancelWorker()
        {
            // Unlike the other forwards, this has no loaded check, so it reaches the child
            // whatever state this panel is in.
            changeLogUniqueValuesUserControl.CancelWorker();
        }

        #endregion Methods

        #region Properties

        public bool ShowSearchBox
        {
            get { return changeLogUniqueValuesUserControl.ShowSearchBox; }
            set { changeLogUniqueValuesUserControl.ShowSearchBox = value; }
        }

        /// <summary>
        /// Read-only here; the menu handlers below set it on the child directly.
        /// </summary>
        public bool RequiresRefresh
        {
            get { return changeLogUniqueValuesUserControl.RequiresRefresh; }
        }

        public override bool IsBusy
        {
            get { return changeLogUniqueValuesUserControl.IsBusy; }
        }

        #endregion Properties

        #region Protected functions

        protected override void InitializeBindings()
        {
            // The lighter refresh item, not the full reload item, is the one chosen as default.
            toolStripDropDownButtonLoad.DefaultItem = uniqueValuesToolStripMenuItem;

            // Each call passes a newly created model to the child.
            changeLogUniqueValuesUserControl.LoadUserControl(ChangeLogFilterUserControlModel.NewChangeLogUniqueValuesControlModel());
        }

        protected override void InitializeVisually()
        {
            // The list is assigned to toolStripElementIDLabels, but the index set below is on
            // toolStripDropDownButtonLoad; the refresh icon is the list's only image, so index 0
            // refers to it.
            ImageList imageList = new ImageList();
            toolStripElementIDLabels.ImageList = imageList;
            imageList.Images.Add(((Icon)GraphicResourceManager.Current["refresh"]));

            toolStripDropDownButtonLoad.ImageIndex = 0;
        }

        private void changeLogUniqueValuesUserControlActions_ItemsChanged(object aobject, Syrofen.Framework.Adapting.ItemsChangedEventArgs e)
        {
            // Re-raised through the base OnItemsChanged with the same arguments, so listeners on
            // this panel see the child's change.
            OnItemsChanged(e);
        }

        #endregion Protected functions

        #region Private functions

        /// <summary>
        /// Refresh names and unique values of columns.  Ideal after the database is updated.  Makes you rebuild the filter
        /// </summary>
        protected override void getAllAvailableUniqueValuesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Checks the child's own IsLoaded, not this panel's as ClearSearch and
            // RefreshUserControl do.
            if (changeLogUniqueValuesUserControl.IsLoaded)
            {
                // The flag is set before the reload call, so the child already reports
                // RequiresRefresh as true while it runs.
                changeLogUniqueValuesUserControl.RequiresRefresh = true;
                changeLogUniqueValuesUserControl.GetAllAvailableUniqueValues();
            }
        }

        /// <summary>
        /// Refresh unique values of columns and how many take place for a specific element.  Ideal after the user adds a specific element
        /// </summary>
        protected override void uniqueValuesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (changeLogUniqueValuesUserControl.IsLoaded)
            {
                changeLogUniqueValuesUserControl.RequiresRefresh = true;
                changeLogUniqueValuesUserControl.RefreshUniqueValues();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container is released only on managed disposal; base disposal runs in every
            // case.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Protected, so derived controls can reach the hosted child directly.
        /// </summary>
        protected ChangeLogUniqueValuesUserControl changeLogUniqueValuesUserControl;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.changeLogUniqueValuesUserControl = new Syrofen.Framework.ChangeLog.Forms.UserControls.ChangeLogUniqueValuesUserControl();
            this.SuspendLayout();
            // 
            // changeLogUniqueValuesUserControl
            // 
            this.changeLogUniqueValuesUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.changeLogUniqueValuesUserControl.SyrofenContainerControlModel = null;
            this.changeLogUniqueValuesUserControl.Location = new System.Drawing.Point(0, 25);
            this.changeLogUniqueValuesUserControl.Name = "changeLogUniqueValuesUserControl";
            this.changeLogUniqueValuesUserControl.ShowSearchBox = true;
            this.changeLogUniqueValuesUserControl.Size = new System.Drawing.Size(210, 245);
            this.changeLogUniqueValuesUserControl.SupportsUniqueValueRebuild = false;
            this.changeLogUniqueValuesUserControl.TabIndex = 1;
            this.changeLogUniqueValuesUserControl.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.changeLogUniqueValuesUserControlActions_ItemsChanged);
            // 
            // ChangeLogUniqueValuesFilterUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.changeLogUniqueValuesUserControl);
            this.Name = "ChangeLogUniqueValuesFilterUserControl";
            this.Controls.SetChildIndex(this.changeLogUniqueValuesUserControl, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion Designer

        #endregion Private functions
    }
}
