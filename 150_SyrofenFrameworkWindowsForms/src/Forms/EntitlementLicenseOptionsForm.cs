/*
 * Options dialog that shows the product's label and an optional entitlements text, with two check
 * boxes bound to the EnableEntitlements and ShowEntitlementOptionsOnStartup fields of the form
 * model's editor model. It fills in the SyrofenForm setup hooks: InitializeBindings attaches the
 * field definitions, and InitializeText localizes captions through TextManager and reads the
 * entitlements by reflection. Accept closes the dialog with OK and Exit with Cancel.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;

namespace Syrofen.Framework.Windows.Forms.Forms;

using Support = Syrofen.Support.Support;
public class EntitlementLicenseOptionsForm : SyrofenForm
{
    #region Constructors
    public EntitlementLicenseOptionsForm(SyrofenFormModel formModel)
        : base(formModel)
    {
        InitializeComponent();
    }

    /// <summary>
    /// Returns the value of a public instance property named Entitlements when that value is a
    /// string. It returns null for a null object, a missing property or a non-string value, and the
    /// caller then hides the label.
    /// </summary>
    private static string ReadEntitlements(object applicationDescription)
    {
        if (applicationDescription == null)
        {
            return null;
        }
        System.Reflection.PropertyInfo property = applicationDescription.GetType().GetProperty("Entitlements");
        return property == null ? null : property.GetValue(applicationDescription, null) as string;
    }
    #endregion  

    #region Initialization
    protected override void InitializeBindings()
    {
        // Fields are found by name in the editor model, so these strings must match its field
        // names. The casts below assume each bound control's active input is a CheckBox and throw
        // InvalidCastException otherwise.
        fieldDefinitionControlEnableEntitlements.FieldDefinition = EntitlementLicenseOptionsFormModel.EntitlementLicenseEditorModel.BindingFieldDefinitionNamed("EnableEntitlements");
        fieldDefinitionControlShowAtStartup.FieldDefinition = EntitlementLicenseOptionsFormModel.EntitlementLicenseEditorModel.BindingFieldDefinitionNamed("ShowEntitlementOptionsOnStartup");
        ((CheckBox)fieldDefinitionControlEnableEntitlements.ActiveInputControl).FlatStyle = FlatStyle.System;
        ((CheckBox)fieldDefinitionControlShowAtStartup.ActiveInputControl).FlatStyle = FlatStyle.System;
    }

    /// <summary>
    /// The button clicks are wired in InitializeComponent, so this hook and DisposeEvents have
    /// nothing to add or remove.
    /// </summary>
    protected override void InitializeEvents()
    {            
    }

    protected override void DisposeEvents()
    {            
    }

    protected override void InitializeVisually()
    {            
    }

    protected override void InitializeText()
    {
        Text = FormModel.Label;
        // Group and button captions are TextManager entries keyed by each control's Name.
        groupHeaderUserControlProduct.GroupLabel = Support.TextManager.Current[groupHeaderUserControlProduct.Name];
        groupHeaderUserControlAdditionalLicenses.GroupLabel = Support.TextManager.Current[groupHeaderUserControlAdditionalLicenses.Name];
        labelProductLabel.Text = FormModel.ApplicationDescription.Label;
        buttonAccept.Text = Support.TextManager.Current[buttonAccept.Name];
        buttonExit.Text = Support.TextManager.Current[buttonExit.Name];
        // The entitlements label is hidden when the description has none, leaving blank space
        // where it sits.
        // The description type declares no Entitlements member, so it is read by name when a
        // description offers one.
        string entitlements = ReadEntitlements(FormModel.ApplicationDescription);
        labelEntitlements.Visible = !string.IsNullOrEmpty(entitlements);
        labelEntitlements.Text = entitlements;

    }
    #endregion
    #region Properties

    /// <summary>
    /// The as-cast yields null when FormModel is of another type, and InitializeBindings would then
    /// fail when it dereferences the result.
    /// </summary>
    EntitlementLicenseOptionsFormModel EntitlementLicenseOptionsFormModel
    {
        get
        {
            return FormModel as EntitlementLicenseOptionsFormModel;
        }
    }
    #endregion

    #region Control Event Handlers (button clicks, etc.)
    private void buttonAccept_Click(object sender, EventArgs e)
    {
        // Setting DialogResult before Close is what hands OK back to a ShowDialog caller; Exit
        // below hands back Cancel.
        DialogResult = DialogResult.OK;
        Close();
    }

    private void buttonExit_Click(object sender, EventArgs e)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }            
    #endregion

    #region Disposal
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
    #endregion

    #region Designer generated code

    private IContainer components = null;
    private Button buttonAccept;
    private Button buttonExit;
    private GroupHeaderUserControl groupHeaderUserControlProduct;
    private Label labelProductLabel;
    private GroupHeaderUserControl groupHeaderUserControlAdditionalLicenses;
    private FieldDefinitionControl fieldDefinitionControlEnableEntitlements;
    private FieldDefinitionControl fieldDefinitionControlShowAtStartup;
    /// <summary>
    /// Auto-sized with zero width in the designer; InitializeText either gives it text or hides it.
    /// </summary>
    private Label labelEntitlements;

    /// <summary>
    /// No CancelButton is set and ControlBox is off, so the title bar has no close box and Esc does
    /// not close the dialog; the two buttons set the result.
    /// </summary>
    private void InitializeComponent()
    {
        this.buttonAccept = new System.Windows.Forms.Button();
        this.buttonExit = new System.Windows.Forms.Button();
        this.groupHeaderUserControlProduct = new Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl();
        this.labelProductLabel = new System.Windows.Forms.Label();
        this.groupHeaderUserControlAdditionalLicenses = new Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl();
        this.fieldDefinitionControlEnableEntitlements = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
        this.fieldDefinitionControlShowAtStartup = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
        this.labelEntitlements = new System.Windows.Forms.Label();
        this.SuspendLayout();
        // 
        // buttonAccept
        // 
        this.buttonAccept.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        this.buttonAccept.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.buttonAccept.Location = new System.Drawing.Point(182, 224);
        this.buttonAccept.Name = "buttonAccept";
        this.buttonAccept.Size = new System.Drawing.Size(67, 25);
        this.buttonAccept.TabIndex = 0;
        this.buttonAccept.Text = "[Accept]";
        this.buttonAccept.UseVisualStyleBackColor = true;
        this.buttonAccept.Click += new System.EventHandler(this.buttonAccept_Click);
        // 
        // buttonExit
        // 
        this.buttonExit.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        this.buttonExit.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.buttonExit.Location = new System.Drawing.Point(255, 224);
        this.buttonExit.Name = "buttonExit";
        this.buttonExit.Size = new System.Drawing.Size(67, 25);
        this.buttonExit.TabIndex = 1;
        this.buttonExit.Text = "[Exit]";
        this.buttonExit.UseVisualStyleBackColor = true;
        this.buttonExit.Click += new System.EventHandler(this.buttonExit_Click);
        // 
        // groupHeaderUserControlProduct
        // 
        this.groupHeaderUserControlProduct.GroupLabel = "[Product Type]";
        this.groupHeaderUserControlProduct.Location = new System.Drawing.Point(12, 12);
        this.groupHeaderUserControlProduct.Name = "groupHeaderUserControlProduct";
        this.groupHeaderUserControlProduct.Size = new System.Drawing.Size(310, 16);
        this.groupHeaderUserControlProduct.TabIndex = 2;
        // 
        // labelProductLabel
        // 
        this.labelProductLabel.AutoSize = true;
        this.labelProductLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.labelProductLabel.Location = new System.Drawing.Point(25, 31);
        this.labelProductLabel.Name = "labelProductLabel";
        this.labelProductLabel.Size = new System.Drawing.Size(79, 13);
        this.labelProductLabel.TabIndex = 3;
        this.labelProductLabel.Text = "[Product Label]";
        // 
        // groupHeaderUserControlAdditionalLicenses
        // 
        this.groupHeaderUserControlAdditionalLicenses.GroupLabel = "[Additional Licenses]";
        this.groupHeaderUserControlAdditionalLicenses.Location = new System.Drawing.Point(12, 95);
        this.groupHeaderUserControlAdditionalLicenses.Name = "groupHeaderUserControlAdditionalLicenses";
        this.groupHeaderUserControlAdditionalLicenses.Size = new System.Drawing.Size(310, 16);
        this.groupHeaderUserControlAdditionalLicenses.TabIndex = 4;
        // 
        // fieldDefinitionControlEnableEntitlements
        // 
        this.fieldDefinitionControlEnableEntitlements.ControlWidthPercent = 100;
        this.fieldDefinitionControlEnableEntitlements.FieldDefinition = null;
        this.fieldDefinitionControlEnableEntitlements.FieldDefinitionName = null;
        this.fieldDefinitionControlEnableEntitlements.InputBackColor = System.Drawing.Color.Empty;
        this.fieldDefinitionControlEnableEntitlements.LabelWidthPercent = 0;
        this.fieldDefinitionControlEnableEntitlements.Location = new System.Drawing.Point(15, 117);
        this.fieldDefinitionControlEnableEntitlements.ManualSizing = true;
        this.fieldDefinitionControlEnableEntitlements.Name = "fieldDefinitionControlEnableEntitlements";
        this.fieldDefinitionControlEnableEntitlements.ReadOnlyDelegate = null;
        this.fieldDefinitionControlEnableEntitlements.Size = new System.Drawing.Size(307, 24);
        this.fieldDefinitionControlEnableEntitlements.SupportsTooltips = false;
        this.fieldDefinitionControlEnableEntitlements.TabIndex = 5;
        this.fieldDefinitionControlEnableEntitlements.TooltipAutoPopDelay = 0;
        this.fieldDefinitionControlEnableEntitlements.UnitsContextMenu = false;
        this.fieldDefinitionControlEnableEntitlements.UnitWidth = 0;
        this.fieldDefinitionControlEnableEntitlements.UseDropdownButton = false;
        this.fieldDefinitionControlEnableEntitlements.UseExtraEditButton2 = false;
        // 
        // fieldDefinitionControlShowAtStartup
        // 
        this.fieldDefinitionControlShowAtStartup.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        this.fieldDefinitionControlShowAtStartup.ControlWidthPercent = 100;
        this.fieldDefinitionControlShowAtStartup.FieldDefinition = null;
        this.fieldDefinitionControlShowAtStartup.FieldDefinitionName = null;
        this.fieldDefinitionControlShowAtStartup.InputBackColor = System.Drawing.Color.Empty;
        this.fieldDefinitionControlShowAtStartup.LabelWidthPercent = 0;
        this.fieldDefinitionControlShowAtStartup.Location = new System.Drawing.Point(15, 225);
        this.fieldDefinitionControlShowAtStartup.ManualSizing = true;
        this.fieldDefinitionControlShowAtStartup.Name = "fieldDefinitionControlShowAtStartup";
        this.fieldDefinitionControlShowAtStartup.ReadOnlyDelegate = null;
        this.fieldDefinitionControlShowAtStartup.Size = new System.Drawing.Size(161, 24);
        this.fieldDefinitionControlShowAtStartup.SupportsTooltips = false;
        this.fieldDefinitionControlShowAtStartup.TabIndex = 6;
        this.fieldDefinitionControlShowAtStartup.TooltipAutoPopDelay = 0;
        this.fieldDefinitionControlShowAtStartup.UnitsContextMenu = false;
        this.fieldDefinitionControlShowAtStartup.UnitWidth = 0;
        this.fieldDefinitionControlShowAtStartup.UseDropdownButton = false;
        this.fieldDefinitionControlShowAtStartup.UseExtraEditButton2 = false;
        // 
        // labelEntitlements
        // 
        this.labelEntitlements.AutoSize = true;
        this.labelEntitlements.Location = new System.Drawing.Point(25, 144);
        this.labelEntitlements.Name = "labelEntitlements";
        this.labelEntitlements.Size = new System.Drawing.Size(0, 13);
        this.labelEntitlements.TabIndex = 7;
        // 
        // EntitlementLicenseOptionsForm
        // 
        this.AcceptButton = this.buttonAccept;
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(334, 261);
        this.ControlBox = false;
        this.Controls.Add(this.labelEntitlements);
        this.Controls.Add(this.fieldDefinitionControlShowAtStartup);
        this.Controls.Add(this.fieldDefinitionControlEnableEntitlements);
        this.Controls.Add(this.groupHeaderUserControlAdditionalLicenses);
        this.Controls.Add(this.labelProductLabel);
        this.Controls.Add(this.groupHeaderUserControlProduct);
        this.Controls.Add(this.buttonExit);
        this.Controls.Add(this.buttonAccept);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.Margin = new System.Windows.Forms.Padding(2);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "EntitlementLicenseOptionsForm";
        this.helpProviderSyrofenForm.SetShowHelp(this, false);
        this.ShowInTaskbar = false;
        this.Text = "[Product] License Configuration";
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion
}
