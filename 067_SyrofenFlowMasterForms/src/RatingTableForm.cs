/*
 * Shows one worksheet element's rating table in a grid and lets the user open the rating table
 * setup dialog, preview or print a report, and copy from the grid through a right-click menu. The
 * constructor takes the rating table editor model from the worksheet editor model and makes it the
 * grid's table model, so the grid, the report and the closing commit all work on that one model.
 * Print routes through PrintPreview, with a flag choosing print over open once the report has run.
 * An element-change subscription keeps the window title in step with the element's label.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using Syrofen.Support.Support;
using Syrofen.Support.NumericalMethods;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Reporting.EditorModel;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Application;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.RatingElements;
using Syrofen.FlowMaster.Images;


namespace Syrofen.FlowMaster.Forms
    {
    public class RatingTableForm : FlowMasterForm
        {
        #region Member Variables

        Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlRatingTable;

        private RatingTableElementEditorModelBase m_RatingTableElementEditorModel;
        private FlowMasterElementEditorModel m_worksheetElementEditorModel;
		/// <summary>
		/// Attribute values from the constructor, handed on unchanged to the setup form when the
		/// setup button is clicked.
		/// </summary>
		private ArrayList m_FieldValues;
        private ContextMenu m_ContextMenu;
        /// <summary>
        /// The only item InitializeContextMenu puts into m_ContextMenu, which it clears first, so
        /// the designer's Cut, Copy and Paste items are dropped before the first right-click menu
        /// is shown.
        /// </summary>
        private MenuItem m_CopyMenuItem = new MenuItem("Copy");
        /// <summary>
        /// Added only when the grid has its own context menu, to separate this form's Copy item
        /// from the merged grid items.
        /// </summary>
        private MenuItem m_SeparatorMenuItem = new MenuItem("-");
        private MenuItem menuItemCut;
        private MenuItem menuItemCopy;
        private MenuItem menuItemPaste;
        private EyeCandyProgressForm m_ProgressBarForm;
        private System.Windows.Forms.ToolStrip xpToolBarRatingTable;
        private System.Windows.Forms.ToolStripButton barItemRatingTableSetup;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton barItemPrintPreview;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
		private System.ComponentModel.Container components = null;
        /// <summary>
        /// Starts as the localized prefix plus the element label; after the report setup dialog
        /// returns OK it holds the user's title, which then becomes the default the next time the
        /// dialog opens.
        /// </summary>
        private string m_reportTitle;

        #endregion

        #region Constructors

		public RatingTableForm(SyrofenFormModel formModel, FlowMasterElementEditorModel worksheetElementEditorModel, ArrayList attributeValues, ITreeNodeModel nodeModel)
			: base(formModel, nodeModel)
        {
            // Required for Windows Form Designer support
            InitializeComponent();

            // Must follow InitializeComponent because it sets properties on the toolbar and
            // buttons that the designer code creates.
            InitializeIcons();

            m_RatingTableElementEditorModel = worksheetElementEditorModel.RatingTableElementEditorModel;
			// The designer code sets TableModel to null, so the grid shows nothing until this
			// assignment.
			flexGridControlRatingTable.TableModel = m_RatingTableElementEditorModel;

            // m_ElementID is not declared in this class; HandleElementsChanged compares change
            // notifications against it.
            m_ElementID = worksheetElementEditorModel.ElementId;
			m_worksheetElementEditorModel = worksheetElementEditorModel;
			m_FieldValues = attributeValues;

            Text = TextManager.Current["fmRatingTable"] + " : " + m_worksheetElementEditorModel.CurrentElement.Label;

            m_reportTitle = TextManager.Current["fmRatingTableFor"] + m_worksheetElementEditorModel.CurrentElement.Label;
			}
		#endregion

        #region IFlowMasterForm Members
        /// <summary>
        /// The same report as the print preview, sent to the printer.
        /// </summary>
        public void Print()
        {
            // The try/finally clears the flag even if the dialog is cancelled or the report
            // throws, so a later toolbar preview opens the report rather than printing it.
            m_printing = true;
            try
            {
                PrintPreview();
            }
            finally
            {
                m_printing = false;
            }
        }

        private bool m_printing;

        /// <summary>
        /// Nothing happens unless the setup dialog returns OK; the title the user types there
        /// labels both the generator and the collection.
        /// </summary>
        public void PrintPreview()
        {
            GenericReportSetupForm grsForm = new GenericReportSetupForm(
                new SyrofenFormModel("RatingTableSetupForm", null), m_reportTitle);

            if (grsForm.ShowDialog(this) == DialogResult.OK)
            {
                //Grab options
                m_reportTitle = grsForm.UserDefinedTitle;
                IProject mo_ActiveProject = m_worksheetElementEditorModel.ApplicationModel.ProjectManager.CurrentProject;
                FlowMasterProjectOptions flowMasterOptions = (FlowMasterProjectOptions) mo_ActiveProject.Options;
                ReportGeneratorCollection reportGeneratorCollection = new ReportGeneratorCollection();

                IReportEditorModelEx generator = m_worksheetElementEditorModel.GetRatingTableReportEditorModel(m_RatingTableElementEditorModel);
                // The collection holds just this one generator, built by the worksheet editor
                // model for this rating table and element id.
                reportGeneratorCollection.Add(generator.NewReportGenerator(m_worksheetElementEditorModel.ElementId));

                // Count - 1 points at the generator added on the line above.
                reportGeneratorCollection[reportGeneratorCollection.Count - 1].Label = m_reportTitle;

                reportGeneratorCollection.Label =  m_reportTitle;

                // The using block disposes the report model once it has been printed or opened.
                using (XtraGenericReportModel reportModel = new XtraGenericReportModel(mo_ActiveProject, reportGeneratorCollection))
                {
                    using (Graphics gfx = this.CreateGraphics())
                    {
                        // The delegate uses the form's Graphics, which is disposed when the inner
                        // block ends, so RunReport and the print or open call have to stay inside
                        // that block.
                        reportModel.MeasureStringDelegate = new MeasureStringDelegate(gfx.MeasureString);

                        // If RunReport returns false, the report is neither printed nor opened.
                        if (reportModel.RunReport())
                            if (m_printing) reportModel.PrintReport(); else reportModel.OpenReport();
                    }
                }
            }
        }

		public Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl FlexGridControl
		{
			get
			{
				return flexGridControlRatingTable;
			}
		}

        #endregion

        #region Windows.Forms Managed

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

        /// <summary>
        /// Subscriptions made here are undone in DisposeEvents; each handler added here needs a
        /// matching removal there.
        /// </summary>
        protected override void InitializeEvents()
        {
            Enter += new EventHandler(RatingTableForm_Enter);

            // Notifications come through the worksheet editor model's event channel and feed
            // HandleElementsChanged.
            m_worksheetElementEditorModel.EventChannel.ElementsChanged += new DomainElementsChangeHandler(HandleElementsChanged);
            barItemRatingTableSetup.Click += new EventHandler(barItemRatingTableSetup_Click);
            barItemPrintPreview.Click += new EventHandler(barItemPrintPreview_Click);
            flexGridControlRatingTable.Grid.MouseUp += new MouseEventHandler(Grid_MouseUp);
            flexGridControlRatingTable.Grid.MouseDown += new MouseEventHandler(Grid_MouseDown);
			m_CopyMenuItem.Click += new EventHandler(m_CopyMenuItem_Click);

            base.InitializeEvents();
        }

        protected override void DisposeEvents()
        {
            Enter -= new EventHandler(RatingTableForm_Enter);

            m_worksheetElementEditorModel.EventChannel.ElementsChanged -= new DomainElementsChangeHandler(HandleElementsChanged);
            barItemRatingTableSetup.Click -= new EventHandler(barItemRatingTableSetup_Click);
            barItemPrintPreview.Click -= new EventHandler(barItemPrintPreview_Click);
            // Removing through the method group takes off the delegate added with new
            // MouseEventHandler, because delegates compare equal by target and method.
            flexGridControlRatingTable.Grid.MouseDown -= this.Grid_MouseDown;
		    m_CopyMenuItem.Click -= new EventHandler(m_CopyMenuItem_Click);

            base.DisposeEvents();
        }

        protected override void InitializeText()
        {
            barItemRatingTableSetup.Text = ToolbarMenuImages.ImageText(ToolbarMenuImages.Icons.RatingTableSetup);
            barItemRatingTableSetup.ToolTipText = ToolbarMenuImages.ImageTooltip(ToolbarMenuImages.Icons.RatingTableSetup);
            barItemPrintPreview.Text = ToolbarMenuImages.ImageText(ToolbarMenuImages.Icons.PrintPreview);
            barItemPrintPreview.ToolTipText = ToolbarMenuImages.ImageTooltip(ToolbarMenuImages.Icons.PrintPreview);
        }

        protected override void InitializeBindings()
        {
        }

        /// <summary>
        /// Also runs each time the form gets focus, through RatingTableForm_Enter.
        /// </summary>
        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            flexGridControlRatingTable.Refresh();
        }

        protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
        {
            // Commits the rating table model before the base closing logic runs.
            RatingTableElementEditorModel.Commit();

            base.SyrofenForm_Closing(sender, e);
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Reacts only to the handled-update change type, and only when one of the changed ids is
        /// this worksheet.
        /// </summary>
        private void HandleElementsChanged(object sender, DomainElementsChangedEventArgs e)
        {
            ElementChangeType changeType = e.ElementChangeType;
            if (changeType != ElementChangeType.ElementsModified)
                return;

            // Only the title is rebuilt, with the label read again from the current element.
            if (e.ElementIds.Contains(m_ElementID))
                Text = TextManager.Current["fmRatingTable"] + " : " + m_worksheetElementEditorModel.CurrentElement.Label;
        }
        #endregion Event Handlers

        #region Helper Methods

        private void InitializeIcons()
        {
            Icon = GraphicResourceManager.Current["ratingtable"] as Icon;
            xpToolBarRatingTable.ImageList = ToolbarMenuImages.Images;
            barItemPrintPreview.ImageIndex = (int)ToolbarMenuImages.Icons.PrintPreview;
            barItemRatingTableSetup.ImageIndex = 18;
        }

        #endregion Helper Methods

        #region Toolstrip Button Handlers
        private void barItemPrintPreview_Click(object sender, EventArgs e)
        {
            PrintPreview();
        }
        /// <summary>
        /// Resets the setup editor model from the element's stored setup collection so the dialog
        /// opens on the saved setup rather than on earlier edits.
        /// </summary>
        private void barItemRatingTableSetup_Click(object sender, EventArgs e)
        {
            WorksheetElement currentElement = m_worksheetElementEditorModel.CurrentElement;
            m_worksheetElementEditorModel.RatingTableElementEditorModel.RatingTableSetupElementEditorModel.ClearElements();
            m_worksheetElementEditorModel.RatingTableElementEditorModel.RatingTableSetupElementEditorModel.AssignElements(currentElement.RatingTableSetupCollection);
            // Casting through object makes this an unchecked runtime cast; it throws
            // InvalidCastException if FormModel is not a FlowMasterFormModel.
            RatingTableSetupForm ratingTableSetupForm = new RatingTableSetupForm(((FlowMasterFormModel)(object)FormModel).NewFlowMasterFormModel(), m_worksheetElementEditorModel, m_FieldValues, MdiParent, this.ProjectExplorerTreeNodeModel);
            DialogResult dialogResult = ratingTableSetupForm.ShowDialog(MdiParent);
            // On OK this form is hidden, not closed, so its closing handler and the commit in it
            // do not run at this point.
            if (dialogResult == DialogResult.OK)
                Hide();
        }
        #endregion Toolstrip Button Handlers

        #region Context Menu Handlers

        /// <summary>
        /// The menu is rebuilt on every right-click; because InitializeContextMenu clears it first,
        /// items merged from the grid's own menu do not pile up across clicks.
        /// </summary>
        private void Grid_MouseDown(object sender, MouseEventArgs e)
        {
			if (e.Button == MouseButtons.Right)
			{
				InitializeContextMenu();
				if (flexGridControlRatingTable.Grid.ContextMenu != null)
				{
					m_ContextMenu.MenuItems.Add(m_SeparatorMenuItem);
					// MergeMenu appends copies of the grid menu's items after the separator.
					m_ContextMenu.MergeMenu(flexGridControlRatingTable.Grid.ContextMenu);
				}
                System.Drawing.Point movePoint = new System.Drawing.Point(e.X, e.Y);
				m_ContextMenu.Show(this, movePoint);
			}

        }

		private void Grid_MouseUp(object sender, MouseEventArgs e)
		{

		}
        #endregion Context Menu Handlers

        #region Context Menu Item Handlers

		private void m_CopyMenuItem_Click(object sender, EventArgs e)
		{
			flexGridControlRatingTable.CopyToClipboard(true);
		}

        #endregion

        #region Context Menu Helpers

		private void InitializeContextMenu()
		{
			m_ContextMenu.MenuItems.Clear();
			m_ContextMenu.MenuItems.Add(m_CopyMenuItem);
			// Index 0 is m_CopyMenuItem, the only item added after the clear; Copy is greyed out
			// whenever the table model does not allow editing.
			if (!flexGridControlRatingTable.TableModel.AllowEdit)
				m_ContextMenu.MenuItems[0].Enabled = false;
		}

		#endregion

        private void RatingTableForm_Enter(object sender, EventArgs e)
        {
            RefreshBoundControls(sender, e);
        }
        

        /// <summary>
        /// Read by the closing handler to commit the same model the grid is bound to.
        /// </summary>
        private RatingTableElementEditorModelBase RatingTableElementEditorModel
        {
            get { return m_RatingTableElementEditorModel; }
        }
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RatingTableForm));
            this.flexGridControlRatingTable = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.m_ContextMenu = new System.Windows.Forms.ContextMenu();
            this.menuItemCut = new System.Windows.Forms.MenuItem();
            this.menuItemCopy = new System.Windows.Forms.MenuItem();
            this.menuItemPaste = new System.Windows.Forms.MenuItem();
            this.xpToolBarRatingTable = new System.Windows.Forms.ToolStrip();
            this.barItemRatingTableSetup = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.barItemPrintPreview = new System.Windows.Forms.ToolStripButton();
            this.xpToolBarRatingTable.SuspendLayout();
            this.SuspendLayout();
            // 
            // flexGridControlRatingTable
            // 
            flexGridControlRatingTable.AllowGlobalEdit = true;
            flexGridControlRatingTable.AllowQueryBasedFiltering = false;
            flexGridControlRatingTable.ApplicationModel = null;
            this.flexGridControlRatingTable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridControlRatingTable.CausesValidation = false;
            this.flexGridControlRatingTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flexGridControlRatingTable.IsDockingWindow = false;
            this.flexGridControlRatingTable.ListViewMode = false;
            this.flexGridControlRatingTable.Location = new System.Drawing.Point(0, 25);
            this.flexGridControlRatingTable.Name = "flexGridControlRatingTable";
            this.flexGridControlRatingTable.QueryModelingElementType = Syrofen.Domain.ModelingElementType.All;
            this.flexGridControlRatingTable.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlRatingTable, false);
            this.flexGridControlRatingTable.Size = new System.Drawing.Size(576, 316);
            flexGridControlRatingTable.SupportsColumnTooltips = false;
            this.flexGridControlRatingTable.TabIndex = 0;
            flexGridControlRatingTable.TableModel = null;
            // 
            // m_ContextMenu
            // 
            this.m_ContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemCut,
            this.menuItemCopy,
            this.menuItemPaste});
            // 
            // menuItemCut
            // 
            this.menuItemCut.Index = 0;
            this.menuItemCut.Text = "Cut";
            // 
            // menuItemCopy
            // 
            this.menuItemCopy.Index = 1;
            this.menuItemCopy.Text = "Copy";
            // 
            // menuItemPaste
            // 
            this.menuItemPaste.Index = 2;
            this.menuItemPaste.Text = "Paste";
            // 
            // xpToolBarRatingTable
            // 
            this.xpToolBarRatingTable.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.xpToolBarRatingTable.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.barItemRatingTableSetup,
            this.toolStripSeparator1,
            this.barItemPrintPreview});
            this.xpToolBarRatingTable.Location = new System.Drawing.Point(0, 0);
            this.xpToolBarRatingTable.Name = "xpToolBarRatingTable";
            this.xpToolBarRatingTable.Size = new System.Drawing.Size(576, 25);
            this.xpToolBarRatingTable.TabIndex = 1;
            this.xpToolBarRatingTable.Text = "toolStrip1";
            // 
            // barItemRatingTableSetup
            // 
            this.barItemRatingTableSetup.Image = ((System.Drawing.Image)(resources.GetObject("barItemRatingTableSetup.Image")));
            this.barItemRatingTableSetup.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.barItemRatingTableSetup.Name = "barItemRatingTableSetup";
            this.barItemRatingTableSetup.Size = new System.Drawing.Size(137, 22);
            this.barItemRatingTableSetup.Text = "[Define Rating Table]";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // barItemPrintPreview
            // 
            this.barItemPrintPreview.Image = ((System.Drawing.Image)(resources.GetObject("barItemPrintPreview.Image")));
            this.barItemPrintPreview.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.barItemPrintPreview.Name = "barItemPrintPreview";
            this.barItemPrintPreview.Size = new System.Drawing.Size(104, 22);
            this.barItemPrintPreview.Text = "[Print Preview]";
            // 
            // RatingTableForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(576, 341);
            this.Controls.Add(this.flexGridControlRatingTable);
            this.Controls.Add(this.xpToolBarRatingTable);
            this.Name = "RatingTableForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, false);
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Rating Table";
            this.xpToolBarRatingTable.ResumeLayout(false);
            this.xpToolBarRatingTable.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        }
    }
