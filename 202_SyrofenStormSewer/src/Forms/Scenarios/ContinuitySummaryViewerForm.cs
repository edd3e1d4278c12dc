using System;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.StormSewer.Application.Scenarios;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Forms.Scenarios
{
	/// <summary>
	/// The continuity summary of a dynamic-wave run: the active scenario's summary and the global
	/// storm event summary, each in a grid, with the report of both and the detailed calculation
	/// summary a button away. Its caller is 204's OpenDWCalculationSummaryAction.
	/// </summary>
	public class ContinuitySummaryViewerForm : SyrofenForm
	{
		private TabControl tabControlSummary;
		private TabPage tabPageActiveScenarioSummary;
		private TabPage tabPageGlobalStormEventSummary;
		private FlexGridControl flexGridControlActiveScenarioSummary;
		private FlexGridControl flexGridControlGlobalStormEventSummary;
		private Button buttonCalculationSummary;
		private Button buttonReport;
		private Button buttonClose;

		public ContinuitySummaryViewerForm(SyrofenFormModel formModel)
			: base(formModel)
		{
			InitializeComponent();
		}

		protected override void InitializeBindings()
		{
			flexGridControlActiveScenarioSummary.TableModel = ContinuitySummaryFormModel.ActiveScenarioSummary;
			flexGridControlGlobalStormEventSummary.TableModel = ContinuitySummaryFormModel.GlobalStormEventSummary;
			buttonReport.Enabled = ContinuitySummaryFormModel.CanReport;
		}

		protected override void InitializeText()
		{
			this.Text = TextManager.Current["ContinuitySummaryViewerForm"];
			tabPageActiveScenarioSummary.Text = TextManager.Current["ContinuitySummaryViewerForm_ActiveScenarioSummary"];
			tabPageGlobalStormEventSummary.Text = TextManager.Current["ContinuitySummaryViewerForm_GlobalStormEventSummary"];
			buttonCalculationSummary.Text = TextManager.Current["CalculationSummaryViewerForm"];
			buttonReport.Text = TextManager.Current["Report"];
			buttonClose.Text = TextManager.Current["Close"];
		}

		private ContinuitySummaryViewerFormModel ContinuitySummaryFormModel
		{
			get { return FormModel as ContinuitySummaryViewerFormModel; }
		}

		private void buttonCalculationSummary_Click(object sender, EventArgs e)
		{
			using (CalculationSummaryViewerForm form = new CalculationSummaryViewerForm(ContinuitySummaryFormModel.CalculationSummaryViewerFormModel))
			{
				FormLibrary.ShowDialog(form, this);
			}
		}

		private void buttonReport_Click(object sender, EventArgs e)
		{
			// The report measures its text with this form's graphics, only during the call.
			Graphics graphics = CreateGraphics();
			try
			{
				ContinuitySummaryFormModel.ShowReport(this, new MeasureStringDelegate(graphics.MeasureString));
			}
			finally
			{
				graphics.Dispose();
			}
		}

		private void buttonClose_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private static FlexGridControl NewGrid(string name)
		{
			FlexGridControl grid = new FlexGridControl();
			grid.Name = name;
			grid.Dock = DockStyle.Fill;
			grid.IsDockingWindow = false;
			grid.AllowQueryBasedFiltering = false;
			return grid;
		}

		private Button NewButton(string name, int x, EventHandler click)
		{
			Button button = new Button();
			button.Name = name;
			button.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			button.Location = new Point(x, 336);
			button.Size = new Size(100, 23);
			button.Click += click;
			this.Controls.Add(button);
			return button;
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			tabControlSummary = new TabControl();
			tabControlSummary.Name = "tabControlSummary";
			tabControlSummary.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			tabControlSummary.Location = new Point(8, 8);
			tabControlSummary.Size = new Size(536, 320);
			tabPageActiveScenarioSummary = new TabPage();
			tabPageActiveScenarioSummary.Name = "tabPageActiveScenarioSummary";
			tabPageGlobalStormEventSummary = new TabPage();
			tabPageGlobalStormEventSummary.Name = "tabPageGlobalStormEventSummary";
			flexGridControlActiveScenarioSummary = NewGrid("flexGridControlActiveScenarioSummary");
			flexGridControlGlobalStormEventSummary = NewGrid("flexGridControlGlobalStormEventSummary");
			tabPageActiveScenarioSummary.Controls.Add(flexGridControlActiveScenarioSummary);
			tabPageGlobalStormEventSummary.Controls.Add(flexGridControlGlobalStormEventSummary);
			tabControlSummary.Controls.Add(tabPageActiveScenarioSummary);
			tabControlSummary.Controls.Add(tabPageGlobalStormEventSummary);
			this.Controls.Add(tabControlSummary);
			buttonCalculationSummary = NewButton("buttonCalculationSummary", 232, new EventHandler(buttonCalculationSummary_Click));
			buttonReport = NewButton("buttonReport", 338, new EventHandler(buttonReport_Click));
			buttonClose = NewButton("buttonClose", 444, new EventHandler(buttonClose_Click));
			this.AcceptButton = buttonClose;
			this.CancelButton = buttonClose;
			this.ClientSize = new Size(552, 367);
			this.MinimizeBox = false;
			this.Name = "ContinuitySummaryViewerForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
	}
}
