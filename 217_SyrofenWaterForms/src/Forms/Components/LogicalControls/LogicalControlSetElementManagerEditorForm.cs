/*
 * A two-list dialog where the user moves logical control set elements between a source list and a
 * destination list. Every move is handed to the form model: the Add buttons and a source
 * double-click call Add/AddAll, and the Remove buttons and a destination double-click call
 * Remove/RemoveAll. The two lists are bound to list view models from the same form model, so their
 * contents are set there, not here. Each list's ItemsChanged event refreshes its count label. A
 * shared IsListView flag is set while the form exists and cleared when it is disposed.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;

using DomainModel = Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Water.Forms.Application.Components.LogicalControls;

#endregion

namespace Syrofen.Water.Forms.Forms.Components.LogicalControls {
  public class LogicalControlSetElementManagerEditorForm : SyrofenForm {
    #region Constructors

    public LogicalControlSetElementManagerEditorForm(SyrofenFormModel aformModel)
      : base(aformModel) {
      InitializeComponent();
      // Raises a flag reached through a type path on another editor model, so it is shared state.
      // Dispose lowers it again, so it stays true for this form's lifetime.
      EditorModel.Collections.Components.LogicalControls.LogicalControlCollectionListViewEditorModel.IsListView = true;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing) {
        // Done only when disposing is true, to pair with the constructor that raised the flag.
        EditorModel.Collections.Components.LogicalControls.LogicalControlCollectionListViewEditorModel.IsListView = false;

        if (components != null) {
          components.Dispose();
        }
      }

      base.Dispose(disposing);
    }

    #endregion

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(LogicalControlSetElementManagerEditorForm));
      this.listViewControlSource = new Syrofen.Framework.Windows.Forms.Components.ListViewControl();
      this.buttonClose = new System.Windows.Forms.Button();
      this.buttonHelp = new System.Windows.Forms.Button();
      this.labelAvailableSource = new System.Windows.Forms.Label();
      this.buttonAddSingle = new System.Windows.Forms.Button();
      this.buttonAddAll = new System.Windows.Forms.Button();
      this.labelAdd = new System.Windows.Forms.Label();
      this.buttonRemoveSingle = new System.Windows.Forms.Button();
      this.buttonRemoveAll = new System.Windows.Forms.Button();
      this.labelRemove = new System.Windows.Forms.Label();
      this.listViewControlDestination = new Syrofen.Framework.Windows.Forms.Components.ListViewControl();
      this.labelAvailableDestination = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // listViewControlSource
      // 
      this.listViewControlSource.AccessibleDescription = resources.GetString("listViewControlSource.AccessibleDescription");
      this.listViewControlSource.AccessibleName = resources.GetString("listViewControlSource.AccessibleName");
      this.listViewControlSource.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("listViewControlSource.Anchor")));
      this.listViewControlSource.AutoScroll = ((bool)(resources.GetObject("listViewControlSource.AutoScroll")));
      this.listViewControlSource.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("listViewControlSource.AutoScrollMargin")));
      this.listViewControlSource.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("listViewControlSource.AutoScrollMinSize")));
      this.listViewControlSource.BackColor = System.Drawing.SystemColors.Window;
      this.listViewControlSource.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("listViewControlSource.BackgroundImage")));
      this.listViewControlSource.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("listViewControlSource.Dock")));
      this.listViewControlSource.Enabled = ((bool)(resources.GetObject("listViewControlSource.Enabled")));
      this.listViewControlSource.Font = ((System.Drawing.Font)(resources.GetObject("listViewControlSource.Font")));
      this.helpProviderSyrofenForm.SetHelpKeyword(this.listViewControlSource, resources.GetString("listViewControlSource.HelpKeyword"));
      this.helpProviderSyrofenForm.SetHelpNavigator(this.listViewControlSource, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("listViewControlSource.HelpNavigator"))));
      this.helpProviderSyrofenForm.SetHelpString(this.listViewControlSource, resources.GetString("listViewControlSource.HelpString"));
      this.listViewControlSource.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("listViewControlSource.ImeMode")));
      this.listViewControlSource.ListViewLargeImageList = null;
      this.listViewControlSource.ListViewModel = null;
      this.listViewControlSource.ListViewSmallImageList = null;
      this.listViewControlSource.Location = ((System.Drawing.Point)(resources.GetObject("listViewControlSource.Location")));
      this.listViewControlSource.Name = "listViewControlSource";
      this.listViewControlSource.OverrideDoubleClick = false;
      this.listViewControlSource.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("listViewControlSource.RightToLeft")));
      this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlSource, ((bool)(resources.GetObject("listViewControlSource.ShowHelp"))));
      this.listViewControlSource.Size = ((System.Drawing.Size)(resources.GetObject("listViewControlSource.Size")));
      this.listViewControlSource.TabIndex = ((int)(resources.GetObject("listViewControlSource.TabIndex")));
      this.listViewControlSource.Visible = ((bool)(resources.GetObject("listViewControlSource.Visible")));
      // 
      // buttonClose
      // 
      this.buttonClose.AccessibleDescription = resources.GetString("buttonClose.AccessibleDescription");
      this.buttonClose.AccessibleName = resources.GetString("buttonClose.AccessibleName");
      this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonClose.Anchor")));
      this.buttonClose.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonClose.BackgroundImage")));
      this.buttonClose.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonClose.Dock")));
      this.buttonClose.Enabled = ((bool)(resources.GetObject("buttonClose.Enabled")));
      this.buttonClose.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonClose.FlatStyle")));
      this.buttonClose.Font = ((System.Drawing.Font)(resources.GetObject("buttonClose.Font")));
      this.helpProviderSyrofenForm.SetHelpKeyword(this.buttonClose, resources.GetString("buttonClose.HelpKeyword"));
      this.helpProviderSyrofenForm.SetHelpNavigator(this.buttonClose, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonClose.HelpNavigator"))));
      this.helpProviderSyrofenForm.SetHelpString(this.buttonClose, resources.GetString("buttonClose.HelpString"));
      this.buttonClose.Image = ((System.Drawing.Image)(resources.GetObject("buttonClose.Image")));
      this.buttonClose.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonClose.ImageAlign")));
      this.buttonClose.ImageIndex = ((int)(resources.GetObject("buttonClose.ImageIndex")));
      this.buttonClose.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonClose.ImeMode")));
      this.buttonClose.Location = ((System.Drawing.Point)(resources.GetObject("buttonClose.Location")));
      this.buttonClose.Name = "buttonClose";
      this.buttonClose.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonClose.RightToLeft")));
      this.helpProviderSyrofenForm.SetShowHelp(this.buttonClose, ((bool)(resources.GetObject("buttonClose.ShowHelp"))));
      this.buttonClose.Size = ((System.Drawing.Size)(resources.GetObject("buttonClose.Size")));
      this.buttonClose.TabIndex = ((int)(resources.GetObject("buttonClose.TabIndex")));
      this.buttonClose.Text = resources.GetString("buttonClose.Text");
      this.buttonClose.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonClose.TextAlign")));
      this.buttonClose.Visible = ((bool)(resources.GetObject("buttonClose.Visible")));
      this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
      // 
      // buttonHelp
      // 
      this.buttonHelp.AccessibleDescription = resources.GetString("buttonHelp.AccessibleDescription");
      this.buttonHelp.AccessibleName = resources.GetString("buttonHelp.AccessibleName");
      this.buttonHelp.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonHelp.Anchor")));
      this.buttonHelp.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonHelp.BackgroundImage")));
      this.buttonHelp.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonHelp.Dock")));
      this.buttonHelp.Enabled = ((bool)(resources.GetObject("buttonHelp.Enabled")));
      this.buttonHelp.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonHelp.FlatStyle")));
      this.buttonHelp.Font = ((System.Drawing.Font)(resources.GetObject("buttonHelp.Font")));
      this.helpProviderSyrofenForm.SetHelpKeyword(this.buttonHelp, resources.GetString("buttonHelp.HelpKeyword"));
      this.helpProviderSyrofenForm.SetHelpNavigator(this.buttonHelp, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonHelp.HelpNavigator"))));
      this.helpProviderSyrofenForm.SetHelpString(this.buttonHelp, resources.GetString("buttonHelp.HelpString"));
      this.buttonHelp.Image = ((System.Drawing.Image)(resources.GetObject("buttonHelp.Image")));
      this.buttonHelp.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonHelp.ImageAlign")));
      this.buttonHelp.ImageIndex = ((int)(resources.GetObject("buttonHelp.ImageIndex")));
      this.buttonHelp.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonHelp.ImeMode")));
      this.buttonHelp.Location = ((System.Drawing.Point)(resources.GetObject("buttonHelp.Location")));
      this.buttonHelp.Name = "buttonHelp";
      this.buttonHelp.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonHelp.RightToLeft")));
      this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
      this.buttonHelp.Size = ((System.Drawing.Size)(resources.GetObject("buttonHelp.Size")));
      this.buttonHelp.TabIndex = ((int)(resources.GetObject("buttonHelp.TabIndex")));
      this.buttonHelp.Text = resources.GetString("buttonHelp.Text");
      this.buttonHelp.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonHelp.TextAlign")));
      this.buttonHelp.Visible = ((bool)(resources.GetObject("buttonHelp.Visible")));
      // 
      // labelAvailableSource
      // 
      this.labelAvailableSource.AccessibleDescription = resources.GetString("labelAvailableSource.AccessibleDescription");
      this.labelAvailableSource.AccessibleName = resources.GetString("labelAvailableSource.AccessibleName");
      this.labelAvailableSource.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelAvailableSource.Anchor")));
      this.labelAvailableSource.AutoSize = ((bool)(resources.GetObject("labelAvailableSource.AutoSize")));
      this.labelAvailableSource.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelAvailableSource.Dock")));
      this.labelAvailableSource.Enabled = ((bool)(resources.GetObject("labelAvailableSource.Enabled")));
      this.labelAvailableSource.Font = ((System.Drawing.Font)(resources.GetObject("labelAvailableSource.Font")));
      this.helpProviderSyrofenForm.SetHelpKeyword(this.labelAvailableSource, resources.GetString("labelAvailableSource.HelpKeyword"));
      this.helpProviderSyrofenForm.SetHelpNavigator(this.labelAvailableSource, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelAvailableSource.HelpNavigator"))));
      this.helpProviderSyrofenForm.SetHelpString(this.labelAvailableSource, resources.GetString("labelAvailableSource.HelpString"));
      this.labelAvailableSource.Image = ((System.Drawing.Image)(resources.GetObject("labelAvailableSource.Image")));
      this.labelAvailableSource.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelAvailableSource.ImageAlign")));
      this.labelAvailableSource.ImageIndex = ((int)(resources.GetObject("labelAvailableSource.ImageIndex")));
      this.labelAvailableSource.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelAvailableSource.ImeMode")));
      this.labelAvailableSource.Location = ((System.Drawing.Point)(resources.GetObject("labelAvailableSource.Location")));
      this.labelAvailableSource.Name = "labelAvailableSource";
      this.labelAvailableSource.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelAvailableSource.RightToLeft")));
      this.helpProviderSyrofenForm.SetShowHelp(this.labelAvailableSource, ((bool)(resources.GetObject("labelAvailableSource.ShowHelp"))));
      this.labelAvailableSource.Size = ((System.Drawing.Size)(resources.GetObject("labelAvailableSource.Size")));
      this.labelAvailableSource.TabIndex = ((int)(resources.GetObject("labelAvailableSource.TabIndex")));
      this.labelAvailableSource.Text = resources.GetString("labelAvailableSource.Text");
      this.labelAvailableSource.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelAvailableSource.TextAlign")));
      this.labelAvailableSource.Visible = ((bool)(resources.GetObject("labelAvailableSource.Visible")));
      // 
      // buttonAddSingle
      // 
      this.buttonAddSingle.AccessibleDescription = resources.GetString("buttonAddSingle.AccessibleDescription");
      this.buttonAddSingle.AccessibleName = resources.GetString("buttonAddSingle.AccessibleName");
      this.buttonAddSingle.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonAddSingle.Anchor")));
      this.buttonAddSingle.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonAddSingle.BackgroundImage")));
      this.buttonAddSingle.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonAddSingle.Dock")));
      this.buttonAddSingle.Enabled = ((bool)(resources.GetObject("buttonAddSingle.Enabled")));
      this.buttonAddSingle.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonAddSingle.FlatStyle")));
      this.buttonAddSingle.Font = ((System.Drawing.Font)(resources.GetObject("buttonAddSingle.Font")));
      this.helpProviderSyrofenForm.SetHelpKeyword(this.buttonAddSingle, resources.GetString("buttonAddSingle.HelpKeyword"));
      this.helpProviderSyrofenForm.SetHelpNavigator(this.buttonAddSingle, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonAddSingle.HelpNavigator"))));
      this.helpProviderSyrofenForm.SetHelpString(this.buttonAddSingle, resources.GetString("buttonAddSingle.HelpString"));
      this.buttonAddSingle.Image = ((System.Drawing.Image)(resources.GetObject("buttonAddSingle.Image")));
      this.buttonAddSingle.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonAddSingle.ImageAlign")));
      this.buttonAddSingle.ImageIndex = ((int)(resources.GetObject("buttonAddSingle.ImageIndex")));
      this.buttonAddSingle.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonAddSingle.ImeMode")));
      this.buttonAddSingle.Location = ((System.Drawing.Point)(resources.GetObject("buttonAddSingle.Location")));
      this.buttonAddSingle.Name = "buttonAddSingle";
      this.buttonAddSingle.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonAddSingle.RightToLeft")));
      this.helpProviderSyrofenForm.SetShowHelp(this.buttonAddSingle, ((bool)(resources.GetObject("buttonAddSingle.ShowHelp"))));
      this.buttonAddSingle.Size = ((System.Drawing.Size)(resources.GetObject("buttonAddSingle.Size")));
      this.buttonAddSingle.TabIndex = ((int)(resources.GetObject("buttonAddSingle.TabIndex")));
      this.buttonAddSingle.Text = resources.GetString("buttonAddSingle.Text");
      this.buttonAddSingle.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonAddSingle.TextAlign")));
      this.buttonAddSingle.Visible = ((bool)(resources.GetObject("buttonAddSingle.Visible")));
      this.buttonAddSingle.Click += new System.EventHandler(this.buttonAddSingle_Click);
      // 
      // buttonAddAll
      // 
      this.buttonAddAll.AccessibleDescription = resources.GetString("buttonAddAll.AccessibleDescription");
      this.buttonAddAll.AccessibleName = resources.GetString("buttonAddAll.AccessibleName");
      this.buttonAddAll.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonAddAll.Anchor")));
      this.buttonAddAll.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonAddAll.BackgroundImage")));
      this.buttonAddAll.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonAddAll.Dock")));
      this.buttonAddAll.Enabled = ((bool)(resources.GetObject("buttonAddAll.Enabled")));
      this.buttonAddAll.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonAddAll.FlatStyle")));
      this.buttonAddAll.Font = ((System.Drawing.Font)(resources.GetObject("buttonAddAll.Font")));
      this.helpProviderSyrofenForm.SetHelpKeyword(this.buttonAddAll, resources.GetString("buttonAddAll.HelpKeyword"));
      this.helpProviderSyrofenForm.SetHelpNavigator(this.buttonAddAll, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonAddAll.HelpNavigator"))));
      this.helpProviderSyrofenForm.SetHelpString(this.buttonAddAll, resources.GetString("buttonAddAll.HelpString"));
      this.buttonAddAll.Image = ((System.Drawing.Image)(resources.GetObject("buttonAddAll.Image")));
      this.buttonAddAll.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonAddAll.ImageAlign")));
      this.buttonAddAll.ImageIndex = ((int)(resources.GetObject("buttonAddAll.ImageIndex")));
      this.buttonAddAll.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonAddAll.ImeMode")));
      this.buttonAddAll.Location = ((System.Drawing.Point)(resources.GetObject("buttonAddAll.Location")));
      this.buttonAddAll.Name = "buttonAddAll";
      this.buttonAddAll.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonAddAll.RightToLeft")));
      this.helpProviderSyrofenForm.SetShowHelp(this.buttonAddAll, ((bool)(resources.GetObject("buttonAddAll.ShowHelp"))));
      this.buttonAddAll.Size = ((System.Drawing.Size)(resources.GetObject("buttonAddAll.Size")));
      this.buttonAddAll.TabIndex = ((int)(resources.GetObject("buttonAddAll.TabIndex")));
      this.buttonAddAll.Text = resources.GetString("buttonAddAll.Text");
      this.buttonAddAll.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonAddAll.TextAlign")));
      this.buttonAddAll.Visible = ((bool)(resources.GetObject("buttonAddAll.Visible")));
      this.buttonAddAll.Click += new System.EventHandler(this.buttonAddAll_Click);
      // 
      // labelAdd
      // 
      this.labelAdd.AccessibleDescription = resources.GetString("labelAdd.AccessibleDescription");
      this.labelAdd.AccessibleName = resources.GetString("labelAdd.AccessibleName");
      this.labelAdd.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelAdd.Anchor")));
      this.labelAdd.AutoSize = ((bool)(resources.GetObject("labelAdd.AutoSize")));
      this.labelAdd.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelAdd.Dock")));
      this.labelAdd.Enabled = ((bool)(resources.GetObject("labelAdd.Enabled")));
      this.labelAdd.Font = ((System.Drawing.Font)(resources.GetObject("labelAdd.Font")));
      this.helpProviderSyrofenForm.SetHelpKeyword(this.labelAdd, resources.GetString("labelAdd.HelpKeyword"));
      this.helpProviderSyrofenForm.SetHelpNavigator(this.labelAdd, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelAdd.HelpNavigator"))));
      this.helpProviderSyrofenForm.SetHelpString(this.labelAdd, resources.GetString("labelAdd.HelpString"));
      this.labelAdd.Image = ((System.Drawing.Image)(resources.GetObject("labelAdd.Image")));
      this.labelAdd.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelAdd.ImageAlign")));
      this.labelAdd.ImageIndex = ((int)(resources.GetObject("labelAdd.ImageIndex")));
      this.labelAdd.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelAdd.ImeMode")));
      this.labelAdd.Location = ((System.Drawing.Point)(resources.GetObject("labelAdd.Location")));
      this.labelAdd.Name = "labelAdd";
      this.labelAdd.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelAdd.RightToLeft")));
      this.helpProviderSyrofenForm.SetShowHelp(this.labelAdd, ((bool)(resources.GetObject("labelAdd.ShowHelp"))));
      this.labelAdd.Size = ((System.Drawing.Size)(resources.GetObject("labelAdd.Size")));
      this.labelAdd.TabIndex = ((int)(resources.GetObject("labelAdd.TabIndex")));
      this.labelAdd.Text = resources.GetString("labelAdd.Text");
      this.labelAdd.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelAdd.TextAlign")));
      this.labelAdd.Visible = ((bool)(resources.GetObject("labelAdd.Visible")));
      // 
      // buttonRemoveSingle
      // 
      this.buttonRemoveSingle.AccessibleDescription = resources.GetString("buttonRemoveSingle.AccessibleDescription");
      this.buttonRemoveSingle.AccessibleName = resources.GetString("buttonRemoveSingle.AccessibleName");
      this.buttonRemoveSingle.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonRemoveSingle.Anchor")));
      this.buttonRemoveSingle.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonRemoveSingle.BackgroundImage")));
      this.buttonRemoveSingle.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonRemoveSingle.Dock")));
      this.buttonRemoveSingle.Enabled = ((bool)(resources.GetObject("buttonRemoveSingle.Enabled")));
      this.buttonRemoveSingle.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonRemoveSingle.FlatStyle")));
      this.buttonRemoveSingle.Font = ((System.Drawing.Font)(resources.GetObject("buttonRemoveSingle.Font")));
      this.helpProviderSyrofenForm.SetHelpKeyword(this.buttonRemoveSingle, resources.GetString("buttonRemoveSingle.HelpKeyword"));
      this.helpProviderSyrofenForm.SetHelpNavigator(this.buttonRemoveSingle, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonRemoveSingle.HelpNavigator"))));
      this.helpProviderSyrofenForm.SetHelpString(this.buttonRemoveSingle, resources.GetString("buttonRemoveSingle.HelpString"));
      this.buttonRemoveSingle.Image = ((System.Drawing.Image)(resources.GetObject("buttonRemoveSingle.Image")));
      this.buttonRemoveSingle.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonRemoveSingle.ImageAlign")));
      this.buttonRemoveSingle.ImageIndex = ((int)(resources.GetObject("buttonRemoveSingle.ImageIndex")));
      this.buttonRemoveSingle.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonRemoveSingle.ImeMode")));
      this.buttonRemoveSingle.Location = ((System.Drawing.Point)(resources.GetObject("buttonRemoveSingle.Location")));
      this.buttonRemoveSingle.Name = "buttonRemoveSingle";
      this.buttonRemoveSingle.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonRemoveSingle.RightToLeft")));
      this.helpProviderSyrofenForm.SetShowHelp(this.buttonRemoveSingle, ((bool)(resources.GetObject("buttonRemoveSingle.ShowHelp"))));
      this.buttonRemoveSingle.Size = ((System.Drawing.Size)(resources.GetObject("buttonRemoveSingle.Size")));
      this.buttonRemoveSingle.TabIndex = ((int)(resources.GetObject("buttonRemoveSingle.TabIndex")));
      this.buttonRemoveSingle.Text = resources.GetString("buttonRemoveSingle.Text");
      this.buttonRemoveSingle.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonRemoveSingle.TextAlign")));
      this.buttonRemoveSingle.Visible = ((bool)(resources.GetObject("buttonRemoveSingle.Visible")));
      this.buttonRemoveSingle.Click += new System.EventHandler(this.buttonRemoveSingle_Click);
      // 
      // buttonRemoveAll
      // 
      this.buttonRemoveAll.AccessibleDescription = resources.GetString("buttonRemoveAll.AccessibleDescription");
      this.buttonRemoveAll.AccessibleName = resources.GetString("buttonRemoveAll.AccessibleName");
      this.buttonRemoveAll.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonRemoveAll.Anchor")));
      this.buttonRemoveAll.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonRemoveAll.BackgroundImage")));
      this.buttonRemoveAll.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonRemoveAll.Dock")));
      this.buttonRemoveAll.Enabled = ((bool)(resources.GetObject("buttonRemoveAll.Enabled")));
      this.buttonRemoveAll.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonRemoveAll.FlatStyle")));
      this.buttonRemoveAll.Font = ((System.Drawing.Font)(resources.GetObject("buttonRemoveAll.Font")));
      this.helpProviderSyrofenForm.SetHelpKeyword(this.buttonRemoveAll, resources.GetString("buttonRemoveAll.HelpKeyword"));
      this.helpProviderSyrofenForm.SetHelpNavigator(this.buttonRemoveAll, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonRemoveAll.HelpNavigator"))));
      this.helpProviderSyrofenForm.SetHelpString(this.buttonRemoveAll, resources.GetString("buttonRemoveAll.HelpString"));
      this.buttonRemoveAll.Image = ((System.Drawing.Image)(resources.GetObject("buttonRemoveAll.Image")));
      this.buttonRemoveAll.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonRemoveAll.ImageAlign")));
      this.buttonRemoveAll.ImageIndex = ((int)(resources.GetObject("buttonRemoveAll.ImageIndex")));
      this.buttonRemoveAll.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonRemoveAll.ImeMode")));
      this.buttonRemoveAll.Location = ((System.Drawing.Point)(resources.GetObject("buttonRemoveAll.Location")));
      this.buttonRemoveAll.Name = "buttonRemoveAll";
      this.buttonRemoveAll.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonRemoveAll.RightToLeft")));
      this.helpProviderSyrofenForm.SetShowHelp(this.buttonRemoveAll, ((bool)(resources.GetObject("buttonRemoveAll.ShowHelp"))));
      this.buttonRemoveAll.Size = ((System.Drawing.Size)(resources.GetObject("buttonRemoveAll.Size")));
      this.buttonRemoveAll.TabIndex = ((int)(resources.GetObject("buttonRemoveAll.TabIndex")));
      this.buttonRemoveAll.Text = resources.GetString("buttonRemoveAll.Text");
      this.buttonRemoveAll.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonRemoveAll.TextAlign")));
      this.buttonRemoveAll.Visible = ((bool)(resources.GetObject("buttonRemoveAll.Visible")));
      this.buttonRemoveAll.Click += new System.EventHandler(this.buttonRemoveAll_Click);
      // 
      // labelRemove
      // 
      this.labelRemove.AccessibleDescription = resources.GetString("labelRemove.AccessibleDescription");
      this.labelRemove.AccessibleName = resources.GetString("labelRemove.AccessibleName");
      this.labelRemove.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelRemove.Anchor")));
      this.labelRemove.AutoSize = ((bool)(resources.GetObject("labelRemove.AutoSize")));
      this.labelRemove.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelRemove.Dock")));
      this.labelRemove.Enabled = ((bool)(resources.GetObject("labelRemove.Enabled")));
      this.labelRemove.Font = ((System.Drawing.Font)(resources.GetObject("labelRemove.Font")));
      this.helpProviderSyrofenForm.SetHelpKeyword(this.labelRemove, resources.GetString("labelRemove.HelpKeyword"));
      this.helpProviderSyrofenForm.SetHelpNavigator(this.labelRemove, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelRemove.HelpNavigator"))));
      this.helpProviderSyrofenForm.SetHelpString(this.labelRemove, resources.GetString("labelRemove.HelpString"));
      this.labelRemove.Image = ((System.Drawing.Image)(resources.GetObject("labelRemove.Image")));
      this.labelRemove.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelRemove.ImageAlign")));
      this.labelRemove.ImageIndex = ((int)(resources.GetObject("labelRemove.ImageIndex")));
      this.labelRemove.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelRemove.ImeMode")));
      this.labelRemove.Location = ((System.Drawing.Point)(resources.GetObject("labelRemove.Location")));
      this.labelRemove.Name = "labelRemove";
      this.labelRemove.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelRemove.RightToLeft")));
      this.helpProviderSyrofenForm.SetShowHelp(this.labelRemove, ((bool)(resources.GetObject("labelRemove.ShowHelp"))));
      this.labelRemove.Size = ((System.Drawing.Size)(resources.GetObject("labelRemove.Size")));
      this.labelRemove.TabIndex = ((int)(resources.GetObject("labelRemove.TabIndex")));
      this.labelRemove.Text = resources.GetString("labelRemove.Text");
      this.labelRemove.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelRemove.TextAlign")));
      this.labelRemove.Visible = ((bool)(resources.GetObject("labelRemove.Visible")));
      // 
      // listViewControlDestination
      // 
      this.listViewControlDestination.AccessibleDescription = resources.GetString("listViewControlDestination.AccessibleDescription");
      this.listViewControlDestination.AccessibleName = resources.GetString("listViewControlDestination.AccessibleName");
      this.listViewControlDestination.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("listViewControlDestination.Anchor")));
      this.listViewControlDestination.AutoScroll = ((bool)(resources.GetObject("listViewControlDestination.AutoScroll")));
      this.listViewControlDestination.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("listViewControlDestination.AutoScrollMargin")));
      this.listViewControlDestination.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("listViewControlDestination.AutoScrollMinSize")));
      this.listViewControlDestination.BackColor = System.Drawing.SystemColors.Window;
      this.listViewControlDestination.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("listViewControlDestination.BackgroundImage")));
      this.listViewControlDestination.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("listViewControlDestination.Dock")));
      this.listViewControlDestination.Enabled = ((bool)(resources.GetObject("listViewControlDestination.Enabled")));
      this.listViewControlDestination.Font = ((System.Drawing.Font)(resources.GetObject("listViewControlDestination.Font")));
      this.helpProviderSyrofenForm.SetHelpKeyword(this.listViewControlDestination, resources.GetString("listViewControlDestination.HelpKeyword"));
      this.helpProviderSyrofenForm.SetHelpNavigator(this.listViewControlDestination, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("listViewControlDestination.HelpNavigator"))));
      this.helpProviderSyrofenForm.SetHelpString(this.listViewControlDestination, resources.GetString("listViewControlDestination.HelpString"));
      this.listViewControlDestination.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("listViewControlDestination.ImeMode")));
      this.listViewControlDestination.ListViewLargeImageList = null;
      this.listViewControlDestination.ListViewModel = null;
      this.listViewControlDestination.ListViewSmallImageList = null;
      this.listViewControlDestination.Location = ((System.Drawing.Point)(resources.GetObject("listViewControlDestination.Location")));
      this.listViewControlDestination.Name = "listViewControlDestination";
      this.listViewControlDestination.OverrideDoubleClick = false;
      this.listViewControlDestination.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("listViewControlDestination.RightToLeft")));
      this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlDestination, ((bool)(resources.GetObject("listViewControlDestination.ShowHelp"))));
      this.listViewControlDestination.Size = ((System.Drawing.Size)(resources.GetObject("listViewControlDestination.Size")));
      this.listViewControlDestination.TabIndex = ((int)(resources.GetObject("listViewControlDestination.TabIndex")));
      this.listViewControlDestination.Visible = ((bool)(resources.GetObject("listViewControlDestination.Visible")));
      // 
      // labelAvailableDestination
      // 
      this.labelAvailableDestination.AccessibleDescription = resources.GetString("labelAvailableDestination.AccessibleDescription");
      this.labelAvailableDestination.AccessibleName = resources.GetString("labelAvailableDestination.AccessibleName");
      this.labelAvailableDestination.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelAvailableDestination.Anchor")));
      this.labelAvailableDestination.AutoSize = ((bool)(resources.GetObject("labelAvailableDestination.AutoSize")));
      this.labelAvailableDestination.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelAvailableDestination.Dock")));
      this.labelAvailableDestination.Enabled = ((bool)(resources.GetObject("labelAvailableDestination.Enabled")));
      this.labelAvailableDestination.Font = ((System.Drawing.Font)(resources.GetObject("labelAvailableDestination.Font")));
      this.helpProviderSyrofenForm.SetHelpKeyword(this.labelAvailableDestination, resources.GetString("labelAvailableDestination.HelpKeyword"));
      this.helpProviderSyrofenForm.SetHelpNavigator(this.labelAvailableDestination, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelAvailableDestination.HelpNavigator"))));
      this.helpProviderSyrofenForm.SetHelpString(this.labelAvailableDestination, resources.GetString("labelAvailableDestination.HelpString"));
      this.labelAvailableDestination.Image = ((System.Drawing.Image)(resources.GetObject("labelAvailableDestination.Image")));
      this.labelAvailableDestination.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelAvailableDestination.ImageAlign")));
      this.labelAvailableDestination.ImageIndex = ((int)(resources.GetObject("labelAvailableDestination.ImageIndex")));
      this.labelAvailableDestination.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelAvailableDestination.ImeMode")));
      this.labelAvailableDestination.Location = ((System.Drawing.Point)(resources.GetObject("labelAvailableDestination.Location")));
      this.labelAvailableDestination.Name = "labelAvailableDestination";
      this.labelAvailableDestination.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelAvailableDestination.RightToLeft")));
      this.helpProviderSyrofenForm.SetShowHelp(this.labelAvailableDestination, ((bool)(resources.GetObject("labelAvailableDestination.ShowHelp"))));
      this.labelAvailableDestination.Size = ((System.Drawing.Size)(resources.GetObject("labelAvailableDestination.Size")));
      this.labelAvailableDestination.TabIndex = ((int)(resources.GetObject("labelAvailableDestination.TabIndex")));
      this.labelAvailableDestination.Text = resources.GetString("labelAvailableDestination.Text");
      this.labelAvailableDestination.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelAvailableDestination.TextAlign")));
      this.labelAvailableDestination.Visible = ((bool)(resources.GetObject("labelAvailableDestination.Visible")));
      // 
      // LogicalControlSetElementManagerEditorForm
      // 
      this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
      this.AccessibleName = resources.GetString("$this.AccessibleName");
      this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
      this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
      this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
      this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
      this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
      this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
      this.Controls.Add(this.labelAvailableDestination);
      this.Controls.Add(this.listViewControlDestination);
      this.Controls.Add(this.labelRemove);
      this.Controls.Add(this.buttonRemoveAll);
      this.Controls.Add(this.buttonRemoveSingle);
      this.Controls.Add(this.labelAdd);
      this.Controls.Add(this.buttonAddAll);
      this.Controls.Add(this.buttonAddSingle);
      this.Controls.Add(this.labelAvailableSource);
      this.Controls.Add(this.buttonHelp);
      this.Controls.Add(this.buttonClose);
      this.Controls.Add(this.listViewControlSource);
      this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
      this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.helpProviderSyrofenForm.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
      this.helpProviderSyrofenForm.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
      this.helpProviderSyrofenForm.SetHelpString(this, resources.GetString("$this.HelpString"));
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
      this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
      this.MaximizeBox = false;
      this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
      this.MinimizeBox = false;
      this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
      this.Name = "LogicalControlSetElementManagerEditorForm";
      this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
      this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
      this.ShowInTaskbar = false;
      this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
      this.Text = resources.GetString("$this.Text");
      this.ResumeLayout(false);

    }
    #endregion

    #region Vitals and Initialization

    /// <summary>
    /// Runs in a fixed order: Exclude on the form model, bind the source list, Refresh, then bind
    /// the destination list. MultiSelect is turned on for both lists so the Add and Remove buttons
    /// can pass several selected indexes in one call.
    /// </summary>
    protected override void InitializeBindings() {
      LogicalControlSetElementManagerFormModel.Exclude();
      listViewControlSource.ListViewModel = LogicalControlSetElementManagerFormModel.LogicalControlSetElementListViewEditorModel;
      listViewControlSource.BindToListViewModel();
      listViewControlSource.ListView.MultiSelect = true;
      LogicalControlSetElementManagerFormModel.Refresh();
      listViewControlDestination.ListViewModel  = LogicalControlSetElementManagerFormModel.LogicalControlSetListViewEditorModel;
      listViewControlDestination.BindToListViewModel();
      // Fixes the destination list's first column width after binding, since the binding creates
      // the columns.
      listViewControlDestination.ListView.Columns[0].Width = 225;
      listViewControlDestination.ListView.MultiSelect = true;

      InitializeHelpEx(buttonHelp, "31231");

    }

    protected override void InitializeText() {
      // The title key is the form's Name, formatted with the set label from the model.
      this.Text = TextManager.Current[Name, LogicalControlSetElementManagerFormModel.LogicalControlSetLabel];
      // The control's Name is the text key, so renaming the control in the designer changes which
      // text it shows.
      labelAdd.Text = TextManager.Current[labelAdd.Name];
      labelRemove.Text = TextManager.Current[labelRemove.Name];
      // Both labels are formatted with their list's item count, so a list of 0 items shows "0".
      // These same two lines are repeated in SyrofenForm_Load and in the ItemsChanged handlers;
      // keep all of them in step.
      labelAvailableSource.Text = TextManager.Current["labelAvailableSource", listViewControlSource.ListView.Items.Count.ToString()];
      labelAvailableDestination.Text = TextManager.Current["labelAvailableDestination", listViewControlDestination.ListView.Items.Count.ToString()];
    }

    /// <summary>
    /// Each subscription here has a matching removal in DisposeEvents. Keep both lists in step when
    /// adding a handler.
    /// </summary>
    protected override void InitializeEvents() {
      listViewControlSource.ItemsChanged += new ItemsChangedEventHandler(listViewControlSource_ItemsChanged);
      listViewControlDestination.ItemsChanged += new ItemsChangedEventHandler(listViewControlDestination_ItemsChanged);
      listViewControlSource.MenuRequested += new ListViewControlMenuRequestedHandler(listViewControlSource_MenuRequested);
      listViewControlDestination.MenuRequested  += new ListViewControlMenuRequestedHandler(listViewControlDestination_MenuRequested);
      listViewControlSource.ListView.DoubleClick += new System.EventHandler(this.ListViewSource_DoubleClick);
      listViewControlDestination.ListView.DoubleClick += new System.EventHandler(this.ListViewDestination_DoubleClick);
    }
    /// <summary>
    /// A new delegate instance still unsubscribes correctly, because C# delegates compare equal by
    /// target and method.
    /// </summary>
    protected override void DisposeEvents() {
      listViewControlSource.ItemsChanged -= new ItemsChangedEventHandler(listViewControlSource_ItemsChanged);
      listViewControlDestination.ItemsChanged -= new ItemsChangedEventHandler(listViewControlDestination_ItemsChanged);
      listViewControlSource.MenuRequested -= new ListViewControlMenuRequestedHandler(listViewControlSource_MenuRequested);
      listViewControlDestination.MenuRequested -= new ListViewControlMenuRequestedHandler(listViewControlDestination_MenuRequested);
      listViewControlSource.ListView.DoubleClick -= new System.EventHandler(this.ListViewSource_DoubleClick);
      listViewControlDestination.ListView.DoubleClick -= new System.EventHandler(this.ListViewDestination_DoubleClick);
    }
    protected override void InitializeVisually() {
      // Looks up the icon under the "controlset" key and casts it to Icon.
      Icon = (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["controlset"];
    }

    /// <summary>
    /// Casts the base FormModel. It throws InvalidCastException if the form was built with another
    /// model type.
    /// </summary>
    private Syrofen.Water.Forms.Application.Components.LogicalControls.LogicalControlSetElementManagerFormModel LogicalControlSetElementManagerFormModel {
      get { return (Syrofen.Water.Forms.Application.Components.LogicalControls.LogicalControlSetElementManagerFormModel)FormModel; }
    }

    /// <summary>
    /// Recounts both labels after the base load has run, so the counts match the lists as loaded.
    /// </summary>
    protected override void SyrofenForm_Load(object sender, System.EventArgs e) {
      base.SyrofenForm_Load(sender, e);
      labelAvailableSource.Text = TextManager.Current["labelAvailableSource", listViewControlSource.ListView.Items.Count.ToString()];
      labelAvailableDestination.Text = TextManager.Current["labelAvailableDestination", listViewControlDestination.ListView.Items.Count.ToString()];
    }
    #endregion

    #region Event Handlers

    private void buttonClose_Click(object sender, System.EventArgs e) {
      this.Close();
    }

    /// <summary>
    /// Copies SelectedIndices into a plain int array of positions in the source list. For example,
    /// selecting rows 0 and 3 passes {0, 3}. With nothing selected, an empty array is passed on.
    /// </summary>
    private void buttonAddSingle_Click(object sender, System.EventArgs e) {
      ListView.SelectedIndexCollection sourceIndexes = listViewControlSource.ListView.SelectedIndices;
      int[] identifiedobjectIndexes = new int[sourceIndexes.Count];
      for (int i = 0; i < sourceIndexes.Count; i++) {
        identifiedobjectIndexes[i] = sourceIndexes[i];
      }
      LogicalControlSetElementManagerFormModel.Add(identifiedobjectIndexes);
    }

    /// <summary>
    /// Needs no selection; the model decides which items move.
    /// </summary>
    private void buttonAddAll_Click(object sender, System.EventArgs e) {
      LogicalControlSetElementManagerFormModel.AddAll();
    }

    /// <summary>
    /// Mirrors the single add, but takes positions from the destination list and passes them to
    /// Remove.
    /// </summary>
    private void buttonRemoveSingle_Click(object sender, System.EventArgs e) {
      ListView.SelectedIndexCollection destinationIndexes = listViewControlDestination.ListView.SelectedIndices;
      int[] identifiedobjectIndexes = new int[destinationIndexes.Count];
      for (int i = 0; i < destinationIndexes.Count; i++) {
        identifiedobjectIndexes[i] = destinationIndexes[i];
      }
      LogicalControlSetElementManagerFormModel.Remove(identifiedobjectIndexes);
    }

    private void buttonRemoveAll_Click(object sender, System.EventArgs e) {
      LogicalControlSetElementManagerFormModel.RemoveAll();
    }

    /// <summary>
    /// Shows the new source item count each time the list's items change, for example after an add
    /// or a remove.
    /// </summary>
    void listViewControlSource_ItemsChanged(object aobject, ItemsChangedEventArgs e) {
      labelAvailableSource.Text = TextManager.Current["labelAvailableSource", listViewControlSource.ListView.Items.Count.ToString()];
    }

    /// <summary>
    /// Same as the source handler, for the destination list and its label.
    /// </summary>
    void listViewControlDestination_ItemsChanged(object aobject, ItemsChangedEventArgs e) {
      labelAvailableDestination.Text = TextManager.Current["labelAvailableDestination", listViewControlDestination.ListView.Items.Count.ToString()];
    }

    /// <summary>
    /// Empties the supplied context menu, so right-clicking the source list offers no commands.
    /// </summary>
    void listViewControlSource_MenuRequested(object aobject, ListViewControlMenuEventArgs e) {
      e.ContextMenu.MenuItems.Clear();
    }

    /// <summary>
    /// Same as the source list: the destination context menu is emptied.
    /// </summary>
    void listViewControlDestination_MenuRequested(object aobject, ListViewControlMenuEventArgs e) {
      e.ContextMenu.MenuItems.Clear();
    }

    /// <summary>
    /// Calls the parameterless Add, unlike the button, which passes the selected indexes. The model
    /// decides what is added.
    /// </summary>
    private void ListViewSource_DoubleClick(object sender, System.EventArgs e) {
      LogicalControlSetElementManagerFormModel.Add();
    }

    /// <summary>
    /// Calls the parameterless Remove, the counterpart of the source double-click.
    /// </summary>
    private void ListViewDestination_DoubleClick(object sender, System.EventArgs e) {
      LogicalControlSetElementManagerFormModel.Remove();
    }

    #endregion
    /// <summary>
    /// Designer fields, created and laid out in InitializeComponent and bound to models in
    /// InitializeBindings.
    /// </summary>
    private Syrofen.Framework.Windows.Forms.Components.ListViewControl listViewControlSource;
    private System.Windows.Forms.Button buttonClose;
    private System.Windows.Forms.Button buttonHelp;
    private System.Windows.Forms.Label labelAvailableSource;
    private System.Windows.Forms.Button buttonAddSingle;
    private System.Windows.Forms.Button buttonAddAll;
    private System.Windows.Forms.Label labelAdd;
    private System.Windows.Forms.Button buttonRemoveSingle;
    private System.Windows.Forms.Button buttonRemoveAll;
    private System.Windows.Forms.Label labelRemove;
    private Syrofen.Framework.Windows.Forms.Components.ListViewControl listViewControlDestination;
    private System.Windows.Forms.Label labelAvailableDestination;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;
  }
}
