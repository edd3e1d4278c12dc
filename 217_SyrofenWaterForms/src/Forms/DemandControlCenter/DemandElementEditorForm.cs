/*
 * A fixed-size dialog that edits one demand element through field-definition controls bound to the
 * form model. InitializeBindings picks the layout from IsUnitDemand: a plain demand shows two
 * fields, demand and pattern, and a unit demand shows three, unit demand, unit load and the
 * pattern taken from the plain demand editor model. InitializeEvents and DisposeEvents add and
 * remove one FormatChanged handler on the model chosen by the same flag, so IsUnitDemand must read
 * the same in both calls. A format change refreshes the bound controls. OK and Cancel set
 * DialogResult and close the dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application.DemandControlCenter;

namespace Syrofen.Water.Forms.Forms.DemandControlCenter
{
  public class DemandElementEditorForm : SyrofenForm
  {
    private System.Windows.Forms.Button buttonOK;
    private System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.Button buttonHelp;
    private FieldDefinitionControl fieldDefinitionControl1;
    private FieldDefinitionControl fieldDefinitionControl2;
    private FieldDefinitionControl fieldDefinitionControl3;
    private System.ComponentModel.Container components = null;

    #region Constructors

    public DemandElementEditorForm(SyrofenFormModel formModel)
      : base(formModel)
    {
      InitializeComponent();
    }

    #endregion

    /// <summary>
    /// Releases the designer container only when disposing managed resources, then lets the base
    /// form clean up.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if ( disposing && components != null )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( DemandElementEditorForm ) );
      this.fieldDefinitionControl1 = new FieldDefinitionControl();
      this.buttonOK = new System.Windows.Forms.Button();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.buttonHelp = new System.Windows.Forms.Button();
      this.fieldDefinitionControl2 = new FieldDefinitionControl();
      this.fieldDefinitionControl3 = new FieldDefinitionControl();
      this.SuspendLayout();
      // 
      // fieldDefinitionControl1
      // 
      this.fieldDefinitionControl1.FieldDefinition = null;
      this.fieldDefinitionControl1.FieldDefinitionName = null;
      this.fieldDefinitionControl1.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources( this.fieldDefinitionControl1, "fieldDefinitionControl1" );
      this.fieldDefinitionControl1.Name = "fieldDefinitionControl1";
      this.fieldDefinitionControl1.ReadOnlyDelegate = null;
      this.helpProviderSyrofenForm.SetShowHelp( this.fieldDefinitionControl1, ( ( bool )( resources.GetObject( "fieldDefinitionControl1.ShowHelp" ) ) ) );
      this.fieldDefinitionControl1.StandardCheckBox = false;
      // 
      // buttonOK
      // 
      resources.ApplyResources( this.buttonOK, "buttonOK" );
      this.buttonOK.Name = "buttonOK";
      this.helpProviderSyrofenForm.SetShowHelp( this.buttonOK, ( ( bool )( resources.GetObject( "buttonOK.ShowHelp" ) ) ) );
      this.buttonOK.Click += new System.EventHandler( this.buttonOK_Click );
      // 
      // buttonCancel
      // 
      resources.ApplyResources( this.buttonCancel, "buttonCancel" );
      this.buttonCancel.Name = "buttonCancel";
      this.helpProviderSyrofenForm.SetShowHelp( this.buttonCancel, ( ( bool )( resources.GetObject( "buttonCancel.ShowHelp" ) ) ) );
      this.buttonCancel.Click += new System.EventHandler( this.buttonCancel_Click );
      // 
      // buttonHelp
      // 
      resources.ApplyResources( this.buttonHelp, "buttonHelp" );
      this.buttonHelp.Name = "buttonHelp";
      this.helpProviderSyrofenForm.SetShowHelp( this.buttonHelp, ( ( bool )( resources.GetObject( "buttonHelp.ShowHelp" ) ) ) );
      // 
      // fieldDefinitionControl2
      // 
      this.fieldDefinitionControl2.ControlWidthPercent = 60;
      this.fieldDefinitionControl2.FieldDefinition = null;
      this.fieldDefinitionControl2.FieldDefinitionName = null;
      this.fieldDefinitionControl2.InputBackColor = System.Drawing.Color.Empty;
      this.fieldDefinitionControl2.LabelWidthPercent = 40;
      resources.ApplyResources( this.fieldDefinitionControl2, "fieldDefinitionControl2" );
      this.fieldDefinitionControl2.ManualSizing = true;
      this.fieldDefinitionControl2.Name = "fieldDefinitionControl2";
      this.fieldDefinitionControl2.ReadOnlyDelegate = null;
      this.helpProviderSyrofenForm.SetShowHelp( this.fieldDefinitionControl2, ( ( bool )( resources.GetObject( "fieldDefinitionControl2.ShowHelp" ) ) ) );
      this.fieldDefinitionControl2.StandardCheckBox = false;
      this.fieldDefinitionControl2.UnitWidth = 0;
      // 
      // fieldDefinitionControl3
      // 
      this.fieldDefinitionControl3.ControlWidthPercent = 60;
      this.fieldDefinitionControl3.FieldDefinition = null;
      this.fieldDefinitionControl3.FieldDefinitionName = null;
      this.fieldDefinitionControl3.InputBackColor = System.Drawing.Color.Empty;
      this.fieldDefinitionControl3.LabelWidthPercent = 40;
      resources.ApplyResources( this.fieldDefinitionControl3, "fieldDefinitionControl3" );
      this.fieldDefinitionControl3.ManualSizing = true;
      this.fieldDefinitionControl3.Name = "fieldDefinitionControl3";
      this.fieldDefinitionControl3.ReadOnlyDelegate = null;
      this.helpProviderSyrofenForm.SetShowHelp( this.fieldDefinitionControl3, ( ( bool )( resources.GetObject( "fieldDefinitionControl3.ShowHelp" ) ) ) );
      this.fieldDefinitionControl3.StandardCheckBox = false;
      this.fieldDefinitionControl3.UnitWidth = 0;
      // 
      // DemandElementEditorForm
      // 
      resources.ApplyResources( this, "$this" );
      this.Controls.Add( this.fieldDefinitionControl3 );
      this.Controls.Add( this.buttonHelp );
      this.Controls.Add( this.buttonCancel );
      this.Controls.Add( this.buttonOK );
      this.Controls.Add( this.fieldDefinitionControl2 );
      this.Controls.Add( this.fieldDefinitionControl1 );
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "DemandElementEditorForm";
      this.helpProviderSyrofenForm.SetShowHelp( this, ( ( bool )( resources.GetObject( "$this.ShowHelp" ) ) ) );
      this.ShowInTaskbar = false;
      this.ResumeLayout( false );
    }

    #endregion

    #region Overridden methods

		protected override void InitializeBindings()
		{
      // In plain mode the third control stays unbound and hidden, which RefreshBoundControls
      // relies on to skip it.
      if ( DemandElementFormModel.IsUnitDemand == false )
      {
        fieldDefinitionControl1.FieldDefinition = DemandElementFormModel.DemandElementEditorModel.BindingFieldDefinitionNamed( "Demand" );
        fieldDefinitionControl2.FieldDefinition = DemandElementFormModel.DemandElementEditorModel.BindingFieldDefinitionNamed( "PatternID" );
        fieldDefinitionControl3.Visible = false;
      }
      else
      {
        fieldDefinitionControl1.FieldDefinition = DemandElementFormModel.UnitDemandElementEditorModel.BindingFieldDefinitionNamed( "UnitDemand" );
        fieldDefinitionControl2.FieldDefinition = DemandElementFormModel.UnitDemandElementEditorModel.BindingFieldDefinitionNamed( "UnitLoad" );
        fieldDefinitionControl3.Visible = true;
        // The pattern field still comes from the plain demand editor model, so unit-demand mode
        // reads from both models.
        fieldDefinitionControl3.FieldDefinition = DemandElementFormModel.DemandElementEditorModel.BindingFieldDefinitionNamed( "PatternID" );
      }
      
      InitializeHelpEx( buttonHelp, "9064" );
    }
    
    protected override void InitializeText()
		{
			// Captions are looked up by control name, so the names set in InitializeComponent
			// double as text keys.
			this.Text = TextManager.Current[ this.Name ];
			buttonOK.Text = TextManager.Current[ "buttonOK" ];
			buttonCancel.Text = TextManager.Current[ "buttonCancel" ];
			buttonHelp.Text = TextManager.Current[ "buttonHelp" ];
		}

		protected override void InitializeEvents()
		{
      if ( DemandElementFormModel.IsUnitDemand == false )
        DemandElementFormModel.DemandElementEditorModel.FormatChanged += new FormatChangeHandler( DemandElementEditorModel_FormatChanged );
      else
         DemandElementFormModel.UnitDemandElementEditorModel.FormatChanged +=new FormatChangeHandler(DemandElementEditorModel_FormatChanged);
		}

		protected override void DisposeEvents()
		{
      // A freshly built delegate still unsubscribes, because delegates compare equal by target and
      // method.
      if ( DemandElementFormModel.IsUnitDemand == false )
        DemandElementFormModel.DemandElementEditorModel.FormatChanged -= new FormatChangeHandler( DemandElementEditorModel_FormatChanged );
      else
        DemandElementFormModel.UnitDemandElementEditorModel.FormatChanged -= new FormatChangeHandler( DemandElementEditorModel_FormatChanged );
		}

    protected override void RefreshBoundControls(object aoSender, EventArgs aea)
    {
        fieldDefinitionControl1.RefreshControls();
        fieldDefinitionControl2.RefreshControls();

        // Only the unit-demand layout shows and binds this control.
        if (fieldDefinitionControl3.Visible == true)
        {
          fieldDefinitionControl3.RefreshControls();
        }
    }
		#endregion

		/// <summary>
		/// Throws InvalidCastException if the form was built with a model of another type.
		/// </summary>
		private DemandElementFormModel DemandElementFormModel
		{
			get { return ( DemandElementFormModel )this.FormModel; }
		}

    #region Programatic Controls

    private void buttonOK_Click(object sender, EventArgs e)
    {
      // For a modal dialog the caller reads this result after Close returns control.
      DialogResult = DialogResult.OK;
      Close();
    }

    private void buttonCancel_Click(object sender, EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
      Close();
    }

		/// <summary>
		/// Handles FormatChanged from whichever editor model InitializeEvents subscribed to.
		/// </summary>
		private void DemandElementEditorModel_FormatChanged( object aobject, FormatChangeEventArgs afea )
		{
			RefreshBoundControls( this, EventArgs.Empty );
		}

    #endregion

  }
}
