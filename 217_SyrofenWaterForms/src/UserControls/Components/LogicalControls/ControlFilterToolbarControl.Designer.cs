using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;

using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Water.Forms.EditorModel.Components.LogicalControls;

namespace Syrofen.Water.Forms.UserControls.Components.LogicalControls
{
	partial class ControlFilterToolbarControl
	{
		private FieldDefinitionControl fieldDefinitionControlType;
		private FieldDefinitionControl fieldDefinitionControlPriority;
		private FieldDefinitionControl fieldDefinitionControlField4;
		private FieldDefinitionControl fieldDefinitionControlField2;
		private FieldDefinitionControl fieldDefinitionControlControlSets;

		#region Component Designer generated code

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlFilterToolbarControl));
			this.fieldDefinitionControlType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlPriority = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlField4 = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlField2 = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlControlSets = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.SuspendLayout();
			// 
			// fieldDefinitionControlType
			// 
			this.fieldDefinitionControlType.ControlWidthPercent = 50;
			this.fieldDefinitionControlType.FieldDefinition = null;
			this.fieldDefinitionControlType.FieldDefinitionName = null;
			this.fieldDefinitionControlType.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlType.LabelWidthPercent = 50;
			resources.ApplyResources(this.fieldDefinitionControlType, "fieldDefinitionControlType");
			this.fieldDefinitionControlType.ManualSizing = true;
			this.fieldDefinitionControlType.Name = "fieldDefinitionControlType";
			this.fieldDefinitionControlType.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlType, ((bool)(resources.GetObject("fieldDefinitionControlType.ShowHelp"))));
			this.fieldDefinitionControlType.UnitWidth = 0;
			this.fieldDefinitionControlType.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlType_ComboSelectionCommitted);
			// 
			// fieldDefinitionControlPriority
			// 
			this.fieldDefinitionControlPriority.ControlWidthPercent = 50;
			this.fieldDefinitionControlPriority.FieldDefinition = null;
			this.fieldDefinitionControlPriority.FieldDefinitionName = null;
			this.fieldDefinitionControlPriority.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlPriority.LabelWidthPercent = 50;
			resources.ApplyResources(this.fieldDefinitionControlPriority, "fieldDefinitionControlPriority");
			this.fieldDefinitionControlPriority.ManualSizing = true;
			this.fieldDefinitionControlPriority.Name = "fieldDefinitionControlPriority";
			this.fieldDefinitionControlPriority.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlPriority, ((bool)(resources.GetObject("fieldDefinitionControlPriority.ShowHelp"))));
			this.fieldDefinitionControlPriority.UnitWidth = 0;
			this.fieldDefinitionControlPriority.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlPriority_ComboSelectionCommitted);
			// 
			// fieldDefinitionControlField4
			// 
			this.fieldDefinitionControlField4.ControlWidthPercent = 50;
			this.fieldDefinitionControlField4.FieldDefinition = null;
			this.fieldDefinitionControlField4.FieldDefinitionName = null;
			this.fieldDefinitionControlField4.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlField4.LabelWidthPercent = 50;
			resources.ApplyResources(this.fieldDefinitionControlField4, "fieldDefinitionControlField4");
			this.fieldDefinitionControlField4.ManualSizing = true;
			this.fieldDefinitionControlField4.Name = "fieldDefinitionControlField4";
			this.fieldDefinitionControlField4.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlField4, ((bool)(resources.GetObject("fieldDefinitionControlField4.ShowHelp"))));
			this.fieldDefinitionControlField4.UnitWidth = 0;
			this.fieldDefinitionControlField4.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlField4_ComboSelectionCommitted);
			// 
			// fieldDefinitionControlField2
			// 
			this.fieldDefinitionControlField2.ControlWidthPercent = 50;
			this.fieldDefinitionControlField2.FieldDefinition = null;
			this.fieldDefinitionControlField2.FieldDefinitionName = null;
			this.fieldDefinitionControlField2.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlField2.LabelWidthPercent = 50;
			resources.ApplyResources(this.fieldDefinitionControlField2, "fieldDefinitionControlField2");
			this.fieldDefinitionControlField2.ManualSizing = true;
			this.fieldDefinitionControlField2.Name = "fieldDefinitionControlField2";
			this.fieldDefinitionControlField2.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlField2, ((bool)(resources.GetObject("fieldDefinitionControlField2.ShowHelp"))));
			this.fieldDefinitionControlField2.UnitWidth = 0;
			this.fieldDefinitionControlField2.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlField2_ComboSelectionCommitted);
			// 
			// fieldDefinitionControlControlSets
			// 
			this.fieldDefinitionControlControlSets.ControlWidthPercent = 50;
			this.fieldDefinitionControlControlSets.FieldDefinition = null;
			this.fieldDefinitionControlControlSets.FieldDefinitionName = null;
			this.fieldDefinitionControlControlSets.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlControlSets.LabelWidthPercent = 50;
			resources.ApplyResources(this.fieldDefinitionControlControlSets, "fieldDefinitionControlControlSets");
			this.fieldDefinitionControlControlSets.ManualSizing = true;
			this.fieldDefinitionControlControlSets.Name = "fieldDefinitionControlControlSets";
			this.fieldDefinitionControlControlSets.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlControlSets, ((bool)(resources.GetObject("fieldDefinitionControlControlSets.ShowHelp"))));
			this.fieldDefinitionControlControlSets.UnitWidth = 0;
			this.fieldDefinitionControlControlSets.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlControlSets_ComboSelectionCommitted);
			// 
			// ControlFilterToolbarControl
			// 
			this.Controls.Add(this.fieldDefinitionControlField4);
			this.Controls.Add(this.fieldDefinitionControlField2);
			this.Controls.Add(this.fieldDefinitionControlPriority);
			this.Controls.Add(this.fieldDefinitionControlType);
			this.Controls.Add(this.fieldDefinitionControlControlSets);
			this.Name = "ControlFilterToolbarControl";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);

		}

		#endregion
	}
}
