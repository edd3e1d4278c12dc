using System;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.StormSewer.Application.PondMaker;
using Syrofen.Domain.StormSewer;

namespace Syrofen.StormSewer.Forms.PondMaker
{
	/// <summary>
	/// PondMakerGeneratePondDimensionForm is a Form type that will allow the user
	/// to automatically generate various dimensions of the Stage/Area/Volume Relationship
	/// and the Stage/Discharge Relationship for a Hydraflow pond object that is being built.
	/// </summary>
	public class PondMakerGeneratePondDimensionForm : Syrofen.Framework.Windows.Forms.Forms.SyrofenForm
	{
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// PondMakerGeneratePondDimensionForm Constructor.
		/// </summary>
		/// <param name="aformModel">the SyrofenFormModel to be used to drive</param>
		public PondMakerGeneratePondDimensionForm( Syrofen.Framework.Application.SyrofenFormModel aformModel )
			: base ( aformModel )
		{
			InitializeComponent();
		}

		#region overridden protected members

		/// <summary>
		/// Loads the user control and the help.
		/// </summary>
		protected override void InitializeBindings()
		{
			base.InitializeBindings();
			m_PondMakerGeneratePondDimensionUserControl.LoadUserControl( PondMakerGeneratePondDimensionFormModel.PondMakerGeneratePondDimensionUserControlModel );
			InitializeHelpEx( buttonHelp, "60069" );			
		}

		/// <summary>
		/// Updates the button states.
		/// </summary>
		protected override void InitializeVisually()
		{
			base.InitializeVisually();
			UpdateButtonStates();
		}

		/// <summary>
		/// Initializes the title.
		/// </summary>
		protected override void InitializeText()
		{
			Text = Syrofen.Support.Support.TextManager.Current[ "PondMakerGeneratePondDimensionFormTitle" ];
		}

		#region  override to handle events

		/// <summary>
		/// Initializes the event handlers.
		/// </summary>
		protected override void InitializeEvents()
		{
			base.InitializeEvents();
			// Every change of dimension type re-evaluates the Compute and OK states.
			m_PondMakerGeneratePondDimensionUserControl.PondDimensionTypeChanged += new EventHandler( HandlePondDimensionTypeChanged );
		}

		///<summary>
		/// Cleans up events
		///</summary>
		protected override void DisposeEvents()
		{
			// Handlers are removed before base cleanup, mirroring the order of InitializeEvents.
			m_PondMakerGeneratePondDimensionUserControl.PondDimensionTypeChanged -= new EventHandler( HandlePondDimensionTypeChanged );
			base.DisposeEvents();
		}

		#endregion

		#endregion

		#region private methods

		private void UpdateButtonStates()
		{
			// The form model decides whether Compute is enabled; this method only reflects that
			// state.
			buttonCompute.Enabled = PondMakerGeneratePondDimensionFormModel.ShouldComputeBeEnabled();
			// OK stays disabled until a dimension construction method has been chosen.
			buttonOK.Enabled = PondMakerGeneratePondDimensionFormModel.GetDimensionType() != PondMakerPondDimensionType.None;
		}

		#endregion

		#region private properties

		/// <summary>
		/// Gets the form model.
		/// </summary>
		private PondMakerGeneratePondDimensionFormModel PondMakerGeneratePondDimensionFormModel
		{
			// A hard cast, so a form model of the wrong type fails here with an
			// InvalidCastException rather than yielding null.
			get { return (PondMakerGeneratePondDimensionFormModel)FormModel; }
		}

		#endregion

		#region event handlers

		/// <summary>
		/// Clicking the "Compute" button will commit the tablePropertyEditorModel as well as call compute on the
		/// driving Calculations package for the PondMakerGeneratePondDimensionsCommand.
		/// </summary>
		/// <param name="sender">An Button</param>
		/// <param name="e">Click Event</param>
		private void buttonCompute_Click( object sender, EventArgs e )
		{
			// The editor model is committed first so the computation uses the values just typed,
			// and the user control is refreshed after it to show the results.
			PondMakerGeneratePondDimensionFormModel.PondMakerGeneratePondDimensionUserControlModel.PondMakerGeneratePondDimensionEditorModel.Commit();
			PondMakerGeneratePondDimensionFormModel.ComputePondDimensions();
			m_PondMakerGeneratePondDimensionUserControl.RefreshUserControl();
		}

		/// <summary>
		/// Handles the Click event of the buttonOK control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void buttonOK_Click( object sender, EventArgs e )
		{
			// buttonOK has DialogResult OK, so the form would close after this handler; resetting
			// it to None keeps the dialog open when HandleOK rejects the input.
			if ( !PondMakerGeneratePondDimensionFormModel.HandleOK() )
			{
				DialogResult = DialogResult.None;
			}
		}

		/// <summary>
		/// HandlePondDimensionTypeChanged EventHandler will be responsible for updating
		/// the PondMakerGeneratePondDimensionForm when the major UserControl type is changed
		/// </summary>
		/// <param name="sender">Calling object</param>
		/// <param name="args">EventArgs</param>
		private void HandlePondDimensionTypeChanged( object sender, EventArgs args )
		{
			UpdateButtonStates();
		}

		#endregion

		#region IDisposable

		/// <summary>
		/// Releases the resources used by the form.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		#region CodeConversion

		/// <summary>
		/// Required method for designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PondMakerGeneratePondDimensionForm));
			this.bindingSource1 = new System.Windows.Forms.BindingSource(this.components);
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.buttonCompute = new System.Windows.Forms.Button();
			this.m_PondMakerGeneratePondDimensionUserControl = new Syrofen.StormSewer.Components.PondMaker.PondMakerGeneratePondDimensionUserControl();
			((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Name = "buttonOK";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
			this.buttonHelp.UseVisualStyleBackColor = true;
			// 
			// buttonCompute
			// 
			resources.ApplyResources(this.buttonCompute, "buttonCompute");
			this.buttonCompute.Name = "buttonCompute";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonCompute, ((bool)(resources.GetObject("buttonCompute.ShowHelp"))));
			this.buttonCompute.UseVisualStyleBackColor = true;
			this.buttonCompute.Click += new System.EventHandler(this.buttonCompute_Click);
			// 
			// m_PondMakerGeneratePondDimensionUserControl
			// 
			this.m_PondMakerGeneratePondDimensionUserControl.SyrofenContainerControlModel = null;
			resources.ApplyResources(this.m_PondMakerGeneratePondDimensionUserControl, "m_PondMakerGeneratePondDimensionUserControl");
			this.m_PondMakerGeneratePondDimensionUserControl.Name = "m_PondMakerGeneratePondDimensionUserControl";
			this.helpProviderSyrofenForm.SetShowHelp(this.m_PondMakerGeneratePondDimensionUserControl, ((bool)(resources.GetObject("m_PondMakerGeneratePondDimensionUserControl.ShowHelp"))));
			// 
			// PondMakerGeneratePondDimensionForm
			// 
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.buttonCompute);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.m_PondMakerGeneratePondDimensionUserControl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PondMakerGeneratePondDimensionForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).EndInit();
			this.ResumeLayout(false);
		}
		private System.Windows.Forms.BindingSource bindingSource1;
		private Syrofen.StormSewer.Components.PondMaker.PondMakerGeneratePondDimensionUserControl m_PondMakerGeneratePondDimensionUserControl;

		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.Button buttonCompute;

		#endregion
	}
}
