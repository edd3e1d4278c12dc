/*
 * Shows a dialog for editing the list of values of an enumerated field definition in a grid bound
 * to the form model's table editor model. Toolstrip buttons add a row to the table model or delete
 * the grid's selected rows. The delete button is enabled only while the model allows removal and a
 * row is current. OK validates and confirms the model only when validation passes. Cancel sets a
 * flag that makes the Closing handler skip validation; any other close, including the title bar
 * button, is blocked with a message when the model fails validation.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.UserDataExtensions.Application;
using Syrofen.Framework.Windows.Forms.Grid.Components;

namespace Syrofen.UserDataExtensions.Forms
{
	public class EnumeratedFieldDefinitionEditorForm : SyrofenForm
	{
	    #region Consructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EnumeratedFieldDefinitionEditorForm"/> class.
        /// </summary>
        /// <param name="aformModel">The model for this instance.</param>
        public EnumeratedFieldDefinitionEditorForm(SyrofenFormModel aformModel) : base(aformModel)
        {
            InitializeComponent();

            // Paired with End in SyrofenForm_Closed.
            FormModel.Begin();
        }

        #endregion Consructors

        #region Dispose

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

        #endregion Dispose

		#region Windows Form Designer generated code
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EnumeratedFieldDefinitionEditorForm));
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.flexGridControlEnumeration = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.toolStripEnumeration = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonInsert = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripEnumeration.SuspendLayout();
            this.SuspendLayout();
            
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Name = "buttonOk";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonOk, ((bool)(resources.GetObject("buttonOk.ShowHelp"))));
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            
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
            // flexGridControlEnumeration
            // 
            this.flexGridControlEnumeration.AllowGlobalEdit = true;
            this.flexGridControlEnumeration.AllowQueryBasedFiltering = false;
            this.flexGridControlEnumeration.ApplicationModel = null;
            this.flexGridControlEnumeration.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridControlEnumeration.CausesValidation = false;
            this.flexGridControlEnumeration.IsDockingWindow = false;
            this.flexGridControlEnumeration.ListViewMode = false;
            resources.ApplyResources(this.flexGridControlEnumeration, "flexGridControlEnumeration");
            this.flexGridControlEnumeration.Name = "flexGridControlEnumeration";
            this.flexGridControlEnumeration.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
            this.flexGridControlEnumeration.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlEnumeration, ((bool)(resources.GetObject("flexGridControlEnumeration.ShowHelp"))));
            this.flexGridControlEnumeration.SupportsColumnTooltips = false;
            this.flexGridControlEnumeration.TableModel = null;
            
            // 
            // toolStripEnumeration
            // 
            this.toolStripEnumeration.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripEnumeration.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonInsert,
            this.toolStripButtonDelete});
            resources.ApplyResources(this.toolStripEnumeration, "toolStripEnumeration");
            this.toolStripEnumeration.Name = "toolStripEnumeration";
            
            // 
            // toolStripButtonInsert
            // 
            this.toolStripButtonInsert.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonInsert, "toolStripButtonInsert");
            this.toolStripButtonInsert.Name = "toolStripButtonInsert";
            this.toolStripButtonInsert.Click += new System.EventHandler(this.buttonItemInsert_Activate);
            
            // 
            // toolStripButtonDelete
            // 
            this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonDelete, "toolStripButtonDelete");
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Click += new System.EventHandler(this.buttonItemDelete_Activate);
            
            // 
            // EnumeratedFieldDefinitionEditorForm
            // 
            this.AcceptButton = this.buttonOk;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.toolStripEnumeration);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.flexGridControlEnumeration);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.FormHelpButton = this.buttonHelp;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EnumeratedFieldDefinitionEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.toolStripEnumeration.ResumeLayout(false);
            this.toolStripEnumeration.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

		#endregion Windows Form Designer generated code

		#region SyrofenForm Implementation

	    #region Bindings

        /// <summary>
        /// Initializes the bindings.
        /// </summary>
        protected override void InitializeBindings()
        {
            // The grid takes the form model's table editor model, so grid edits and row positions
            // go straight to that model.
            flexGridControlEnumeration.TableModel = EnumeratedEditorFormModel.EnumeratedFieldDefinitionTableEditorModel;
            // Selects the last row. With 3 rows the position becomes 2; with none it becomes -1,
            // which RefreshBoundControls treats as no current row.
            flexGridControlEnumeration.TableModel.Position = flexGridControlEnumeration.TableModel.Count - 1;

            // Set up help button overrides.
            InitializeHelpEx(buttonHelp, "9041");

            // Sets the delete button from the model's real state, overriding the disabled default
            // set in InitializeVisually.
            RefreshBoundControls(this, EventArgs.Empty);
        }
        #endregion Bindings

	    #region Events

        /// <summary>
        /// Initializes the events.
        /// </summary>
        protected override void InitializeEvents()
        {
            // Every change of the current row re-evaluates whether delete is allowed.
            flexGridControlEnumeration.TableModel.PositionChanged +=
                new PositionChangeHandler(flexGridControlEnumeration_PositionChanged);
        }
        #endregion Events

	    #region Text

        /// <summary>
        /// Initializes the texts.
        /// </summary>
        protected override void InitializeText()
        {
            Text = Syrofen.Support.Support.TextManager.Current[Name];

            buttonOk.Text = Syrofen.Support.Support.TextManager.Current[buttonOk.Name];
            buttonCancel.Text = Syrofen.Support.Support.TextManager.Current[buttonCancel.Name];
            buttonHelp.Text = Syrofen.Support.Support.TextManager.Current[buttonHelp.Name];

            // The tooltips use shared text keys rather than the button names used for the other
            // captions.
            toolStripButtonInsert.ToolTipText = Syrofen.Support.Support.TextManager.Current["NewToolTip"];
            toolStripButtonDelete.ToolTipText = Syrofen.Support.Support.TextManager.Current["DeleteToolTip"];
        }
        #endregion Text

	    #region Visual

        /// <summary>
        /// Initializes the visual.
        /// </summary>
        protected override void InitializeVisually()
        {
            ImageList imagelist = new ImageList();
            // The order of adding matters: the icons get indexes 0 and 1, which the two buttons
            // below refer to.
            imagelist.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["new"]);
            imagelist.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["delete"]);

            toolStripEnumeration.ImageList = imagelist;
            toolStripButtonInsert.ImageIndex = 0;
            toolStripButtonDelete.ImageIndex = 1;
            // Delete stays disabled until RefreshBoundControls finds removal allowed and a current
            // row.
            toolStripButtonDelete.Enabled = false;
        }

        /// <summary>
        /// Refreshes the bound controls.
        /// </summary>
        /// <param name="aoSender">The a o sender.</param>
        /// <param name="aea">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            // Both conditions must hold. For example, AllowRemove true with Position -1 still
            // disables delete.
            toolStripButtonDelete.Enabled = EnumeratedEditorFormModel.EnumeratedFieldDefinitionTableEditorModel.AllowRemove &&
            EnumeratedEditorFormModel.EnumeratedFieldDefinitionTableEditorModel.Position > -1;
        }

        #endregion Visual

	    #region Dispose Events

        /// <summary>
        /// Disposes the events.
        /// </summary>
        protected override void DisposeEvents()
        {
        }
        #endregion Dispose Events

		#endregion SyrofenForm Implementation

		#region Private Properties

	    /// <summary>
        /// Gets the enumerated editor form model.
        /// </summary>
        /// <value>The enumerated editor form model.</value>
        private EnumeratedFieldDefinitionEditorFormModel EnumeratedEditorFormModel
        {
            // Throws InvalidCastException if the form was built with a model of another type.
            get { return (EnumeratedFieldDefinitionEditorFormModel)FormModel; }
        }
        #endregion Private Properties

		#region Event Handlers

	    #region Menu Handlers

        /// <summary>
        /// Handles the Activate event of the buttonItemInsert control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/>
        /// instance containing the event data.</param>
        private void buttonItemInsert_Activate(object sender, System.EventArgs e)
        {
            // Adds a new row through the table model, which the bound grid then shows.
            flexGridControlEnumeration.TableModel.AddNew();
        }

        /// <summary>
        /// Handles the Activate event of the buttonItemDelete control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/>
        /// instance containing the event data.</param>
        private void buttonItemDelete_Activate(object sender, System.EventArgs e)
        {
            // Deletes every selected row in the grid, not just the current position.
            flexGridControlEnumeration.DeleteSelectedItems();
        }
        #endregion Menu Handlers

	    #region Button Handlers

        /// <summary>
        /// Handles the Click event of the buttonOk control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/>
        /// instance containing the event data.</param>
        private void buttonOk_Click(object sender, System.EventArgs e)
        {
            // DialogResult is set before validation, so it is already OK even when the form then
            // stays open.
            DialogResult = DialogResult.OK;

            // With invalid data Ok is skipped, and the Close below is then blocked by the Closing
            // handler's second validation, which shows the message.
            if (EnumeratedEditorFormModel.Validate())
            {
                FormModel.Ok();
            }
            Close();
        }

        /// <summary>
        /// Handles the Click event of the buttonCancel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/>
        /// instance containing the event data.</param>
        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            // Set before Close so that the Closing handler skips validation. It is never reset, so
            // every later close attempt also skips it.
            m_boolIsCancelling = true;
            
            DialogResult = DialogResult.Cancel;

            // Cancels the model before closing, so Closing and Closed see a cancelled session.
            FormModel.Cancel();
            Close();
        }

        #endregion Button Handlers

	    #region FormsManager Handlers

	    #region Closing

        /// <summary>
        /// Handles the Closing event of the form.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/>
        /// instance containing the event data.</param>
        protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
        {
            // Runs for any close not started by the Cancel button. This includes the title bar
            // close button and a close after OK.
            if (!m_boolIsCancelling)
            {
                e.Cancel = !EnumeratedEditorFormModel.Validate();
            }

            // Shows the message whenever the close ends up cancelled, including a cancel already
            // set in the event arguments on the cancelling path.
            if (e.Cancel)
            {
                MessageBox.Show(this, Syrofen.Support.Support.TextManager.Current["EnumerationValidationFailed"],
                    FormModel.ApplicationDescription.Label);
            }

            base.SyrofenForm_Closing(sender, e);
        }
        #endregion Closing

        /// <summary>
        /// Handles the Closed event of the form.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/>
        /// instance containing the event data.</param>
        protected override void SyrofenForm_Closed(object sender, System.EventArgs e)
        {
            // Ends the session opened in the constructor. It runs only once the close has passed
            // the Closing check.
            FormModel.End();

            base.SyrofenForm_Closed(sender, e);
        }
        #endregion FormsManager Handlers

	    #region Flex Grid Handlers

        /// <summary>
        /// Flexes the grid control enumeration_ position changed.
        /// </summary>
        /// <param name="aobject">The aobject.</param>
        /// <param name="apea">The apea.</param>
        private void flexGridControlEnumeration_PositionChanged(object aobject, PositionEventArgs apea)
        {
            // Re-evaluates the delete button for the new current row.
            RefreshBoundControls(this, EventArgs.Empty);
        }
        #endregion Flex Grid Handlers

		#endregion Event Handlers
		
		#region Private Data Members
		
		private System.ComponentModel.Container components;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.ToolStrip toolStripEnumeration;
		private System.Windows.Forms.ToolStripButton toolStripButtonInsert;
		private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlEnumeration;
		/// <summary>
		/// Only the Cancel button sets this flag; the Closing handler reads it.
		/// </summary>
		private bool m_boolIsCancelling = false;
		
		#endregion
	}
}
