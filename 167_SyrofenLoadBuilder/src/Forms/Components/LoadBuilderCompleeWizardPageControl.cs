/*
 * A wizard page where the user chooses how a load result is exported: overwrite an existing
 * alternative, append to one, or create a new one. InitializeBindings pulls field definitions from
 * the complete model and checks the radio button that matches the model's ExportType. Each radio
 * handler sets which bound fields are read-only, refreshes the controls, and writes its ExportType
 * back to the model. For the three import methods, the append option is hidden and the
 * new-alternative controls move up into its place. QueryDeactivate passes this control to the
 * model as owner window before the base class deactivates.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.LoadBuilder.Application;
using Syrofen.LoadBuilder.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Support;

namespace Syrofen.LoadBuilder.Forms.Components
{
	public class LoadBuilderCompleeWizardPageControl : LoadBuilderPageControlBase
	{
		protected Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlLabel;
		protected System.Windows.Forms.GroupBox groupBoxExport;
		protected System.Windows.Forms.RadioButton radioButtonOverrideExisting;
		protected System.Windows.Forms.RadioButton radioButtonAppend;
		protected Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlOverrideExistingAlternative;
		protected Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlAppendExistingAlternative;
		protected Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlNewAlternative;
		protected Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlParentAlternative;
		protected System.Windows.Forms.RadioButton radioButtonNewAlternative;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public LoadBuilderCompleeWizardPageControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoadBuilderCompleeWizardPageControl));
			this.fieldDefinitionControlLabel = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.groupBoxExport = new System.Windows.Forms.GroupBox();
			this.fieldDefinitionControlParentAlternative = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlNewAlternative = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlAppendExistingAlternative = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlOverrideExistingAlternative = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.radioButtonNewAlternative = new System.Windows.Forms.RadioButton();
			this.radioButtonAppend = new System.Windows.Forms.RadioButton();
			this.radioButtonOverrideExisting = new System.Windows.Forms.RadioButton();
			((System.ComponentModel.ISupportInitialize)(this.errorProviderValidation)).BeginInit();
			this.groupBoxExport.SuspendLayout();
			this.SuspendLayout();
			// 
			// fieldDefinitionControlLabel
			// 
			this.fieldDefinitionControlLabel.FieldDefinition = null;
			this.fieldDefinitionControlLabel.FieldDefinitionName = null;
			this.fieldDefinitionControlLabel.HighReadOnlyColor = false;
			this.fieldDefinitionControlLabel.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlLabel, "fieldDefinitionControlLabel");
			this.fieldDefinitionControlLabel.Name = "fieldDefinitionControlLabel";
			this.fieldDefinitionControlLabel.OverrideExtraEdit2Button = false;
			this.fieldDefinitionControlLabel.OverrideExtraEditButton = false;
			this.fieldDefinitionControlLabel.ReadOnlyDelegate = null;
			this.fieldDefinitionControlLabel.StandardCheckBox = false;
			this.fieldDefinitionControlLabel.UnitsContextMenu = true;
			// 
			// groupBoxExport
			// 
			this.groupBoxExport.Controls.Add(this.fieldDefinitionControlParentAlternative);
			this.groupBoxExport.Controls.Add(this.fieldDefinitionControlNewAlternative);
			this.groupBoxExport.Controls.Add(this.fieldDefinitionControlAppendExistingAlternative);
			this.groupBoxExport.Controls.Add(this.fieldDefinitionControlOverrideExistingAlternative);
			this.groupBoxExport.Controls.Add(this.radioButtonNewAlternative);
			this.groupBoxExport.Controls.Add(this.radioButtonAppend);
			this.groupBoxExport.Controls.Add(this.radioButtonOverrideExisting);
			this.groupBoxExport.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.groupBoxExport, "groupBoxExport");
			this.groupBoxExport.Name = "groupBoxExport";
			this.groupBoxExport.TabStop = false;
			// 
			// fieldDefinitionControlParentAlternative
			// 
			this.fieldDefinitionControlParentAlternative.FieldDefinition = null;
			this.fieldDefinitionControlParentAlternative.FieldDefinitionName = null;
			this.fieldDefinitionControlParentAlternative.HighReadOnlyColor = false;
			this.fieldDefinitionControlParentAlternative.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlParentAlternative, "fieldDefinitionControlParentAlternative");
			this.fieldDefinitionControlParentAlternative.Name = "fieldDefinitionControlParentAlternative";
			this.fieldDefinitionControlParentAlternative.OverrideExtraEdit2Button = false;
			this.fieldDefinitionControlParentAlternative.OverrideExtraEditButton = false;
			this.fieldDefinitionControlParentAlternative.ReadOnlyDelegate = null;
			this.fieldDefinitionControlParentAlternative.StandardCheckBox = false;
			this.fieldDefinitionControlParentAlternative.UnitsContextMenu = true;
			// 
			// fieldDefinitionControlNewAlternative
			// 
			this.fieldDefinitionControlNewAlternative.FieldDefinition = null;
			this.fieldDefinitionControlNewAlternative.FieldDefinitionName = null;
			this.fieldDefinitionControlNewAlternative.HighReadOnlyColor = false;
			this.fieldDefinitionControlNewAlternative.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlNewAlternative, "fieldDefinitionControlNewAlternative");
			this.fieldDefinitionControlNewAlternative.Name = "fieldDefinitionControlNewAlternative";
			this.fieldDefinitionControlNewAlternative.OverrideExtraEdit2Button = false;
			this.fieldDefinitionControlNewAlternative.OverrideExtraEditButton = false;
			this.fieldDefinitionControlNewAlternative.ReadOnlyDelegate = null;
			this.fieldDefinitionControlNewAlternative.StandardCheckBox = false;
			this.fieldDefinitionControlNewAlternative.UnitsContextMenu = true;
			// 
			// fieldDefinitionControlAppendExistingAlternative
			// 
			this.fieldDefinitionControlAppendExistingAlternative.FieldDefinition = null;
			this.fieldDefinitionControlAppendExistingAlternative.FieldDefinitionName = null;
			this.fieldDefinitionControlAppendExistingAlternative.HighReadOnlyColor = false;
			this.fieldDefinitionControlAppendExistingAlternative.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlAppendExistingAlternative, "fieldDefinitionControlAppendExistingAlternative");
			this.fieldDefinitionControlAppendExistingAlternative.Name = "fieldDefinitionControlAppendExistingAlternative";
			this.fieldDefinitionControlAppendExistingAlternative.OverrideExtraEdit2Button = false;
			this.fieldDefinitionControlAppendExistingAlternative.OverrideExtraEditButton = false;
			this.fieldDefinitionControlAppendExistingAlternative.ReadOnlyDelegate = null;
			this.fieldDefinitionControlAppendExistingAlternative.StandardCheckBox = false;
			this.fieldDefinitionControlAppendExistingAlternative.UnitsContextMenu = true;
			// 
			// fieldDefinitionControlOverrideExistingAlternative
			// 
			this.fieldDefinitionControlOverrideExistingAlternative.FieldDefinition = null;
			this.fieldDefinitionControlOverrideExistingAlternative.FieldDefinitionName = null;
			this.fieldDefinitionControlOverrideExistingAlternative.HighReadOnlyColor = false;
			this.fieldDefinitionControlOverrideExistingAlternative.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlOverrideExistingAlternative, "fieldDefinitionControlOverrideExistingAlternative");
			this.fieldDefinitionControlOverrideExistingAlternative.Name = "fieldDefinitionControlOverrideExistingAlternative";
			this.fieldDefinitionControlOverrideExistingAlternative.OverrideExtraEdit2Button = false;
			this.fieldDefinitionControlOverrideExistingAlternative.OverrideExtraEditButton = false;
			this.fieldDefinitionControlOverrideExistingAlternative.ReadOnlyDelegate = null;
			this.fieldDefinitionControlOverrideExistingAlternative.StandardCheckBox = false;
			this.fieldDefinitionControlOverrideExistingAlternative.UnitsContextMenu = true;
			// 
			// radioButtonNewAlternative
			// 
			resources.ApplyResources(this.radioButtonNewAlternative, "radioButtonNewAlternative");
			this.radioButtonNewAlternative.Name = "radioButtonNewAlternative";
			this.radioButtonNewAlternative.CheckedChanged += new System.EventHandler(this.radioButtonNewAlternative_CheckedChanged);
			// 
			// radioButtonAppend
			// 
			resources.ApplyResources(this.radioButtonAppend, "radioButtonAppend");
			this.radioButtonAppend.Name = "radioButtonAppend";
			this.radioButtonAppend.CheckedChanged += new System.EventHandler(this.radioButtonAppend_CheckedChanged);
			// 
			// radioButtonOverrideExisting
			// 
			this.radioButtonOverrideExisting.Checked = true;
			resources.ApplyResources(this.radioButtonOverrideExisting, "radioButtonOverrideExisting");
			this.radioButtonOverrideExisting.Name = "radioButtonOverrideExisting";
			this.radioButtonOverrideExisting.TabStop = true;
			this.radioButtonOverrideExisting.CheckedChanged += new System.EventHandler(this.radioButtonOverrideExisting_CheckedChanged);
			// 
			// LoadBuilderCompleeWizardPageControl
			// 
			this.Controls.Add(this.groupBoxExport);
			this.Controls.Add(this.fieldDefinitionControlLabel);
			this.Name = "LoadBuilderCompleeWizardPageControl";
			resources.ApplyResources(this, "$this");
			this.Controls.SetChildIndex(this.labelNotVisible, 0);
			this.Controls.SetChildIndex(this.fieldDefinitionControlLabel, 0);
			this.Controls.SetChildIndex(this.groupBoxExport, 0);
			((System.ComponentModel.ISupportInitialize)(this.errorProviderValidation)).EndInit();
			this.groupBoxExport.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Loads the model through the base class first, so the bound controls refresh against the
		/// new model, then returns the base result unchanged.
		/// </summary>
		public override bool LoadWizardPageControl( Syrofen.Framework.Windows.Forms.Application.IWizardPageControlModel amodel )
		{
			bool retVal = base.LoadWizardPageControl (amodel);

			RefreshBoundControls();

			return retVal;
		}

		/// <summary>
		/// The back button is enabled on this page in every state.
		/// </summary>
		public override bool QueryBackButtonEnable()
		{
			return true;
		}

		public override bool QueryDeactivate()
		{
			// Sets the owner window before calling the base class, so the model already holds this
			// control if the base deactivation uses it.
			LoadBuilderCompletePageControlModel.OwnerWindow = this;

			return base.QueryDeactivate ();
		}

		#region Overridable Public Accessors...
		public override string HelpKeyword
		{
			get
			{
				return "33106";
			}
		}

		#endregion

		#region Overridable Methods...
		/// <summary>
		/// Binds each control to its named field in the complete model. The label and the overwrite
		/// selector start editable and the rest start read-only, which matches the overwrite choice
		/// that the designer checks by default.
		/// </summary>
		protected override void InitializeBindings()
		{
			Framework.Adapting.IBindingFieldDefinition tempField = null;

			tempField = (Framework.Adapting.IBindingFieldDefinition)( LoadBuilderCompletePageControlModel.LoadBuilderCompleteModel.FieldDefinitionNamed(LoadBuilderFieldNames.LoadBuilderMethodLabel) );
			tempField.ReadOnly = false;
			this.fieldDefinitionControlLabel.FieldDefinition = tempField;


			// After binding, the drop-down width of the overwrite and append selectors is tripled.
			// The casts assume each active input control is a ComboBox.
			tempField = (Framework.Adapting.IBindingFieldDefinition)( LoadBuilderCompletePageControlModel.LoadBuilderCompleteModel.FieldDefinitionNamed(LoadBuilderFieldNames.OverrideExistingAlternativeId) );
			tempField.ReadOnly = false;
			this.fieldDefinitionControlOverrideExistingAlternative.FieldDefinition = tempField;
			((ComboBox)fieldDefinitionControlOverrideExistingAlternative.ActiveInputControl).DropDownWidth = Convert.ToInt16( ((ComboBox)fieldDefinitionControlOverrideExistingAlternative.ActiveInputControl).DropDownWidth * 3 );
			
			tempField = (Framework.Adapting.IBindingFieldDefinition)( LoadBuilderCompletePageControlModel.LoadBuilderCompleteModel.FieldDefinitionNamed(LoadBuilderFieldNames.AppendExistingAlternativeId) );
			tempField.ReadOnly = true;
			this.fieldDefinitionControlAppendExistingAlternative.FieldDefinition = tempField;
			((ComboBox)fieldDefinitionControlAppendExistingAlternative.ActiveInputControl).DropDownWidth = Convert.ToInt32( ((ComboBox)fieldDefinitionControlAppendExistingAlternative.ActiveInputControl).DropDownWidth * 3 );
 
			tempField = (Framework.Adapting.IBindingFieldDefinition)( LoadBuilderCompletePageControlModel.LoadBuilderCompleteModel.FieldDefinitionNamed(LoadBuilderFieldNames.NewAlternativeLabel) );
			tempField.ReadOnly = true;
			this.fieldDefinitionControlNewAlternative.FieldDefinition = tempField;

			// The NewAlternativeId field is bound to fieldDefinitionControlParentAlternative, and
			// NewAlternativeLabel to fieldDefinitionControlNewAlternative.
			tempField = (Framework.Adapting.IBindingFieldDefinition)( LoadBuilderCompletePageControlModel.LoadBuilderCompleteModel.FieldDefinitionNamed(LoadBuilderFieldNames.NewAlternativeId) );
			tempField.ReadOnly = true;
			this.fieldDefinitionControlParentAlternative.FieldDefinition = tempField;

			// Checking a radio button raises its CheckedChanged handler, which resets the
			// read-only flags and writes the same ExportType back. If the button is already
			// checked, no event fires and the flags set above stay. Any other ExportType leaves
			// the radio buttons as they are.
			switch (LoadBuilderCompletePageControlModel.LoadBuilderCompleteModel.ExportType)
			{
				case ExportType.NewAlternative : 
					radioButtonNewAlternative.Checked = true;
					break;
				case ExportType.AppendExistingAlternative : 
					radioButtonAppend.Checked = true;
					break;
				case ExportType.OverwriteExistingAlternative : 
					radioButtonOverrideExisting.Checked = true;
					break;
			}

			// Refreshes again so the controls show the read-only states that the switch may have
			// changed.
			RefreshBoundControls();
		}
		protected override void InitializeText()
		{
			// Only the import methods replace the overwrite caption; the other methods keep the
			// caption from the resources.
			if (IsCustomerMethodType)
			{
				this.radioButtonOverrideExisting.Text = Syrofen.Support.Support.TextManager.Current["radioButtonUpdateExistingAlternative.Text"];
			}
		}

		protected override void InitializeVisually()
		{
			base.InitializeVisually();

			// The locations are read before they are overwritten. The parent control takes the
			// new-alternative radio's old spot, that radio takes the hidden append radio's spot,
			// and the new-alternative field takes the append field's spot.
			if (IsCustomerMethodType)
			{
				this.radioButtonAppend.Visible = false;
				this.fieldDefinitionControlAppendExistingAlternative.Visible = false;
				this.fieldDefinitionControlParentAlternative.Location = this.radioButtonNewAlternative.Location;
				this.radioButtonNewAlternative.Location = this.radioButtonAppend.Location;
				this.fieldDefinitionControlNewAlternative.Location = this.fieldDefinitionControlAppendExistingAlternative.Location;
			}
		}

		

		/// <summary>
		/// Only the label refresh is unguarded. Exceptions from the four alternative controls are
		/// discarded, so one failing refresh does not stop the others or the group box update.
		/// </summary>
		protected override void RefreshBoundControls()
		{
			this.fieldDefinitionControlLabel.RefreshControls();

			try
			{
				this.fieldDefinitionControlOverrideExistingAlternative.RefreshControls();
			}
			catch {}
			
			try
			{
				this.fieldDefinitionControlAppendExistingAlternative.RefreshControls();
			}
			catch {}
			
			try
			{
				this.fieldDefinitionControlParentAlternative.RefreshControls();
			}
			catch{}

			try
			{
				this.fieldDefinitionControlNewAlternative.RefreshControls();
			}
			catch {}

			// The group box's enabled state is recomputed on every refresh, because it can change
			// with the model's ImportDemandEnabled flag.
			this.groupBoxExport.Enabled = this.IsGroupBoxExportEnabled;
		}
		#endregion

		#region Overridable Accessors...
		/// <summary>
		/// Casts the base WizardPageControlModel. The cast throws if the page is loaded with a
		/// model of another type.
		/// </summary>
		protected virtual LoadBuilderCompletePageControlModel LoadBuilderCompletePageControlModel
		{
			get
			{
				return (LoadBuilderCompletePageControlModel)WizardPageControlModel;
			}
		}

		protected bool IsCustomerMethodType
		{
			get
			{
				LoadBuilderMethods lbMeth = LoadBuilderPageControlModel.LoadBuilderMethodType;
				// The non-short-circuit | evaluates all three comparisons, but the result is the
				// same as with ||.
				if ( lbMeth == LoadBuilderMethods.ImportWithExternalProgram |
					 lbMeth == LoadBuilderMethods.ImportWithOleDB |
					 lbMeth == LoadBuilderMethods.ImportWithOleDBOnProjectWise )
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		/// <summary>
		/// For the import methods the group box is always enabled. For other methods it follows the
		/// model's ImportDemandEnabled.
		/// </summary>
		protected virtual bool IsGroupBoxExportEnabled
		{
			get
			{
				if (this.IsCustomerMethodType)
				{
					return true;
				}
				else
				{
					return (LoadBuilderCompletePageControlModel.ImportDemandEnabled);
				}
			}
		}
		#endregion

		#region Overridable Methods...

		/// <summary>
		/// None of the three handlers tests Checked, so each one runs both when its button is set
		/// and when it is cleared. Only the overwrite selector is left editable here.
		/// </summary>
		protected virtual void radioButtonOverrideExisting_CheckedChanged(object sender, System.EventArgs e)
		{
			fieldDefinitionControlOverrideExistingAlternative.FieldDefinition.ReadOnly = false;
			fieldDefinitionControlAppendExistingAlternative.FieldDefinition.ReadOnly = true;
			fieldDefinitionControlParentAlternative.FieldDefinition.ReadOnly = true;
			fieldDefinitionControlNewAlternative.FieldDefinition.ReadOnly = true;

			this.RefreshBoundControls();

			// The ExportType is written after the refresh, so the model's choice changes only once
			// the controls have been updated.
			LoadBuilderCompletePageControlModel.LoadBuilderCompleteModel.ExportType = ExportType.OverwriteExistingAlternative;
		}
		
		/// <summary>
		/// Leaves only the append selector editable, then records AppendExistingAlternative.
		/// </summary>
		protected virtual void radioButtonAppend_CheckedChanged(object sender, System.EventArgs e)
		{
			fieldDefinitionControlOverrideExistingAlternative.FieldDefinition.ReadOnly = true;
			fieldDefinitionControlAppendExistingAlternative.FieldDefinition.ReadOnly = false;
			fieldDefinitionControlParentAlternative.FieldDefinition.ReadOnly = true;
			fieldDefinitionControlNewAlternative.FieldDefinition.ReadOnly = true;

			this.RefreshBoundControls();

			LoadBuilderCompletePageControlModel.LoadBuilderCompleteModel.ExportType = ExportType.AppendExistingAlternative;
		}

		/// <summary>
		/// Makes both the parent and the new-alternative fields editable, then records
		/// NewAlternative.
		/// </summary>
		protected virtual void radioButtonNewAlternative_CheckedChanged(object sender, System.EventArgs e)
		{
			fieldDefinitionControlOverrideExistingAlternative.FieldDefinition.ReadOnly = true;
			fieldDefinitionControlAppendExistingAlternative.FieldDefinition.ReadOnly = true;
			fieldDefinitionControlParentAlternative.FieldDefinition.ReadOnly = false;
			fieldDefinitionControlNewAlternative.FieldDefinition.ReadOnly = false;

			this.RefreshBoundControls();

			LoadBuilderCompletePageControlModel.LoadBuilderCompleteModel.ExportType = ExportType.NewAlternative;
		}
		#endregion
	}


}
