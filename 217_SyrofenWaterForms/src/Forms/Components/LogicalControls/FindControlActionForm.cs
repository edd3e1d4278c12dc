/*
 * Lets the user pick a control action from a virtual list view, fed by the form model's control
 * action editor model and narrowed through a filter toolbar. Each change of list position goes to
 * the form model's SetSelectedItem, and the form model's IsValidSelection decides whether the
 * dialog may close. Filter requests from the toolbar run the editor model's Filter under a busy
 * animation, and a flag ignores any request that arrives while one is still running.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Support;

using Syrofen.Water.Forms.Application.Components.LogicalControls;


namespace Syrofen.Water.Forms.Forms.Components.LogicalControls
{
    //***************************************************************************        
    public class FindControlActionForm : Syrofen.Framework.Windows.Forms.Forms.SyrofenForm
    {
        private System.ComponentModel.IContainer components;
        private Syrofen.Water.Forms.UserControls.Components.LogicalControls.ControlFilterToolbarControl filterToolbar;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonSelect;
        /// <summary>
        /// Bound to the editor model in InitializeBindings; its PositionChanged event drives the
        /// form model's selection.
        /// </summary>
        private Syrofen.Framework.Windows.Forms.Components.VirtualListViewControl listViewControlActions;
        //***********************************************************************
        public FindControlActionForm(SyrofenFormModel formModel)
            : base(formModel)
        {
            InitializeComponent();
            
        }
        //***********************************************************************
        protected override void InitializeBindings()
        {
            // Direct cast: the editor model must implement IListViewEditorModel. The list is bound
            // before the filter toolbar is loaded, and focus and selection go to the inner
            // ListView after both.
            listViewControlActions.ListViewModel = (IListViewEditorModel)FindControlActionFormModel.ControlActionListViewControlModel.ControlActionEditorModel;
            listViewControlActions.BindToListViewModel();
            filterToolbar.LoadUserControl(FindControlActionFormModel.ControlActionListViewControlModel.FilterToolbarControlModel);

            // Help is attached to the Help button, which has no Click handler of its own.
            InitializeHelpEx(buttonHelp, "81150");

            listViewControlActions.ListView.Focus();
			listViewControlActions.ListView.Select();

        }
        //***********************************************************************
        protected override void InitializeVisually()
        {
            Icon = (System.Drawing.Icon)GraphicResourceManager.Current["logicalcontrolaction"];
        }
        //***********************************************************************
        protected override void InitializeText()
        {
            buttonSelect.Text = Syrofen.Support.Support.TextManager.Current[buttonSelect.Name];
            buttonCancel.Text = Syrofen.Support.Support.TextManager.Current[buttonCancel.Name];
            buttonHelp.Text = Syrofen.Support.Support.TextManager.Current[buttonHelp.Name];
            // The title comes from the form model's Label rather than from the text manager.
            Text = FormModel.Label;
        }
        //***********************************************************************
        private FindControlActionFormModel FindControlActionFormModel
        {
            get
            {
                return FormModel as FindControlActionFormModel;
            }
        }
        //***********************************************************************
        private bool IsFiltering
        {
            // Re-entrancy flag for filterToolbar_FilterExecuted; it is false until a filter run
            // starts.
            get;
            set;
        }
        //***********************************************************************
        protected override void SyrofenForm_Load(object sender, EventArgs e)
        {
            LoadFormSettings();
            base.SyrofenForm_Load(sender, e);
        }
        //***********************************************************************
        protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
        {
            // IsValidSelection receives true when the dialog is being cancelled, for example
            // through the Cancel button's designer result. When it returns false, the close is
            // cancelled and settings are not saved. The base Closing handler runs in both cases.
            if (!FindControlActionFormModel.IsValidSelection(DialogResult == DialogResult.Cancel))
                e.Cancel = true;
            else
                SaveFormSettings();
            base.SyrofenForm_Closing(sender, e);
        }
        //***********************************************************************
        private void listViewControlActions_PositionChanged(object aobject, PositionEventArgs apea)
        {
            // Every position change is forwarded at once, so the model's selected item follows the
            // list position.
            FindControlActionFormModel.SetSelectedItem(apea.Position);
        }
        //***********************************************************************
        private void buttonSelect_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }
        //***********************************************************************
        private void filterToolbar_FilterExecuted(Syrofen.Water.Forms.EditorModel.Components.LogicalControls.FilterExecutedEventArgs e)
        {
            // A filter request raised while a run is in progress is ignored. The finally block
            // resets the flag and stops the animation even when Filter throws, so later requests
            // are not blocked.
            if (!IsFiltering)
            {
                IsFiltering = true;
                AnimationFormManager.Current.StartAnimation(TextManager.Current["logicalControlsFilter"], this);
                try
                {
                    // The toolbar is refreshed only when the event asks for it, and always before
                    // the editor model filters.
                    if (e.RequiresRefresh)
                        filterToolbar.RefreshUserControl();

                    FindControlActionFormModel.ControlActionListViewControlModel.ControlActionEditorModel.Filter();
                }
                finally
                {
                    IsFiltering = false;
                    AnimationFormManager.Current.StopAnimation();
                }
            }
        }
        //********************************************************************
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                if (components != null)
                    components.Dispose();
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code
        //***************************************************************************        
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FindControlActionForm));
            this.filterToolbar = new Syrofen.Water.Forms.UserControls.Components.LogicalControls.ControlFilterToolbarControl();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonSelect = new System.Windows.Forms.Button();
            this.listViewControlActions = new Syrofen.Framework.Windows.Forms.Components.VirtualListViewControl();
            this.SuspendLayout();
            // 
            // filterToolbar
            // 
            this.filterToolbar.SyrofenContainerControlModel = null;
            resources.ApplyResources(this.filterToolbar, "filterToolbar");
            this.filterToolbar.Name = "filterToolbar";
            this.filterToolbar.FilterExecuted += new Syrofen.Water.Forms.UserControls.Components.LogicalControls.ControlFilterToolbarControl.FilterExecutedDelegate(this.filterToolbar_FilterExecuted);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonSelect
            // 
            resources.ApplyResources(this.buttonSelect, "buttonSelect");
            this.buttonSelect.Name = "buttonSelect";
            this.buttonSelect.UseVisualStyleBackColor = true;
            this.buttonSelect.Click += new System.EventHandler(this.buttonSelect_Click);
            // 
            // listViewControlActions
            // 
            resources.ApplyResources(this.listViewControlActions, "listViewControlActions");
            this.listViewControlActions.BackColor = System.Drawing.SystemColors.Window;
            this.listViewControlActions.CanEditDelegate = null;
            this.listViewControlActions.IncludeEditContextMenuItem = true;
            this.listViewControlActions.ListViewLargeImageList = null;
            this.listViewControlActions.ListViewModel = null;
            this.listViewControlActions.ListViewSmallImageList = null;
            this.listViewControlActions.Name = "listViewControlActions";
            this.listViewControlActions.OverrideDoubleClick = false;
            this.listViewControlActions.Position = -1;
            this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlActions, ((bool)(resources.GetObject("listViewControlActions.ShowHelp"))));
            this.listViewControlActions.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(this.listViewControlActions_PositionChanged);
            // 
            // FindControlActionForm
            // 
            this.AcceptButton = this.buttonSelect;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.listViewControlActions);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonSelect);
            this.Controls.Add(this.filterToolbar);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FindControlActionForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);

        }
        #endregion
    }
}
