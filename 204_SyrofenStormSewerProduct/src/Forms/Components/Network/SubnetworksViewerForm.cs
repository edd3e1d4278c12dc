/*
 * Shows a list of subnetworks in a modeless window, with a toolstrip to generate them, zoom to
 * one, toggle color coding and flow arrows, and trace upstream, downstream or connected elements.
 * The form keeps no network data itself: every action goes to a SubnetworksViewerFormModel, got by
 * casting the base FormModel. The form keeps only the list binding and the checked state of the
 * Color and FlowArrow toggle buttons. All toolstrip clicks go through one handler that dispatches
 * on each button's string Tag, set in InitializeComponent. Project opened and changed events
 * rebind the list and reset or resync the two toggle buttons.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using static Syrofen.Framework.Windows.Forms.Support.HtmlHelp;
using Syrofen.StormSewerProduct.Application.Components.Network;
using Control = System.Windows.Forms.Control;
using MenuItem = System.Windows.Forms.MenuItem;

namespace Syrofen.StormSewerProduct.Forms.Components.Network
{
    public class SubnetworksViewerForm : SyrofenModelessForm
    {
        #region Fields

        /// <summary>
        /// Container for designer components; Dispose disposes it only when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Syrofen.Framework.Windows.Forms.Components.ToolStripEx toolStripSubnetworks;
        private System.Windows.Forms.ToolStripButton toolStripButtonRun;
        private System.Windows.Forms.ToolStripButton toolStripButtonHighlight;
        private System.Windows.Forms.ToolStripButton toolStripButtonColor;
        private System.Windows.Forms.ToolStripButton toolStripButtonHelp;
        private Syrofen.Framework.Windows.Forms.Components.ListViewControlEx listViewControlSubnetworks;
        private System.Windows.Forms.ToolStripButton toolStripButtonFlowArrow;
        private System.Windows.Forms.ToolStripButton toolStripButtonUpstream;
        private System.Windows.Forms.ToolStripButton toolStripButtonDownstream;
        private System.Windows.Forms.ToolStripButton toolStripButtonConnected;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;

        #endregion

        #region Constructors

        /// <summary>
        /// The model goes to the base form, and InitializeComponent builds the toolstrip and list;
        /// bindings, text, images and events are set in the overrides below.
        /// </summary>
        public SubnetworksViewerForm(Syrofen.Framework.Application.SyrofenFormModel formModel)
            : base(formModel)
        {
            InitializeComponent();
        }

        #endregion

        /// <summary>
        /// Register the bindings between the model and form elements.
        /// </summary>
        override protected void InitializeBindings()
        {
            this.InitializeHelpEx(this, base.FormModel.HelpId);

            // The list view model is assigned before BindToListViewModel so that the binding has a
            // source to read.
            listViewControlSubnetworks.ListViewModel = this.SubnetworksViewerFormModel.SubnetworkListViewEditorModel;
            listViewControlSubnetworks.BindToListViewModel();

            // Only one row can be selected at a time.
            listViewControlSubnetworks.ListView.MultiSelect = false;
        }

        /// <summary>
        /// This method should assign all the localized strings to the form
        /// elements.  Can be called upon initial load or during a dynamic
        /// culture change.
        /// </summary>
        override protected void InitializeText()
        {
            // Every string is looked up by key in TextManager.Current, so calling this again after
            // a culture change relabels the form.
            Text = TextManager.Current["SubnetworkViewerForm"];

            toolStripButtonRun.ToolTipText = TextManager.Current["GenerateDisconnectedSubnetworks"];
            toolStripButtonHighlight.ToolTipText = TextManager.Current["ZoomToAndSelectElements"];
            toolStripButtonColor.ToolTipText = TextManager.Current["HighlightDisconnectedSubnetworks"];
            toolStripButtonConnected.ToolTipText = TextManager.Current["ShowConnected"];
            toolStripButtonFlowArrow.ToolTipText = TextManager.Current["ShowFlowArrowTopology"];
            toolStripButtonUpstream.ToolTipText = TextManager.Current["TraceUpstreamTopology"];
            toolStripButtonDownstream.ToolTipText = TextManager.Current["TraceDownstreamTopology"];
            toolStripButtonHelp.ToolTipText = TextManager.Current["Help"];
        }

        /// <summary>
        /// This method should adjust the positioning and layout of the form
        /// elements.  Can be called upon initial load or during a dynamic
        /// culture change.
        /// </summary>
        override protected void InitializeVisually()
        {
            Icon = (System.Drawing.Icon)GraphicResourceManager.Current["networkreviewer"];

            // The order of images here must match the ImageIndex values below; for example the
            // third image added, "colorcoding", is index 2 and is used by the Color button.
            // Toolstrip order differs: Connected is the ninth toolstrip item but uses image 6.
            System.Windows.Forms.ImageList imageList = new System.Windows.Forms.ImageList();
            imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["compute"]);
            imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["zoomtoselection"]);
            imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["colorcoding"]);
            imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["flowarrow"]);
            imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["traceupstream"]);
            imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["tracedownstream"]);
            imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["traceconnected"]);
            imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["help"]);
            toolStripSubnetworks.ImageList = imageList;

            toolStripButtonRun.ImageIndex = 0;
            toolStripButtonHighlight.ImageIndex = 1;
            toolStripButtonColor.ImageIndex = 2;
            toolStripButtonFlowArrow.ImageIndex = 3;
            toolStripButtonUpstream.ImageIndex = 4;
            toolStripButtonDownstream.ImageIndex = 5;
            toolStripButtonConnected.ImageIndex = 6;
            toolStripButtonHelp.ImageIndex = 7;        
        }

        /// <summary>
        /// This method should register all the event handlers for the form elements
        /// to handle user input and process the desired actions.
        /// </summary>
        override protected void InitializeEvents()
        {
            // These three subscriptions must stay in step with the removals in DisposeEvents.
            this.SubnetworksViewerFormModel.ProjectEventChannel.ProjectChanged += this.HandleProjectEventChannel_ProjectChanged;
            this.SubnetworksViewerFormModel.ProjectEventChannel.ProjectOpened += this.HandleProjectEventChannel_ProjectOpened;
            listViewControlSubnetworks.SelectionEdited += listViewControlSubnetworks_SelectionEdited;
        }

        /// <summary>
        /// This method should remove all the event handlers for the form elements
        /// to handle user input and process the desired actions.
        /// </summary>
        override protected void DisposeEvents()
        {
            // Removing the handlers stops the project event channel from calling into this form
            // after it is disposed.
            this.SubnetworksViewerFormModel.ProjectEventChannel.ProjectChanged -= this.HandleProjectEventChannel_ProjectChanged;
            this.SubnetworksViewerFormModel.ProjectEventChannel.ProjectOpened -= this.HandleProjectEventChannel_ProjectOpened;
            listViewControlSubnetworks.SelectionEdited -= listViewControlSubnetworks_SelectionEdited;
        }

        #region Properties

        /// <summary>
        /// The as cast yields null when FormModel is not a SubnetworksViewerFormModel, and every
        /// member access through this property would then throw a NullReferenceException.
        /// </summary>
        SubnetworksViewerFormModel SubnetworksViewerFormModel
        {
            get
            {
                return FormModel as SubnetworksViewerFormModel;
            }
        }

        #endregion

        #region Event Handlers

        private void sectionsListView_PositionChanged(object aobject, Syrofen.Framework.Adapting.PositionEventArgs apea)
        {

        }

        /// <summary>
        /// Selecting a row has the same effect as the Highlight button: it zooms to the subnetwork.
        /// </summary>
        private void listViewControlSubnetworks_SelectionEdited(object aobject, Syrofen.Framework.Adapting.SelectionEditedEventArgs e)
        {
            SubnetworksViewerFormModel.ZoomToSubnetwork();
        }

        private void listViewControlSubnetworks_MenuRequested(object aobject, Framework.Windows.Forms.Components.ListViewControlMenuEventArgs e)
        {
            // The guard skips empty menus, where Count - 1 would be -1. Otherwise the last item
            // gets the same label as the Highlight button's tooltip.
            if (e.ContextMenu.MenuItems.Count > 0)
            {
                e.ContextMenu.MenuItems[e.ContextMenu.MenuItems.Count - 1].Text = TextManager.Current["ZoomToAndSelectElements"];
            }
        }

        private void toolStripSubnetworks_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
        {
            // Items with no Tag are ignored.
            if (e.ClickedItem.Tag == null) { return;}
            // The Tag must be a string; any other type throws InvalidCastException here.
            string tag = (string)e.ClickedItem.Tag;

            switch (tag)
            {
                case "Run":
                    // The toolstrip is disabled while generation runs so that no other button can
                    // be used, and the finally block enables it again even if generation throws.
                    toolStripSubnetworks.Enabled = false;
                    try
                    {
                        SubnetworksViewerFormModel.GenerateSubnetwork();
                        // The list is unbound, its sort context cleared and the sort/filter
                        // reapplied, then bound again, so the new results appear without the
                        // previous sort.
                        listViewControlSubnetworks.UnbindToListViewModel();
                        SubnetworksViewerFormModel.SubnetworkListViewEditorModel.SortContext = null;
                        SubnetworksViewerFormModel.SubnetworkListViewEditorModel.ApplySortFilter();
                        listViewControlSubnetworks.BindToListViewModel();
                        listViewControlSubnetworks.Refresh();
                    }
                    finally
                    {
                        toolStripSubnetworks.Enabled = true;
                    }
                    break;
                case "Highlight":
                    SubnetworksViewerFormModel.ZoomToSubnetwork();
                    break;
                case "Color":
                    // Checked still holds the state from before the click: unchecked means color
                    // coding is off, so it is drawn, and checked means it is removed. The flip
                    // comes after the call, so if the call throws, the button state is left
                    // unchanged.
                    if (false == toolStripButtonColor.Checked)
                    {
                        SubnetworksViewerFormModel.RefreshAfterDraw();
                    }
                    else
                    {
                        SubnetworksViewerFormModel.RemoveAfterDraw();
                    }
                    toolStripButtonColor.Checked = !toolStripButtonColor.Checked;
                   break;
                case "FlowArrow":
                    // Same toggle pattern as Color: the current unchecked state shows the flow
                    // arrows, the checked state removes them, and then Checked is inverted.
                    if (false == toolStripButtonFlowArrow.Checked)
                    {
                        SubnetworksViewerFormModel.ShowFlowArrow();
                    }  
                    else
                    {
                        SubnetworksViewerFormModel.RemoveFlowArrow(); 
                    }
                    toolStripButtonFlowArrow.Checked = !toolStripButtonFlowArrow.Checked;
                    break;
                case "Upstream":
                    SubnetworksViewerFormModel.TraceUpstream();
                    break;
                case "Downstream":
                    SubnetworksViewerFormModel.TraceDownstream();
                    break;
                case "Connected":
                    SubnetworksViewerFormModel.TraceConnected();
                    break;
                case "Help":
                    // Opens the help topic for this form, using the same HelpId that
                    // InitializeBindings registered.
                    HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TopicOnly, FormModel.HelpId);
                    break;
            }
        }

        protected void HandleProjectEventChannel_ProjectOpened(object sender, ProjectEventArgs e)
        {
            // Rebinding makes the list reflect the newly opened project, and both toggles are
            // cleared because nothing is drawn yet for that project.
            listViewControlSubnetworks.UnbindToListViewModel();
            listViewControlSubnetworks.BindToListViewModel();
            toolStripButtonColor.Checked = false;
            toolStripButtonFlowArrow.Checked = false;
        }

        protected void HandleProjectEventChannel_ProjectChanged(object sender, ProjectEventArgs e)
        {
            // Runs only for a project that exists and is open. The cast to
            // StormSewerProductProject throws for any other project type. Both toggles then copy
            // the flags on that project's SubnetworkElementManager, so the buttons match what is
            // drawn.
            if (e.Project != null && e.Project.IsOpen)
            {
                listViewControlSubnetworks.UnbindToListViewModel();
                listViewControlSubnetworks.BindToListViewModel();
                toolStripButtonColor.Checked = ((Syrofen.StormSewerProduct.Application.StormSewerProductProject)e.Project).SubnetworkElementManager.CorlorCodingIsShown;
                toolStripButtonFlowArrow.Checked = ((Syrofen.StormSewerProduct.Application.StormSewerProductProject)e.Project).SubnetworkElementManager.FlowArrowIsShown;
            }
        }
       
        protected void HandleProjectEventChannel_ProjectClosed(object sender, ProjectEventArgs e)
        {
           
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit Dispose; base.Dispose always runs
            // afterwards.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls. Each button's Tag string must match a case label in
        /// toolStripSubnetworks_ItemClicked, or clicks on it do nothing. The list fills the area
        /// below the 25-pixel toolstrip. MenuRequested and ItemClicked are attached here rather
        /// than in InitializeEvents, so DisposeEvents does not remove them.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SubnetworksViewerForm));
            this.toolStripSubnetworks = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
            this.toolStripButtonRun = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonHighlight = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonColor = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonFlowArrow = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonUpstream = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDownstream = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
            this.listViewControlSubnetworks = new Syrofen.Framework.Windows.Forms.Components.ListViewControlEx();
            this.toolStripButtonConnected = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.panelTopLevelClientArea.SuspendLayout();
            this.toolStripSubnetworks.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTopLevelClientArea
            // 
            this.panelTopLevelClientArea.Controls.Add(this.listViewControlSubnetworks);
            this.panelTopLevelClientArea.Controls.Add(this.toolStripSubnetworks);
            this.helpProviderSyrofenForm.SetShowHelp(this.panelTopLevelClientArea, false);
            this.panelTopLevelClientArea.Size = new System.Drawing.Size(309, 418);
            // 
            // toolStripSubnetworks
            // 
            this.toolStripSubnetworks.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripSubnetworks.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonRun,
            this.toolStripButtonHighlight,
            this.toolStripSeparator1,
            this.toolStripButtonColor,
            this.toolStripButtonFlowArrow,
            this.toolStripSeparator2,
            this.toolStripButtonUpstream,
            this.toolStripButtonDownstream,
            this.toolStripButtonConnected,
            this.toolStripSeparator3,
            this.toolStripButtonHelp});
            this.toolStripSubnetworks.Location = new System.Drawing.Point(0, 0);
            this.toolStripSubnetworks.Name = "toolStripSubnetworks";
            this.toolStripSubnetworks.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.toolStripSubnetworks.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStripSubnetworks.Size = new System.Drawing.Size(309, 25);
            this.toolStripSubnetworks.TabIndex = 3;
            this.toolStripSubnetworks.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripSubnetworks_ItemClicked);
            // 
            // toolStripButtonRun
            // 
            this.toolStripButtonRun.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRun.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonRun.Image")));
            this.toolStripButtonRun.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonRun.Name = "toolStripButtonRun";
            this.toolStripButtonRun.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonRun.Tag = "Run";
            // 
            // toolStripButtonHighlight
            // 
            this.toolStripButtonHighlight.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonHighlight.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonHighlight.Image")));
            this.toolStripButtonHighlight.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonHighlight.Name = "toolStripButtonHighlight";
            this.toolStripButtonHighlight.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonHighlight.Tag = "Highlight";
            // 
            // toolStripButtonColor
            // 
            this.toolStripButtonColor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonColor.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonColor.Image")));
            this.toolStripButtonColor.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonColor.Name = "toolStripButtonColor";
            this.toolStripButtonColor.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonColor.Tag = "Color";
            // 
            // toolStripButtonFlowArrow
            // 
            this.toolStripButtonFlowArrow.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonFlowArrow.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonFlowArrow.Image")));
            this.toolStripButtonFlowArrow.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonFlowArrow.Name = "toolStripButtonFlowArrow";
            this.toolStripButtonFlowArrow.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonFlowArrow.Tag = "FlowArrow";
            // 
            // toolStripButtonUpstream
            // 
            this.toolStripButtonUpstream.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonUpstream.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonUpstream.Image")));
            this.toolStripButtonUpstream.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonUpstream.Name = "toolStripButtonUpstream";
            this.toolStripButtonUpstream.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonUpstream.Tag = "Upstream";
            this.toolStripButtonUpstream.Text = "toolStripButtonUpstream";
            // 
            // toolStripButtonDownstream
            // 
            this.toolStripButtonDownstream.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDownstream.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDownstream.Image")));
            this.toolStripButtonDownstream.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonDownstream.Name = "toolStripButtonDownstream";
            this.toolStripButtonDownstream.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonDownstream.Tag = "Downstream";
            this.toolStripButtonDownstream.Text = "toolStripButtonDownstream";
            // 
            // toolStripButtonHelp
            // 
            this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonHelp.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonHelp.Image")));
            this.toolStripButtonHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonHelp.Name = "toolStripButtonHelp";
            this.toolStripButtonHelp.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonHelp.Tag = "Help";
            // 
            // listViewControlSubnetworks
            // 
            this.listViewControlSubnetworks.BackColor = System.Drawing.SystemColors.Window;
            this.listViewControlSubnetworks.CanEditDelegate = null;
            this.listViewControlSubnetworks.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewControlSubnetworks.IncludeEditContextMenuItem = true;
            this.listViewControlSubnetworks.ListViewLargeImageList = null;
            this.listViewControlSubnetworks.ListViewModel = null;
            this.listViewControlSubnetworks.ListViewSmallImageList = null;
            this.listViewControlSubnetworks.Location = new System.Drawing.Point(0, 25);
            this.listViewControlSubnetworks.Name = "listViewControlSubnetworks";
            this.listViewControlSubnetworks.OverrideDoubleClick = false;
            this.listViewControlSubnetworks.Position = -1;
            this.listViewControlSubnetworks.Size = new System.Drawing.Size(309, 393);
            this.listViewControlSubnetworks.TabIndex = 4;
            this.listViewControlSubnetworks.MenuRequested += new Syrofen.Framework.Windows.Forms.Components.ListViewControlMenuRequestedHandler(this.listViewControlSubnetworks_MenuRequested);
            // 
            // toolStripButtonConnected
            // 
            this.toolStripButtonConnected.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonConnected.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonConnected.Image")));
            this.toolStripButtonConnected.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonConnected.Name = "toolStripButtonConnected";
            this.toolStripButtonConnected.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonConnected.Tag = "Connected";
            this.toolStripButtonConnected.Text = "toolStripButtonConnected";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // SubnetworksViewerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(309, 418);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SubnetworksViewerForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, false);
            this.Text = "SubnetworkViewerForm";
            this.panelTopLevelClientArea.ResumeLayout(false);
            this.panelTopLevelClientArea.PerformLayout();
            this.toolStripSubnetworks.ResumeLayout(false);
            this.toolStripSubnetworks.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
