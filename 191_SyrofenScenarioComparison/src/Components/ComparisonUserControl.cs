/*
 * Shows a scenario comparison as up to two grids, one for alternatives and one for calculation
 * options, each on its own tab, and builds a matching report. LoadUserControl stores the model
 * through the base class, marks the control loaded and calls RefreshControl. RefreshControl reads
 * ScenarioComparisonView from the ComparisonUserControlModel to decide which tabs appear.
 * GetReportGenerator follows the same view rule to add one report section per table that is shown.
 * While the grids format cells, two handlers tint the data cells of rows that the model reports as
 * different, using the model's DifferenceColor.
 */
using System;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.ScenarioComparison.Application;
using System.ComponentModel;
using Syrofen.Framework.Support;
using Syrofen.ScenarioComparison.EditorModel;
using Syrofen.ScenarioComparison.Domain;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Framework.Windows.Forms.Grid;
using DrawingColor = Syrofen.Support.Support.DrawingColor;
using System.Drawing;
using Syrofen.Support.Support;

namespace Syrofen.ScenarioComparison.Components
{
	/// <summary>
	/// Summary description for ComparisonUserControl.
	/// </summary>
	public class ComparisonUserControl : SyrofenUserControl 
	{
		/// <summary>
		/// Set once by LoadUserControl and exposed through IsLoaded; nothing in this class clears
		/// it.
		/// </summary>
		bool m_boolIsLoaded;
		/// <summary>
		/// ComparisonID of the comparison shown at the end of the last RefreshControl; it holds the
		/// int default of 0 until the first refresh.
		/// </summary>
		int m_lastComparisonID;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tabPageAlternatives;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl alternativesGrid;
		private System.Windows.Forms.TabPage tabPageCalculationOptions;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl calculationOptionsGrid;

		#region Constructors
		/// <summary>
		/// Create a Comparison User Control derived from SyrofenUserControl.
		/// </summary>
		public ComparisonUserControl()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}
		#endregion Constructors

		#region Properties
		#endregion Properties
	
		#region Methods

		/// <summary>
		/// Builds a report with one table section per tab the current view shows, in tab order:
		/// alternatives first, then calculation options. With both shown there are two sections,
		/// and with either single view there is one. The section tables come from fresh calls to
		/// the model's table editor model getters, not from the grids.
		/// </summary>
		public IReportGenerator GetReportGenerator()
		{
			ComparisonUserControlModel localmodelUserControl = (ComparisonUserControlModel)UserControlModel;
			// ScenarioComparison must already be set when this is called, since its Label is read
			// directly.
			string label = localmodelUserControl.ScenarioComparison.Label;
			IReportGenerator report =
				new XtraReportGenerator(Name, label, 0, 0);

			if (localmodelUserControl.ScenarioComparisonView == ScenarioComparisonView.BothAlternativesAndCalculationOptions ||
				localmodelUserControl.ScenarioComparisonView == ScenarioComparisonView.AlternativesOnly)
			{
				ITableReportSection collectionSection =
					new XtraReportCollectionSection(Name,
					TextManager.Current["hsc.info.ReportComparisonAlternativeRootSectionTitle", new string[0]],
					report, localmodelUserControl.GetAlternativesTableEditorModel());
				// The calculation options section below uses the same settings: no page break, a
				// fixed non-flex table with borders and conservative column widths, and row and
				// group headers shown.
				collectionSection.AddPageBreak = false;
				collectionSection.IsFlexTable = false;
				collectionSection.UseBorders = true;
				collectionSection.UseColumnWidthInCharacters = false;
				collectionSection.UseConservativeColumnWidths = true;
				collectionSection.UseGroupHeader = true;
				collectionSection.IncludeRowHeader = true;
				collectionSection.WrapTable = false;
				collectionSection.DisplayGroupHeader = true;
				report.ReportSections.Add(collectionSection);
			}

			if (localmodelUserControl.ScenarioComparisonView == ScenarioComparisonView.BothAlternativesAndCalculationOptions ||
				localmodelUserControl.ScenarioComparisonView == ScenarioComparisonView.CalculationOptionsOnly)
			{
				ITableReportSection collectionSection =
					new XtraReportCollectionSection(Name,
					TextManager.Current["hsc.info.ReportComparisonCalcOptionsRootSectionTitle", new string[0]],
					report, localmodelUserControl.GetCalculationOptionsTableEditorModel());
				collectionSection.AddPageBreak = false;
				collectionSection.IsFlexTable = false;
				collectionSection.UseBorders = true;
				collectionSection.UseColumnWidthInCharacters = false;
				collectionSection.UseConservativeColumnWidths = true;
				collectionSection.IncludeRowHeader = true;
				collectionSection.UseGroupHeader = true;
				collectionSection.WrapTable = false;
				collectionSection.DisplayGroupHeader = true;
				report.ReportSections.Add(collectionSection);
			}

			return report;
		}

		/// <summary>
		/// Rebuilds the tab strip from the model's view. A page dropped from the view leaves the
		/// strip, but its grid keeps its table model. When the model holds no comparison, the
		/// method returns at once and changes nothing.
		/// </summary>
		public void RefreshControl()
		{
			ComparisonUserControlModel localmodelUserControl =
				(ComparisonUserControlModel)UserControlModel;


			// Don't do anything if we don't have a ScenarioComparison
			if (null == localmodelUserControl.ScenarioComparison) return;

			// Read before Clear, so a page that was absent from the strip can be told apart from
			// one that stays.
			bool alternativesWasShown = tabControl.TabPages.Contains(tabPageAlternatives);
			bool calculationOptionsWasShown = tabControl.TabPages.Contains(tabPageCalculationOptions);
			// Layout is suspended across the clearing and re-adding, so the tab control lays out
			// once, at ResumeLayout(true).
			tabControl.SuspendLayout();
			tabControl.TabPages.Clear();

			if (localmodelUserControl.ScenarioComparisonView == ScenarioComparisonView.BothAlternativesAndCalculationOptions ||
				localmodelUserControl.ScenarioComparisonView == ScenarioComparisonView.AlternativesOnly)
			{
				// Grids are rebound when the comparison ID has changed or the grid was not shown
				// before, so switching the view on the same comparison keeps shown table models.
				if (m_lastComparisonID != localmodelUserControl.ScenarioComparison.ComparisonID || !alternativesWasShown)
				{
					ITableEditorModel alternativesTableModel =
						localmodelUserControl.GetAlternativesTableEditorModel();

					alternativesGrid.TableModel = alternativesTableModel;
				}

				tabPageAlternatives.Visible = true;
				// Adding alternatives before calculation options keeps that tab order when both
				// are shown.
				tabControl.TabPages.Add(tabPageAlternatives);
			}
			else
			{
				// The page is already out of TabPages after Clear; this only changes the page's
				// own visibility.
				tabPageAlternatives.Hide();
			}

			if (localmodelUserControl.ScenarioComparisonView == ScenarioComparisonView.BothAlternativesAndCalculationOptions ||
				localmodelUserControl.ScenarioComparisonView == ScenarioComparisonView.CalculationOptionsOnly)
			{
				if (m_lastComparisonID != localmodelUserControl.ScenarioComparison.ComparisonID || !calculationOptionsWasShown)
				{
					ITableEditorModel calculationsOptionsModel =
						localmodelUserControl.GetCalculationOptionsTableEditorModel();

					calculationOptionsGrid.TableModel = calculationsOptionsModel;
				}

				tabPageCalculationOptions.Visible = true;
				tabControl.TabPages.Add(tabPageCalculationOptions);
			}
			else
			{
				tabPageCalculationOptions.Hide();
			}
			// Recorded after both branches, so both checks above compare against the ID from the
			// previous refresh. Example: refreshing comparison 7 after comparison 7, with the view
			// switched from AlternativesOnly to both, rebinds only the calculation options grid,
			// because only that tab was absent before.
			m_lastComparisonID = localmodelUserControl.ScenarioComparison.ComparisonID;
			tabControl.ResumeLayout(true);
		}

		#endregion Methods

		#region Handlers
		#endregion Handlers

		#region Events

		/// <summary>
		/// The base call comes first so that UserControlModel is set before RefreshControl casts
		/// it.
		/// </summary>
		public override void LoadUserControl(SyrofenContainerControlModel amodelUserControl)
		{
			base.LoadUserControl(amodelUserControl);
			m_boolIsLoaded = true;
			RefreshControl();
		}

		public bool IsLoaded
		{
			get { return m_boolIsLoaded; }
		}

		/// <summary>
		/// The handlers hooked here are removed in DisposeEvents; the removal works because
		/// delegates built on the same method and target compare equal.
		/// </summary>
		protected override void InitializeEvents()
		{
			base.InitializeEvents();
			this.alternativesGrid.PostCellFormatting += new DataGridViewCellFormattingEventHandler(this.HandleAlternativeQueryCellInfo);
			this.calculationOptionsGrid.PostCellFormatting += new DataGridViewCellFormattingEventHandler(this.HandleCalcOptionsQueryCellInfo);
		}

		protected override void DisposeEvents()
		{
			base.DisposeEvents();
			this.alternativesGrid.PostCellFormatting -= new DataGridViewCellFormattingEventHandler(this.HandleAlternativeQueryCellInfo);
			this.calculationOptionsGrid.PostCellFormatting -= new DataGridViewCellFormattingEventHandler(this.HandleCalcOptionsQueryCellInfo);
		}

		/// <summary>
		/// The model is asked once per row, so every data cell in a differing row gets
		/// DifferenceColor. The top-left header text is set whenever cell (0,0) is formatted,
		/// before the negative-index check skips the header cells.
		/// </summary>
		private void HandleAlternativeQueryCellInfo(object sender, DataGridViewCellFormattingEventArgs e)
		{
			if (e.RowIndex == 0 && e.ColumnIndex == 0)
			{
				alternativesGrid.SetTopLeftHeaderValue(TextManager.Current["hsc.info.AlternativesRootLabel", new string[0]], DataGridViewContentAlignment.MiddleCenter);
			}

			if (e.RowIndex < 0 || e.ColumnIndex < 0)
			{
				return;
			}

			ComparisonUserControlModel localmodelUserControl =
				(ComparisonUserControlModel) UserControlModel;

			// Formatting can run before a comparison is set, and without one there is nothing to
			// compare.
			if (localmodelUserControl.ScenarioComparison == null) 
			{
				return;
			}

			if (localmodelUserControl.IsAlternativeTypeDifferent(e.RowIndex))
			{
				DrawingColor color = localmodelUserControl.DifferenceColor;
				// DrawingColor carries separate channels, and Color.FromArgb takes them in the
				// order alpha, red, green, blue.
				e.CellStyle.BackColor = Color.FromArgb(color.Alpha, color.Red, color.Green, color.Blue);
			}
		}


		/// <summary>
		/// Works like the alternatives handler, but asks IsCalculationOptionsDifferent for each row
		/// and sets the calculation options header label.
		/// </summary>
		private void HandleCalcOptionsQueryCellInfo(object sender, DataGridViewCellFormattingEventArgs e)
		{
			if (e.RowIndex == 0 && e.ColumnIndex == 0)
			{
				calculationOptionsGrid.SetTopLeftHeaderValue(TextManager.Current["hsc.info.CalculationOptionsRootLabel", new string[0]], DataGridViewContentAlignment.MiddleCenter);
			}

			if (e.RowIndex < 0 || e.ColumnIndex < 0)
			{
				return;
			}

			ComparisonUserControlModel localmodelUserControl =
				(ComparisonUserControlModel)UserControlModel;
			if (localmodelUserControl.IsCalculationOptionsDifferent(e.RowIndex))
			{
				DrawingColor color = localmodelUserControl.DifferenceColor;
				e.CellStyle.BackColor = Color.FromArgb(color.Alpha, color.Red, color.Green, color.Blue);
			}
		}



		#endregion Events

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComparisonUserControl));
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabPageAlternatives = new System.Windows.Forms.TabPage();
			this.tabPageCalculationOptions = new System.Windows.Forms.TabPage();
			this.alternativesGrid = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.calculationOptionsGrid = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.tabControl.SuspendLayout();
			this.tabPageAlternatives.SuspendLayout();
			this.tabPageCalculationOptions.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.tabPageAlternatives);
			this.tabControl.Controls.Add(this.tabPageCalculationOptions);
			resources.ApplyResources(this.tabControl, "tabControl");
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			// 
			// tabPageAlternatives
			// 
			this.tabPageAlternatives.Controls.Add(this.alternativesGrid);
			resources.ApplyResources(this.tabPageAlternatives, "tabPageAlternatives");
			this.tabPageAlternatives.Name = "tabPageAlternatives";
			this.tabPageAlternatives.UseVisualStyleBackColor = true;
			// 
			// tabPageCalculationOptions
			// 
			this.tabPageCalculationOptions.Controls.Add(this.calculationOptionsGrid);
			resources.ApplyResources(this.tabPageCalculationOptions, "tabPageCalculationOptions");
			this.tabPageCalculationOptions.Name = "tabPageCalculationOptions";
			this.tabPageCalculationOptions.UseVisualStyleBackColor = true;
			// 
			// alternativesGrid
			// 
			this.alternativesGrid.AllowGlobalEdit = true;
			this.alternativesGrid.AllowQueryBasedFiltering = false;
			this.alternativesGrid.ApplicationModel = null;
			resources.ApplyResources(this.alternativesGrid, "alternativesGrid");
			this.alternativesGrid.IsDockingWindow = false;
			this.alternativesGrid.Name = "alternativesGrid";
			this.alternativesGrid.RefreshAfterGlobalEdit = false;
			this.helpProviderSyrofenForm.SetShowHelp(this.alternativesGrid, ((bool)(resources.GetObject("alternativesGrid.ShowHelp"))));
			this.alternativesGrid.TableModel = null;
			// 
			// calculationOptionsGrid
			// 
			this.calculationOptionsGrid.AllowGlobalEdit = true;
			this.calculationOptionsGrid.AllowQueryBasedFiltering = false;
			this.calculationOptionsGrid.ApplicationModel = null;
			resources.ApplyResources(this.calculationOptionsGrid, "calculationOptionsGrid");
			this.calculationOptionsGrid.IsDockingWindow = false;
			this.calculationOptionsGrid.Name = "calculationOptionsGrid";
			this.calculationOptionsGrid.RefreshAfterGlobalEdit = false;
			this.helpProviderSyrofenForm.SetShowHelp(this.calculationOptionsGrid, ((bool)(resources.GetObject("calculationOptionsGrid.ShowHelp"))));
			this.calculationOptionsGrid.TableModel = null;
			// 
			// ComparisonUserControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tabControl);
			this.Name = "ComparisonUserControl";
			this.tabControl.ResumeLayout(false);
			this.tabPageAlternatives.ResumeLayout(false);
			this.tabPageCalculationOptions.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion Component Designer generated code
	}
}
