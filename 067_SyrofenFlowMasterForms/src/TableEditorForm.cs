/*
 * Shows one flexible table model in a modeless grid window, with a toolbar for copying rows to the
 * clipboard, opening a report preview, and opening a column editor, plus a status bar showing row
 * counts, filters and sorts. The constructor stores the table model and binds it to the grid. The
 * framework's Initialize overrides then set the help, the events and the title, and they size the
 * status panels. On load, the toolbar gets its images, and the status bar and toolbar are filled
 * when the form model is a FlexTableFormModel. After that, grid change events keep both bars
 * current. Focus loss commits the table model, and disposal releases it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.FlowMaster.Application;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using FlexTableFormModel = Syrofen.Framework.Windows.Forms.Application.FlexTableFormModel;


namespace Syrofen.FlowMaster.Forms
{
    public class TableEditorForm : SyrofenModelessForm
    {
        private ToolBar toolBar;
        private ToolBarButton toolBarButtonCopy;
        private ToolBarButton toolBarButtonReport;
        private ToolBarButton toolBarButtonEdit;
        protected StatusBarPanel statusBarPanelGeneral;
        protected StatusBarPanel statusBarPanelFiltered;
        protected StatusBarPanel statusBarPanelSorted;
        private FlexGridControl flexGridControl;
        private StatusBar statusBar;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Owns the table model for this window: the grid displays it, reports are built from it,
        /// Deactivate commits it, and Dispose releases it.
        /// </summary>
        private FlexTableEditorModel m_tablemodel = null;

        /// <summary>
        /// Only stored and exposed through ElementEditorModelType; nothing else in this class reads
        /// it.
        /// </summary>
        private Type m_elementEditorModelType;

        #region Class lifecycle

        public TableEditorForm(SyrofenFormModel aformModel, FlexTableEditorModel atableModel, Type elementEditorModelType)
            : base(aformModel)
        {
            m_tablemodel = atableModel;

            m_elementEditorModelType = elementEditorModelType;

            // This must run before the grid is bound, because it creates flexGridControl and sets
            // its TableModel to null, which would wipe an earlier binding.
            InitializeComponent();

            flexGridControl.TableModel = m_tablemodel;

            // Sets a first title from the raw label; InitializeText later rebuilds the title once
            // the project name has been appended.
            Text = TextManager.Current["fmTabularReportFormTitle"] + m_tablemodel.Label;
        }

        public Type ElementEditorModelType
        {
            get { return m_elementEditorModelType; }
        }

        /// <summary>
        /// Asks for a report title, builds a single report holding one table section over
        /// TableModel, and sends it straight to the printer. If the setup dialog is cancelled,
        /// nothing happens. The cast at the project lookup requires FormModel to be a
        /// FlexTableFormModel, so any other form model throws InvalidCastException.
        /// </summary>
        public void Print()
        {
            using (TableEditorSetupForm tableEditorSetupForm = new TableEditorSetupForm(TableModel, new SyrofenFormModel("TableEditorSetupForm", null)))
            {
                if (FormLibrary.ShowDialog(tableEditorSetupForm, this, false) == DialogResult.OK)
                {
                    String reportTitle = tableEditorSetupForm.ReportTitle;
                    IProject currentProject = ((IProjectApplicationModel)((FlexTableFormModel)FormModel).FlexTableApplicationModel).ProjectManager.CurrentProject;
                    ReportGeneratorCollection reportGeneratorCollection = new ReportGeneratorCollection();
                    reportGeneratorCollection.Label = reportTitle;

                    // The generator and its section are both labelled from TableModel.Label, which
                    // the setup form's SetReportTitle override can overwrite with the title the
                    // user typed.
                    IReportGenerator reportGenerator = new XtraReportGenerator(TableModel.Label, TableModel.Label, 0, 0);
                    ITableReportSection tableReportSection = new XtraReportCollectionSection(TableModel.Label, TableModel.Label, reportGenerator, TableModel);
                    tableReportSection.UseColumnWidthInCharacters = true;
                    tableReportSection.WrapTable = true;
                    reportGenerator.ReportSections.Add(tableReportSection);

                    reportGeneratorCollection.Add(reportGenerator);

                    using (XtraGenericReportModel model = new XtraGenericReportModel(currentProject, reportGeneratorCollection))
                    {
                        using (Graphics g = CreateGraphics())
                        {
                            // Text is measured with this form's Graphics, so the Graphics must
                            // stay alive until RunReport and printing finish, which is why those
                            // calls sit inside its using block.
                            model.MeasureStringDelegate = new MeasureStringDelegate(g.MeasureString);
                            // When RunReport returns false, nothing is printed.
                            if (model.RunReport())
                            {
                                model.PrintReport();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the same report as Print, but OpenReport shows it instead of printing. The Report
        /// toolbar button calls it, and only when FormModel is a FlexTableFormModel.
        /// </summary>
        public void PrintPreview()
        {
            using (TableEditorSetupForm tableEditorSetupForm = new TableEditorSetupForm(TableModel, new SyrofenFormModel("TableEditorSetupForm", null)))
            {
                if (FormLibrary.ShowDialog(tableEditorSetupForm, this, false) == DialogResult.OK)
                {
                    String reportTitle = tableEditorSetupForm.ReportTitle;
                    IProject currentProject = ((IProjectApplicationModel)((FlexTableFormModel)FormModel).FlexTableApplicationModel).ProjectManager.CurrentProject;
                    ReportGeneratorCollection reportGeneratorCollection = new ReportGeneratorCollection();
                    reportGeneratorCollection.Label = reportTitle;

                    IReportGenerator reportGenerator = new XtraReportGenerator(TableModel.Label, TableModel.Label, 0, 0);
                    ITableReportSection tableReportSection = new XtraReportCollectionSection(TableModel.Label, TableModel.Label, reportGenerator, TableModel);
                    tableReportSection.UseColumnWidthInCharacters = true;
                    tableReportSection.WrapTable = true;
                    reportGenerator.ReportSections.Add(tableReportSection);

                    reportGeneratorCollection.Add(reportGenerator);

                    using (XtraGenericReportModel model = new XtraGenericReportModel(currentProject, reportGeneratorCollection))
                    {
                        using (Graphics g = CreateGraphics())
                        {
                            model.MeasureStringDelegate = new MeasureStringDelegate(g.MeasureString);
                            if (model.RunReport())
                            {
                                model.OpenReport();
                            }
                        }
                    }
                }
            }
        }

        #endregion

        protected override void InitializeBindings()
        {
            InitializeHelpEx(this, FormModel.HelpId);
        }

        protected override void InitializeEvents()
        {
            // If the application model quits, this window closes itself through FormModel_Quit.
            if (FormModel != null)
                FormModel.Quit += new EventHandler(FormModel_Quit);
        }

        protected override void DisposeEvents()
        {
        }

        protected override void InitializeText()
        {
            // The project name is added only for FlexTableFormModel. For example, a label "Pipes"
            // in the project "Plant A" becomes "Pipes (Plant A)". That changes the label stored on
            // the shared table model, not only the window title.
            if (FormModel is FlexTableFormModel)
            {
                String projectName = ((IProjectApplicationModel)((FlexTableFormModel)FormModel).FlexTableApplicationModel).ProjectManager.CurrentProject.Label;
                FlexTableEditorModel tableModel = TableModel;
                tableModel.Label += " (" + projectName + ")";
            }

            Text = TextManager.Current["fmTabularReportFormTitle"] + TableModel.Label;

            toolBarButtonCopy.ToolTipText = TextManager.Current["toolBarButtonCopy"];
            toolBarButtonReport.ToolTipText = TextManager.Current["toolBarButtonReport"];
            toolBarButtonEdit.ToolTipText = TextManager.Current["toolBarButtonEdit"];
        }

        protected override void InitializeVisually()
        {
            base.InitializeVisually();

            // The filtered and sorted panels start 5 pixels wide. Here each minimum width becomes
            // the measured width of its label in the form font plus 5 pixels, so the text fits
            // whenever it is shown.
            statusBarPanelFiltered.MinWidth = (int)Graphics.FromHwnd(this.Handle).MeasureString(TextManager.Current["statusBarFiltered"], this.Font).Width + 5;
            statusBarPanelSorted.MinWidth = (int)Graphics.FromHwnd(this.Handle).MeasureString(TextManager.Current["statusBarSorted"], this.Font).Width + 5;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // TableModel returns m_tablemodel, so this reference and the field name the same
                // object.
                TableEditorModelWrapperBase tableModelToDispose = TableModel;
                if (tableModelToDispose != null)
                    tableModelToDispose.Dispose();

                if (components != null)
                {
                    components.Dispose();
                }

                if (m_tablemodel != null)
                    m_tablemodel.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.toolBar = new System.Windows.Forms.ToolBar();
            this.toolBarButtonCopy = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonReport = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonEdit = new System.Windows.Forms.ToolBarButton();
            this.flexGridControl = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.statusBarPanelGeneral = new System.Windows.Forms.StatusBarPanel();
            this.statusBarPanelFiltered = new System.Windows.Forms.StatusBarPanel();
            this.statusBarPanelSorted = new System.Windows.Forms.StatusBarPanel();
            this.panelTopLevelClientArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelGeneral)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelFiltered)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelSorted)).BeginInit();
            //
            // panelTopLevelClientArea
            //
            this.panelTopLevelClientArea.Controls.Add(this.statusBar);
            this.panelTopLevelClientArea.Controls.Add(this.flexGridControl);
            this.panelTopLevelClientArea.Controls.Add(this.toolBar);
            this.panelTopLevelClientArea.Name = "panelTopLevelClientArea";
            this.panelTopLevelClientArea.Size = new System.Drawing.Size(548, 309);
            // 
            // toolBar
            // 
            this.toolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonCopy,
            this.toolBarButtonReport,
            this.toolBarButtonEdit});
            this.toolBar.ButtonSize = new System.Drawing.Size(28, 27);
            this.toolBar.DropDownArrows = true;
            this.toolBar.Location = new System.Drawing.Point(0, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.ShowToolTips = true;
            this.toolBar.Size = new System.Drawing.Size(548, 28);
            this.toolBar.TabIndex = 2;
            this.toolBar.TabStop = true;
            this.toolBar.Wrappable = false;
            this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
            //
            // toolBarButtonCopy
            //
            this.toolBarButtonCopy.Tag = "Copy";
            // 
            // toolBarButtonReport
            // 
            this.toolBarButtonReport.Tag = "Report";
            //
            // toolBarButtonEdit
            //
            this.toolBarButtonEdit.Tag = "Edit";
            //
            // flexGridControl
            // 
            this.flexGridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flexGridControl.DockPadding.Bottom = 22;
            this.flexGridControl.Location = new System.Drawing.Point(0, 28);
            this.flexGridControl.Name = "flexGridControl";
            this.flexGridControl.Size = new System.Drawing.Size(548, 281);
            this.flexGridControl.TabIndex = 3;
            this.flexGridControl.TableModel = null;
            this.flexGridControl.ItemsChanged += new ItemsChangedEventHandler(flexGridControl_ItemsChanged);
            //
            // statusBar
            //
            this.statusBar.Location = new System.Drawing.Point(0, 287);
            this.statusBar.Name = "statusBar";
            this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.statusBarPanelGeneral,
            this.statusBarPanelFiltered,
            this.statusBarPanelSorted});
            this.statusBar.ShowPanels = true;
            this.statusBar.Size = new System.Drawing.Size(548, 22);
            this.statusBar.TabIndex = 4;
            //
            // statusBarPanelGeneral
            //
            this.statusBarPanelGeneral.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            this.statusBarPanelGeneral.Width = 200;
            //
            // statusBarPanelFiltered
            //
            this.statusBarPanelFiltered.MinWidth = 5;
            this.statusBarPanelFiltered.Width = this.statusBarPanelFiltered.MinWidth;
            this.statusBarPanelFiltered.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            //
            // statusBarPanelSorted
            //
            this.statusBarPanelSorted.MinWidth = 5;
            this.statusBarPanelSorted.Width = this.statusBarPanelSorted.MinWidth;
            this.statusBarPanelSorted.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // GenericTableEditorForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(548, 309);
            this.Name = "GenericTableEditorForm";
            this.Text = "GenericTableEditorForm";
            this.Load += new System.EventHandler(this.GenericTableEditorForm_Load);
            this.Deactivate += new System.EventHandler(this.GenericTableEditorForm_Deactivate);
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelGeneral)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelFiltered)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelSorted)).EndInit();
            this.panelTopLevelClientArea.ResumeLayout(false);

        }

        #region Event Handlers

        /// <summary>
        /// components is created here if it is null, so the ImageList below is owned by it and
        /// released when Dispose disposes components.
        /// </summary>
        private void GenericTableEditorForm_Load(object sender, EventArgs e)
        {
            //Set the Tool Bar Images
            if (components == null)
                components = new System.ComponentModel.Container();

            ImageList imageList = new ImageList(components);
            imageList.Images.Add((Icon)GraphicResourceManager.Current["copy"]);
            imageList.Images.Add((Icon)GraphicResourceManager.Current["report"]);
            imageList.Images.Add((Icon)GraphicResourceManager.Current["edit"]);
            toolBar.ImageList = imageList;

            // The indexes 0, 1 and 2 follow the order the copy, report and edit icons were added
            // to the image list.
            toolBarButtonCopy.ImageIndex = 0;
            toolBarButtonReport.ImageIndex = 1;
            toolBarButtonEdit.ImageIndex = 2;

            // The counts and filter lists are filled at load only for FlexTableFormModel; other
            // form models leave the status bar and button states as InitializeComponent left them.
            if (FormModel is FlexTableFormModel)//This is not a simple TableEditorForm
            {
                toolBarButtonEdit.Visible = true;

                UpdateStatusBar();
                UpdateToolBar();
            }

            Icon = GraphicResourceManager.Current["flextable"] as System.Drawing.Icon;
        }

        private void toolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            //must get most current data
            flexGridControl.RefreshCurrentCell();

            // The Tag strings set in InitializeComponent are the only keys here; a button with any
            // other tag does nothing.
            string buttonTag = e.Button.Tag as string;
            switch (buttonTag)
            {
                case "Copy":
                    if (FormModel.LicensedFeatureSet.AllowCopyToClipboard(this))
                    {
                        // The argument is false only when the grid is in Cell selection mode, and
                        // true for every other mode. Copying also requires the licensed feature
                        // set to allow clipboard copy.
                        flexGridControl.CopyToClipboard(flexGridControl.GridSelectionMode == FlexGridControl.SelectionMode.Cell ? false : true);
                    }
                    break;
                case "Report":
                    if (FormModel is FlexTableFormModel)
                        PrintPreview();
                    break;
                case "Edit":
                    // Relies on the form's Tag having been set to a
                    // SupportElementFlexTableManagerElement by whoever opened it; otherwise nothing is
                    // edited.
                    if (!(base.Tag is SupportElementFlexTableManagerElement) || !(FormModel is FlexTableFormModel))
                        break;
                    FlexTableManagerElement tableManagerElement = (SupportElementFlexTableManagerElement)base.Tag;
                    TableEditorFormModel tableEditorFormModel = new TableEditorFormModel("FlexTableFormModel", ((FlexTableFormModel)FormModel).FlexTableApplicationModel, "25236");
                    FlexTableColumnPickerControlModel columnPickerControlModel = new FlexTableColumnPickerControlModel("FlexTableColumnPickerControlModel", ((FlexTableFormModel)FormModel).FlexTableApplicationModel, tableManagerElement, ((FlexTableFormModel)FormModel).FlexTableDefinitionEventChannel, false);
                    // The editor is built over this window's own table model, so column changes
                    // made in the modal dialog show up in this grid.
                    FlexTableEditorForm tableEditorForm = new FlexTableEditorForm(tableEditorFormModel, m_tablemodel, false, "25236");
                    tableEditorForm.SupportsQuickAttributeSelection = false;
                    tableEditorForm.ShowTableType(false);
                    tableEditorForm.Text += tableManagerElement.Label;
                    tableEditorForm.ControlModel = columnPickerControlModel;

                    // The dialog is modal with this form as owner, so the click handler returns
                    // only after the editor has closed.
                    FormLibrary.ShowDialog(tableEditorForm, this, true);
                    break;
            }
        }

        /// <summary>
        /// Shows "filtered of unfiltered" counts and lists each active filter and sort in tooltips.
        /// The first entry gets a heading, later ones a leading comma. The loops index the arrays
        /// only while the matching flag is set, so a null FilterContext or SortContext is skipped.
        /// </summary>
        private void UpdateStatusBar()
        {
            //Update FilterStatusLabel
            TableEditorFilterContext[] filterContext = this.TableModel.FilterContext;
            bool filterEnabled = (filterContext != null && filterContext.Length > 0);
            statusBarPanelFiltered.Text = filterEnabled ? TextManager.Current["statusBarFiltered"] : String.Empty;
            statusBarPanelFiltered.ToolTipText = String.Empty;
            // With two filters, the tooltip reads as the active-filters heading, then a new line
            // with "column operator value", then a comma, a new line, and the second filter. The
            // operator text comes from TextManager by its enum name.
            for (int i = 0; filterEnabled && i < filterContext.Length; i++)
                statusBarPanelFiltered.ToolTipText += (i > 0 ? "," : TextManager.Current["statusBarActiveFilters"]) + "\n" + filterContext[i].ColumnDefinition.Label + " " + TextManager.Current[filterContext[i].ComparisonOperator.ToString()] + " " + filterContext[i].Value;

            //Update CountStatusLabel
            int filteredCount = this.TableModel.Count;
            // Without a filter, both numbers are Count, so 40 rows show as 40 of 40. With a filter
            // that keeps 12 of 40 rows, UnfilteredCount supplies the 40.
            int unfilteredCount = filterEnabled ? this.TableModel.UnfilteredCount : filteredCount;
            statusBarPanelGeneral.Text = TextManager.Current["statusBarElementCount", String.Concat(filteredCount), String.Concat(unfilteredCount)];

            //Update SortStatusLabel
            TableEditorSortContext[] sortContext = this.TableModel.SortContext;
            bool sortEnabled = (sortContext != null && sortContext.Length > 0);
            statusBarPanelSorted.Text = sortEnabled ? TextManager.Current["statusBarSorted"] : String.Empty;
            statusBarPanelSorted.ToolTipText = String.Empty;
            for (int i = 0; sortEnabled && i < sortContext.Length; i++)
                statusBarPanelSorted.ToolTipText += (i > 0 ? "," : TextManager.Current["statusBarSortedBy"]) + "\n" + sortContext[i].ColumnDefinition.Label + " (" + TextManager.Current[sortContext[i].SortOrder.ToString()] + ")";
        }

        private void UpdateToolBar()
        {
            TableEditorFilterContext[] filterContext = this.TableModel.FilterContext;
            bool filterEnabled = (filterContext != null && filterContext.Length > 0);
            int filteredCount = this.TableModel.Count;
            int unfilteredCount = filterEnabled ? this.TableModel.UnfilteredCount : filteredCount;

            // Copy and Report are disabled only when the unfiltered table is empty. A filter that
            // hides every row of a 40-row table still leaves them enabled, and Edit is always
            // enabled.
            bool disable = (unfilteredCount <= 0);
            this.toolBarButtonCopy.Enabled = !disable;
            this.toolBarButtonEdit.Enabled = true;
            this.toolBarButtonReport.Enabled = !disable;
        }

        /// <summary>
        /// Leaving the window commits pending table edits, so other windows see current data.
        /// </summary>
        private void GenericTableEditorForm_Deactivate(object sender, EventArgs e)
        {
            if (TableModel != null)
                TableModel.Commit();
        }

        private FlexTableEditorModel TableModel
        {
            get { return m_tablemodel; }
        }

        private void FormModel_Quit(object sender, EventArgs e)
        {
            this.Close();
        }

        private void flexGridControl_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            switch (e.ItemChangeType)
            {
                case ItemChangeType.ItemsReset:
                case ItemChangeType.ItemsModified:
                case ItemChangeType.Sort:
                    break;//OK
                // Only reset, modification and sort events refresh the bars; every other change
                // type returns without updating anything.
                default:
                    return;
            }

            UpdateToolBar();
            UpdateStatusBar();
        }
        #endregion
    }
}
