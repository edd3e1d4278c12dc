namespace Syrofen.Water.Forms.UserControls.Components.LogicalControls
{
    partial class LogicalControlConditionEditorUserControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.fieldDefintiionControlCondition = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.toolTipCondition = new System.Windows.Forms.ToolTip(this.components);
            this.controlConditionEditorUserControl = new ControlConditionEditorUserControl();
            this.SuspendLayout();
            // 
            // fieldDefintiionControlCondition
            // 
            this.fieldDefintiionControlCondition.ControlWidthPercent = 90;
            this.fieldDefintiionControlCondition.FieldDefinition = null;
            this.fieldDefintiionControlCondition.FieldDefinitionName = null;
            this.fieldDefintiionControlCondition.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefintiionControlCondition.LabelWidthPercent = 10;
            this.fieldDefintiionControlCondition.Location = new System.Drawing.Point(6, 0);
            this.fieldDefintiionControlCondition.ManualSizing = true;
            this.fieldDefintiionControlCondition.Name = "fieldDefintiionControlCondition";
            this.fieldDefintiionControlCondition.OverrideExtraEditButton = true;
            this.fieldDefintiionControlCondition.ReadOnlyDelegate = null;
            this.fieldDefintiionControlCondition.Size = new System.Drawing.Size(255, 22);
            this.fieldDefintiionControlCondition.StandardCheckBox = false;
            this.fieldDefintiionControlCondition.SupportsTooltips = false;
            this.fieldDefintiionControlCondition.TabIndex = 1;
            this.fieldDefintiionControlCondition.TooltipAutoPopDelay = 0;
            this.fieldDefintiionControlCondition.UnitsContextMenu = false;
            this.fieldDefintiionControlCondition.UnitWidth = 0;
            this.fieldDefintiionControlCondition.UseDropdownButton = true;
            this.fieldDefintiionControlCondition.UseExtraEditButton2 = true;
            this.fieldDefintiionControlCondition.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefintiionControlCondition_ComboSelectionCommitted);
            this.fieldDefintiionControlCondition.ExtraEditCommandExecuted += new System.EventHandler(this.fieldDefintiionControlCondition_ExtraEditCommandExecuted);
            this.fieldDefintiionControlCondition.ExtraEdit2CommandExecuted += new System.EventHandler(this.HandleFindCondition);
            this.fieldDefintiionControlCondition.DropDownMenuRequested += new Syrofen.Framework.Windows.Forms.Components.ListViewControlMenuRequestedHandler(this.fieldDefintiionControlCondition_DropDownMenuRequested);
            // 
            // toolTipCondition
            // 
            this.toolTipCondition.AutoPopDelay = 8000;
            this.toolTipCondition.InitialDelay = 100;
            this.toolTipCondition.IsBalloon = true;
            this.toolTipCondition.ReshowDelay = 100;
            this.toolTipCondition.ShowAlways = true;
            this.toolTipCondition.StripAmpersands = true;
            this.toolTipCondition.UseAnimation = false;
            this.toolTipCondition.UseFading = false;
            // 
            // controlConditionEditorUserControl
            // 
            this.controlConditionEditorUserControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.controlConditionEditorUserControl.SyrofenContainerControlModel = null;
            this.controlConditionEditorUserControl.IsBinding = false;
            this.controlConditionEditorUserControl.IsControlEditing = false;
            this.controlConditionEditorUserControl.Location = new System.Drawing.Point(0, 28);
            this.controlConditionEditorUserControl.Name = "controlConditionEditorUserControl";
            this.controlConditionEditorUserControl.Size = new System.Drawing.Size(425, 104);
            this.controlConditionEditorUserControl.TabIndex = 0;
            this.controlConditionEditorUserControl.SummaryRefreshed += new System.EventHandler(this.controlConditionEditorUserControl_SummaryRefreshed);
            this.controlConditionEditorUserControl.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.controlConditionEditorUserControl_ItemsChanged);
            // 
            // LogicalControlConditionEditorUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.fieldDefintiionControlCondition);
            this.Controls.Add(this.controlConditionEditorUserControl);
            this.Name = "LogicalControlConditionEditorUserControl";
            this.Size = new System.Drawing.Size(425, 135);
            this.ResumeLayout(false);

        }

        #endregion

        private ControlConditionEditorUserControl controlConditionEditorUserControl;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefintiionControlCondition;
        private System.Windows.Forms.ToolTip toolTipCondition;


    }
}
