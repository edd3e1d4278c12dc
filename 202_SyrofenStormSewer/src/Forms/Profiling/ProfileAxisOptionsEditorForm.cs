/*
 * A fixed-size dialog for editing profile axis options, with one FieldDefinitionControl each for
 * horizontal scale, vertical scale and profile direction, bound to field definitions of the form
 * model's editor model. InitializeBindings binds the controls, choosing US or SI scale fields by
 * unit system, and InitializeEvents and DisposeEvents add and remove a FormatChanged handler that
 * refreshes all three controls. OK commits the editor model and closes with DialogResult.OK;
 * Cancel discards the edits, begins a new edit and closes with DialogResult.Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.StormSewer.Application.Profiling;

namespace Syrofen.StormSewer.Forms.Profiling
{
	public class ProfileAxisOptionsEditorForm : Syrofen.Framework.Windows.Forms.Forms.SyrofenForm
	{
		#region Class Data Members
		private System.Windows.Forms.GroupBox groupBoxHorizontalAxis;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.GroupBox groupBoxVerticalAxis;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlVerticalScale;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonHelp;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlProfileDirection;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlHorizontalScale;
		#endregion

		public ProfileAxisOptionsEditorForm( SyrofenFormModel formModel ) : base( formModel )
		{
			InitializeComponent();
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components are disposed only when disposing is true; the base class is
			// disposed in both cases.
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Initialize Form
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Syrofen.StormSewer.Forms.Profiling.ProfileAxisOptionsEditorForm));
			this.groupBoxHorizontalAxis = new System.Windows.Forms.GroupBox();
			this.fieldDefinitionControlProfileDirection = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlHorizontalScale = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.groupBoxVerticalAxis = new System.Windows.Forms.GroupBox();
			this.fieldDefinitionControlVerticalScale = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.groupBoxHorizontalAxis.SuspendLayout();
			this.groupBoxVerticalAxis.SuspendLayout();
			this.SuspendLayout();
			//
			// groupBoxHorizontalAxis
			//
			this.groupBoxHorizontalAxis.Controls.Add(this.fieldDefinitionControlProfileDirection);
			this.groupBoxHorizontalAxis.Controls.Add(this.fieldDefinitionControlHorizontalScale);
			resources.ApplyResources(this.groupBoxHorizontalAxis, "groupBoxHorizontalAxis");
			this.groupBoxHorizontalAxis.Name = "groupBoxHorizontalAxis";
			this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxHorizontalAxis, ((bool)(resources.GetObject("groupBoxHorizontalAxis.ShowHelp"))));
			this.groupBoxHorizontalAxis.TabStop = false;
			//
			// fieldDefinitionControlProfileDirection
			//
			this.fieldDefinitionControlProfileDirection.FieldDefinition = null;
			this.fieldDefinitionControlProfileDirection.FieldDefinitionName = null;
			this.fieldDefinitionControlProfileDirection.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlProfileDirection, "fieldDefinitionControlProfileDirection");
			this.fieldDefinitionControlProfileDirection.Name = "fieldDefinitionControlProfileDirection";
			this.fieldDefinitionControlProfileDirection.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlProfileDirection, ((bool)(resources.GetObject("fieldDefinitionControlProfileDirection.ShowHelp"))));
			this.fieldDefinitionControlProfileDirection.StandardCheckBox = false;
			//
			// fieldDefinitionControlHorizontalScale
			//
			this.fieldDefinitionControlHorizontalScale.FieldDefinition = null;
			this.fieldDefinitionControlHorizontalScale.FieldDefinitionName = null;
			this.fieldDefinitionControlHorizontalScale.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlHorizontalScale, "fieldDefinitionControlHorizontalScale");
			this.fieldDefinitionControlHorizontalScale.Name = "fieldDefinitionControlHorizontalScale";
			this.fieldDefinitionControlHorizontalScale.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlHorizontalScale, ((bool)(resources.GetObject("fieldDefinitionControlHorizontalScale.ShowHelp"))));
			this.fieldDefinitionControlHorizontalScale.StandardCheckBox = false;
			//
			// groupBoxVerticalAxis
			//
			this.groupBoxVerticalAxis.Controls.Add(this.fieldDefinitionControlVerticalScale);
			resources.ApplyResources(this.groupBoxVerticalAxis, "groupBoxVerticalAxis");
			this.groupBoxVerticalAxis.Name = "groupBoxVerticalAxis";
			this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxVerticalAxis, ((bool)(resources.GetObject("groupBoxVerticalAxis.ShowHelp"))));
			this.groupBoxVerticalAxis.TabStop = false;
			//
			// fieldDefinitionControlVerticalScale
			//
			this.fieldDefinitionControlVerticalScale.FieldDefinition = null;
			this.fieldDefinitionControlVerticalScale.FieldDefinitionName = null;
			this.fieldDefinitionControlVerticalScale.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlVerticalScale, "fieldDefinitionControlVerticalScale");
			this.fieldDefinitionControlVerticalScale.Name = "fieldDefinitionControlVerticalScale";
			this.fieldDefinitionControlVerticalScale.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlVerticalScale, ((bool)(resources.GetObject("fieldDefinitionControlVerticalScale.ShowHelp"))));
			this.fieldDefinitionControlVerticalScale.StandardCheckBox = false;
			//
			// buttonOK
			//
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			//
			// buttonCancel
			//
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			//
			// buttonHelp
			//
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
			//
			// ProfileAxisOptionsEditorForm
			//
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.groupBoxVerticalAxis);
			this.Controls.Add(this.groupBoxHorizontalAxis);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ProfileAxisOptionsEditorForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.groupBoxHorizontalAxis.ResumeLayout(false);
			this.groupBoxVerticalAxis.ResumeLayout(false);
			this.ResumeLayout(false);
		} 
		#endregion
		#endregion

		#region Abstract Methods Implementation
		protected override void InitializeBindings()
		{
			// Ties the Help button to the help topic identified by this key.
			InitializeHelpEx( buttonHelp, "45006" );

			// The unit system picks which pair of scale field definitions the two scale controls
			// show, so a US model binds the US fields and any other binds the SI fields; profile
			// direction is bound the same way in both cases.
			if( ProfileAxisOptionsEditorFormModel.IsUnitSystemUS() )
			{
				fieldDefinitionControlHorizontalScale.FieldDefinition = ProfileAxisOptionsEditorFormModel.ProfileAxisOptionsEditorModel.BindingFieldDefinitionNamed( "HorizontalAxisScaleUS" );
				fieldDefinitionControlVerticalScale.FieldDefinition = ProfileAxisOptionsEditorFormModel.ProfileAxisOptionsEditorModel.BindingFieldDefinitionNamed( "VerticalAxisScaleUS" );
			}
			else
			{
				fieldDefinitionControlHorizontalScale.FieldDefinition = ProfileAxisOptionsEditorFormModel.ProfileAxisOptionsEditorModel.BindingFieldDefinitionNamed( "HorizontalAxisScaleSI" );
				fieldDefinitionControlVerticalScale.FieldDefinition = ProfileAxisOptionsEditorFormModel.ProfileAxisOptionsEditorModel.BindingFieldDefinitionNamed( "VerticalAxisScaleSI" );
			}
			fieldDefinitionControlProfileDirection.FieldDefinition = ProfileAxisOptionsEditorFormModel.ProfileAxisOptionsEditorModel.BindingFieldDefinitionNamed( "ProfileDirection" );
		}


		protected override void InitializeEvents()
		{
			ProfileAxisOptionsEditorFormModel.ProfileAxisOptionsEditorModel.FormatChanged += new Syrofen.Framework.Support.FormatChangeHandler(
				ProfileAxisOptionsEditorModel_FormatChanged );
		}


		protected override void DisposeEvents()
		{
			// A new delegate for the same target and method compares equal, so this detaches the
			// handler added in InitializeEvents and the model stops calling into this form.
			ProfileAxisOptionsEditorFormModel.ProfileAxisOptionsEditorModel.FormatChanged -= new Syrofen.Framework.Support.FormatChangeHandler(
				ProfileAxisOptionsEditorModel_FormatChanged );
		}


		protected override void RefreshBoundControls( object aoSender, EventArgs aea )
		{
			// Each control is refreshed so it redisplays its bound value, for example after the
			// model's format changes.
			fieldDefinitionControlHorizontalScale.RefreshControls();
			fieldDefinitionControlProfileDirection.RefreshControls();
			fieldDefinitionControlVerticalScale.RefreshControls();
		}

		#endregion


		#region Properties

		private ProfileAxisOptionsEditorFormModel ProfileAxisOptionsEditorFormModel
		{
			get
			{
				// This cast throws InvalidCastException if the form was built with any other kind
				// of form model.
				return ((ProfileAxisOptionsEditorFormModel)FormModel);
			}
		}

		#endregion


		#region Event Handlers
		private void buttonOK_Click(object sender, EventArgs e)
		{
			SelectNextControl( this, true, true, true, true ); // Make sure the current control loses focus to trigger any validation.

			// Commit runs only after the focus change above, so a value the user is still editing
			// is included.
			ProfileAxisOptionsEditorFormModel.ProfileAxisOptionsEditorModel.Commit();
			DialogResult = DialogResult.OK;
			Close();
		}


		private void buttonCancel_Click(object sender, EventArgs e)
		{
			// Edits are discarded first, and then a new edit begins, so the model is in an edit
			// again after the cancel.
			ProfileAxisOptionsEditorFormModel.ProfileAxisOptionsEditorModel.CancelEdit();
			ProfileAxisOptionsEditorFormModel.ProfileAxisOptionsEditorModel.BeginEdit();
			// Because buttonCancel is the form's CancelButton, pressing Escape also clicks it and
			// runs this same cancel path.
			DialogResult = DialogResult.Cancel;
			Close();
		}


		private void ProfileAxisOptionsEditorModel_FormatChanged( object aobject, Syrofen.Framework.Support.FormatChangeEventArgs afea )
		{
			RefreshBoundControls( this, System.EventArgs.Empty );
		}
		#endregion
	}
} // namespace Syrofen.StormSewer.Forms.Profiling
