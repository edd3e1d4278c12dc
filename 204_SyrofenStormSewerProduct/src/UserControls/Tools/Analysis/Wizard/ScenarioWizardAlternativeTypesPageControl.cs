/*
 * Builds a wizard page with a storm-event-profile grid on the left and, on the right, a list of
 * alternative types under a description label. The alternative-type list is bound once, in
 * InitializeBindings. The grid is rebound each time the page is entered moving forward: it is
 * detached, the page model's Dispose is called, and it is then attached to the model's
 * StormEventProfileListViewModel. Leaving the page is never blocked, and nothing is committed
 * here.
 */
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using Syrofen.Support;
using Syrofen.Support.Support;

using Syrofen.Domain;

using Syrofen.Framework;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;

using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Application.Tools.Analysis;
using Syrofen.StormSewerProduct.Application.Tools.Analysis.Wizard;
using Syrofen.StormSewerProduct.Forms.Tools.Analysis.Wizard;

namespace Syrofen.StormSewerProduct.UserControls.Tools.Analysis.Wizard
{
  /// <summary>
  /// Summary description for ScenarioWizardAlternativeTypesPageControl.
  /// </summary>
  public class ScenarioWizardAlternativeTypesPageControl : WizardPageControlBase
  {
    #region Private Members

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Panel panelAlternativeTypes;
    private Syrofen.Framework.Windows.Forms.Components.ListViewControlEx listViewControlAlternativeTypes;
    private System.Windows.Forms.TextBox textBoxAlternativeDescription;
    private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControlListView listViewControlStormEventProfiles;
    private System.Windows.Forms.Label labelAlternativeDescription;

    #region Properties

    /// <summary>
    /// Typed view of the base WizardPageControlModel. Because of the "as" cast, this is null when
    /// another model type is loaded, and every member access below would then throw
    /// NullReferenceException.
    /// </summary>
    private ScenarioWizardAlternativeTypesPageControlModel ScenarioWizardAlternativeTypesPageControlModel
    {
      get { return WizardPageControlModel as ScenarioWizardAlternativeTypesPageControlModel; }
    }

    #endregion

    #endregion

    #region Public Methods

    /// <summary>
    /// Default Constructor
    /// </summary>
    public ScenarioWizardAlternativeTypesPageControl()
    {
      InitializeComponent();
    }

    #region DockContent methods

    /// <summary>
    /// Always returns true, so the wizard can always move off this page without validation.
    /// </summary>
    public override bool QueryDeactivate()
    {
      return true;
    }

    public override void OnPreActivate(bool aboolforward)
    {      
      // Backward navigation leaves the grid's current binding untouched.
      if (aboolforward)
      {
        // The order is detach, call Dispose on the model, then reattach, so the grid is never
        // bound while the model's Dispose runs.
        listViewControlStormEventProfiles.TableModel = null;

        ScenarioWizardAlternativeTypesPageControlModel.Dispose();
        // The list view model is read after Dispose, so the grid shows whatever the model exposes
        // at that point.
        listViewControlStormEventProfiles.TableModel = ScenarioWizardAlternativeTypesPageControlModel.StormEventProfileListViewModel;
      }
    }
    
    #endregion

    /// <summary>
    /// Return the UI Help link string
    /// </summary>
    public override string HelpKeyword
    {
      get
      {
        // The help keyword is a fixed string that does not depend on page state.
        return "81700";
      }
    }

    #endregion

    #region Protected Methods

    protected override void InitializeBindings()
    {
      listViewControlAlternativeTypes.ListViewModel = ScenarioWizardAlternativeTypesPageControlModel.AlternativeTypeListViewEditorModel;
      // The model is assigned before BindToListViewModel, which works on the ListViewModel already
      // set.
      listViewControlAlternativeTypes.BindToListViewModel();
      // List view with full-row selection, applied after binding.
      listViewControlAlternativeTypes.ListView.View = View.List;
      listViewControlAlternativeTypes.ListView.FullRowSelect = true;
    }

    protected override void InitializeText()
    {
      // The text box and the label get the same string, keyed by the label's name. The text box
      // stays hidden because the designer sets Visible to false.
      textBoxAlternativeDescription.Text = TextManager.Current[labelAlternativeDescription.Name];
      labelAlternativeDescription.Text = TextManager.Current[labelAlternativeDescription.Name];
    }

    #endregion

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      // Owned components are released only when called from Dispose() rather than from a
      // finalizer. The base cleanup runs in both cases.
      if( disposing && components != null )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    #region Windows Form Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScenarioWizardAlternativeTypesPageControl));
      this.panelAlternativeTypes = new System.Windows.Forms.Panel();
      this.listViewControlAlternativeTypes = new Syrofen.Framework.Windows.Forms.Components.ListViewControlEx();
      this.labelAlternativeDescription = new System.Windows.Forms.Label();
      this.textBoxAlternativeDescription = new System.Windows.Forms.TextBox();
      this.listViewControlStormEventProfiles = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControlListView();
      this.panelAlternativeTypes.SuspendLayout();
      this.SuspendLayout();
      // 
      // panelAlternativeTypes
      // 
      this.panelAlternativeTypes.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
      this.panelAlternativeTypes.Controls.Add(this.listViewControlAlternativeTypes);
      this.panelAlternativeTypes.Controls.Add(this.labelAlternativeDescription);
      this.panelAlternativeTypes.Controls.Add(this.textBoxAlternativeDescription);
      this.panelAlternativeTypes.Location = new System.Drawing.Point(235, 3);
      this.panelAlternativeTypes.Name = "panelAlternativeTypes";
      this.panelAlternativeTypes.Size = new System.Drawing.Size(342, 289);
      this.panelAlternativeTypes.TabIndex = 5;
      // 
      // listViewControlAlternativeTypes
      // 
      this.listViewControlAlternativeTypes.BackColor = System.Drawing.SystemColors.Window;
      this.listViewControlAlternativeTypes.CanEditDelegate = null;
      this.listViewControlAlternativeTypes.Dock = System.Windows.Forms.DockStyle.Fill;
      this.listViewControlAlternativeTypes.IncludeEditContextMenuItem = true;
      this.listViewControlAlternativeTypes.ListViewLargeImageList = null;
      this.listViewControlAlternativeTypes.ListViewModel = null;
      this.listViewControlAlternativeTypes.ListViewSmallImageList = null;
      this.listViewControlAlternativeTypes.Location = new System.Drawing.Point(0, 75);
      this.listViewControlAlternativeTypes.Name = "listViewControlAlternativeTypes";
      this.listViewControlAlternativeTypes.OverrideDoubleClick = false;
      this.listViewControlAlternativeTypes.Position = -1;
      this.listViewControlAlternativeTypes.Size = new System.Drawing.Size(342, 214);
      this.listViewControlAlternativeTypes.TabIndex = 1;
      // 
      // labelAlternativeDescription
      // 
      this.labelAlternativeDescription.Dock = System.Windows.Forms.DockStyle.Top;
      this.labelAlternativeDescription.Location = new System.Drawing.Point(0, 0);
      this.labelAlternativeDescription.Name = "labelAlternativeDescription";
      this.labelAlternativeDescription.Size = new System.Drawing.Size(342, 75);
      this.labelAlternativeDescription.TabIndex = 2;
      this.labelAlternativeDescription.Text = resources.GetString("labelAlternativeDescription.Text");
      // 
      // textBoxAlternativeDescription
      // 
      this.textBoxAlternativeDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.textBoxAlternativeDescription.HideSelection = false;
      this.textBoxAlternativeDescription.Location = new System.Drawing.Point(0, 0);
      this.textBoxAlternativeDescription.Multiline = true;
      this.textBoxAlternativeDescription.Name = "textBoxAlternativeDescription";
      this.textBoxAlternativeDescription.ReadOnly = true;
      this.textBoxAlternativeDescription.ShortcutsEnabled = false;
      this.textBoxAlternativeDescription.Size = new System.Drawing.Size(342, 96);
      this.textBoxAlternativeDescription.TabIndex = 0;
      this.textBoxAlternativeDescription.TabStop = false;
      this.textBoxAlternativeDescription.Text = resources.GetString("textBoxAlternativeDescription.Text");
      this.textBoxAlternativeDescription.Visible = false;
      // 
      // listViewControlStormEventProfiles
      // 
      this.listViewControlStormEventProfiles.AllowGlobalEdit = true;
      this.listViewControlStormEventProfiles.AllowQueryBasedFiltering = false;
      this.listViewControlStormEventProfiles.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
      this.listViewControlStormEventProfiles.ApplicationModel = null;
      this.listViewControlStormEventProfiles.BackColor = System.Drawing.SystemColors.Window;
      this.listViewControlStormEventProfiles.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.listViewControlStormEventProfiles.CausesValidation = false;
      this.listViewControlStormEventProfiles.IsDockingWindow = false;
      this.listViewControlStormEventProfiles.ListViewMode = true;
      this.listViewControlStormEventProfiles.Location = new System.Drawing.Point(3, 3);
      this.listViewControlStormEventProfiles.Name = "listViewControlStormEventProfiles";
      this.listViewControlStormEventProfiles.QueryModelingElementType = Syrofen.Domain.ModelingElementType.None;
      this.listViewControlStormEventProfiles.RefreshAfterGlobalEdit = false;
      this.listViewControlStormEventProfiles.Size = new System.Drawing.Size(226, 289);
      this.listViewControlStormEventProfiles.SupportsColumnTooltips = false;
      this.listViewControlStormEventProfiles.TabIndex = 0;
      this.listViewControlStormEventProfiles.TableModel = null;
      // 
      // ScenarioWizardAlternativeTypesPageControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.listViewControlStormEventProfiles);
      this.Controls.Add(this.panelAlternativeTypes);
      this.Name = "ScenarioWizardAlternativeTypesPageControl";
      this.Size = new System.Drawing.Size(580, 295); 
      this.panelAlternativeTypes.ResumeLayout(false);
      this.panelAlternativeTypes.PerformLayout();
      this.ResumeLayout(false);

    }
    #endregion
  }
}
