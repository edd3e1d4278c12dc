using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Domain ;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Support;


namespace Syrofen.Mapping.Forms
{
    /// <summary>
    /// Summary description for QueryParametersForm.
    /// </summary>
    public class QueryParametersForm : SyrofenForm
    {
        private Panel panelButtons;
        private Panel panelPropertyGrid;
        private Syrofen.Framework.Windows.Forms.Components.PropertyGridControl propertyGridControl;
        private Button buttonCancel;
        private Button buttonHelp;
        private Button buttonOk;
        private System.ComponentModel.Container components = null;

        #region Fields
        private AutoPickFromDrawingPromptQueue m_autoPickFromDrawingPromptQueue;
        #endregion

        #region Constructors
        public QueryParametersForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        public QueryParametersForm(QueryParametersFormModel aformModel)
            : base(aformModel)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // HelpId comes from the model, so help is wired only in this constructor; the
            // parameterless one is for the designer.
            InitializeHelpEx(buttonHelp, this.FormModel.HelpId);

            //Data for this Form has already been set from the Model.
        }
        #endregion

        #region Properties
        private QueryParametersFormModel QueryParametersFormModel
        {
            get
            {
                return this.FormModel as QueryParametersFormModel;
            }
        }

        /// <summary>
        /// Gets or sets the auto pick from drawing prompt queue.
        /// </summary>
        /// <value>The auto pick from drawing prompt queue.</value>
        private AutoPickFromDrawingPromptQueue AutoPickFromDrawingPromptQueue
        {
            get { return m_autoPickFromDrawingPromptQueue; }
            set { m_autoPickFromDrawingPromptQueue = value; }
        }
        #endregion

        #region SyrofenForm Members
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override void InitializeText()
        {
            this.Text = TextManager.Current["hfwff.queryParametersFormTitle"];
            buttonOk.Text = TextManager.Current["hfwff.queryParametersForm.buttonOk"];
            buttonCancel.Text = TextManager.Current["hfwff.queryParametersForm.buttonCancel"];
            buttonHelp.Text = TextManager.Current["hfwff.queryParametersForm.buttonHelp"];

        }

        /// <summary>
        /// Subscribes to all events associated with data members and UI controls.
        /// </summary>
        protected override void InitializeEvents()
        {

            // The editor model is assigned in InitializeBindings, so it can be null here; with no
            // model there is nothing to subscribe to.
            if (this.propertyGridControl.ElementEditorModel != null)
            {
                ((QueryParametersPropertyGridEditorModel)this.propertyGridControl.ElementEditorModel).SingleSelectionStarted += this.QueryParametersPropertyGridEditorModel_SingleSelectionStarted;
                ((QueryParametersPropertyGridEditorModel)this.propertyGridControl.ElementEditorModel).SingleSelectionEnded += this.QueryParametersPropertyGridEditorModel_SingleSelectionEnded;
            }

        }

        /// <summary>
        /// Unsubscribes from all UI and data events that were subscribed
        /// to in <see cref="InitializeEvents"/>
        /// </summary>
        /// <exclude/>
        protected override void DisposeEvents()
        {
            // Must mirror InitializeEvents, using the same null check and cast, so that every
            // handler subscribed there is removed.
            if (this.propertyGridControl.ElementEditorModel != null)
            {
                ((QueryParametersPropertyGridEditorModel)this.propertyGridControl.ElementEditorModel).SingleSelectionStarted -= this.QueryParametersPropertyGridEditorModel_SingleSelectionStarted;
                ((QueryParametersPropertyGridEditorModel)this.propertyGridControl.ElementEditorModel).SingleSelectionEnded -= this.QueryParametersPropertyGridEditorModel_SingleSelectionEnded;
            }
        }

        /// <summary>
        /// Sets up all data bindings.
        /// </summary>
        protected override void InitializeBindings()
        {
            // AllowModelChange is set and the controls are refreshed after the model is assigned,
            // so the grid shows this form's parameters.
            this.propertyGridControl.ElementEditorModel = QueryParametersFormModel.QueryParametersPropertyGridEditorModel;
            this.propertyGridControl.AllowModelChange = true;
            this.propertyGridControl.RefreshControls();
        }

        /// <summary>
        /// Subscribes to the SyrofenForm Load event. Last chance to specify data bindings or
        /// do any final initialization before the form is loaded.
        /// Override this method to perform tasks immediately before the form is loaded.
        /// Note: If overriding this method, call the base class method first to ensure
        /// that the default behavior is not lost. 
        /// </summary>
        protected override void SyrofenForm_Load(object sender, EventArgs e)
        {
            // always call the base class version of this method as the first statement
            base.SyrofenForm_Load(sender, e);

            this.propertyGridControl.PropertyGrid.HelpVisible = true;
            this.propertyGridControl.PropertyGrid.ToolbarVisible = false;
        }

        /// <summary>
        /// Subscribes to the SyrofenForm Closing event.
        /// </summary>
        protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
        {
            // The owner is re-enabled in a finally block, so it cannot stay disabled if the base
            // Closing handler throws or the close is cancelled.
            try
            {
                base.SyrofenForm_Closing(sender, e);
            }
            finally
            {
                //Make sure to re-enable the opener window.
                FormLibrary.EnableOwnerWindow(this.QueryParametersFormModel.OwnerWindow);
            }
        }
        
        /// <summary>
        /// Updates the form lockdown state.
        /// </summary>
        /// <param name="aenabled">If <see langword="true"/>, allows users to interact
        /// with the form when EntityModel is null; otherwise, disables user
        /// interaction until EntityModel is set.</param>
        protected override void LockDownForm(bool aenabled)
        {
            base.LockDownForm(aenabled);
        }
        
        ///<exclude/>
        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            this.propertyGridControl.RefreshControls();
        }

        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QueryParametersForm));
            this.panelButtons = new System.Windows.Forms.Panel();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.panelPropertyGrid = new System.Windows.Forms.Panel();
            this.propertyGridControl = new Syrofen.Framework.Windows.Forms.Components.PropertyGridControl();
            this.panelButtons.SuspendLayout();
            this.panelPropertyGrid.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelButtons
            // 
            this.panelButtons.BackColor = System.Drawing.SystemColors.Control;
            this.panelButtons.Controls.Add(this.buttonOk);
            this.panelButtons.Controls.Add(this.buttonCancel);
            this.panelButtons.Controls.Add(this.buttonHelp);
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Name = "panelButtons";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelButtons, ((bool)(resources.GetObject("panelButtons.ShowHelp"))));
            this.panelButtons.TabStop = true;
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
            // panelPropertyGrid
            // 
            this.panelPropertyGrid.BackColor = System.Drawing.SystemColors.Control;
            this.panelPropertyGrid.Controls.Add(this.propertyGridControl);
            resources.ApplyResources(this.panelPropertyGrid, "panelPropertyGrid");
            this.panelPropertyGrid.Name = "panelPropertyGrid";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelPropertyGrid, ((bool)(resources.GetObject("panelPropertyGrid.ShowHelp"))));
            this.panelPropertyGrid.TabStop = true;
            // 
            // propertyGridControl
            // 
            this.propertyGridControl.AllowModelChange = true;
            this.propertyGridControl.AmbiguousSelectionLabel = "Ambiguous selection.  Select a single element.";
            resources.ApplyResources(this.propertyGridControl, "propertyGridControl");
            this.propertyGridControl.ElementEditorModel = null;
            this.propertyGridControl.IgnoreEqualCheck = false;
            this.propertyGridControl.Name = "propertyGridControl";
            this.propertyGridControl.PropertyGridHelpVisible = true;
            this.propertyGridControl.PropertyGridToolbarVisible = true;
            this.propertyGridControl.ShowCustomizations = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.propertyGridControl, ((bool)(resources.GetObject("propertyGridControl.ShowHelp"))));
            this.propertyGridControl.ShowToolbar = false;
            // 
            // QueryParametersForm
            // 
            this.AcceptButton = this.buttonOk;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.ControlBox = false;
            this.Controls.Add(this.panelPropertyGrid);
            this.Controls.Add(this.panelButtons);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QueryParametersForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.QueryParametersForm_Shown);
            this.panelButtons.ResumeLayout(false);
            this.panelPropertyGrid.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region UIElement Event Handlers
        private void QueryParametersPropertyGridEditorModel_SingleSelectionStarted(object sender, EventArgs e)
        {
            // The owner window is re-enabled before hiding so the user can click in the drawing
            // while the pick runs; it is disabled again once the pick sequence ends.
            FormLibrary.EnableOwnerWindow(this.QueryParametersFormModel.OwnerWindow);
            this.Hide();
        }


        private void QueryParametersPropertyGridEditorModel_SingleSelectionEnded(object sender, SelectionEndedEventArgs e)
        {
            // A cancelled pick counts as "yes to all": the rest of the queued prompts are dropped
            // and the values picked so far are committed.
            bool yesToAll = e.Cancelled;

            if (yesToAll)
            {
                this.AutoPickFromDrawingPromptQueue.Clear();
            }

            //if there are any more, display them.
            //This invoke call puts up the next message in the queue.
            if (!this.AutoPickFromDrawingPromptQueue.IsEmpty)
            {
                this.BeginInvoke(new MethodInvoker(ExecuteCurrentPickFromDrawing));
                return;
            }

            //if there are no more to ask
            //assign the selected item to  the query parameter.
            try
            {
                // A cancelled last pick leaves the parameter values uncommitted, but the form is
                // still shown again by the finally block.
                if (yesToAll)
                {
                    ((QueryParametersPropertyGridEditorModel)this.propertyGridControl.ElementEditorModel).Commit();
                    this.RefreshBoundControls(this, EventArgs.Empty);
                }
            }
            //force the form to redisplay.
            finally
            {
                // Runs even if Commit throws, so the hidden form never stays invisible with its
                // owner left enabled.
                FormLibrary.DisableOwnerWindow(this.QueryParametersFormModel.OwnerWindow);
                Refresh();
                this.Show();
            }

        }
        
        /// <summary>
        /// OK button click.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Validate returns null when the parameters are valid; any other value is a message
            // shown to the user while the form stays open.
            string strError = this.QueryParametersFormModel.QueryParametersPropertyGridEditorModel.Validate();

            if (strError == null)
            {
                this.DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                ShowWarning(strError);
            }
        }
        
        /// <summary>
        /// Cancel button click.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// The queue is built on Shown, not in the constructor, because the editor model is needed
        /// and picks should start only after the form is visible. The first pick is posted so that
        /// Shown finishes first.
        /// </summary>
        private void QueryParametersForm_Shown(object sender, EventArgs e)
        {
            this.AutoPickFromDrawingPromptQueue = new AutoPickFromDrawingPromptQueue(
                this.QueryParametersFormModel.QueryParametersPropertyGridEditorModel);
            //if there are any to display
            if (!this.AutoPickFromDrawingPromptQueue.IsEmpty)
            {
                //call the invoke.
                this.BeginInvoke(new MethodInvoker(ExecuteCurrentPickFromDrawing));
            }
        }
        #endregion // UIElement Event Handlers

        /// <summary>
        /// Invokes the pick from drawing prompt queue.
        /// </summary>
        private void ExecuteCurrentPickFromDrawing()
        {
            // Only called after the queue has been created in QueryParametersForm_Shown and found
            // not empty.
            this.AutoPickFromDrawingPromptQueue.ExecuteCurrentPickFromDrawing();
        }

    }
}
