/*
 * Shows a table editor model in a grid, reapplies its sort and filter behind a progress animation,
 * and adds column menu entries for relabeling, statistics and sparklines. Loading the form posts
 * InitializeTable, and UpdateOnSelection reruns it after giving the table model a new set of
 * selected ids. Sparkline state lives in each column definition's SparklineSettings. The column
 * menu toggles or edits it through the SparklineRenderer, and the paint and tooltip handlers read
 * it to draw a sparkline in place of the cell text. A subclass supplies a different grid control,
 * and a separate report model builds an inventory report over all domain and support element
 * types.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Library;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Reporting.EditorModel;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Support.Support;

#pragma warning disable 1591 // Missing XML

namespace Syrofen.Framework.Windows.Forms.XtraReports.Forms
{
	/// <summary>
	/// Grid form whose columns can carry sparklines, per-column statistics and a relabel command;
	/// every constructor turns on editing and selection-set options.
	/// </summary>
	public class XtraReportFlexTableForm : XtraReportFlexTableEditorForm, IFlexTableForm
	{
		#region construction and destruction
		public XtraReportFlexTableForm()
		{
			SupportsEdit = true;
			SupportsSelectionSetOptions = true;
		}

		public XtraReportFlexTableForm(SyrofenFormModel formModel)
			: base(formModel)
		{
			SupportsEdit = true;
			SupportsSelectionSetOptions = true;
		}

        public XtraReportFlexTableForm(SyrofenFormModel formmodel, ZoomToElementHandler zoomToElement)
            : base(formmodel, zoomToElement)
        {
            SupportsEdit = true;
            SupportsSelectionSetOptions = true;
            // Only this constructor stores the form model as a FlexTableFormModel, and the cast
            // throws if formmodel is of another type. With the other constructors the field stays
            // null, so the column menu never offers sparkline entries.
            flexTableFormModel = (Syrofen.Framework.Windows.Forms.Application.FlexTableFormModel)formmodel;
        }

		public XtraReportFlexTableForm(SyrofenFormModel aformModel, ITableEditorModel amodel, ZoomToElementHandler zoomToElement)
			: base(aformModel, amodel, zoomToElement)
        {
            SupportsEdit = true;
            SupportsSelectionSetOptions = true;
        }

		#endregion	// construction and destruction
        
        /// <summary>
        /// Brings the form forward, gives the new selection to the table model, then reruns
        /// InitializeTable so the sort and filter apply to it. The table model must implement
        /// ISelectableDomainTableEditorModel; otherwise the as-cast yields null and the assignment
        /// throws.
        /// </summary>
        public virtual void UpdateOnSelection(HmIDCollection selectedElementIds)
		{
            this.BringToFront();
		    (FlexGridControl.TableModel as ISelectableDomainTableEditorModel).SelectedIds = selectedElementIds;

            InitializeTable();
		}

        protected override void SyrofenForm_Load(object sender, EventArgs e)
        {
            base.SyrofenForm_Load(sender, e);

            // BeginInvoke posts InitializeTable to the message queue, so it runs after the base
            // load handler and the rest of the load processing have returned, not inside them.
            BeginInvoke(new MethodInvoker(InitializeTable));
        }

        protected virtual void InitializeTable()
        {
            // In design mode there is no live table model to sort or filter.
            if (DesignMode)
            {
                return;
            }
          
            Cursor.Current = Cursors.WaitCursor;

            ISelectableTableEditorModel tableModel = (ISelectableTableEditorModel)FlexGridControl.TableModel;

            // A sort or filter context counts only when it is non-null and has at least one entry.
            var sorting = tableModel.SortContext != null && tableModel.SortContext.Length > 0;
            var filtering = tableModel.FilterContext != null && tableModel.FilterContext.Length > 0;

            var message = TextManager.Current["initializingFlexTable"];           
            
            // The message names the work being done. With both a filter and a sort set it is the
            // filtering-and-sorting text; with neither it stays the plain initializing text. An
            // ellipsis is appended before the animation starts.
            if (filtering && sorting)
                message = TextManager.Current["filteringAndSortingFlexTable"];
            else if (filtering)
                message = TextManager.Current["filteringFlexTable"];
            else if (sorting)
                message = TextManager.Current["sortingFlexTable"];

            AnimationFormManager.Current.StartAnimation(message + "...", this);

            // The finally block stops the animation and restores the cursor even if
            // ApplySortFilter throws. The status bar and tool bar are then refreshed to reflect
            // the new sort and filter state.
            try
            {
                tableModel.ApplySortFilter();
            }
            finally
            {
                AnimationFormManager.Current.StopAnimation();
                Cursor.Current = Cursors.Default;
                UpdateStatusBar();
                UpdateToolBar();
            }           
        }

		protected override void InitializeEvents()
		{
			// In design mode this returns before the base wiring, so no grid events are hooked at
			// all.
			if (DesignMode) { return; }

			base.InitializeEvents();

			// These three handlers supply the extra column menu entries, the sparkline tooltips
			// and the sparkline cell painting.
			FlexGridControl.FlexGridColumnMenuRequested += FlexGridControl_FlexGridColumnMenuRequested;
            FlexGridControl.GridCellToolTipTextNeeded += Grid_CellToolTipNeeded;
		    FlexGridControl.GridCellPainting += FlexGridControl_DrawCell;
 		}
       
        protected override void HandleRelabel(object sender, EventArgs e)
        {
            DateTime start = DateTime.Now;

            // A negative index means the table has no label column, and relabeling is then skipped
            // silently.
            int labelColumn = GetLabelColumn();

            if (labelColumn >= 0)
            {
                ColumnDefinition labelColumnDef = (ColumnDefinition)FlexGridControl.TableModel.ColumnDefinitions[labelColumn];

                // Pending grid edits are committed first so the relabeling form works on current
                // model values.
                FlexGridControl.TableModel.Commit();
                ElementRelabelingEditorForm relabelForm = new ElementRelabelingEditorForm((FlexTableEditorModel)FlexGridControl.TableModel, FormModel, (DomainFieldDefinition)labelColumnDef.FieldDefinition);

                if (relabelForm.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        Cursor = Cursors.WaitCursor;

                        //	Do nothing to update here as it will be handled through the DomainDataSet
                        //	domainelementchanged events.
                    }
                    finally
                    {
                        Cursor = Cursors.Default;
                    }
                }
            }
        }

		protected virtual void FlexGridControl_FlexGridColumnMenuRequested(object aobject, FlexGridColumnMenuEventArgs e)
		{
			ContextMenuStrip menu = null;

			int colIndex = e.Column;
			ColumnDefinition columnDef = (ColumnDefinition)FlexGridControl.TableModel.ColumnDefinitions[colIndex];

			// Relabel is offered only for a domain field named "Label", only when the form and
			// table model both allow it, and only if the field is not read-only at position 0.
			// Because of the else, that column never gets a statistics entry.
			if (SupportsRelabel && FlexGridControl.TableModel.SupportsColumnLabelEditing && columnDef.FieldDefinition is IDomainFieldDefinition && ((IDomainFieldDefinition)columnDef.FieldDefinition).Name == "Label")
			{
				if (!columnDef.FieldDefinition.GetReadOnlyAt(0))
				{
					menu = e.ContextMenuStrip;

					menu.Items.Add(new ToolStripSeparator());
					menu.Items.Add(
						new ToolStripMenuItem(TextManager.Current["relabelMenuItemCaption"], null, HandleRelabel));
				}
			}
			else if (columnDef.FieldDefinition is IDomainFieldDefinition)
			{
				IDomainFieldDefinition aFD = (IDomainFieldDefinition)columnDef.FieldDefinition;

				// Statistics need a field that supports them and is unitized, since the statistics
				// form reads its numeric formatter.
				if (aFD.SupportsStatistics && aFD is IUnitizedFieldDefinition)
				{
					menu = e.ContextMenuStrip;
					// Inserting at index 1 places the entry second in the strip. The lambda
					// captures this column's definition, so the handler works on the column that
					// was right-clicked.
					menu.Items.Insert(1,
						new ToolStripMenuItem(TextManager.Current["statisticsMenuCaption"], null,
							(s, e1) => HandleGetStatistics(s, e1, columnDef)));
				}
			}

            // Sparkline entries require a stored FlexTableFormModel and an element type id other
            // than -2. The column must also be a time-variant result field of Real or Integer
            // type, and the active numerical engine for the active scenario must not be named
            // "GVFEngine".
            if (flexTableFormModel != null && (FlexGridControl.TableModel as IDomainElementEditorModel).ElementTypeID != -2)
            {
                IDomainProject aProj = (IDomainProject)flexTableFormModel.CurrentProject;
                string NumericEngine = FlexTableLibrary.GetActiveNumericalEngineName(aProj.DomainDataSet, aProj.DomainDataSet.ScenarioManager.ActiveScenarioID);

                if (columnDef.FieldDefinition is ResultTimeVariantFieldDefinitionBase)
                {
                    if (columnDef.FieldDataType == FieldDataType.Real || columnDef.FieldDataType == FieldDataType.Integer)
                    {
                        if (NumericEngine != "GVFEngine")
                        {
                            menu = e.ContextMenuStrip;

                            // A column without a sparkline gets one "show" entry. A column that
                            // has one gets a "hide" entry plus the min/max settings entry.
                            if (columnDef.SparklineSettings.isEnabled == false)
                            {
                                menu.Items.Add(new ToolStripSeparator());
                                menu.Items.Add(new ToolStripMenuItem(TextManager.Current["hfwfx.showSparklineOn"], null, (s, e1) => HandleSparklineFeature(s, e1, colIndex)));
                            }
                            else
                            {
                                menu.Items.Add(new ToolStripSeparator());
                                menu.Items.Add(new ToolStripMenuItem(TextManager.Current["hfwfx.showSparklineOff"], null, (s, e1) => HandleSparklineFeature(s, e1, colIndex)));
                                menu.Items.Add(new ToolStripMenuItem(TextManager.Current["SparklineMinMaxValueSetting"], null, (s, e1) => HandleSparklineMinMaxFeature(s, e1, colIndex)));
                            }
                        }
                    }
                }
            }
		}

        //Sparkline Tool Tip handling
        private void Grid_CellToolTipNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
        {
            // Negative indices denote header cells, which never get sparkline tooltips.
            if (e.ColumnIndex >= 0 && e.RowIndex >= 0)
            {
                var sparklineSettings = getSparklineSettings(e.ColumnIndex);

                if (sparklineSettings != null && sparklineSettings.isEnabled)
                {
                    var modelData = (IDomainElementEditorModel)FlexGridControl.TableModel;
                    var columnDef = (ColumnDefinition)TableModel.ColumnDefinitions[e.ColumnIndex];

                    // The renderer gives the whole text: the cell's value, then the range of its
                    // sparkline, or the no-data text where it has none.
                    e.ToolTipText = SparklineRenderer.HandleSparklineCellToolTip(e.ColumnIndex, e.RowIndex, columnDef, modelData, flexTableFormModel);
                }
            }
        }

        //Sparkline Custom Draw
        private void FlexGridControl_DrawCell(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Header cells (negative indices) are left to default painting, as are columns whose
            // sparkline is off.
            if (e.ColumnIndex >= 0 && e.RowIndex >= 0)
            {
                var sparklineSettings = getSparklineSettings(e.ColumnIndex);
            
                if (sparklineSettings != null && sparklineSettings.isEnabled)
                {
                    var modelData = (IDomainElementEditorModel)FlexGridControl.TableModel;

                    var columnDef = (ColumnDefinition)FlexGridControl.TableModel.ColumnDefinitions[e.ColumnIndex];

                    Rectangle cellBounds = FlexGridControl.GridGetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, true);

                    Color bgColor = new Color();
                    
                    // The current cell is inset so its focus outline stays visible. For example,
                    // bounds of (10,5) with size 100x20 become (11,6) with size 97x17. A selected
                    // cell keeps its selection back color, and all others use the window color.
                    if (flexGridControl.GridCurrentCellAddress.X == e.ColumnIndex && flexGridControl.GridCurrentCellAddress.Y == e.RowIndex)
			        {
                        cellBounds.X = cellBounds.X + 1;
                        cellBounds.Y = cellBounds.Y + 1;
                        cellBounds.Width = cellBounds.Width - 3;
                        cellBounds.Height = cellBounds.Height - 3;
                        bgColor = System.Drawing.SystemColors.Window;
			        }
			        else if (flexGridControl.IsCellSelected(e.ColumnIndex, e.RowIndex))
			        {
                        bgColor = e.CellStyle.BackColor;
			        }
                    else
			        {
                        bgColor = System.Drawing.SystemColors.Window;
			        }

                    SolidBrush backgroundBrush = new SolidBrush(bgColor);
                    e.Graphics.FillRectangle(backgroundBrush, cellBounds);
                    // The border is painted after the fill so the fill cannot cover it.
                    e.Paint(e.CellBounds, DataGridViewPaintParts.Border);

                    var applicationModel = flexTableFormModel.CurrentProject.ProjectManager.ApplicationModel;
                    var userOptions = applicationModel.UserOptions;

                    // The sparkline is drawn across the full cell bounds with the user's min and
                    // max colors. A false return means the row has no data to plot.
                    bool hasData = SparklineRenderer.DrawSparkline(e.Graphics, e.CellBounds, e.RowIndex, sparklineSettings, sparklineSettings.ifShowOutOfRangeSparkline, modelData, columnDef, flexTableFormModel, userOptions.SparklineMaxColor, userOptions.SparklineMinColor);

                    if (!hasData)
                    {
                        var formatRead = new StringFormat();

                        formatRead.LineAlignment = StringAlignment.Center;
                        formatRead.Alignment = StringAlignment.Center;
                        // The no-data text is centered in the possibly inset rectangle, in black
                        // with the cell's font.
                        e.Graphics.DrawString(TextManager.Current["NoDataAvailable_ShortText"], e.CellStyle.Font, Brushes.Black, cellBounds, formatRead);
                        // Handled is set on both branches so the grid does not paint the cell's
                        // normal value over the sparkline or the text.
                        e.Handled = true;
                    }
                    else
                    {
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// The renderer must be assigned before any column's sparkline is enabled, because the
        /// menu, tooltip and paint handlers call it without a null check.
        /// </summary>
        private ISparklineRenderer m_sparklineRenderer = null;
        public ISparklineRenderer SparklineRenderer
        {
            set
            {
                m_sparklineRenderer = value;
            }
            get
            {
                return m_sparklineRenderer;
            }
        }

        Syrofen.Framework.Windows.Forms.Application.FlexTableFormModel flexTableFormModel;

        //open basic sparkline properties form
        private void HandleSparklineFeature(object sender, EventArgs e, int colIndex)
        {
            var  columnDef = (ColumnDefinition)FlexGridControl.TableModel.ColumnDefinitions[colIndex];

            //check whether sparkline exist on the cell or not
            if (columnDef.SparklineSettings.isEnabled == true)
            {
                columnDef.SparklineSettings.isEnabled = false;
                
                FlexGridControl.GridRefresh();
            }
            else
            {
                int elementTypeID = (FlexGridControl.TableModel as IDomainElementEditorModel).ElementTypeID;

                SparklineRenderer.ShowSparklinePropertiesForm(columnDef, false, elementTypeID, flexTableFormModel);
                
                FlexGridControl.GridRefresh();
            }
        }

        //open sparkline advanced properties form
        private void HandleSparklineMinMaxFeature(object sender, EventArgs e, int colIndex)
        {
            var  columnDef = (ColumnDefinition)FlexGridControl.TableModel.ColumnDefinitions[colIndex];

            int elementTypeID = (FlexGridControl.TableModel as IDomainElementEditorModel).ElementTypeID;

            // The same properties form as the toggle, opened in advanced mode (true) for the
            // min/max settings.
            SparklineRenderer.ShowSparklinePropertiesForm(columnDef, true, elementTypeID, flexTableFormModel);
                
            FlexGridControl.GridRefresh();
        }

        /// <summary>
        /// Returns null for a negative column index so callers can treat header columns as having
        /// no sparkline.
        /// </summary>
        private SparklineSettings getSparklineSettings(int acol)
        {
            if (acol >= 0)
            {
                var columnDef = (ColumnDefinition)FlexGridControl.TableModel.ColumnDefinitions[acol];

                return columnDef.SparklineSettings;
            }

            return null;
        }

        private void HandleGetStatistics(object sender, EventArgs e, ColumnDefinition acolumndef)
        {
            if (FormModel is Syrofen.Framework.Windows.Forms.Application.FlexTableFormModel && FlexGridControl.TableModel is FlexTableEditorModel)
            {
                // The six statistics come back in the requested order: maximum, mean, minimum,
                // standard deviation, sum and count.
                var stats = ((FlexTableEditorModel)FlexGridControl.TableModel).GetStatistics(new StatisticType[] { StatisticType.Maximum, StatisticType.Mean, StatisticType.Minimum, StatisticType.StandardDeviation, StatisticType.Sum, StatisticType.Count}, (IDomainFieldDefinition)acolumndef.FieldDefinition);
                
                // Edited values are included only for fields that are not DomainFieldDefinition
                // instances.
                bool addEditedValues = !(acolumndef.FieldDefinition is DomainFieldDefinition);

                // A leading 0 shifts every result up by one slot. The maximum (stats[0]) lands at
                // index 1 and the count (stats[5]) at index 6, for a total of seven entries.
                double[] statistics = {0d, stats[0], stats[1], stats[2], stats[3], stats[4], stats[5]};

                StatisticsEditorFormModel formModel = new StatisticsEditorFormModel(((Syrofen.Framework.Windows.Forms.Application.FlexTableFormModel)FormModel).FlexTableApplicationModel, statistics, ((IDomainFieldDefinition)acolumndef.FieldDefinition).StatisticsStorageUnit, ((IUnitizedFieldDefinition)acolumndef.FieldDefinition).NumericFormatterEditorModel().NumericFormatter.Name, addEditedValues);
                
                var form = new StatisticsEditorForm(formModel);

                // The dialog opens modally over the application's owner window, not over this
                // form.
                FormLibrary.ShowDialog(form, ((Syrofen.Framework.Windows.Forms.Application.FlexTableFormModel)FormModel).FlexTableApplicationModel.UserInterface.OwnerWindow, true);
            }
        }

	    #region Component Designer generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The designer container is released only on an explicit dispose, before the base form
			// tears down its own controls.
			if (disposing)
				if (components != null)
					components.Dispose();

			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(XtraReportFlexTableForm));
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelGeneral)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelFiltered)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelSorted)).BeginInit();
            this.panelTopLevelClientArea.SuspendLayout();
            this.SuspendLayout();
            // 
            // flexGridControl
            // 
            this.flexGridControl.Location = ((System.Drawing.Point)(resources.GetObject("flexGridControl.Location")));
            this.flexGridControl.Name = "flexGridControl";
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControl, ((bool)(resources.GetObject("flexGridControl.ShowHelp"))));
            this.flexGridControl.Size = ((System.Drawing.Size)(resources.GetObject("flexGridControl.Size")));
            // 
            // statusBarPanelGeneral
            // 
            this.statusBarPanelGeneral.Width = ((int)(resources.GetObject("statusBarPanelGeneral.Width")));
            // 
            // panelTopLevelClientArea
            // 
            this.panelTopLevelClientArea.Name = "panelTopLevelClientArea";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelTopLevelClientArea, ((bool)(resources.GetObject("panelTopLevelClientArea.ShowHelp"))));
            this.panelTopLevelClientArea.Size = ((System.Drawing.Size)(resources.GetObject("panelTopLevelClientArea.Size")));
            // 
            // XtraReportFlexTableForm
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "XtraReportFlexTableForm";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.SupportsZoomTo = false;
            this.Text = resources.GetString("$this.Text");
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelGeneral)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelFiltered)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelSorted)).EndInit();
            this.panelTopLevelClientArea.ResumeLayout(false);
            this.ResumeLayout(false);
		}
		#endregion	// Component Designer generated code

		#region private variables

	    /// <summary>
	    /// Designer component container; it stays null unless designer code fills it, which is why
	    /// Dispose checks it.
	    /// </summary>
	    private Container components = null;

	    #endregion	// private variables
	}

	/// <summary>
	/// Same form with a different grid control and no parameterless constructor.
	/// </summary>
	public class XtraFlexTableAutoCADForm : XtraReportFlexTableForm
	{
		#region Construction and Destruction
		public XtraFlexTableAutoCADForm(SyrofenFormModel formmodel)
			: base(formmodel)
		{
			SupportsEdit = true;
			SupportsSelectionSetOptions = true;
		}

		public XtraFlexTableAutoCADForm(SyrofenFormModel formmodel, ZoomToElementHandler zoomToElement)
			: base(formmodel, zoomToElement)
		{
			SupportsEdit = true;
			SupportsSelectionSetOptions = true;
		}

		public XtraFlexTableAutoCADForm(SyrofenFormModel aformModel, ITableEditorModel amodel, ZoomToElementHandler zoomToElement)
			: base(aformModel, amodel, zoomToElement)
		{
			SupportsEdit = true;
			SupportsSelectionSetOptions = true;
		}

		#endregion	// Construction and Destruction

		#region overrides
		/// <summary>
		/// Factory hook used in place of the base grid, so this form shows a
		/// FlexGridAutoCADControl.
		/// </summary>
		protected override FlexGridControl NewFlexGridControlCore()
		{
			return new FlexGridAutoCADControl();
		}

		#endregion	// overrides
	}
}

namespace Syrofen.Framework.Windows.Forms.XtraReports.EditorModel
{
	/// <summary>
	/// Report model for a project inventory. It captures the project and its data set at
	/// construction and builds a fresh report generator on each request.
	/// </summary>
	public class ProjectInventoryEditorModel : IReportEditorModelEx
	{
		#region construction and destruction
		public ProjectInventoryEditorModel(IDomainProject project)
		{
			m_domainDataSet = project.DomainDataSet;
			m_project = project;
		}

		public void Dispose()
		{
		}

		#endregion // construction and destruction

		#region IReportEditorModel Members

		public System.Collections.IList ReportFieldDefinitions()
		{
			// Callers must use NewReportGenerator instead, because the field definitions depend on
			// the data set's element types.
			throw new NotSupportedException("Use NewReportGenerator(int)");
		}
		/// <summary>
		/// Builds a generator for the active scenario and the given element id with two sections.
		/// The first section holds one field definition per domain element type, and the second one
		/// per support element type. Each section is empty if its type collection is empty.
		/// </summary>
		public virtual IReportGenerator NewReportGenerator(int elementId)
		{
			HmIDCollection domainIDs = new HmIDCollection();

			// The false argument is passed to DomainElementTypes as given; the resulting type ids
			// are gathered first and turned into fields below.
			DomainElementTypeCollection allDomainElementTypeCollection = DomainDataSet.DomainDataSetType().DomainElementTypes(false);

			for (int i = 0; i < allDomainElementTypeCollection.Count; i++)
			{
				domainIDs.Add(allDomainElementTypeCollection[i].Id);
			}

			HmIDCollection supportIDs = new HmIDCollection();

			SupportElementTypeCollection supportElementTypeCollection = DomainDataSet.DomainDataSetType().SupportElementTypes();

			for (int i = 0; i < supportElementTypeCollection.Count; i++)
			{
				supportIDs.Add(supportElementTypeCollection[i].Id);
			}

			// The title is looked up by the report name with the project label as argument.
			IReportGenerator reportGenerator = new XtraReportGenerator(this.Name,
																		TextManager.Current[this.Name, Project.Label],
																		DomainDataSet.ScenarioManager.ActiveScenarioID,
																		elementId);

			IReportSection domainElementDataTable = new XtraReportSection("DomainElementInventorySection", TextManager.Current["DomainElementInventorySection"], reportGenerator);

			for (int i = 0; i < domainIDs.Count; i++)
			{
				domainElementDataTable.FieldDefinitions.Add(new ProjectInventoryDomainElementFieldDefinition(this.DomainDataSet, domainIDs[i]));
			}

			reportGenerator.ReportSections.Add(domainElementDataTable);

			IReportSection supportElementDataTable = new XtraReportSection("SupportElementInventorySection", TextManager.Current["SupportElementInventorySection"], reportGenerator);

			for (int i = 0; i < supportIDs.Count; i++)
			{
				supportElementDataTable.FieldDefinitions.Add(new ProjectInventorySupportElementFieldDefinition(this.DomainDataSet, supportIDs[i]));
			}

			reportGenerator.ReportSections.Add(supportElementDataTable);
			return reportGenerator;
		}

		/// <summary>
		/// This report adds no per-element results sections; it always returns an empty collection.
		/// </summary>
		public ReportSectionCollection NewElementResultsReportSection(HmIDCollection ids)
		{
			return new ReportSectionCollection();
		}
		#endregion // IReportEditorModel Members

		#region IFlexTableModel Members

		public string ReportTypeKey
		{
			get { return Name; }
		}

		#endregion // IFlexTableModel Members

		#region INamable Members

		/// <summary>
		/// This fixed name doubles as the report type key and as the text key for the label and
		/// title.
		/// </summary>
		public string Name
		{
			get { return "ProjectInventoryReport"; }
		}

		#endregion // INamable Members

		#region ILabeled Members

		public string ElementLabel
		{
			get { return string.Empty; }
		}

		public string Label
		{
			get { return TextManager.Current[this.Name]; }
		}

		#endregion // ILabeled Members

		#region properties
		protected IDomainDataSet DomainDataSet
		{
			get { return m_domainDataSet; }
		}

		IDomainDataSet m_domainDataSet;

		protected IDomainProject Project
		{
			get { return m_project; }
		}

		IDomainProject m_project;
		#endregion // properties
	}
}
#pragma warning restore 1591
