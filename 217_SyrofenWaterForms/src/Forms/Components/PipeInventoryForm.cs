/*
 * Shows a pipe inventory dialog with two tabs, each holding a grid bound to a table editor model
 * taken from the form model, and offers a print preview of both tables. The base form drives setup
 * through overridden hooks. InitializeBindings attaches the table models and removes the laterals
 * tab when its model is missing or empty, while InitializeText and InitializeVisually load
 * localized text and icons. RefreshBoundControls reads the tab count to decide whether the lateral
 * grid is still shown. The toolbar handler builds a report model from both grids' table models and
 * runs it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Water.Forms.Application.Components;
using Syrofen.Framework.Windows.Forms.Support;
using System.Drawing.Design;

namespace Syrofen.Water.Forms.Forms.Components
{
    #region Class PipeInventoryForm
    /// <summary>
    /// The form model passed in must be a PipeInventoryFormModel, because InitializeBindings and
    /// the toolbar handler cast FormModel to that type and would throw an InvalidCastException
    /// otherwise.
    /// </summary>
    public class PipeInventoryForm : Syrofen.Framework.Windows.Forms.Forms.SyrofenForm
    {
        #region Windows Form Designer generated code
        private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlPipeInventory;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.ToolBar toolBarPipeInventory;
        private System.Windows.Forms.ToolBarButton toolBarButtonPrintPreview;
        private System.Windows.Forms.TabControl tabControlPipeInventory;
        private System.Windows.Forms.TabPage tabPagePipes;
        private System.Windows.Forms.TabPage tabPageLaterals;
        private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlLateralInventory;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        #endregion

        #region Constructors and Destructors

        public PipeInventoryForm(SyrofenFormModel formModel)
            : base(formModel)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PipeInventoryForm));
            this.flexGridControlPipeInventory = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.toolBarPipeInventory = new System.Windows.Forms.ToolBar();
            this.toolBarButtonPrintPreview = new System.Windows.Forms.ToolBarButton();
            this.tabControlPipeInventory = new System.Windows.Forms.TabControl();
            this.tabPagePipes = new System.Windows.Forms.TabPage();
            this.tabPageLaterals = new System.Windows.Forms.TabPage();
            this.flexGridControlLateralInventory = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.tabControlPipeInventory.SuspendLayout();
            this.tabPagePipes.SuspendLayout();
            this.tabPageLaterals.SuspendLayout();
            this.SuspendLayout();
            // 
            // flexGridControlPipeInventory
            // 
            this.flexGridControlPipeInventory.AllowGlobalEdit = true;
            this.flexGridControlPipeInventory.AllowQueryBasedFiltering = false;
            this.flexGridControlPipeInventory.ApplicationModel = null;
            this.flexGridControlPipeInventory.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridControlPipeInventory.CausesValidation = false;
            resources.ApplyResources(this.flexGridControlPipeInventory, "flexGridControlPipeInventory");
            this.flexGridControlPipeInventory.IsDockingWindow = false;
            this.flexGridControlPipeInventory.ListViewMode = false;
            this.flexGridControlPipeInventory.Name = "flexGridControlPipeInventory";
            this.flexGridControlPipeInventory.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
            this.flexGridControlPipeInventory.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlPipeInventory, ((bool)(resources.GetObject("flexGridControlPipeInventory.ShowHelp"))));
            this.flexGridControlPipeInventory.SupportsColumnTooltips = false;
            this.flexGridControlPipeInventory.TableModel = null;
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.Name = "buttonClose";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonClose, ((bool)(resources.GetObject("buttonClose.ShowHelp"))));
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
            // 
            // toolBarPipeInventory
            // 
            resources.ApplyResources(this.toolBarPipeInventory, "toolBarPipeInventory");
            this.toolBarPipeInventory.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonPrintPreview});
            this.toolBarPipeInventory.Divider = false;
            this.toolBarPipeInventory.Name = "toolBarPipeInventory";
            this.helpProviderSyrofenForm.SetShowHelp(this.toolBarPipeInventory, ((bool)(resources.GetObject("toolBarPipeInventory.ShowHelp"))));
            this.toolBarPipeInventory.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarPipeInventory_ButtonClick);
            // 
            // toolBarButtonPrintPreview
            // 
            this.toolBarButtonPrintPreview.Name = "toolBarButtonPrintPreview";
            this.toolBarButtonPrintPreview.Tag = "PrintPreview";
            resources.ApplyResources(this.toolBarButtonPrintPreview, "toolBarButtonPrintPreview");
            // 
            // tabControlPipeInventory
            // 
            resources.ApplyResources(this.tabControlPipeInventory, "tabControlPipeInventory");
            this.tabControlPipeInventory.Controls.Add(this.tabPagePipes);
            this.tabControlPipeInventory.Controls.Add(this.tabPageLaterals);
            this.tabControlPipeInventory.Name = "tabControlPipeInventory";
            this.tabControlPipeInventory.SelectedIndex = 0;
            // 
            // tabPagePipes
            // 
            this.tabPagePipes.Controls.Add(this.flexGridControlPipeInventory);
            resources.ApplyResources(this.tabPagePipes, "tabPagePipes");
            this.tabPagePipes.Name = "tabPagePipes";
            // 
            // tabPageLaterals
            // 
            this.tabPageLaterals.Controls.Add(this.flexGridControlLateralInventory);
            resources.ApplyResources(this.tabPageLaterals, "tabPageLaterals");
            this.tabPageLaterals.Name = "tabPageLaterals";
            // 
            // flexGridControlLateralInventory
            // 
            this.flexGridControlLateralInventory.AllowGlobalEdit = true;
            this.flexGridControlLateralInventory.AllowQueryBasedFiltering = false;
            this.flexGridControlLateralInventory.ApplicationModel = null;
            this.flexGridControlLateralInventory.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridControlLateralInventory.CausesValidation = false;
            resources.ApplyResources(this.flexGridControlLateralInventory, "flexGridControlLateralInventory");
            this.flexGridControlLateralInventory.IsDockingWindow = false;
            this.flexGridControlLateralInventory.ListViewMode = false;
            this.flexGridControlLateralInventory.Name = "flexGridControlLateralInventory";
            this.flexGridControlLateralInventory.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
            this.flexGridControlLateralInventory.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlLateralInventory, ((bool)(resources.GetObject("flexGridControlLateralInventory.ShowHelp"))));
            this.flexGridControlLateralInventory.SupportsColumnTooltips = false;
            this.flexGridControlLateralInventory.TableModel = null;
            // 
            // PipeInventoryForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.toolBarPipeInventory);
            this.Controls.Add(this.tabControlPipeInventory);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonClose);
            this.Name = "PipeInventoryForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.tabControlPipeInventory.ResumeLayout(false);
            this.tabPagePipes.ResumeLayout(false);
            this.tabPageLaterals.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Overridden Methods

        protected override void InitializeBindings()
        {
            // The wait animation covers the model reads, and the finally block stops it even if a
            // cast or a model access throws.
            AnimationFormManager.Current.StartAnimation(TextManager.Current["PleaseWait"], this);
            try
            {
                flexGridControlPipeInventory.TableModel = ((PipeInventoryFormModel)FormModel).PipeInventoryTableEditorModel;

                flexGridControlLateralInventory.TableModel = ((PipeInventoryFormModel)FormModel).LateralInventoryFormModel.PipeInventoryTableEditorModel;

                // With a null model or a Count of 0, the laterals tab is dropped and
                // TabPages.Count falls from 2 to 1, which RefreshBoundControls uses to skip the
                // lateral grid.
                if (flexGridControlLateralInventory.TableModel == null || flexGridControlLateralInventory.TableModel.Count == 0)
                {
                    tabControlPipeInventory.TabPages.Remove(tabPageLaterals);
                }
            }
            finally
            {
                AnimationFormManager.Current.StopAnimation();
            }
            
            base.InitializeBindings();

            base.InitializeHelpEx(buttonHelp, "9038");
        }

        /// <summary>
        /// Method that all Dialog Boxes should call in their constructor in order to load any text that is
        /// displayed to the user.  This method supports localization because no text is hardcoded but rather
        /// references the App's TextManager singleton.
        /// </summary>
        protected override void InitializeText()
        {
            // Each text is looked up by the control's Name, so renaming a control in the designer
            // changes the key used for its text.
            Text = TextManager.Current[Name];
            tabPagePipes.Text = TextManager.Current[tabPagePipes.Name];
            tabPageLaterals.Text = TextManager.Current[tabPageLaterals.Name];
        }

        /// <summary>
        /// Method that should be called in all of the Dialog Boxes constructors in order to setup graphics that 
        /// accompany the dialog.
        /// </summary>
        protected override void InitializeVisually()
        {
            Icon = (Icon)GraphicResourceManager.Current["pressurepipeinventory"];

            // The list holds a single image, so the print preview button's ImageIndex of 0 points
            // at it; adding images ahead of it would shift that index.
            ImageList imageList = new ImageList();
            imageList.Images.Add((Icon)GraphicResourceManager.Current["printpreview"]);

            toolBarPipeInventory.ImageList = imageList;

            toolBarButtonPrintPreview.ImageIndex = 0;
        }

        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            flexGridControlPipeInventory.FullRefresh();

            // A count of 2 means the laterals tab survived InitializeBindings; with only the pipes
            // tab left, just the pipe grid is refreshed.
            if (tabControlPipeInventory.TabPages.Count == 2)
            {
                flexGridControlLateralInventory.FullRefresh();
            }
        }

        #endregion

        #region Event Handlers

        private void buttonClose_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void toolBarPipeInventory_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            // Buttons are told apart by the Tag string set in InitializeComponent, so a button
            // with any other Tag, or none, does nothing here.
            string buttonType = (string)e.Button.Tag;

            if (buttonType == "PrintPreview")
            {
                // The lateral table model is passed even when its tab was removed, so it can be
                // null or empty at this point; the using block disposes the report model after the
                // report has run.
                using (Syrofen.Framework.Windows.Forms.XtraReports.EditorModel.XtraGenericReportModel reportModel = (Syrofen.Framework.Windows.Forms.XtraReports.EditorModel.XtraGenericReportModel)((PipeInventoryFormModel)FormModel).NewBasicTabularReportModel(flexGridControlPipeInventory.TableModel, flexGridControlLateralInventory.TableModel)) /* NOXLATE */
                {
                    using (Graphics g = CreateGraphics())
                    {
                        try
                        {
                            // Text is measured with this form's Graphics, which is disposed when
                            // its using block ends, so the delegate is only valid during RunReport
                            // and OpenReport.
                            reportModel.MeasureStringDelegate = new MeasureStringDelegate(g.MeasureString);

                            EyeCandyProgressForm progress = new EyeCandyProgressForm(reportModel, this);

                            // The report is opened only when RunReport returns true.
                            if (reportModel.RunReport())
                            {
                                reportModel.OpenReport();
                            }
                        }
                        finally
                        {
                            // CloseAll runs whether the report succeeded or threw, and before the
                            // Graphics and the report model are disposed.
                            FormManager.Current.CloseAll();
                        }
                    }
                }
            }
        }
        #endregion
    }
    #endregion
}
