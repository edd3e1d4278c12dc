/*
 * Shows a wizard page with a demand-type grid and two field controls, for the global multiplier
 * and the total demand, all taken from the page model. InitializeBindings attaches the grid to the
 * model's table and binds both fields by name. InitializeEvents subscribes to the multiplier's
 * ValueSet and the editor model's FormatChanged only when the multiplier field is bound. Both
 * handlers redraw the field controls, and the ValueSet handler first stores a parsed multiplier on
 * the editor model. DisposeEvents removes the subscriptions at most once per InitializeEvents,
 * guarded by EventsDisposed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;

using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.LoadBuilder.Application;
using Syrofen.LoadBuilder.Support;

namespace Syrofen.LoadBuilder.Forms.Components
{
  public class CalculationSummaryWizardPageControl : LoadBuilderPageControlBase
  {
    #region Windows Controls
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlGlobalMultiplier;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlTotalDemand;
    private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlDemandTypeManager;
    #endregion

    #region Fields
    /// <summary>
    /// Nothing is added to this container, so it stays null, and Dispose checks for that before
    /// disposing it.
    /// </summary>
    private System.ComponentModel.Container components = null;
    #endregion

    #region Constructors
    public CalculationSummaryWizardPageControl()
    {
      InitializeComponent();
    }
    #endregion

    #region Methods

    #region Protected and Private Methods
    protected override void Dispose( bool disposing )
    {
      // Only an explicit Dispose(true) touches the components container. The finalizer path goes
      // straight to the base class.
      if( disposing )
      {
        if( components != null )
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    private void InitializeComponent()
    {
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CalculationSummaryWizardPageControl));
			this.flexGridControlDemandTypeManager = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.fieldDefinitionControlGlobalMultiplier = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlTotalDemand = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.SuspendLayout();
			// 
			// flexGridControlDemandTypeManager
			// 
			this.flexGridControlDemandTypeManager.AccessibleDescription = resources.GetString("flexGridControlDemandTypeManager.AccessibleDescription");
			this.flexGridControlDemandTypeManager.AccessibleName = resources.GetString("flexGridControlDemandTypeManager.AccessibleName");
			this.flexGridControlDemandTypeManager.AllowGlobalEdit = true;
			this.flexGridControlDemandTypeManager.AllowQueryBasedFiltering = false;
			this.flexGridControlDemandTypeManager.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("flexGridControlDemandTypeManager.Anchor")));
			this.flexGridControlDemandTypeManager.ApplicationModel = null;
			this.flexGridControlDemandTypeManager.AutoScroll = ((bool)(resources.GetObject("flexGridControlDemandTypeManager.AutoScroll")));
			this.flexGridControlDemandTypeManager.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("flexGridControlDemandTypeManager.AutoScrollMargin")));
			this.flexGridControlDemandTypeManager.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("flexGridControlDemandTypeManager.AutoScrollMinSize")));
			this.flexGridControlDemandTypeManager.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("flexGridControlDemandTypeManager.BackgroundImage")));
			this.flexGridControlDemandTypeManager.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("flexGridControlDemandTypeManager.Dock")));
			this.flexGridControlDemandTypeManager.Enabled = ((bool)(resources.GetObject("flexGridControlDemandTypeManager.Enabled")));
			this.errorProviderValidation.SetError(this.flexGridControlDemandTypeManager, resources.GetString("flexGridControlDemandTypeManager.Error"));
			this.flexGridControlDemandTypeManager.Font = ((System.Drawing.Font)(resources.GetObject("flexGridControlDemandTypeManager.Font")));
			this.errorProviderValidation.SetIconAlignment(this.flexGridControlDemandTypeManager, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("flexGridControlDemandTypeManager.IconAlignment"))));
			this.errorProviderValidation.SetIconPadding(this.flexGridControlDemandTypeManager, ((int)(resources.GetObject("flexGridControlDemandTypeManager.IconPadding"))));
			this.flexGridControlDemandTypeManager.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("flexGridControlDemandTypeManager.ImeMode")));
			this.flexGridControlDemandTypeManager.Location = ((System.Drawing.Point)(resources.GetObject("flexGridControlDemandTypeManager.Location")));
			this.flexGridControlDemandTypeManager.Name = "flexGridControlDemandTypeManager";
			this.flexGridControlDemandTypeManager.RefreshAfterGlobalEdit = false;
			this.flexGridControlDemandTypeManager.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("flexGridControlDemandTypeManager.RightToLeft")));
			this.flexGridControlDemandTypeManager.Size = ((System.Drawing.Size)(resources.GetObject("flexGridControlDemandTypeManager.Size")));
			this.flexGridControlDemandTypeManager.TabIndex = ((int)(resources.GetObject("flexGridControlDemandTypeManager.TabIndex")));
			this.flexGridControlDemandTypeManager.TableModel = null;
			this.flexGridControlDemandTypeManager.Visible = ((bool)(resources.GetObject("flexGridControlDemandTypeManager.Visible")));
			// 
			// fieldDefinitionControlGlobalMultiplier
			// 
			this.fieldDefinitionControlGlobalMultiplier.AccessibleDescription = resources.GetString("fieldDefinitionControlGlobalMultiplier.AccessibleDescription");
			this.fieldDefinitionControlGlobalMultiplier.AccessibleName = resources.GetString("fieldDefinitionControlGlobalMultiplier.AccessibleName");
			this.fieldDefinitionControlGlobalMultiplier.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("fieldDefinitionControlGlobalMultiplier.Anchor")));
			this.fieldDefinitionControlGlobalMultiplier.AutoScroll = ((bool)(resources.GetObject("fieldDefinitionControlGlobalMultiplier.AutoScroll")));
			this.fieldDefinitionControlGlobalMultiplier.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("fieldDefinitionControlGlobalMultiplier.AutoScrollMargin")));
			this.fieldDefinitionControlGlobalMultiplier.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("fieldDefinitionControlGlobalMultiplier.AutoScrollMinSize")));
			this.fieldDefinitionControlGlobalMultiplier.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("fieldDefinitionControlGlobalMultiplier.BackgroundImage")));
			this.fieldDefinitionControlGlobalMultiplier.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("fieldDefinitionControlGlobalMultiplier.Dock")));
			this.fieldDefinitionControlGlobalMultiplier.Enabled = ((bool)(resources.GetObject("fieldDefinitionControlGlobalMultiplier.Enabled")));
			this.errorProviderValidation.SetError(this.fieldDefinitionControlGlobalMultiplier, resources.GetString("fieldDefinitionControlGlobalMultiplier.Error"));
			this.fieldDefinitionControlGlobalMultiplier.FieldDefinition = null;
			this.fieldDefinitionControlGlobalMultiplier.FieldDefinitionName = null;
			this.fieldDefinitionControlGlobalMultiplier.Font = ((System.Drawing.Font)(resources.GetObject("fieldDefinitionControlGlobalMultiplier.Font")));
			this.fieldDefinitionControlGlobalMultiplier.HighReadOnlyColor = false;
			this.errorProviderValidation.SetIconAlignment(this.fieldDefinitionControlGlobalMultiplier, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("fieldDefinitionControlGlobalMultiplier.IconAlignment"))));
			this.errorProviderValidation.SetIconPadding(this.fieldDefinitionControlGlobalMultiplier, ((int)(resources.GetObject("fieldDefinitionControlGlobalMultiplier.IconPadding"))));
			this.fieldDefinitionControlGlobalMultiplier.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("fieldDefinitionControlGlobalMultiplier.ImeMode")));
			this.fieldDefinitionControlGlobalMultiplier.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlGlobalMultiplier.Location = ((System.Drawing.Point)(resources.GetObject("fieldDefinitionControlGlobalMultiplier.Location")));
			this.fieldDefinitionControlGlobalMultiplier.Name = "fieldDefinitionControlGlobalMultiplier";
			this.fieldDefinitionControlGlobalMultiplier.OverrideExtraEditButton = false;
			this.fieldDefinitionControlGlobalMultiplier.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("fieldDefinitionControlGlobalMultiplier.RightToLeft")));
			this.fieldDefinitionControlGlobalMultiplier.Size = ((System.Drawing.Size)(resources.GetObject("fieldDefinitionControlGlobalMultiplier.Size")));
			this.fieldDefinitionControlGlobalMultiplier.StandardCheckBox = false;
			this.fieldDefinitionControlGlobalMultiplier.TabIndex = ((int)(resources.GetObject("fieldDefinitionControlGlobalMultiplier.TabIndex")));
			this.fieldDefinitionControlGlobalMultiplier.UnitsContextMenu = true;
			this.fieldDefinitionControlGlobalMultiplier.Visible = ((bool)(resources.GetObject("fieldDefinitionControlGlobalMultiplier.Visible")));
			// 
			// fieldDefinitionControlTotalDemand
			// 
			this.fieldDefinitionControlTotalDemand.AccessibleDescription = resources.GetString("fieldDefinitionControlTotalDemand.AccessibleDescription");
			this.fieldDefinitionControlTotalDemand.AccessibleName = resources.GetString("fieldDefinitionControlTotalDemand.AccessibleName");
			this.fieldDefinitionControlTotalDemand.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("fieldDefinitionControlTotalDemand.Anchor")));
			this.fieldDefinitionControlTotalDemand.AutoScroll = ((bool)(resources.GetObject("fieldDefinitionControlTotalDemand.AutoScroll")));
			this.fieldDefinitionControlTotalDemand.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("fieldDefinitionControlTotalDemand.AutoScrollMargin")));
			this.fieldDefinitionControlTotalDemand.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("fieldDefinitionControlTotalDemand.AutoScrollMinSize")));
			this.fieldDefinitionControlTotalDemand.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("fieldDefinitionControlTotalDemand.BackgroundImage")));
			this.fieldDefinitionControlTotalDemand.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("fieldDefinitionControlTotalDemand.Dock")));
			this.fieldDefinitionControlTotalDemand.Enabled = ((bool)(resources.GetObject("fieldDefinitionControlTotalDemand.Enabled")));
			this.errorProviderValidation.SetError(this.fieldDefinitionControlTotalDemand, resources.GetString("fieldDefinitionControlTotalDemand.Error"));
			this.fieldDefinitionControlTotalDemand.FieldDefinition = null;
			this.fieldDefinitionControlTotalDemand.FieldDefinitionName = null;
			this.fieldDefinitionControlTotalDemand.Font = ((System.Drawing.Font)(resources.GetObject("fieldDefinitionControlTotalDemand.Font")));
			this.fieldDefinitionControlTotalDemand.HighReadOnlyColor = false;
			this.errorProviderValidation.SetIconAlignment(this.fieldDefinitionControlTotalDemand, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("fieldDefinitionControlTotalDemand.IconAlignment"))));
			this.errorProviderValidation.SetIconPadding(this.fieldDefinitionControlTotalDemand, ((int)(resources.GetObject("fieldDefinitionControlTotalDemand.IconPadding"))));
			this.fieldDefinitionControlTotalDemand.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("fieldDefinitionControlTotalDemand.ImeMode")));
			this.fieldDefinitionControlTotalDemand.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlTotalDemand.Location = ((System.Drawing.Point)(resources.GetObject("fieldDefinitionControlTotalDemand.Location")));
			this.fieldDefinitionControlTotalDemand.Name = "fieldDefinitionControlTotalDemand";
			this.fieldDefinitionControlTotalDemand.OverrideExtraEditButton = false;
			this.fieldDefinitionControlTotalDemand.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("fieldDefinitionControlTotalDemand.RightToLeft")));
			this.fieldDefinitionControlTotalDemand.Size = ((System.Drawing.Size)(resources.GetObject("fieldDefinitionControlTotalDemand.Size")));
			this.fieldDefinitionControlTotalDemand.StandardCheckBox = false;
			this.fieldDefinitionControlTotalDemand.TabIndex = ((int)(resources.GetObject("fieldDefinitionControlTotalDemand.TabIndex")));
			this.fieldDefinitionControlTotalDemand.UnitsContextMenu = true;
			this.fieldDefinitionControlTotalDemand.Visible = ((bool)(resources.GetObject("fieldDefinitionControlTotalDemand.Visible")));
			// 
			// CalculationSummaryWizardPageControl
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.fieldDefinitionControlTotalDemand);
			this.Controls.Add(this.fieldDefinitionControlGlobalMultiplier);
			this.Controls.Add(this.flexGridControlDemandTypeManager);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.errorProviderValidation.SetError(this, resources.GetString("$this.Error"));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.errorProviderValidation.SetIconAlignment(this, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("$this.IconAlignment"))));
			this.errorProviderValidation.SetIconPadding(this, ((int)(resources.GetObject("$this.IconPadding"))));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "CalculationSummaryWizardPageControl";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.Controls.SetChildIndex(this.flexGridControlDemandTypeManager, 0);
			this.Controls.SetChildIndex(this.fieldDefinitionControlGlobalMultiplier, 0);
			this.Controls.SetChildIndex(this.fieldDefinitionControlTotalDemand, 0);
			this.ResumeLayout(false);

    }

    /// <summary>
    /// The page never blocks leaving it, whatever its field values are.
    /// </summary>
    public override bool QueryDeactivate()
    {
      return true;
    }

    public override bool QueryBackButtonEnable()
    {
      return true;
    }

    public override string HelpKeyword
    {
      get
      {
        return "33104";
      }
    }

    #region Control Setup Methods

    protected override void InitializeBindings()
    {
      flexGridControlDemandTypeManager.TableModel = CalculationSummaryPageControlModel.DemandTypeManagerTableModel;
      flexGridControlDemandTypeManager.Parent = this;

      IBindingFieldDefinition lfieldDefinition = null;

      // Both fields are looked up by name on the same editor model that the ValueSet handler
      // writes the multiplier to.
      lfieldDefinition = (IBindingFieldDefinition)
        CalculationSummaryPageControlModel.CalculationSummaryEditorModel.FieldDefinitionNamed("GlobalMultiplier");
      fieldDefinitionControlGlobalMultiplier.FieldDefinition = lfieldDefinition;
      
      lfieldDefinition = (IBindingFieldDefinition)
        CalculationSummaryPageControlModel.CalculationSummaryEditorModel.FieldDefinitionNamed("TotalDemand");
      fieldDefinitionControlTotalDemand.FieldDefinition = lfieldDefinition;
    }


    protected override void InitializeEvents()
    {
      // Subscription depends on the multiplier field being bound. DisposeEvents tests the same
      // condition, so adding and removing handlers stay paired.
      if (fieldDefinitionControlGlobalMultiplier.FieldDefinition != null)
      {
        ((FieldDefinitionBase)fieldDefinitionControlGlobalMultiplier.FieldDefinition).ValueSet += new EventHandler(CalculationSummaryWizardPageControl_ValueSet);
        CalculationSummaryPageControlModel.CalculationSummaryEditorModel.FormatChanged += new Syrofen.Framework.Support.FormatChangeHandler(CalculationSummaryEditorModel_FormatChanged);
      }

      // Cleared here so that the next DisposeEvents call really removes the handlers added above.
      EventsDisposed = false;
    }

    protected override void InitializeText()
    {
    }

    protected override void RefreshBoundControls()
    {
      fieldDefinitionControlGlobalMultiplier.RefreshControls();
      fieldDefinitionControlTotalDemand.RefreshControls();
    }

    protected override void DisposeEvents()
    {
      // Repeated DisposeEvents calls do nothing after the first one, so a handler is never removed
      // twice.
      if (!EventsDisposed)
      {
        if (fieldDefinitionControlGlobalMultiplier.FieldDefinition != null)
        {
          ((FieldDefinitionBase)fieldDefinitionControlGlobalMultiplier.FieldDefinition).ValueSet -= new EventHandler(CalculationSummaryWizardPageControl_ValueSet);

          // If the page model is already disposed, its editor model's event is left alone.
          if (!CalculationSummaryPageControlModel.IsDisposed)
          {
            CalculationSummaryPageControlModel.CalculationSummaryEditorModel.FormatChanged -= new Syrofen.Framework.Support.FormatChangeHandler(CalculationSummaryEditorModel_FormatChanged);
          }
        }

        EventsDisposed = true;
      }
    }

    #endregion

    #endregion

    #endregion

    #region Properties


    #region Private Properties

    private CalculationSummaryPageControlModel CalculationSummaryPageControlModel
    {
      // Casts the base LoadBuilderPageControlModel and throws InvalidCastException if the page was
      // given another model type.
      get { return (CalculationSummaryPageControlModel)LoadBuilderPageControlModel; }
    }
    #endregion

    #endregion

    #region Event Handlers
    private void CalculationSummaryWizardPageControl_ValueSet(object sender, EventArgs e)
    {
      // The field value is parsed as a string with the current culture; a non-numeric or empty
      // value is not applied, and the multiplier keeps its previous value.
      double globalMultiplier;
      if (double.TryParse((String)fieldDefinitionControlGlobalMultiplier.FieldDefinition.Value, out globalMultiplier))
      {
        CalculationSummaryPageControlModel.CalculationSummaryEditorModel.GlobalMultiplier = globalMultiplier;
      }
      
      // The controls are refreshed on both branches. For example, "2.5" sets the multiplier to 2.5
      // before the redraw, while "abc" redraws the unchanged model.
      RefreshBoundControls();
    }

    private void CalculationSummaryEditorModel_FormatChanged(object aobject, Syrofen.Framework.Support.FormatChangeEventArgs afea)
    {
      // Redraws both field controls so they show their values in the editor model's new format.
      RefreshBoundControls();
    }


    #endregion
  }
}
