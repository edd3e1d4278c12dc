/*
 * Provides a toolbar of add, delete, report, graph and table buttons that works over an
 * ITableEditorModel. LoadToolStrip must run before anything else. It stores the model and flags,
 * loads the button images, subscribes to the model's PositionChanged and sets the tooltips and the
 * first enablement. From then on, every position change runs RefreshBoundControls, which
 * recomputes which buttons are enabled. Clicks are routed by each item's string Tag to the public
 * events. An Add click can be cancelled through AddClickedRequested, and for ordered models the
 * toolbar inserts or adds the row itself. Dispose removes the PositionChanged subscription.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Components
{
	using Support = Syrofen.Support.Support;
    /// <summary>
    /// A toolbar for editing a data collection.
    /// It updates its buttons when the position in the collection changes.</summary>
    public class CollectionEditorToolStripUserControl : SyrofenUserControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Designer order of the items is: drop-down add, add, delete, separator, report, graph,
        /// table (seven items). AddToolStripButton and LoadToolStrip depend on these positions.
        /// </summary>
        private ToolStripEx toolStripCollection;
        /// <summary>
        /// Hidden until SetVisuals receives drop-down items. It shares the Tag "Add" with the plain
        /// add button, so both follow the same click path.
        /// </summary>
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButtonAdd;
        private System.Windows.Forms.ToolStripButton toolStripButtonAdd;
        private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
        /// <summary>
        /// This single separator sits between the add/delete group and the other buttons. Its
        /// visibility is adjusted by several methods, and the last one called wins.
        /// </summary>
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator;
        private System.Windows.Forms.ToolStripButton toolStripButtonReport;
        private System.Windows.Forms.ToolStripButton toolStripButtonGraph;
        private System.Windows.Forms.ToolStripButton toolStripButtonTable;

        public event EventHandler ToolbarHasFocus;
        public event EventHandler ReportClicked;
        public event EventHandler GraphClicked;
        public event EventHandler DeleteClicked;
        public event EventHandler AddClicked;
        /// <summary>
        /// Raised before any Add handling. If Cancel is true after every subscriber has run, the
        /// whole Add path stops, including AddClicked.
        /// </summary>
        public event CancelEventHandler AddClickedRequested;
        public event EventHandler TableClicked;

        public CollectionEditorToolStripUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The separator is first forced visible and then hidden only when both add and delete are
        /// hidden. For example, add hidden with delete shown leaves it visible.
        /// </summary>
        public void SetNewToolbarButtonVisibility(Boolean visible)
        {
            this.toolStripButtonAdd.Visible = visible;
            this.toolStripSeparator.Visible = true;

            if (!this.toolStripButtonAdd.Visible && !this.toolStripButtonDelete.Visible)
            {
                this.toolStripSeparator.Visible = false;
            }
        }

        /// <summary>
        /// Same separator rule as SetNewToolbarButtonVisibility, evaluated after delete's
        /// visibility changes.
        /// </summary>
        public void SetDeleteToolbarButtonVisibility(Boolean visible)
        {
            this.toolStripButtonDelete.Visible = visible;
            this.toolStripSeparator.Visible = true;

            if (!this.toolStripButtonAdd.Visible && !this.toolStripButtonDelete.Visible)
            {
                this.toolStripSeparator.Visible = false;
            }
        }

        public void SetReportToolbarButtonVisibility(Boolean visible)
        {
            this.toolStripButtonReport.Visible = visible;
        }

        /// <summary>
        /// Does nothing; this toolbar is set up through LoadToolStrip instead.
        /// </summary>
        public override void LoadUserControl(SyrofenContainerControlModel amodelUserControl)
        {
        }

        /// <summary>
        /// The model and flags are stored before SetVisuals and InitializeEvents because
        /// InitializeEvents subscribes to TableModel. The table must not be null, since its Count
        /// is read below.
        /// </summary>
        public void LoadToolStrip(ITableEditorModel table, ToolStripItemCollection dropDownItems, DeleteStatusDelegate deleteStatusDelegate, Boolean allowNew, Boolean allowRemove)
        {
            TableModel = table;
            AllowNew = allowNew;
            AllowDelete = allowRemove;
            DeleteStatusDelegate = deleteStatusDelegate;
            SetVisuals(dropDownItems);
            InitializeEvents();
            InitializeText();

            // Enabled here is this user control's own Enabled, so a disabled control also keeps
            // add disabled.
            toolStripButtonAdd.Enabled = Enabled && AllowNew;
            // Thresholds at load: delete needs at least one row, graph at least two and table at
            // least three. For example, Count = 2 enables graph but not table. The delete delegate
            // is not consulted until the first refresh.
            toolStripButtonDelete.Enabled = TableModel.Count > 0 && AllowDelete;
            toolStripButtonGraph.Enabled = TableModel.Count > 1;
            toolStripButtonTable.Enabled = TableModel.Count > 2;

            // Available reflects the item's own visibility setting, for example after IsGraphable
            // and IsReportable were set false. When both are hidden, those two buttons are taken
            // off the strip.
            if(!this.toolStripButtonGraph.Available && !this.toolStripButtonReport.Available)
            {
                // With the designer's seven items still in place, the separator is kept here.
                if(this.toolStripCollection.Items.Count == 6)
                {
                    this.toolStripCollection.Items.Remove(this.toolStripSeparator);
                }
                
                this.toolStripCollection.Items.Remove(this.toolStripButtonReport);
                this.toolStripCollection.Items.Remove(this.toolStripButtonGraph);
            }
        }

        /// <summary>
        /// Null drop-down items keep the plain add button. A null delete delegate makes refreshes
        /// fall back to Count &gt; 0.
        /// </summary>
        public void LoadToolStrip(ITableEditorModel tableModel, ToolStripItemCollection dropDownItems)
        {
            LoadToolStrip(tableModel, dropDownItems, null, true, true);
        }

        public void LoadToolStrip(ITableEditorModel tableModel, Boolean allowNew, Boolean allowRemove)
        {
            LoadToolStrip(tableModel, null, null, allowNew, allowRemove);
        }

        public void LoadToolStrip(ITableEditorModel tableModel)
        {
            LoadToolStrip(tableModel, null, null, true, true);
        }

        /// <summary>
        /// Appends a button after the existing items. If LoadToolStrip had removed the shared
        /// separator, it is put back at index 2, just before delete. The new item has no Tag, so
        /// toolStripCollection_ItemClicked ignores it and only clickHandler runs.
        /// </summary>
        public ToolStripItem AddToolStripButton(String name, String toolTipText,
            String iconName, EventHandler clickHandler, bool showText = false, string text = null)
        {
            //Add the separator
            if (!this.toolStripCollection.Items.Contains(this.toolStripSeparator))
            {
                //Add in the position right before the 
                //delete button
                this.toolStripCollection.Items.Insert(2, this.toolStripSeparator);
            }

            // The resource must be an Icon; any other type makes this cast throw.
            Icon toolbarIcon = (Icon)Support.GraphicResourceManager.Current[iconName];
            // This overload creates the item with toolTipText as its text.
            ToolStripItem addButton = this.toolStripCollection.Items.Add(toolTipText, toolbarIcon.ToBitmap(), clickHandler);

            if (showText)
            {
                //Keep the text, but set the alignment
                addButton.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                addButton.TextAlign = ContentAlignment.MiddleLeft;
                addButton.ImageAlign = ContentAlignment.MiddleLeft;
            }
            else
            {
                //Clear out the text, so it's "buttoney"
                addButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            }
            // Adding any button re-shows the shared separator, overriding earlier visibility
            // calls.
            this.toolStripSeparator.Visible = true;
            
            return addButton;
        }

        /// <summary>
        /// Creates a new separator at the end, separate from the shared one, so the visibility
        /// rules above never touch it.
        /// </summary>
        public ToolStripItem AddSeparator()
        {
            ToolStripItem separator = new ToolStripSeparator();
            toolStripCollection.Items.Add(separator);

            return separator;
        }

        public override void RefreshUserControl()
        {
            RefreshBoundControls();
        }

        #region Properties

        public Boolean IsGraphable
        {
            get
            {
                return this.toolStripButtonGraph.Visible;
            }
            set
            {
                this.toolStripButtonGraph.Visible = value;
            }
        }

        public Boolean IsReportable
        {
            get
            {
                return this.toolStripButtonReport.Visible;
            }
            set
            {
                this.toolStripButtonReport.Visible = value;
            }
        }

        public Boolean IsTableable
        {
            get
            {
                return this.toolStripButtonTable.Visible;
            }
            set
            {
                this.toolStripButtonTable.Visible = value;
            }
        }

        /// <summary>
        /// A value set here lasts only until the next SetNew/SetDelete visibility call or
        /// AddToolStripButton.
        /// </summary>
        public Boolean ShowSeparator
        {
            get
            {
                return this.toolStripSeparator.Visible;
            }
            set
            {
                this.toolStripSeparator.Visible = value;
            }
        }

        public String GraphTooltipText
        {
            set
            {
                this.toolStripButtonGraph.ToolTipText = value;
            }
        }

        public String TableTooltipText
        {
            set
            {
                this.toolStripButtonTable.ToolTipText = value;
            }
        }

        /// <summary>
        /// Exposes the inner strip so callers can add or inspect items directly.
        /// </summary>
        public ToolStrip ToolStrip
        {
            get
            {
                return this.toolStripCollection;
            }
        }

        private ITableEditorModel TableModel { get; set; }

        private Boolean AllowNew { get; set; }

        private Boolean AllowDelete { get; set; }

        /// <summary>
        /// Receives the model's current position and returns whether deleting there is allowed. It
        /// is only read in RefreshBoundControls.
        /// </summary>
        public DeleteStatusDelegate DeleteStatusDelegate { get; set; }

        #endregion

        #region Methods

        //When the data in the collection has changed,
        // update all associated controls
        protected override void RefreshBoundControls()
        {
            // Delete enablement here is gated by AllowDelete, as in the initial load.
            if (DeleteStatusDelegate != null)
            {
                // Both conditions must hold. For example, if the delegate returns true but
                // AllowDelete is false, the button stays disabled.
                toolStripButtonDelete.Enabled = DeleteStatusDelegate(TableModel.Position) && AllowDelete;
            }
            else
            {
                toolStripButtonDelete.Enabled = TableModel.Count > 0 && AllowDelete;
            }
            toolStripButtonGraph.Enabled = TableModel.Count > 1;
            // On refresh the table button needs only two rows, unlike the three required at load.
            toolStripButtonTable.Enabled = TableModel.Count > 1;
        }

        /// <summary>
        /// Each call adds one more subscription; Dispose removes one.
        /// </summary>
        protected override void InitializeEvents()
        {
            TableModel.PositionChanged += new PositionChangeHandler(TableModel_PositionChanged);
        }

        /// <summary>
        /// Passing null only loads images if none are loaded yet and leaves the add buttons as they
        /// are.
        /// </summary>
        protected override void InitializeVisually()
        {
            SetVisuals(null);
        }

        protected override void InitializeText()
        {
            // Both add buttons use the same text key.
            this.toolStripButtonAdd.ToolTipText = Support.TextManager.Current["toolBarButtonNew"];
            this.toolStripDropDownButtonAdd.ToolTipText = Support.TextManager.Current["toolBarButtonNew"];
            this.toolStripButtonDelete.ToolTipText = Support.TextManager.Current["toolBarButtonDelete"];
            this.toolStripButtonReport.ToolTipText = Support.TextManager.Current["toolBarButtonReport"];
            this.toolStripButtonGraph.ToolTipText = Support.TextManager.Current["toolBarButtonGraph"];
            this.toolStripButtonTable.ToolTipText = Support.TextManager.Current["toolBarButtonTable"];
        }

        #endregion

        #region Event Handlers

        private void TableModel_PositionChanged(object aobject, PositionEventArgs apea)
        {
            RefreshBoundControls();
        }

        /// <summary>
        /// Dispatches on the clicked item's Tag as a string. A null Tag, as on items from
        /// AddToolStripButton or AddSeparator, matches no case and falls to default.
        /// </summary>
        private void toolStripCollection_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            String type = (String)e.ClickedItem.Tag;

            switch (type)
            {
                case "Add":
                    // A cancelled request breaks out before AddClicked is raised.
                    if (!OnAddClickedRequested())
                    {
                        break;
                    }

                    //For the add drop down button show its menu -> this is 
                    //populated by the associated parent controls
                    if (!e.ClickedItem.IsOnDropDown)
                    {
                        //fire toolbar handler event
                        OnToolbarHasFocus();

                        //Check for Orderable Components and Handle Insert rather 
                        //than add.  This will ensure that the component is actually
                        //added where the "add" button is clicked
                        if (TableModel is IOrderedEditorModel && TableModel is CollectionElementTableEditorModelBase)
                        {
                            // Only models that are both ordered and collection-element based are
                            // changed here. For all other models this branch adds nothing, and
                            // only the events are raised.
                            if ((TableModel as CollectionElementTableEditorModelBase).AllowInsert)
                            {
                                (TableModel as IOrderedEditorModel).InsertNew();
                            }
                            else
                            {
                                TableModel.AddNew();
                            }
                        }
                    }
                    else
                    {
                        OnToolbarHasFocus();

                        ((ToolStripDropDownButton)e.ClickedItem).ShowDropDown();
                    }

                    // Raised after any insert or add above, so subscribers see the new row.
                    OnAddClicked();
                    break;
                case "Delete":
                    OnDeleteClicked();
                    break;
                case "Report":
                    OnReportClicked();
                    break;
                case "Graph":
                    OnGraphClicked();
                    break;
                case "Table":
                    OnTableClicked();
                    break;
                default: //do nothing
                    break;
            }
        }
        #endregion

        #region Click Handling

        private void OnToolbarHasFocus()
        {
            ToolbarHasFocus?.Invoke(this, EventArgs.Empty);
        }

        private void OnReportClicked()
        {
            ReportClicked?.Invoke(this, EventArgs.Empty);
        }

        private void OnGraphClicked()
        {
            GraphClicked?.Invoke(this, EventArgs.Empty);
        }

        private void OnDeleteClicked()
        {
            DeleteClicked?.Invoke(this, EventArgs.Empty);
        }

        private void OnAddClicked()
        {
            AddClicked?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// With no subscribers, the add is allowed. Every subscriber shares one CancelEventArgs, so
        /// a later handler can overwrite an earlier Cancel.
        /// </summary>
        private bool OnAddClickedRequested()
        {
            if (AddClickedRequested != null)
            {
                CancelEventArgs args = new CancelEventArgs();
                AddClickedRequested?.Invoke(this, args);
                return !args.Cancel;
            }

            return true;
        }

        private void OnTableClicked()
        {
            TableClicked?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The image list is built once. The ImageIndex values must match the order of Images.Add:
        /// new 0, delete 1, report 2, graph 3, flextable 4.
        /// </summary>
        private void SetVisuals(ToolStripItemCollection dropDownItems)
        {
            //If we haven't already loaded up the image resources
            //then go ahead and do it
            //
            //This was done like this because the toolStrip in the Designer
            //was losing its ImageList
            if (this.toolStripCollection.ImageList == null)
            {
                ImageList imageList = new ImageList();

                //Main Buttons
                imageList.Images.Add((Icon)Support.GraphicResourceManager.Current["new"]);
                imageList.Images.Add((Icon)Support.GraphicResourceManager.Current["delete"]);
                imageList.Images.Add((Icon)Support.GraphicResourceManager.Current["report"]);
                imageList.Images.Add((Icon)Support.GraphicResourceManager.Current["graph"]);
                imageList.Images.Add((Icon)Support.GraphicResourceManager.Current["flextable"]);

                //Now Load it up
                this.toolStripCollection.ImageList = imageList;

                //Main Buttons
                this.toolStripButtonAdd.ImageIndex = 0;
                this.toolStripDropDownButtonAdd.ImageIndex = 0;
                this.toolStripButtonDelete.ImageIndex = 1;
                this.toolStripButtonReport.ImageIndex = 2;
                this.toolStripButtonGraph.ImageIndex = 3;
                this.toolStripButtonTable.ImageIndex = 4;
            }

            // Supplying drop-down items swaps the plain add button for the drop-down button.
            if (dropDownItems != null)
            {
                this.toolStripButtonAdd.Visible = false;
                this.toolStripDropDownButtonAdd.Visible = true;

                // Clearing first keeps repeated loads from adding the items again.
                this.toolStripDropDownButtonAdd.DropDownItems.Clear();
                this.toolStripDropDownButtonAdd.DropDownItems.AddRange(dropDownItems);
            }
        }
        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // TableModel is null when LoadToolStrip was never called, so there is nothing to
            // unsubscribe.
            if (disposing && TableModel != null)
            {
                // A new delegate for the same instance and method compares equal, so this removes
                // the subscription added in InitializeEvents.
                TableModel.PositionChanged -= new PositionChangeHandler(TableModel_PositionChanged);
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CollectionEditorToolStripUserControl));
            this.toolStripCollection = new ToolStripEx();
            this.toolStripDropDownButtonAdd = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripButtonAdd = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonReport = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonGraph = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonTable = new System.Windows.Forms.ToolStripButton();
            this.toolStripCollection.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripCollection
            // 
            this.toolStripCollection.AutoSize = false;
            this.toolStripCollection.BackColor = System.Drawing.Color.Transparent;
            this.toolStripCollection.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStripCollection.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripCollection.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDropDownButtonAdd,
            this.toolStripButtonAdd,
            this.toolStripButtonDelete,
            this.toolStripSeparator,
            this.toolStripButtonReport,
            this.toolStripButtonGraph,
            this.toolStripButtonTable});
            this.toolStripCollection.Location = new System.Drawing.Point(0, 0);
            this.toolStripCollection.Name = "toolStripCollection";
            this.toolStripCollection.Size = new System.Drawing.Size(363, 25);
            this.toolStripCollection.TabIndex = 0;
            this.toolStripCollection.Text = "toolStrip1";
            this.toolStripCollection.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripCollection_ItemClicked);
            // 
            // toolStripDropDownButtonAdd
            // 
            this.toolStripDropDownButtonAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDropDownButtonAdd.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButtonAdd.Image")));
            this.toolStripDropDownButtonAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButtonAdd.Name = "toolStripDropDownButtonAdd";
            this.toolStripDropDownButtonAdd.Size = new System.Drawing.Size(29, 22);
            this.toolStripDropDownButtonAdd.Tag = "Add";
            this.toolStripDropDownButtonAdd.Text = "toolStripDropDownButton1";
            this.toolStripDropDownButtonAdd.Visible = false;
            // 
            // toolStripButtonAdd
            // 
            this.toolStripButtonAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAdd.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonAdd.Image")));
            this.toolStripButtonAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonAdd.Name = "toolStripButtonAdd";
            this.toolStripButtonAdd.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonAdd.Tag = "Add";
            this.toolStripButtonAdd.Text = "toolStripButton1";
            // 
            // toolStripButtonDelete
            // 
            this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDelete.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDelete.Image")));
            this.toolStripButtonDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonDelete.Tag = "Delete";
            this.toolStripButtonDelete.Text = "toolStripButton2";
            // 
            // toolStripSeparator
            // 
            this.toolStripSeparator.Name = "toolStripSeparator";
            this.toolStripSeparator.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonReport
            // 
            this.toolStripButtonReport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonReport.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonReport.Image")));
            this.toolStripButtonReport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonReport.Name = "toolStripButtonReport";
            this.toolStripButtonReport.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonReport.Tag = "Report";
            this.toolStripButtonReport.Text = "toolStripButton3";
            // 
            // toolStripButtonGraph
            // 
            this.toolStripButtonGraph.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonGraph.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonGraph.Image")));
            this.toolStripButtonGraph.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonGraph.Name = "toolStripButtonGraph";
            this.toolStripButtonGraph.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonGraph.Tag = "Graph";
            this.toolStripButtonGraph.Text = "toolStripButton4";
            // 
            // toolStripButtonTable
            // 
            this.toolStripButtonTable.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonTable.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonTable.Image")));
            this.toolStripButtonTable.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonTable.Name = "toolStripButtonTable";
            this.toolStripButtonTable.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonTable.Tag = "Table";
            this.toolStripButtonTable.Text = "toolStripButton5";
            // 
            // CollectionEditorToolStripUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripCollection);
            this.Name = "CollectionEditorToolStripUserControl";
            this.Size = new System.Drawing.Size(363, 25);
            this.toolStripCollection.ResumeLayout(false);
            this.toolStripCollection.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
