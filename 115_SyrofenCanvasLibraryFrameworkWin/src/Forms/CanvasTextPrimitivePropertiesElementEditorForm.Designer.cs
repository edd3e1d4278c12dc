namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Forms
{
    partial class CanvasTextPrimitivePropertiesElementEditorForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( CanvasTextPrimitivePropertiesElementEditorForm ) );
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.fieldDefinitionControlText = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlRotation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlVerticalJustification = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlHorizontalJustification = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.SuspendLayout();
            // 
            // buttonHelp
            // 
            resources.ApplyResources( this.buttonHelp, "buttonHelp" );
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            resources.ApplyResources( this.buttonCancel, "buttonCancel" );
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler( this.buttonCancel_Click );
            // 
            // buttonOK
            // 
            resources.ApplyResources( this.buttonOK, "buttonOK" );
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler( this.buttonOK_Click );
            // 
            // fieldDefinitionControlText
            // 
            this.fieldDefinitionControlText.FieldDefinition = null;
            this.fieldDefinitionControlText.FieldDefinitionName = null;
            this.fieldDefinitionControlText.HighReadOnlyColor = false;
            this.fieldDefinitionControlText.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources( this.fieldDefinitionControlText, "fieldDefinitionControlText" );
            this.fieldDefinitionControlText.Name = "fieldDefinitionControlText";
            this.fieldDefinitionControlText.OverrideExtraEdit2Button = false;
            this.fieldDefinitionControlText.OverrideExtraEditButton = false;
            this.fieldDefinitionControlText.ReadOnlyDelegate = null;
            this.fieldDefinitionControlText.StandardCheckBox = true;
            this.fieldDefinitionControlText.UnitsContextMenu = true;
            // 
            // fieldDefinitionControlRotation
            // 
            this.fieldDefinitionControlRotation.FieldDefinition = null;
            this.fieldDefinitionControlRotation.FieldDefinitionName = null;
            this.fieldDefinitionControlRotation.HighReadOnlyColor = false;
            this.fieldDefinitionControlRotation.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources( this.fieldDefinitionControlRotation, "fieldDefinitionControlRotation" );
            this.fieldDefinitionControlRotation.Name = "fieldDefinitionControlRotation";
            this.fieldDefinitionControlRotation.OverrideExtraEdit2Button = false;
            this.fieldDefinitionControlRotation.OverrideExtraEditButton = false;
            this.fieldDefinitionControlRotation.ReadOnlyDelegate = null;
            this.fieldDefinitionControlRotation.StandardCheckBox = false;
            this.fieldDefinitionControlRotation.UnitsContextMenu = true;
            // 
            // fieldDefinitionControlVerticalJustification
            // 
            this.fieldDefinitionControlVerticalJustification.FieldDefinition = null;
            this.fieldDefinitionControlVerticalJustification.FieldDefinitionName = null;
            this.fieldDefinitionControlVerticalJustification.HighReadOnlyColor = false;
            this.fieldDefinitionControlVerticalJustification.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources( this.fieldDefinitionControlVerticalJustification, "fieldDefinitionControlVerticalJustification" );
            this.fieldDefinitionControlVerticalJustification.Name = "fieldDefinitionControlVerticalJustification";
            this.fieldDefinitionControlVerticalJustification.OverrideExtraEdit2Button = false;
            this.fieldDefinitionControlVerticalJustification.OverrideExtraEditButton = false;
            this.fieldDefinitionControlVerticalJustification.ReadOnlyDelegate = null;
            this.fieldDefinitionControlVerticalJustification.StandardCheckBox = false;
            this.fieldDefinitionControlVerticalJustification.UnitsContextMenu = true;
            // 
            // fieldDefinitionControlHorizontalJustification
            // 
            this.fieldDefinitionControlHorizontalJustification.FieldDefinition = null;
            this.fieldDefinitionControlHorizontalJustification.FieldDefinitionName = null;
            this.fieldDefinitionControlHorizontalJustification.HighReadOnlyColor = false;
            this.fieldDefinitionControlHorizontalJustification.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources( this.fieldDefinitionControlHorizontalJustification, "fieldDefinitionControlHorizontalJustification" );
            this.fieldDefinitionControlHorizontalJustification.Name = "fieldDefinitionControlHorizontalJustification";
            this.fieldDefinitionControlHorizontalJustification.OverrideExtraEdit2Button = false;
            this.fieldDefinitionControlHorizontalJustification.OverrideExtraEditButton = false;
            this.fieldDefinitionControlHorizontalJustification.ReadOnlyDelegate = null;
            this.fieldDefinitionControlHorizontalJustification.StandardCheckBox = false;
            this.fieldDefinitionControlHorizontalJustification.UnitsContextMenu = true;
            // 
            // CanvasTextPrimitivePropertiesElementEditorForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources( this, "$this" );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add( this.buttonHelp );
            this.Controls.Add( this.buttonCancel );
            this.Controls.Add( this.buttonOK );
            this.Controls.Add( this.fieldDefinitionControlText );
            this.Controls.Add( this.fieldDefinitionControlRotation );
            this.Controls.Add( this.fieldDefinitionControlVerticalJustification );
            this.Controls.Add( this.fieldDefinitionControlHorizontalJustification );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CanvasTextPrimitivePropertiesElementEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp( this, ( ( bool )( resources.GetObject( "$this.ShowHelp" ) ) ) );
            this.ShowInTaskbar = false;
            this.ResumeLayout( false );
        }

        #endregion

        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlText;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlRotation;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlVerticalJustification;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlHorizontalJustification;
    }
}
