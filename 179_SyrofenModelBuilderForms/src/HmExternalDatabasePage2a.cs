/*
 * A wizard page that shows the synchronization options of an external database link as checkboxes
 * and writes each change straight into the link's SyncOptions. Moving forward onto the page
 * refreshes the project reference, sets which prompt checkboxes are enabled, and then copies the
 * stored options into the checkboxes. Toggling an add, delete, update or auto-create box stores
 * the option and then recomputes which prompt boxes are enabled. Nothing is committed on leaving
 * the page, because the options are already stored as the user clicks.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms.Components;

namespace Syrofen.ModelBuilder.Forms
{
	/// <summary>
	/// Summary description for HmExternalDatabasePage2a.
	/// </summary>
	public class HmExternalDatabasePage2a : UserControl, IWizardPageControl
	{
		#region Fields and Properties

		/// <summary>
		/// Cast from the project manager's current project by LoadProject, and refreshed on each
		/// forward activation.
		/// </summary>
		IDomainProject m_iproject;

		/// <summary>
		/// Supplied by the constructor; LoadProject reads its CurrentProject.
		/// </summary>
		IProjectManager m_iprojectManager;

		#endregion
		#region Controls

		/// <summary>
		/// Shared target of every checkbox handler; its SyncOptions holds the live option values
		/// that this page reads and writes.
		/// </summary>
		IExternalDatabaseLink m_externalDatabaseLink;


		#endregion

		#region Component declarations

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// UpdateStatus sets the Enabled state of the four prompt checkboxes from the option each
		/// one depends on.
		/// </summary>
		private System.Windows.Forms.CheckBox m_checkBoxPromptBeforeDelete;
		private System.Windows.Forms.CheckBox m_checkBoxDeleteElements;
		private System.Windows.Forms.CheckBox m_checkBoxPromptBeforeAdd;
		private System.Windows.Forms.CheckBox m_checkBoxAddElements;
		private System.Windows.Forms.CheckBox m_checkBoxAutoCreateRefereceElements;
		private System.Windows.Forms.HelpProvider m_helpProvider;
		private System.Windows.Forms.Label m_labelSynchronizationOptions;
        private Label m_labelSupportElements;
        private CheckBox m_checkBoxPromptBeforeAddComponents;
        private CheckBox m_checkBoxUpdateElements;
        private CheckBox m_checkBoxPromptBeforeEdit;

		#endregion
		#region Constructor

		/// <summary>
		/// constructor.
		/// </summary>		
		public HmExternalDatabasePage2a(IProjectManager projectManager, IExternalDatabaseLink aexdblink)
		{
			// Creates the checkboxes and wires their CheckedChanged handlers, so it has to run
			// before anything touches the controls.
			InitializeComponent();
			m_externalDatabaseLink = aexdblink;
			m_iprojectManager = projectManager;
			// Needs m_iprojectManager, so it has to follow the assignment above.
			LoadProject();
		}

		#endregion

        #region IWizardPageControl Members

        /// <summary>
        /// QueryDeactivate
        /// </summary>
        public bool QueryDeactivate()
        {
            // Leaving the page is never blocked, since the handlers have already stored every
            // option.
            return true;
        }

        /// <summary>
        /// Query back button enable.
        /// </summary>
        /// <returns>The Back button's enable state.</returns>
        public bool QueryBackButtonEnable()
        {
            return true;
        }

        /// <summary>
        /// The page has no separate model (as the other model builder pages), so this always throws.
        /// </summary>
        public Syrofen.Framework.Windows.Forms.Application.IWizardPageControlModel WizardPageControlModel
        {
        	get { throw new System.NotSupportedException(); }
        }

        /// <summary>
        /// Called before Page is deactivated.
        /// </summary>
        public void OnPreDeactivate()
        {
        }

        /// <summary>
        /// Called before Page is activated.
        /// </summary>
        public void OnPreActivate(bool aboolforward)
        {
            // Only forward navigation refreshes the page; going back leaves the checkboxes and
            // project as they were.
            if (aboolforward)
            {
                // UpdateStatus reads SyncOptions rather than the checkboxes, so the enabled states
                // are right even before OnPostActivate fills the boxes.
                UpdateStatus();
                LoadProject();
            }
        }

        /// <summary>
        /// Postactivation.
        /// </summary>
        public void OnPostActivate(bool aboolforward)
        {
            if (aboolforward)
            {
                // Setting Checked raises CheckedChanged only when the value actually changes; the
                // handler then writes the same value back and, for the add, delete, update and
                // auto-create boxes, reruns UpdateStatus. For example, if AddElements is true and
                // its box is unchecked, this assignment fires the handler, which keeps AddElements
                // true and enables the prompt-before-add box.
                m_checkBoxAutoCreateRefereceElements.Checked = m_externalDatabaseLink.SyncOptions.CreateReferenceElementsAutomatically;
                m_checkBoxAddElements.Checked = m_externalDatabaseLink.SyncOptions.AddElements;
                m_checkBoxPromptBeforeAdd.Checked = m_externalDatabaseLink.SyncOptions.PromptBeforeAddingElements;
                m_checkBoxDeleteElements.Checked = m_externalDatabaseLink.SyncOptions.DeleteElements;
                m_checkBoxPromptBeforeDelete.Checked = m_externalDatabaseLink.SyncOptions.PromptBeforeDeletingElements;

                m_checkBoxPromptBeforeAddComponents.Checked = m_externalDatabaseLink.SyncOptions.PromptBeforeAddingComponents;

                m_checkBoxAddElements.Checked = m_externalDatabaseLink.SyncOptions.AddElements;
                m_checkBoxPromptBeforeAdd.Checked = m_externalDatabaseLink.SyncOptions.PromptBeforeAddingElements;
                m_checkBoxDeleteElements.Checked = m_externalDatabaseLink.SyncOptions.DeleteElements;
                m_checkBoxPromptBeforeDelete.Checked = m_externalDatabaseLink.SyncOptions.PromptBeforeDeletingElements;
                // The update box and the prompt-before-update box are loaded only here.
                m_checkBoxUpdateElements.Checked = m_externalDatabaseLink.SyncOptions.UpdateElements;
                m_checkBoxPromptBeforeEdit.Checked = m_externalDatabaseLink.SyncOptions.PromptBeforeUpdatingElements;

            }
        }

        /// <summary>
        /// HelpKeyword
        /// </summary>
        public string HelpKeyword
        {
            // A fixed keyword that does not depend on the page's state.
            get { return "40013"; }
        }
        #endregion

		#region Implementation

		/// <summary>
		/// Updates the enabled status of the prompt checkboxes.
		/// </summary>
		private void UpdateStatus()
		{
			// If element addition is enabled, prompting on element addition is enabled.
			m_checkBoxPromptBeforeAdd.Enabled = m_externalDatabaseLink.SyncOptions.AddElements;

			// If element deletion is enabled, prompting on element deletion is enabled.
			m_checkBoxPromptBeforeDelete.Enabled = m_externalDatabaseLink.SyncOptions.DeleteElements;

            // If element update is enabled, prompting on element update is enabled.
            m_checkBoxPromptBeforeEdit.Enabled = m_externalDatabaseLink.SyncOptions.UpdateElements;

			// Disabling a prompt box leaves its Checked state and the stored option unchanged; it
			// only stops the user from changing them.
			m_checkBoxPromptBeforeAddComponents.Enabled = m_externalDatabaseLink.SyncOptions.CreateReferenceElementsAutomatically;
		}

		/// <summary>
		/// Loads the project from the project manager
		/// </summary>
		private void LoadProject()
		{
			// Throws InvalidCastException if the current project does not implement
			// IDomainProject; a null project is stored as null.
			m_iproject = (IDomainProject)m_iprojectManager.CurrentProject;
		}

		#endregion

		#region Control events

		/// <summary>
		/// checkboxAutoCreate_CheckedChanged
		/// </summary>
		private void m_checkBoxAutoCreateRefereceElements_CheckedChanged(object sender, System.EventArgs e)
		{
			// The option has to be written before UpdateStatus runs, because UpdateStatus reads
			// SyncOptions and not the checkbox; in the other order, the enabled state would lag
			// one click behind.
			m_externalDatabaseLink.SyncOptions.CreateReferenceElementsAutomatically = m_checkBoxAutoCreateRefereceElements.Checked;

			UpdateStatus();
		}

		/// <summary>
		/// checkboxAddElements_CheckedChanged
		/// </summary>
		private void m_checkBoxAddElements_CheckedChanged(object sender, System.EventArgs e)
		{
			// Stores the option first, then enables or disables the prompt-before-add box to
			// match.
			m_externalDatabaseLink.SyncOptions.AddElements = m_checkBoxAddElements.Checked;
			UpdateStatus();
		}

		/// <summary>
		/// checkboxPrompt_CheckedChanged
		/// </summary>
		private void m_checkBoxPromptBeforeAdd_CheckedChanged(object sender, System.EventArgs e)
		{
			// There is no UpdateStatus call here because no other box depends on this option.
			m_externalDatabaseLink.SyncOptions.PromptBeforeAddingElements = m_checkBoxPromptBeforeAdd.Checked;
		}

		/// <summary>
		/// checkboxDeleteElements_CheckedChanged
		/// </summary>
		private void m_checkBoxDeleteElements_CheckedChanged(object sender, System.EventArgs e)
		{
			// Stores the option first, then enables or disables the prompt-before-delete box to
			// match.
			m_externalDatabaseLink.SyncOptions.DeleteElements = m_checkBoxDeleteElements.Checked;

			UpdateStatus();
		}

		/// <summary>
		/// checkboxPromptBeforeDelete_CheckedChanged
		/// </summary>
		private void m_checkBoxPromptBeforeDelete_CheckedChanged(object sender, System.EventArgs e)
		{
			m_externalDatabaseLink.SyncOptions.PromptBeforeDeletingElements = m_checkBoxPromptBeforeDelete.Checked;
		}

        /// <summary>
        /// m_checkBoxPromptBeforeAddComponents_CheckedChanged
        /// </summary>
        private void m_checkBoxPromptBeforeAddComponents_CheckedChanged(object sender, EventArgs e)
        {
            // This box is enabled only while automatic reference element creation is on.
            m_externalDatabaseLink.SyncOptions.PromptBeforeAddingComponents = m_checkBoxPromptBeforeAddComponents.Checked;
        }

        /// <summary>
        /// checkboxEditElements_CheckedChanged
        /// </summary>
        private void m_checkBoxUpdateElements_CheckedChanged(object sender, System.EventArgs e)
        {
            // Stores the option first, then enables or disables the prompt-before-edit box to
            // match.
            m_externalDatabaseLink.SyncOptions.UpdateElements = m_checkBoxUpdateElements.Checked;

            UpdateStatus();
        }

        /// <summary>
        /// m_checkBoxPromptBeforeEdit_CheckedChanged
        /// </summary>
        private void m_checkBoxPromptBeforeEdit_CheckedChanged(object sender, EventArgs e)
        {
            // This box is enabled only while element update is on.
            m_externalDatabaseLink.SyncOptions.PromptBeforeUpdatingElements = m_checkBoxPromptBeforeEdit.Checked;
        }

		#endregion


		#region Generated Designer code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// InitializeComponent never assigns components, so the null check keeps Dispose from
			// dereferencing it.
			if (disposing && (components != null))
				components.Dispose();

			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HmExternalDatabasePage2a));
            this.m_checkBoxPromptBeforeDelete = new System.Windows.Forms.CheckBox();
            this.m_checkBoxDeleteElements = new System.Windows.Forms.CheckBox();
            this.m_checkBoxPromptBeforeAdd = new System.Windows.Forms.CheckBox();
            this.m_checkBoxAddElements = new System.Windows.Forms.CheckBox();
            this.m_checkBoxAutoCreateRefereceElements = new System.Windows.Forms.CheckBox();
            this.m_helpProvider = new System.Windows.Forms.HelpProvider();
            this.m_labelSynchronizationOptions = new System.Windows.Forms.Label();
            this.m_labelSupportElements = new System.Windows.Forms.Label();
            this.m_checkBoxPromptBeforeAddComponents = new System.Windows.Forms.CheckBox();
            this.m_checkBoxUpdateElements = new System.Windows.Forms.CheckBox();
            this.m_checkBoxPromptBeforeEdit = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // m_checkBoxPromptBeforeDelete
            // 
            resources.ApplyResources(this.m_checkBoxPromptBeforeDelete, "m_checkBoxPromptBeforeDelete");
            this.m_checkBoxPromptBeforeDelete.Name = "m_checkBoxPromptBeforeDelete";
            this.m_checkBoxPromptBeforeDelete.CheckedChanged += new System.EventHandler(this.m_checkBoxPromptBeforeDelete_CheckedChanged);
            // 
            // m_checkBoxDeleteElements
            // 
            resources.ApplyResources(this.m_checkBoxDeleteElements, "m_checkBoxDeleteElements");
            this.m_checkBoxDeleteElements.Name = "m_checkBoxDeleteElements";
            this.m_checkBoxDeleteElements.CheckedChanged += new System.EventHandler(this.m_checkBoxDeleteElements_CheckedChanged);
            // 
            // m_checkBoxPromptBeforeAdd
            // 
            resources.ApplyResources(this.m_checkBoxPromptBeforeAdd, "m_checkBoxPromptBeforeAdd");
            this.m_checkBoxPromptBeforeAdd.Name = "m_checkBoxPromptBeforeAdd";
            this.m_checkBoxPromptBeforeAdd.CheckedChanged += new System.EventHandler(this.m_checkBoxPromptBeforeAdd_CheckedChanged);
            // 
            // m_checkBoxAddElements
            // 
            resources.ApplyResources(this.m_checkBoxAddElements, "m_checkBoxAddElements");
            this.m_checkBoxAddElements.Name = "m_checkBoxAddElements";
            this.m_checkBoxAddElements.CheckedChanged += new System.EventHandler(this.m_checkBoxAddElements_CheckedChanged);
            // 
            // m_checkBoxAutoCreateRefereceElements
            // 
            resources.ApplyResources(this.m_checkBoxAutoCreateRefereceElements, "m_checkBoxAutoCreateRefereceElements");
            this.m_checkBoxAutoCreateRefereceElements.Name = "m_checkBoxAutoCreateRefereceElements";
            this.m_checkBoxAutoCreateRefereceElements.CheckedChanged += new System.EventHandler(this.m_checkBoxAutoCreateRefereceElements_CheckedChanged);
            // 
            // m_labelSynchronizationOptions
            // 
            resources.ApplyResources(this.m_labelSynchronizationOptions, "m_labelSynchronizationOptions");
            this.m_labelSynchronizationOptions.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_labelSynchronizationOptions.Name = "m_labelSynchronizationOptions";
            // 
            // m_labelSupportElements
            // 
            resources.ApplyResources(this.m_labelSupportElements, "m_labelSupportElements");
            this.m_labelSupportElements.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_labelSupportElements.Name = "m_labelSupportElements";
            // 
            // m_checkBoxPromptBeforeAddComponents
            // 
            resources.ApplyResources(this.m_checkBoxPromptBeforeAddComponents, "m_checkBoxPromptBeforeAddComponents");
            this.m_checkBoxPromptBeforeAddComponents.Name = "m_checkBoxPromptBeforeAddComponents";
            this.m_checkBoxPromptBeforeAddComponents.UseVisualStyleBackColor = true;
            this.m_checkBoxPromptBeforeAddComponents.CheckedChanged += new System.EventHandler(this.m_checkBoxPromptBeforeAddComponents_CheckedChanged);
            // 
            // m_checkBoxUpdateElements
            // 
            resources.ApplyResources(this.m_checkBoxUpdateElements, "m_checkBoxUpdateElements");
            this.m_checkBoxUpdateElements.Name = "m_checkBoxUpdateElements";
            this.m_checkBoxUpdateElements.UseVisualStyleBackColor = true;
            this.m_checkBoxUpdateElements.CheckedChanged += new System.EventHandler(this.m_checkBoxUpdateElements_CheckedChanged);
            // 
            // m_checkBoxPromptBeforeEdit
            // 
            resources.ApplyResources(this.m_checkBoxPromptBeforeEdit, "m_checkBoxPromptBeforeEdit");
            this.m_checkBoxPromptBeforeEdit.Name = "m_checkBoxPromptBeforeEdit";
            this.m_checkBoxPromptBeforeEdit.UseVisualStyleBackColor = true;
            this.m_checkBoxPromptBeforeEdit.CheckedChanged += new System.EventHandler(this.m_checkBoxPromptBeforeEdit_CheckedChanged);
            // 
            // HmExternalDatabasePage2a
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_checkBoxPromptBeforeEdit);
            this.Controls.Add(this.m_checkBoxUpdateElements);
            this.Controls.Add(this.m_checkBoxPromptBeforeAddComponents);
            this.Controls.Add(this.m_labelSupportElements);
            this.Controls.Add(this.m_labelSynchronizationOptions);
            this.Controls.Add(this.m_checkBoxPromptBeforeDelete);
            this.Controls.Add(this.m_checkBoxPromptBeforeAdd);
            this.Controls.Add(this.m_checkBoxDeleteElements);
            this.Controls.Add(this.m_checkBoxAddElements);
            this.Controls.Add(this.m_checkBoxAutoCreateRefereceElements);
            this.Name = "HmExternalDatabasePage2a";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion


    }
}
