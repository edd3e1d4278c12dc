/*
 * Shows two project-wise options, a default data source and whether the server is updated on save,
 * each as a field bound to a definition fetched by name from an editor model.
 * LoadProjectWiseOptionsControl must run first: it stores the models that the binding, event and
 * refresh overrides read. The control also registers itself with the editor model as the
 * IProjectWiseNotInstalled callback, so the model can ask it to show a missing-installation
 * message. Model change notifications and the data source field's extra edit command both lead to
 * RefreshBoundControls, which re-reads the data source field.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support; 

using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;

namespace Syrofen.Framework.Windows.Forms.Components
{
	/// <summary>
	/// Component used to display project wise data source and update server saving options.
	/// </summary>
	public class ProjectWiseOptionsControl : SyrofenUserControl, IProjectWiseNotInstalled
	{
		#region Private Fields 
		private GroupBox groupBoxGeneral;
		private FieldDefinitionControl fieldDefinitionControlDefaultDataSource;
		private FieldDefinitionControl fieldDefinitionControlUpdateServerSaving;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Both model fields stay null until LoadProjectWiseOptionsControl runs.
		/// </summary>
		private ProjectWiseOptionsControlModel m_projectWiseOptionsControlModel;
		private ProjectWiseOptionsEditorModel m_projectWiseOptionsEditorModel; 
		#endregion Private Fields 

		#region Constructors 
		/// <summary>
		/// Initializes a new instance of the <see cref="T:ProjectWiseOptionsControl"/> class.
		/// </summary>
		public ProjectWiseOptionsControl()
		{
			// Builds only the child controls; no model is attached yet, so bindings cannot be set
			// up here.
			InitializeComponent();
		} 
		#endregion Constructors 

		#region Public Methods 
		/// <summary>
		/// Loads the project wise options control.
		/// </summary>
		/// <param name="projectWiseOptionsControlModel">The project wise options control model.</param>
		public void LoadProjectWiseOptionsControl(ProjectWiseOptionsControlModel projectWiseOptionsControlModel)
		{
			m_projectWiseOptionsControlModel = projectWiseOptionsControlModel;
			// A null argument throws NullReferenceException here.
			m_projectWiseOptionsEditorModel = m_projectWiseOptionsControlModel.ProjectWiseOptionsEditorModel;
			// Gives the editor model a way to call back into ShowProjectWiseMissingInformation on
			// this control.
			m_projectWiseOptionsEditorModel.IProjectWiseNotInstalled = this;

			// Runs after both model fields are set, because the binding and event overrides read
			// the editor model.
			InitializeUserControl();
		}

		/// <summary>
		/// This method is for interface implementation only and displays a message box informing the user that project wise need to be installed in order to change this setting.
        /// </summary>
        public void ShowProjectWiseMissingInformation() {
            // The message box is owned by this control, and its title is looked up by key from the
            // current text manager.
            MessageBoxLibrary.ShowProjectWiseInformation(this, TextManager.Current["projectWiseMessageBoxTitle"]);
        }

        #endregion Public Methods

        #region Protected Methods 
        /// <summary>
        /// Release all resources.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) 
				components.Dispose();            

			base.Dispose(disposing);
			// Runs after base disposal and uses the null checks in DisposeEvents, since the model
			// may never have been loaded.
			DisposeEvents();
		}	

		/// <summary>
		/// Initializes the bindings.
		/// </summary>
		protected override void InitializeBindings()
		{
			// The names must match definitions in the editor model; the cast throws
			// InvalidCastException if the returned definition is not an IBindingFieldDefinition.
			fieldDefinitionControlDefaultDataSource.FieldDefinition = (IBindingFieldDefinition)m_projectWiseOptionsEditorModel.FieldDefinitionNamed("DefaultProjectWiseDataSource");
			fieldDefinitionControlDefaultDataSource.ExtraEditButton.Enabled = true;
			fieldDefinitionControlUpdateServerSaving.FieldDefinition = (IBindingFieldDefinition)m_projectWiseOptionsEditorModel.FieldDefinitionNamed("UpdateServerOnSave");
			// Called after both bindings are set, so the editor model updates a control that is
			// already bound.
			m_projectWiseOptionsEditorModel.UpdateDefaultDataSourceControl();
		}

		/// <summary>
		/// Initializes the events.
		/// </summary>
		protected override void InitializeEvents()
		{
			// Any model item change refreshes the bound controls.
			m_projectWiseOptionsEditorModel.ItemsChanged += new ItemsChangedEventHandler(m_projectWiseOptionsEditorModel_ItemsChanged);
			fieldDefinitionControlDefaultDataSource.ExtraEditCommandExecuted += new EventHandler(fieldDefinitionControlDefaultDataSource_ExtraEditCommandExecuted); 

			base.InitializeEvents();
		}

		/// <summary>
		/// Releases all events.
		/// </summary>
		protected override void DisposeEvents()
		{
			if(m_projectWiseOptionsEditorModel != null)
				m_projectWiseOptionsEditorModel.ItemsChanged -= new ItemsChangedEventHandler(m_projectWiseOptionsEditorModel_ItemsChanged);
			if(fieldDefinitionControlDefaultDataSource != null) 
				fieldDefinitionControlDefaultDataSource.ExtraEditCommandExecuted -= new EventHandler(fieldDefinitionControlDefaultDataSource_ExtraEditCommandExecuted);

			base.DisposeEvents();
		}

		/// <summary>
		/// Refreshes the bound controls.
		/// </summary>
		protected override void RefreshBoundControls()
		{
			// Only the default data source field is refreshed here; the update-server field is
			// left as it is.
			fieldDefinitionControlDefaultDataSource.RefreshControls();
			// Enabled again after every refresh, matching the state set in InitializeBindings.
			fieldDefinitionControlDefaultDataSource.ExtraEditButton.Enabled = true;
		} 
		#endregion Protected Methods 

		#region Event Handlers 
		/// <summary>
		/// Reforms the bound items when something happens in the model 
        /// </summary>
        void m_projectWiseOptionsEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            RefreshBoundControls();
        }

		/// <summary>
		/// Handles the ExtraEditCommandExecuted event of the fieldDefinitionControlDefaultDataSource control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
		void fieldDefinitionControlDefaultDataSource_ExtraEditCommandExecuted(object sender, EventArgs e)
		{
			// Re-reads the field after the extra edit command, so a value changed by that command
			// is shown.
			RefreshBoundControls();
		}		
		#endregion Event Handlers 
		
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectWiseOptionsControl));
            this.groupBoxGeneral = new System.Windows.Forms.GroupBox();
            this.fieldDefinitionControlUpdateServerSaving = new FieldDefinitionControl();
            this.fieldDefinitionControlDefaultDataSource = new FieldDefinitionControl();
            this.groupBoxGeneral.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxGeneral
            // 
            this.groupBoxGeneral.Controls.Add(this.fieldDefinitionControlUpdateServerSaving);
            this.groupBoxGeneral.Controls.Add(this.fieldDefinitionControlDefaultDataSource);
            this.groupBoxGeneral.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupBoxGeneral, "groupBoxGeneral");
            this.groupBoxGeneral.Name = "groupBoxGeneral";
            this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxGeneral, ((bool)(resources.GetObject("groupBoxGeneral.ShowHelp"))));
            this.groupBoxGeneral.TabStop = false;
            // 
            // fieldDefinitionControlUpdateServerSaving
            // 
            this.fieldDefinitionControlUpdateServerSaving.FieldDefinition = null;
            this.fieldDefinitionControlUpdateServerSaving.FieldDefinitionName = null;
            this.fieldDefinitionControlUpdateServerSaving.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlUpdateServerSaving, "fieldDefinitionControlUpdateServerSaving");
            this.fieldDefinitionControlUpdateServerSaving.Name = "fieldDefinitionControlUpdateServerSaving";
            this.fieldDefinitionControlUpdateServerSaving.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlUpdateServerSaving, ((bool)(resources.GetObject("fieldDefinitionControlUpdateServerSaving.ShowHelp"))));
            // 
            // fieldDefinitionControlDefaultDataSource
            // 
            this.fieldDefinitionControlDefaultDataSource.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlDefaultDataSource.FieldDefinition = null;
            this.fieldDefinitionControlDefaultDataSource.FieldDefinitionName = null;
            this.fieldDefinitionControlDefaultDataSource.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlDefaultDataSource, "fieldDefinitionControlDefaultDataSource");
            this.fieldDefinitionControlDefaultDataSource.Name = "fieldDefinitionControlDefaultDataSource";
            this.fieldDefinitionControlDefaultDataSource.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlDefaultDataSource, ((bool)(resources.GetObject("fieldDefinitionControlDefaultDataSource.ShowHelp"))));
            // 
            // ProjectWiseOptionsControl
            // 
            this.Controls.Add(this.groupBoxGeneral);
            this.Name = "ProjectWiseOptionsControl";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            resources.ApplyResources(this, "$this");
            this.groupBoxGeneral.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		
		#endregion
	}
}
