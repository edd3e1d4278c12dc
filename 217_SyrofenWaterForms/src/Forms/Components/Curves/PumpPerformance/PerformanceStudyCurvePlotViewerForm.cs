/*
 * Shows a pump performance study chart in a modeless form, with a toolbar for editing the study,
 * chart options, printing, copying and help, and a bottom strip that turns system head curves on
 * or off and edits their times. The form model provides the graph model, which is held in
 * PerformanceStudyGraphModel and pushed into the chart by RefreshCurvePlotControl. That method
 * then fixes up the axes and legend. System head curve series are chart series whose Tag string
 * starts with "SHC_"; they are stripped when the include field is off or the model asks for a
 * refresh. The model's IsEditingSystemHeadCurveTimes flag makes the ItemsChanged handlers skip
 * refreshing while the times dialog commits. The legend choice is read from global user options on
 * load and written back on closing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.ComponentModel;

using Syrofen.Water.Forms.Application.Components.Curves.PumpPerformance;
using Syrofen.Water.Forms.Support.Components.Curves;

using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Steema.Components;
using Steema.TeeChart;
using Steema.TeeChart.Styles;

using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Library;
using TextManager = Syrofen.Support.Support.TextManager;
using Syrofen.Water.Forms.UserControls.Components.Curves.PumpPerformance;

namespace Syrofen.Water.Forms.Forms.Components.Curves.PumpPerformance
{
   /// <summary>
   /// A form for viewing and editing the performance study curves for a pump or pumps in a project.
   /// </summary>
   public class PerformanceStudyCurvePlotViewerForm : SyrofenModelessForm
   {
      #region Public instance constructors and finalizer

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="formModel">The view model for this view.</param>
      public PerformanceStudyCurvePlotViewerForm(SyrofenFormModel formModel)
         : base(formModel)
      {
         // Builds the designer controls before the help setup, which needs
         // toolStripPerformanceStudy to exist.
         InitializeComponent();

         // Uses the same help topic id that toolStripButtonHelp_Click opens.
         InitializeHelpEx(toolStripPerformanceStudy, "81730");
      }

      #endregion

      #region Protected instance methods
      
      /// <summary>
      /// Initialize the data bindings for this form.
      /// </summary>
      protected override void InitializeBindings()
      {
         // Fills the chart from PerformanceStudyGraphModel, so that property must already hold a
         // model.
         RefreshCurvePlotControl();

         // Hooks ValueSet so that unchecking the field drops any plotted SHC_ series at once and
         // re-enables or disables the "..." button.
         var includeSystemHeadCurves = CurvePlotViewerFormModel.PerformanceStudyGraphEditorModel.BindingFieldDefinitionNamed("PerformanceStudy_IncludeSystemHeadCurves");
         ((FieldDefinitionBase)includeSystemHeadCurves).ValueSet += new EventHandler(IncludeSystemHeadCurves_ValueSet);
         fieldDefinitionControlIncludeSystemHeadCurves.FieldDefinition = includeSystemHeadCurves;

         var systemHeadCurveTimes = CurvePlotViewerFormModel.PerformanceStudyGraphEditorModel.BindingFieldDefinitionNamed("SystemHeadCurveTimes");
         // Clearing first makes the "..." command index 0 and avoids stacking copies if bindings
         // are set up again; the index-0 reads here and in RefreshBoundControls depend on it.
         systemHeadCurveTimes.ExtraEditCommands.Clear();
         // The "..." command opens the system head curve times dialog; its enabled state comes
         // from GetSystemHeadCurvesEnabled, which follows the include field.
         systemHeadCurveTimes.ExtraEditCommands.Add(new CommandItem("...", new SimpleCommand(new CommandDelegate(EditSystemHeadCurves))));
         ((CommandItem)systemHeadCurveTimes.ExtraEditCommands[0]).EnabledDelegate = GetSystemHeadCurvesEnabled;
         fieldDefinitionControlSystemHeadCurveTimes.FieldDefinition = systemHeadCurveTimes;

         // Places the second extra button just right of the first with a 1-pixel gap, widens it by
         // 2 and gives it the "compute" icon in place of text.
         fieldDefinitionControlSystemHeadCurveTimes.ExtraEditButton2.Left = fieldDefinitionControlSystemHeadCurveTimes.ExtraEditButton.Left + fieldDefinitionControlSystemHeadCurveTimes.ExtraEditButton.Width + 1;
         fieldDefinitionControlSystemHeadCurveTimes.ExtraEditButton2.Width += 2;
         fieldDefinitionControlSystemHeadCurveTimes.ExtraEditButton2.FlatStyle = FlatStyle.Standard;
         fieldDefinitionControlSystemHeadCurveTimes.ExtraEditButton2.ImageAlign = ContentAlignment.MiddleCenter;
         fieldDefinitionControlSystemHeadCurveTimes.ExtraEditButton2.Image = ((System.Drawing.Icon)GraphicResourceManager.Current["compute"]).ToBitmap();
         fieldDefinitionControlSystemHeadCurveTimes.ExtraEditButton2.Text = String.Empty;

         // The button's enabled state is copied from the command, so it starts disabled when
         // system head curves are not included.
         fieldDefinitionControlSystemHeadCurveTimes.ExtraEditButton.Enabled = (systemHeadCurveTimes.ExtraEditCommands[0]).Enabled;
      }

      /// <summary>
      /// Set generated text.
      /// </summary>
      protected override void InitializeText()
      {
         // The title combines the model's form title with the current project label through the
         // "CurvePlotViewerTitle" text entry.
         this.Text = TextManager.Current["CurvePlotViewerTitle", CurvePlotViewerFormModel.FormTitle, CurvePlotViewerFormModel.CurrentProject.Label];

         toolStripButtonPrint.ToolTipText = TextManager.Current["Print"];
         toolStripButtonPrintPreview.ToolTipText = TextManager.Current["PrintPreview"];
         toolStripButtonCopy.ToolTipText = TextManager.Current["tooltipCopy"];
         toolStripButtonPerformanceStudy.ToolTipText = TextManager.Current["tooltipEdit"];
         toolStripButtonHelp.ToolTipText = TextManager.Current["tooltipHelp"];

         toolStripSplitButtonOptions.ToolTipText = TextManager.Current["ChartOptions.ToolTipText"];
         optionsToolStripMenuItem.Text = TextManager.Current["ChartOptions.ToolTipText"];
         showHideLegendToolStripMenuItem.Text = TextManager.Current["ChartOptionsLegend.ToolTipText"];
      }

      /// <summary>
      /// Set generated look.
      /// </summary>
      protected override void InitializeVisually()
      {
         // The icon name comes from the form model, so different models can show different icons.
         Icon = (Icon)GraphicResourceManager.Current[CurvePlotViewerFormModel.IconName];

         // InitializeComponent never creates components, so a container is made here; the
         // ImageList added to it is then disposed along with the form in Dispose.
         if (components == null)
         {
            components = new Container();
         }

         // The order of these Add calls sets the indexes used below; inserting or reordering an
         // icon means updating every ImageIndex.
         ImageList imageList = new ImageList(components);
         imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["options"]);
         imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["print"]);
         imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["printpreview"]);
         imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["copy"]);
         imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["edit"]);
         imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["help"]);
         toolStripPerformanceStudy.ImageList = imageList;

         toolStripSplitButtonOptions.ImageIndex = 0;
         toolStripButtonPrint.ImageIndex = 1;
         toolStripButtonPrintPreview.ImageIndex = 2;
         toolStripButtonCopy.ImageIndex = 3;
         toolStripButtonPerformanceStudy.ImageIndex = 4;
         toolStripButtonHelp.ImageIndex = 5;

         // Clicking the main face of the split button runs the Options item, which opens the chart
         // editor.
         toolStripSplitButtonOptions.DefaultItem = optionsToolStripMenuItem;
      }

      /// <summary>
      /// Refresh control data.
      /// </summary>
      protected override void RefreshBoundControls(Object aoSender, EventArgs aea)
      {
         // Re-reads both bound fields from their field definitions.
         fieldDefinitionControlIncludeSystemHeadCurves.RefreshControls();
         fieldDefinitionControlSystemHeadCurveTimes.RefreshControls();

         // Index 0 is the "..." command added in InitializeBindings, so the button follows the
         // include field each time controls refresh.
         fieldDefinitionControlSystemHeadCurveTimes.ExtraEditButton.Enabled = fieldDefinitionControlSystemHeadCurveTimes.FieldDefinition.ExtraEditCommands[0].Enabled;

         // Legend visibility always follows the menu check, which overrides any change made
         // elsewhere.
         curvePlotChartControl.Chart.Legend.Visible = showHideLegendToolStripMenuItem.Checked;
      }

      /// <summary>
      /// Wire-up events.
      /// </summary>
      protected override void InitializeEvents()
      {
         // Both editor models share one ItemsChanged handler; DisposeEvents removes exactly these
         // three subscriptions.
         CurvePlotViewerFormModel.RefreshBoundControls += new EventHandler(CurvePlotViewerFormModel_RefreshBoundControls);
         CurvePlotViewerFormModel.PerformanceStudyGraphEditorModel.ItemsChanged += new ItemsChangedEventHandler(PerformanceStudyEditorModel_ItemsChanged);
         CurvePlotViewerFormModel.PumpPerformanceStudyEditorModel.ItemsChanged += new ItemsChangedEventHandler(PerformanceStudyEditorModel_ItemsChanged);
      }

      /// <summary>
      /// Dispose events.
      /// </summary>
      protected override void DisposeEvents()
      {
         CurvePlotViewerFormModel.RefreshBoundControls -= CurvePlotViewerFormModel_RefreshBoundControls;

         CurvePlotViewerFormModel.PerformanceStudyGraphEditorModel.ItemsChanged -= PerformanceStudyEditorModel_ItemsChanged;
         CurvePlotViewerFormModel.PumpPerformanceStudyEditorModel.ItemsChanged -= PerformanceStudyEditorModel_ItemsChanged;
      }

      #endregion

      #region Private instance methods

      /// <summary>
      /// Loads PerformanceStudyGraphModel into the chart, redraws it, then adjusts axes, header and
      /// legend.
      /// </summary>
      void RefreshCurvePlotControl()
      {
         curvePlotChartControl.GraphModel = PerformanceStudyGraphModel;
         curvePlotChartControl.Refresh();

         // Runs after Refresh because it reads the axis range the chart has just worked out.
         FixXAxisIncrement(curvePlotChartControl.Chart.Axes.Bottom);
         curvePlotChartControl.Chart.Header.Text = CurvePlotViewerFormModel.GraphTitle;

         curvePlotChartControl.Chart.Legend.Visible = showHideLegendToolStripMenuItem.Checked;
      }

      /// <summary>
      /// Replaces a zero bottom-axis increment with a tenth of its range, then applies any fixed
      /// left-axis range from the graph model's ILeftAxisSettings.
      /// </summary>
      void FixXAxisIncrement(Axis axis)
      {
         ///There is a bug in TChart that gives the axis a negative 
         ///and really small increment if the min to max is the same.
         ///
         if (axis.Increment == 0)
         {
            double min = axis.Minimum;
            double max = axis.Maximum;
            // For example, a bottom axis from 0 to 100 with increment 0 gets an increment of 10.
            axis.Increment = (max - min) / 10.0;
         }
         // Graph models that don't implement ILeftAxisSettings leave the left axis as the chart
         // set it.
         ILeftAxisSettings leftAxisSettings = curvePlotChartControl.GraphModel as ILeftAxisSettings;
         if (leftAxisSettings != null)
         {
            var axisLeft = curvePlotChartControl.AxisFor(AxisType.LeftAxis);
            // Reset to automatic first so that an earlier fixed range does not persist once the
            // settings become automatic or their minimum is not below their maximum.
            axisLeft.Automatic = true;
            if (!leftAxisSettings.UseAutomaticForYAxis && (leftAxisSettings.MinimumYValue < leftAxisSettings.MaximumYValue))
            {
               // The stored limits are in feet and pass through the characteristic-head formatter
               // before they are applied to the axis.
               var fmt = CurvePlotViewerFormModel.NumericFormatterFor(NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.CharacteristicHead));
               double min = fmt.DoubleFromDoubleUnit(leftAxisSettings.MinimumYValue, Unit.Feet);
               double max = fmt.DoubleFromDoubleUnit(leftAxisSettings.MaximumYValue, Unit.Feet);
               
               axisLeft.Automatic = false;
               // Both limits are scaled by 0.99, so 20 and 200 become 19.8 and 198 before
               // rounding.
               axisLeft.Maximum = max * 0.99;
               axisLeft.Minimum = min * 0.99;

               double start, end, inc;
               // If this returned start 0, end 200, inc 20 for 19.8 to 198, then 0 + 20 <= 19.8
               // fails and the minimum becomes 0. Likewise 200 - 20 >= 198 fails and the maximum
               // becomes 200.
               ChartLibrary.CalculateRangeAndIncrementForAxis(axisLeft.Minimum, axisLeft.Maximum, out start, out end, out inc);

               /// Add a margin at the bottom unless the graph is already at ZeroY.
               if (start + inc <= axisLeft.Minimum)
                  axisLeft.Minimum = start + inc;
               else
                  axisLeft.Minimum = start;

               /// Although the grid lines will now meet the end of the axis, set the axis to the end + inc
               /// so that there will always be an empty band at the top.
               if (end - inc >= axisLeft.Maximum)
                  axisLeft.Maximum = end - inc;
               else
                  axisLeft.Maximum = end;

               // The left-axis increment is set from the same computed step, so the grid lines
               // fall on the rounded limits.
               axisLeft.Increment = inc;
            }
         }
      }
      
      /// <summary>
      /// Either previews or prints the chart, but only when printing is licensed and the default
      /// printer settings are valid.
      /// </summary>
      void PrintChart(bool previewOnly)
      {
         // The license check reports through a WinForms message handler and ends the method when
         // printing is not allowed.
         if (!FormModel.LicensedFeatureSet.IsPrintingEnabled(new WinFormMessageHandler()))
            return;

         PrintDocument printDocument = new PrintDocument();
         
         // A new PrintDocument carries the default printer settings, so this checks whether a
         // usable default printer exists.
         bool validPrinterSettings = printDocument.PrinterSettings.IsValid;

         if (validPrinterSettings)
         {
            if (previewOnly)
               curvePlotChartControl.Chart.Printer.Preview();
            else
            {
               try
               {
                  // A Win32Exception raised by the print call is written to the trace at Release
                  // level rather than shown to the user.
                  curvePlotChartControl.Chart.Printer.Print(true);
               }
               catch (Win32Exception x)
               {
                  TraceLibrary.WriteLine(HmTraceLevel.Release, x.Message);
               }

            }
         }
         else
         {
            try
            {
               // The exception is thrown and caught at once only to get its message text
               // describing the invalid settings, which is shown as a warning captioned with the
               // application label.
               throw new InvalidPrinterException(printDocument.PrinterSettings);
            }
            catch (InvalidPrinterException x)
            {
               MessageBoxLibrary.ShowWarning(x.Message, FormModel.ApplicationDescription.Label);
            }
         }
      }
      #endregion

      #region Private instance properties

      /// <summary>
      /// Casts the base FormModel, so the form must be built with a
      /// PerformanceStudyPumpCurvePlotViewerFormModel or every use throws InvalidCastException.
      /// </summary>
      PerformanceStudyPumpCurvePlotViewerFormModel CurvePlotViewerFormModel
      {
         get { return (PerformanceStudyPumpCurvePlotViewerFormModel)FormModel; }
      }

      /// <summary>
      /// The graph model currently shown; set on load, after a successful study edit, and after
      /// system head curves are computed.
      /// </summary>
      ICurvePlotGraphModel PerformanceStudyGraphModel { get; set; }

      #endregion

      #region Private instance event handlers

      /// <summary>
      /// Only a successful study edit reloads the chart from the form model's current graph model.
      /// </summary>
      void toolStripButtonPerformanceStudy_Click(object sender, EventArgs e)
      {
         if (CurvePlotViewerFormModel.EditPerformanceStudy(new NullProgressIndicator()))
         {
            PerformanceStudyGraphModel = CurvePlotViewerFormModel.CurvePlotGraphModel;

            // Clearing the chart's model first means RefreshCurvePlotControl's assignment starts
            // from no model, even if the form model hands back the same instance.
            curvePlotChartControl.GraphModel = null;

            RefreshCurvePlotControl();
         }
      }

      /// <summary>
      /// Opens the TeeChart editor modally on the live chart, so the user's changes apply directly.
      /// </summary>
      void toolStripButtonSettings_Click(object sender, EventArgs e)
      {
         Editor editor = new Editor( curvePlotChartControl.Chart );
         editor.Title = TextManager.Current["chartoptions"];
         editor.ShowModal( this );

         // The editor can toggle the legend, so the menu check is synced back to keep later
         // refreshes from undoing it.
         showHideLegendToolStripMenuItem.Checked = curvePlotChartControl.Chart.Legend.Visible;
      }

      void toolStripButtonPrint_Click(object sender, EventArgs e)
      {
         PrintChart( false );
      }

      void toolStripButtonPrintPreview_Click(object sender, EventArgs e)
      {
         PrintChart( true );
      }

      void toolStripButtonCopy_Click(object sender, EventArgs e)
      {
         // Copies the chart as a bitmap to the clipboard.
         curvePlotChartControl.Chart.Export.Image.Bitmap.CopyToClipboard();
      }

      protected override void SyrofenForm_Load(object sender, EventArgs e)
      {
         // Restores the saved legend choice before the chart is first drawn; SyrofenForm_Closing
         // writes it back.
         showHideLegendToolStripMenuItem.Checked = FormModel.LazyGlobalUserOptions.PerformanceStudyShowLegend;

         // Sets the graph model before the base load runs.
         PerformanceStudyGraphModel = CurvePlotViewerFormModel.CurvePlotGraphModel;

         LoadFormSettings();
         base.SyrofenForm_Load(sender, e);
      }

      protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
      {
         // The legend choice is saved before the model is committed.
         FormModel.LazyGlobalUserOptions.PerformanceStudyShowLegend = showHideLegendToolStripMenuItem.Checked;

         /// Commit the model.  Any validation behaviors that might possibly diaglog the user
         /// should occur prior to the superclass behaviors to prevent a weird lingering plotter.
         CurvePlotViewerFormModel.Ok();
         base.SyrofenForm_Closing(sender, e);
      }

      protected override void SyrofenForm_Closed(object sender, EventArgs e)
      {
         // Form settings are saved after closing, matching the load in SyrofenForm_Load.
         SaveFormSettings();
         // Settings are saved before the base Closed handler runs.
         base.SyrofenForm_Closed(sender, e);
      }

      void toolStripButtonHelp_Click(object sender, EventArgs e)
      {
         HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TopicOnly, "81730");
      }

      /// <summary>
      /// Runs when the include field is set: removes SHC_ series only if the field is now false,
      /// then refreshes controls so the "..." button tracks the new value.
      /// </summary>
      void IncludeSystemHeadCurves_ValueSet(object sender, EventArgs e)
      {
         RemoveSystemHeadCurveSeriesIfNeeded();
         RefreshBoundControls(this, EventArgs.Empty);
      }

      void RemoveSystemHeadCurveSeriesIfNeeded()
      {
         // The default overload does not force removal, so series stay while system head curves
         // are included.
         RemoveSystemHeadCurveSeriesIfNeeded(false);
      }

      void RemoveSystemHeadCurveSeriesIfNeeded( Boolean remove )
      {
         var includeSystemHeadCurves = CurvePlotViewerFormModel.PerformanceStudyGraphEditorModel.BindingFieldDefinitionNamed("PerformanceStudy_IncludeSystemHeadCurves");

         // Removal happens when the include field is false or when the caller forces it; Value is
         // cast straight to Boolean.
         if (!(Boolean)includeSystemHeadCurves.Value || remove)
         {
            // Matches are gathered first and removed afterwards, because removing from
            // Chart.Series inside its own foreach would break the enumeration.
            List<Series> seriesToRemove = new List<Series>();
            foreach (Series series in curvePlotChartControl.Chart.Series)
            {
               if (series.Tag != null &&
                   series.Tag is String &&
                   ((String)series.Tag).StartsWith("SHC_"))
               {
                  seriesToRemove.Add(series);
               }
            }
            foreach (Series series in seriesToRemove)
            {
               curvePlotChartControl.Chart.Series.Remove(series);
            }
         }
      }

      /// <summary>
      /// Commits the graph editor, shows the system head times dialog, and recomputes the curves
      /// only if the user presses OK.
      /// </summary>
      void EditSystemHeadCurves()
      {
         /// This is a *lie*.  We are editing the system head curve times and not the plotted graphs themselves.
         /// however we also do not want to reset everything in case the performance study editor has unsaved
         /// changes.
         CurvePlotViewerFormModel.IsEditingSystemHeadCurveTimes = true;

         try
         {
            // Commits pending field edits so the new times model is built from current values.
            CurvePlotViewerFormModel.PerformanceStudyGraphEditorModel.Commit();
            SyrofenFormModel systemHeadCurveTimesModel = CurvePlotViewerFormModel.NewSystemHeadCurveTimesFormModel();

            PerformanceStudySystemHeadTimesForm form = new PerformanceStudySystemHeadTimesForm(systemHeadCurveTimesModel);
            if (FormLibrary.ShowDialog(form, this, true) == DialogResult.OK)
            {
               // Old SHC_ series are removed before recomputing so the new curves are not drawn
               // alongside stale ones.
               RemoveSystemHeadCurveSeriesIfNeeded(true);
               ComputeSystemHeadCurves();
            }
         }
         finally
         {
            // Clears the flag in finally, so an exception in the dialog does not leave the
            // ItemsChanged handlers muted.
            CurvePlotViewerFormModel.IsEditingSystemHeadCurveTimes = false;
         }
      }

      /// <summary>
      /// On a model refresh, SHC_ series are always removed regardless of the include field, and
      /// the title becomes the plain model label.
      /// </summary>
      void CurvePlotViewerFormModel_RefreshBoundControls(object sender, EventArgs e)
      {
         RemoveSystemHeadCurveSeriesIfNeeded(true);

         Text = FormModel.Label;
         RefreshBoundControls(this, EventArgs.Empty);
      }

      /// <summary>
      /// Serves as the "..." command's EnabledDelegate, so the command is available only when the
      /// include field is true.
      /// </summary>
      Boolean GetSystemHeadCurvesEnabled()
      {
         return (Boolean)fieldDefinitionControlIncludeSystemHeadCurves.FieldDefinition.Value;
      }
      
      /// <summary>
      /// Resets the form model, commits the edited start and end points, computes system head
      /// curves for the model's graph, then redraws. Resetting after the commit would discard the
      /// new times.
      /// </summary>
      void ComputeSystemHeadCurves()
      {
         /// Abandon any changes to what is already plotted.
         CurvePlotViewerFormModel.Reset(new Syrofen.Support.User.NullProgressIndicator());

         /// Commit any potential changes to the SHC start and end points.
         CurvePlotViewerFormModel.PerformanceStudyGraphEditorModel.Commit();

         /// Compute the system head curves for the current graph model.
         PerformanceStudyGraphModel = CurvePlotViewerFormModel.CalculateSystemHeadCurves(CurvePlotViewerFormModel.CurvePlotGraphModel);
         
         RefreshCurvePlotControl();
      }

      /// <summary>
      /// CheckOnClick has already flipped the check, so the legend follows the new state.
      /// </summary>
      void showHideLegendToolStripMenuItem_Click(object sender, EventArgs e)
      {
         curvePlotChartControl.Chart.Legend.Visible = showHideLegendToolStripMenuItem.Checked;
      }

      /// <summary>
      /// Both editor models raise this; it only refreshes bound controls and is skipped while the
      /// system head curve times are being edited.
      /// </summary>
      void PerformanceStudyEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
      {
         /// We are only editing the system head curve times.  Do not modify the underlying graph model.
         if (CurvePlotViewerFormModel.IsEditingSystemHeadCurveTimes)
            return;

         RefreshBoundControls(this, EventArgs.Empty);
      }

      /// <summary>
      /// Follows the same rule as the ItemsChanged handler for format changes.
      /// </summary>
      void PerformanceStudyEditorModel_FormatChanged(Object aobject, FormatChangeEventArgs afea)
      {
         /// We are only editing the system head curve times.  Do not modify the underlying graph model.
         if (CurvePlotViewerFormModel.IsEditingSystemHeadCurveTimes)
            return;

         RefreshBoundControls(this, EventArgs.Empty);
      }

      #endregion

      #region Windows Form Designer generated code

      #region IDisposable

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(Boolean disposing)
      {
         // The components container owns the ImageList from InitializeVisually, so disposing it
         // releases those images.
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

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PerformanceStudyCurvePlotViewerForm));
         this.toolStripPerformanceStudy = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
         this.toolStripButtonPerformanceStudy = new System.Windows.Forms.ToolStripButton();
         this.toolStripSplitButtonOptions = new System.Windows.Forms.ToolStripSplitButton();
         this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
         this.showHideLegendToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
         this.toolStripButtonPrint = new System.Windows.Forms.ToolStripButton();
         this.toolStripButtonPrintPreview = new System.Windows.Forms.ToolStripButton();
         this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
         this.toolStripButtonCopy = new System.Windows.Forms.ToolStripButton();
         this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
         this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
         this.curvePlotChartControl = new Syrofen.Water.Forms.UserControls.Components.Curves.PumpPerformance.PumpPerformancePlotChartControl();
         this.splitContainerPerformanceStudy = new System.Windows.Forms.SplitContainer();
         this.fieldDefinitionControlSystemHeadCurveTimes = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlIncludeSystemHeadCurves = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.panelTopLevelClientArea.SuspendLayout();
         this.toolStripPerformanceStudy.SuspendLayout();
         this.splitContainerPerformanceStudy.Panel1.SuspendLayout();
         this.splitContainerPerformanceStudy.Panel2.SuspendLayout();
         this.splitContainerPerformanceStudy.SuspendLayout();
         this.SuspendLayout();
         // 
         // panelTopLevelClientArea
         // 
         this.panelTopLevelClientArea.Controls.Add(this.splitContainerPerformanceStudy);
         this.panelTopLevelClientArea.Controls.Add(this.toolStripPerformanceStudy);
         this.helpProviderSyrofenForm.SetShowHelp(this.panelTopLevelClientArea, false);
         this.panelTopLevelClientArea.Size = new System.Drawing.Size(624, 441);
         // 
         // toolStripPerformanceStudy
         // 
         this.toolStripPerformanceStudy.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
         this.toolStripPerformanceStudy.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonPerformanceStudy,
            this.toolStripSplitButtonOptions,
            this.toolStripSeparator1,
            this.toolStripButtonPrint,
            this.toolStripButtonPrintPreview,
            this.toolStripSeparator2,
            this.toolStripButtonCopy,
            this.toolStripSeparator3,
            this.toolStripButtonHelp});
         this.toolStripPerformanceStudy.Location = new System.Drawing.Point(0, 0);
         this.toolStripPerformanceStudy.Name = "toolStripPerformanceStudy";
         this.toolStripPerformanceStudy.Size = new System.Drawing.Size(624, 25);
         this.toolStripPerformanceStudy.TabIndex = 0;
         this.toolStripPerformanceStudy.Text = "toolStrip1";
         // 
         // toolStripButtonPerformanceStudy
         // 
         this.toolStripButtonPerformanceStudy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.toolStripButtonPerformanceStudy.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonPerformanceStudy.Image")));
         this.toolStripButtonPerformanceStudy.ImageTransparentColor = System.Drawing.Color.Magenta;
         this.toolStripButtonPerformanceStudy.Name = "toolStripButtonPerformanceStudy";
         this.toolStripButtonPerformanceStudy.Size = new System.Drawing.Size(23, 22);
         this.toolStripButtonPerformanceStudy.ToolTipText = "[Performance Study]";
         this.toolStripButtonPerformanceStudy.Click += new System.EventHandler(this.toolStripButtonPerformanceStudy_Click);
         // 
         // toolStripSplitButtonOptions
         // 
         this.toolStripSplitButtonOptions.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.toolStripSplitButtonOptions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.optionsToolStripMenuItem,
            this.toolStripMenuItem1,
            this.showHideLegendToolStripMenuItem});
         this.toolStripSplitButtonOptions.Image = ((System.Drawing.Image)(resources.GetObject("toolStripSplitButtonOptions.Image")));
         this.toolStripSplitButtonOptions.ImageTransparentColor = System.Drawing.Color.Magenta;
         this.toolStripSplitButtonOptions.Name = "toolStripSplitButtonOptions";
         this.toolStripSplitButtonOptions.Size = new System.Drawing.Size(32, 22);
         this.toolStripSplitButtonOptions.Text = "toolStripSplitButton1";
         // 
         // optionsToolStripMenuItem
         // 
         this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
         this.optionsToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
         this.optionsToolStripMenuItem.Text = "Options";
         this.optionsToolStripMenuItem.Click += new System.EventHandler(this.toolStripButtonSettings_Click);
         // 
         // toolStripMenuItem1
         // 
         this.toolStripMenuItem1.Name = "toolStripMenuItem1";
         this.toolStripMenuItem1.Size = new System.Drawing.Size(172, 6);
         // 
         // showHideLegendToolStripMenuItem
         // 
         this.showHideLegendToolStripMenuItem.CheckOnClick = true;
         this.showHideLegendToolStripMenuItem.Name = "showHideLegendToolStripMenuItem";
         this.showHideLegendToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
         this.showHideLegendToolStripMenuItem.Text = "Show/Hide Legend";
         this.showHideLegendToolStripMenuItem.Click += new System.EventHandler(this.showHideLegendToolStripMenuItem_Click);
         // 
         // toolStripSeparator1
         // 
         this.toolStripSeparator1.Name = "toolStripSeparator1";
         this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
         // 
         // toolStripButtonPrint
         // 
         this.toolStripButtonPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.toolStripButtonPrint.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonPrint.Image")));
         this.toolStripButtonPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
         this.toolStripButtonPrint.Name = "toolStripButtonPrint";
         this.toolStripButtonPrint.Size = new System.Drawing.Size(23, 22);
         this.toolStripButtonPrint.ToolTipText = "[Print]";
         this.toolStripButtonPrint.Click += new System.EventHandler(this.toolStripButtonPrint_Click);
         // 
         // toolStripButtonPrintPreview
         // 
         this.toolStripButtonPrintPreview.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.toolStripButtonPrintPreview.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonPrintPreview.Image")));
         this.toolStripButtonPrintPreview.ImageTransparentColor = System.Drawing.Color.Magenta;
         this.toolStripButtonPrintPreview.Name = "toolStripButtonPrintPreview";
         this.toolStripButtonPrintPreview.Size = new System.Drawing.Size(23, 22);
         this.toolStripButtonPrintPreview.ToolTipText = "[Print Preview]";
         this.toolStripButtonPrintPreview.Click += new System.EventHandler(this.toolStripButtonPrintPreview_Click);
         // 
         // toolStripSeparator2
         // 
         this.toolStripSeparator2.Name = "toolStripSeparator2";
         this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
         // 
         // toolStripButtonCopy
         // 
         this.toolStripButtonCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.toolStripButtonCopy.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonCopy.Image")));
         this.toolStripButtonCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
         this.toolStripButtonCopy.Name = "toolStripButtonCopy";
         this.toolStripButtonCopy.Size = new System.Drawing.Size(23, 22);
         this.toolStripButtonCopy.ToolTipText = "[Copy]";
         this.toolStripButtonCopy.Click += new System.EventHandler(this.toolStripButtonCopy_Click);
         // 
         // toolStripSeparator3
         // 
         this.toolStripSeparator3.Name = "toolStripSeparator3";
         this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
         // 
         // toolStripButtonHelp
         // 
         this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.toolStripButtonHelp.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonHelp.Image")));
         this.toolStripButtonHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
         this.toolStripButtonHelp.Name = "toolStripButtonHelp";
         this.toolStripButtonHelp.Size = new System.Drawing.Size(23, 22);
         this.toolStripButtonHelp.Text = "toolStripButton1";
         this.toolStripButtonHelp.Click += new System.EventHandler(this.toolStripButtonHelp_Click);
         // 
         // curvePlotChartControl
         // 
         this.curvePlotChartControl.AllowZoomAndScrollAndDrags = true;
         this.curvePlotChartControl.BackColor = System.Drawing.Color.White;
         this.curvePlotChartControl.Dock = System.Windows.Forms.DockStyle.Fill;
         this.curvePlotChartControl.FactorySettingsStream = null;
         this.curvePlotChartControl.GraphModel = null;
         this.curvePlotChartControl.IsAddExtraSpaceToAxis = true;
         this.curvePlotChartControl.IsDetailedLabels = false;
         this.curvePlotChartControl.IsLegendVisible = true;
         this.curvePlotChartControl.LegendAlignment = ((Steema.TeeChart.LegendAlignments)(Steema.TeeChart.LegendAlignments.Right));
         this.curvePlotChartControl.LegendAlwaysOff = false;
         this.curvePlotChartControl.LoadingDefaultChartOptions = false;
         this.curvePlotChartControl.Location = new System.Drawing.Point(0, 0);
         this.curvePlotChartControl.MergeChart = false;
         this.curvePlotChartControl.Name = "curvePlotChartControl";
         this.curvePlotChartControl.SettingsStream = null;
         this.helpProviderSyrofenForm.SetShowHelp(this.curvePlotChartControl, false);
         this.curvePlotChartControl.Size = new System.Drawing.Size(624, 379);
         this.curvePlotChartControl.SpecifyYAxisLimits = false;
         this.curvePlotChartControl.TabIndex = 0;
         this.curvePlotChartControl.YAxisMaximum = 0;
         this.curvePlotChartControl.YAxisMinimum = 0;
         // 
         // splitContainerPerformanceStudy
         // 
         this.splitContainerPerformanceStudy.Dock = System.Windows.Forms.DockStyle.Fill;
         this.splitContainerPerformanceStudy.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
         this.splitContainerPerformanceStudy.IsSplitterFixed = true;
         this.splitContainerPerformanceStudy.Location = new System.Drawing.Point(0, 25);
         this.splitContainerPerformanceStudy.Name = "splitContainerPerformanceStudy";
         this.splitContainerPerformanceStudy.Orientation = System.Windows.Forms.Orientation.Horizontal;
         // 
         // splitContainerPerformanceStudy.Panel1
         // 
         this.splitContainerPerformanceStudy.Panel1.Controls.Add(this.curvePlotChartControl);
         // 
         // splitContainerPerformanceStudy.Panel2
         // 
         this.splitContainerPerformanceStudy.Panel2.Controls.Add(this.fieldDefinitionControlSystemHeadCurveTimes);
         this.splitContainerPerformanceStudy.Panel2.Controls.Add(this.fieldDefinitionControlIncludeSystemHeadCurves);
         this.splitContainerPerformanceStudy.Size = new System.Drawing.Size(624, 416);
         this.splitContainerPerformanceStudy.SplitterDistance = 379;
         this.splitContainerPerformanceStudy.TabIndex = 2;
         // 
         // fieldDefinitionControlSystemHeadCurveTimes
         // 
         this.fieldDefinitionControlSystemHeadCurveTimes.ControlWidthPercent = 100;
         this.fieldDefinitionControlSystemHeadCurveTimes.FieldDefinition = null;
         this.fieldDefinitionControlSystemHeadCurveTimes.FieldDefinitionName = null;
         this.fieldDefinitionControlSystemHeadCurveTimes.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlSystemHeadCurveTimes.LabelWidthPercent = 0;
         this.fieldDefinitionControlSystemHeadCurveTimes.Location = new System.Drawing.Point(210, 3);
         this.fieldDefinitionControlSystemHeadCurveTimes.ManualSizing = true;
         this.fieldDefinitionControlSystemHeadCurveTimes.Name = "fieldDefinitionControlSystemHeadCurveTimes";
         this.fieldDefinitionControlSystemHeadCurveTimes.ReadOnlyDelegate = null;
         this.fieldDefinitionControlSystemHeadCurveTimes.Size = new System.Drawing.Size(200, 24);
         this.fieldDefinitionControlSystemHeadCurveTimes.SupportsTooltips = false;
         this.fieldDefinitionControlSystemHeadCurveTimes.TabIndex = 1;
         this.fieldDefinitionControlSystemHeadCurveTimes.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlSystemHeadCurveTimes.UnitsContextMenu = false;
         this.fieldDefinitionControlSystemHeadCurveTimes.UnitWidth = 0;
         this.fieldDefinitionControlSystemHeadCurveTimes.UseDropdownButton = false;
         this.fieldDefinitionControlSystemHeadCurveTimes.UseExtraEditButton2 = false;
         // 
         // fieldDefinitionControlIncludeSystemHeadCurves
         // 
         this.fieldDefinitionControlIncludeSystemHeadCurves.ControlWidthPercent = 100;
         this.fieldDefinitionControlIncludeSystemHeadCurves.FieldDefinition = null;
         this.fieldDefinitionControlIncludeSystemHeadCurves.FieldDefinitionName = null;
         this.fieldDefinitionControlIncludeSystemHeadCurves.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlIncludeSystemHeadCurves.LabelWidthPercent = 0;
         this.fieldDefinitionControlIncludeSystemHeadCurves.Location = new System.Drawing.Point(4, 2);
         this.fieldDefinitionControlIncludeSystemHeadCurves.ManualSizing = true;
         this.fieldDefinitionControlIncludeSystemHeadCurves.Name = "fieldDefinitionControlIncludeSystemHeadCurves";
         this.fieldDefinitionControlIncludeSystemHeadCurves.ReadOnlyDelegate = null;
         this.fieldDefinitionControlIncludeSystemHeadCurves.Size = new System.Drawing.Size(200, 24);
         this.fieldDefinitionControlIncludeSystemHeadCurves.SupportsTooltips = false;
         this.fieldDefinitionControlIncludeSystemHeadCurves.TabIndex = 0;
         this.fieldDefinitionControlIncludeSystemHeadCurves.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlIncludeSystemHeadCurves.UnitsContextMenu = false;
         this.fieldDefinitionControlIncludeSystemHeadCurves.UnitWidth = 0;
         this.fieldDefinitionControlIncludeSystemHeadCurves.UseDropdownButton = false;
         this.fieldDefinitionControlIncludeSystemHeadCurves.UseExtraEditButton2 = false;
         // 
         // PerformanceStudyCurvePlotViewerForm
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.ClientSize = new System.Drawing.Size(624, 441);
         this.Name = "PerformanceStudyCurvePlotViewerForm";
         this.helpProviderSyrofenForm.SetShowHelp(this, false);
         this.Text = "PerformanceStudyCurvePlotViewerForm";
         this.panelTopLevelClientArea.ResumeLayout(false);
         this.panelTopLevelClientArea.PerformLayout();
         this.toolStripPerformanceStudy.ResumeLayout(false);
         this.toolStripPerformanceStudy.PerformLayout();
         this.splitContainerPerformanceStudy.Panel1.ResumeLayout(false);
         this.splitContainerPerformanceStudy.Panel2.ResumeLayout(false);
         this.splitContainerPerformanceStudy.ResumeLayout(false);
         this.ResumeLayout(false);

      }
      #endregion

      /// <summary>
      /// Created in InitializeVisually when the designer code leaves it null.
      /// </summary>
      private System.ComponentModel.IContainer components;
      private ToolStripEx toolStripPerformanceStudy;
      private ToolStripSeparator toolStripSeparator1;
      private ToolStripButton toolStripButtonPrint;
      private ToolStripButton toolStripButtonPrintPreview;
      private ToolStripButton toolStripButtonCopy;
      private ToolStripSeparator toolStripSeparator2;
      private ToolStripButton toolStripButtonPerformanceStudy;
      /// <summary>
      /// Chart control whose Chart property all printing, copying, legend and series code works on.
      /// </summary>
      private PumpPerformancePlotChartControl curvePlotChartControl;
      private ToolStripSeparator toolStripSeparator3;
      private ToolStripButton toolStripButtonHelp;
      private SplitContainer splitContainerPerformanceStudy;
      /// <summary>
      /// Shows the system head curve times field with the "..." edit button and the second,
      /// icon-only button.
      /// </summary>
      private FieldDefinitionControl fieldDefinitionControlSystemHeadCurveTimes;
      /// <summary>
      /// Shows the include-system-head-curves field whose Value drives series removal and the "..."
      /// button's enabled state.
      /// </summary>
      private FieldDefinitionControl fieldDefinitionControlIncludeSystemHeadCurves;
      private ToolStripSplitButton toolStripSplitButtonOptions;
      private ToolStripMenuItem optionsToolStripMenuItem;
      /// <summary>
      /// Check state toggles legend visibility and is stored in the global user options.
      /// </summary>
      private ToolStripMenuItem showHideLegendToolStripMenuItem;
      private ToolStripSeparator toolStripMenuItem1;
   }
}
