/*
 * Shows a finished calculation's summary in two property grids stacked in a horizontal split, each
 * bound to an editor model that the form model supplies. The checkbox writes its state straight
 * into the global user options' CalculationSummary flag. Report hands off to the form model, and
 * Detailed Summary opens a child form built on a model held by the form model. Every use of
 * FormModel casts it to ConvexCalculationExecutiveSummaryFormModel, so any other model type throws
 * InvalidCastException.
 */
using System;
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.Application.Results.Scenarios;

namespace Syrofen.StormSewerProduct.Forms.Results.Scenarios
{
    /// <summary>
    /// The executive summary of a gravity calculation: the summary of the active scenario's run and
    /// of its global storm events, each in a property grid, with buttons for the printed report and
    /// the detailed summary (element tables), and the show-after-compute option.
    /// </summary>
    public class ConvexCalculationExecutiveSummaryForm : SyrofenForm
    {
        private SplitContainer splitContainerSummary;
        private PropertyGridControl propertyGridControlExecutiveSummary;
        private PropertyGridControl propertyGridControlGlobalStormEvents;
        private CheckBox checkBoxShowOnCompute;
        private Button buttonReport;
        private Button buttonDetailedSummary;
        /// <summary>
        /// Close is both AcceptButton and CancelButton and has DialogResult OK, so Enter, Esc and a
        /// click all close the form reporting OK.
        /// </summary>
        private Button buttonClose;
        private Button buttonHelp;

        public ConvexCalculationExecutiveSummaryForm(SyrofenFormModel formModel)
            : base(formModel)
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            splitContainerSummary = new SplitContainer();
            propertyGridControlExecutiveSummary = new PropertyGridControl();
            propertyGridControlGlobalStormEvents = new PropertyGridControl();
            checkBoxShowOnCompute = new CheckBox();
            buttonReport = new Button();
            buttonDetailedSummary = new Button();
            buttonClose = new Button();
            buttonHelp = new Button();
            splitContainerSummary.Panel1.SuspendLayout();
            splitContainerSummary.Panel2.SuspendLayout();
            splitContainerSummary.SuspendLayout();
            SuspendLayout();

            splitContainerSummary.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            splitContainerSummary.Location = new System.Drawing.Point(8, 8);
            splitContainerSummary.Name = "splitContainerSummary";
            splitContainerSummary.Orientation = Orientation.Horizontal;
            splitContainerSummary.Size = new System.Drawing.Size(476, 400);
            splitContainerSummary.SplitterDistance = 240;
            splitContainerSummary.Panel1.Controls.Add(propertyGridControlExecutiveSummary);
            splitContainerSummary.Panel2.Controls.Add(propertyGridControlGlobalStormEvents);

            propertyGridControlExecutiveSummary.Dock = DockStyle.Fill;
            propertyGridControlExecutiveSummary.Name = "propertyGridControlExecutiveSummary";
            propertyGridControlGlobalStormEvents.Dock = DockStyle.Fill;
            propertyGridControlGlobalStormEvents.Name = "propertyGridControlGlobalStormEvents";

            checkBoxShowOnCompute.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            checkBoxShowOnCompute.Location = new System.Drawing.Point(8, 416);
            checkBoxShowOnCompute.Name = "checkBoxShowOnCompute";
            checkBoxShowOnCompute.Size = new System.Drawing.Size(220, 20);
            checkBoxShowOnCompute.CheckedChanged += checkBoxShowOnCompute_CheckedChanged;

            buttonReport.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            buttonReport.Location = new System.Drawing.Point(8, 442);
            buttonReport.Name = "buttonReport";
            buttonReport.Size = new System.Drawing.Size(90, 23);
            buttonReport.Click += buttonReport_Click;

            buttonDetailedSummary.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            buttonDetailedSummary.Location = new System.Drawing.Point(104, 442);
            buttonDetailedSummary.Name = "buttonDetailedSummary";
            buttonDetailedSummary.Size = new System.Drawing.Size(120, 23);
            buttonDetailedSummary.Click += buttonDetailedSummary_Click;

            buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonClose.DialogResult = DialogResult.OK;
            buttonClose.Location = new System.Drawing.Point(314, 442);
            buttonClose.Name = "buttonClose";
            buttonClose.Size = new System.Drawing.Size(80, 23);

            buttonHelp.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonHelp.Location = new System.Drawing.Point(404, 442);
            buttonHelp.Name = "buttonHelp";
            buttonHelp.Size = new System.Drawing.Size(80, 23);

            AcceptButton = buttonClose;
            CancelButton = buttonClose;
            ClientSize = new System.Drawing.Size(492, 473);
            Controls.Add(splitContainerSummary);
            Controls.Add(checkBoxShowOnCompute);
            Controls.Add(buttonReport);
            Controls.Add(buttonDetailedSummary);
            Controls.Add(buttonClose);
            Controls.Add(buttonHelp);
            Name = "ConvexCalculationExecutiveSummaryForm";
            splitContainerSummary.Panel1.ResumeLayout(false);
            splitContainerSummary.Panel2.ResumeLayout(false);
            splitContainerSummary.ResumeLayout(false);
            ResumeLayout(false);
        }

        protected override void InitializeBindings()
        {
            propertyGridControlExecutiveSummary.ElementEditorModel = ((ConvexCalculationExecutiveSummaryFormModel)FormModel).CalculationExecutiveSumamryEditorModel;
            propertyGridControlGlobalStormEvents.ElementEditorModel = ((ConvexCalculationExecutiveSummaryFormModel)FormModel).GlobalStormEventsEditorModel;
            // Assigning Checked raises CheckedChanged only when the value differs, and the handler
            // then writes that same value back, so loading leaves the option unchanged.
            checkBoxShowOnCompute.Checked = FormModel.LazyGlobalUserOptions.CalculationSummary;
            // Wires the Help button to a fixed help topic id.
            InitializeHelpEx(buttonHelp, "81280");
        }

        protected override void InitializeText()
        {
            Text = TextManager.Current["ConvexCalculationExecutiveSummaryForm"];
            // The text keys are the controls' Name values, so renaming a control in
            // InitializeComponent also changes which text it looks up.
            checkBoxShowOnCompute.Text = TextManager.Current[checkBoxShowOnCompute.Name];
            buttonReport.Text = TextManager.Current[buttonReport.Name];
            buttonDetailedSummary.Text = TextManager.Current[buttonDetailedSummary.Name];
            buttonClose.Text = TextManager.Current[buttonClose.Name];
            buttonHelp.Text = TextManager.Current[buttonHelp.Name];
        }

        private void checkBoxShowOnCompute_CheckedChanged(object sender, EventArgs e)
        {
            // The option is written at once rather than on Close, so the change holds however the
            // dialog is closed.
            FormModel.LazyGlobalUserOptions.CalculationSummary = checkBoxShowOnCompute.Checked;
        }

        private void buttonReport_Click(object sender, EventArgs e)
        {
            ((ConvexCalculationExecutiveSummaryFormModel)FormModel).ShowReport();
        }

        private void buttonDetailedSummary_Click(object sender, EventArgs e)
        {
            // A new detailed summary form is built on each click, from the detailed summary model
            // that this form's model holds.
            ConvexCalculationDetailedSummaryForm form = new ConvexCalculationDetailedSummaryForm(((ConvexCalculationExecutiveSummaryFormModel)FormModel).CalculationDetailedSummaryFormModel);
            FormLibrary.ShowDialog(form, this);
        }
    }
}
