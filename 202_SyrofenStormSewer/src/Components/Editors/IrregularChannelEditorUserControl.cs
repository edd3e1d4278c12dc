/*
 * Edits an irregular channel cross-section as a grid of station/elevation rows, with an optional
 * overbank panel, a chart and a status bar. InitializeBindings binds the grid to the model's
 * collection field and loads the toolbar and, when supported, the overbank control. Grid edits,
 * row adds or removals, and overbank value changes each run ValidateInput and then DrawGraph, so
 * the status bar and the chart follow the data. Validation reports the first geometry error, or a
 * roughness warning in the "All" roughness mode. The chart draws every segment and point green or
 * red depending on whether the roughness that applies to it is positive. All domain state is
 * reached through the model cast from UserControlModel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraReports;
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using static Syrofen.Framework.Windows.Forms.Support.HtmlHelp;
using Syrofen.Framework.Windows.Forms.XtraReports;
using Syrofen.Framework.Windows.Forms.Reporting;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Steema.TeeChart;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;
using Syrofen.StormSewer.Application.Editors;
using Syrofen.StormSewer.Support;

namespace Syrofen.StormSewer.Components.Editors {
   using Support = Syrofen.Support.Support;
   public partial class IrregularChannelEditorUserControl : SyrofenUserControl {
      /// <summary>
      /// Only builds the layout; bindings come later in InitializeBindings, which needs the model.
      /// </summary>
      public IrregularChannelEditorUserControl() {
         InitializeComponent();
      }

      /// <summary>
      /// Re-applies which right-hand panel is visible and reloads the toolbar and grid bindings. It
      /// neither validates nor redraws; RefreshValidations and RefreshGraph do that.
      /// </summary>
      public override void RefreshUserControl() {
         RefreshOverbankControlVisually();

         collectionEditorToolbarUserControl.RefreshUserControl();

         collectionFieldDefinitionControlGeometry.ForceRefreshBindings();
         collectionFieldDefinitionControlGeometry.RefeshControls();

         // The overbank control is loaded only when overbank types are supported, so it is
         // refreshed only then.
         if (IrregularChannelEditorUserControlModel.SupportOverBankType) {
            irregularSectionOverbankControl.RefreshUserControl();
         }

         statusBarMessages.Refresh();
      }

      public void RefreshGraph() {
         DrawGraph();
      }

      public void RefreshValidations() {
         ValidateInput();
      }

      /// <summary>
      /// Forwards the leave to the grid and, if it was loaded, to the overbank control.
      /// </summary>
      public void HandleLeave() {
         collectionFieldDefinitionControlGeometry.HandleLeave();

         if (IrregularChannelEditorUserControlModel.SupportOverBankType) {
            irregularSectionOverbankControl.HandleLeave();
         }
      }

      /// <summary>
      /// Gives callers access to the cross-section chart that DrawGraph fills.
      /// </summary>
      public TChart TeeChart {
         get {
            return irrSecTChart;
         }
      }

      protected override void InitializeBindings() {
         // The help id "9999" is the same one ToolBar_ButtonClick opens.
         base.InitializeHelpEx(this, "9999");

         // Assign the Domain providers needed

         collectionFieldDefinitionControlGeometry.CollectionDomainFieldDefinition =
            (CollectionDomainFieldDefinition)IrregularChannelEditorUserControlModel.DomainElementEditorModel.FieldDefinitionNamed(IrregularChannelEditorUserControlModel.IrregularChannelCollectionListFieldName);        

         // Must follow the assignment above, because the toolbar is loaded against the grid's
         // table model, which only exists once the grid has its field definition.
         collectionEditorToolbarUserControl.LoadToolbar(collectionFieldDefinitionControlGeometry.CollectionTableModel, true, true);

         // Starts hidden; RefreshOverbankControlVisually below decides whether it is shown.
         irregularSectionOverbankControl.Visible = false;
         if (IrregularChannelEditorUserControlModel.SupportOverBankType) {
            irregularSectionOverbankControl.LoadUserControl(IrregularChannelEditorUserControlModel.IrregularSectionOverbankControlModel);
         }

         RefreshOverbankControlVisually();
      }

      public override void UnloadUserControl() {
         base.UnloadUserControl();

         // Removes the last toolbar button, which is where InitializeVisually appends the Help
         // button. Once it is removed, a later InitializeVisually finds no Help button and adds
         // one again.
         collectionEditorToolbarUserControl.ToolBar.Buttons.RemoveAt(collectionEditorToolbarUserControl.ToolBar.Buttons.Count - 1);
         collectionEditorToolbarUserControl.UnloadUserControl();
         if (IrregularChannelEditorUserControlModel.SupportOverBankType) {
            irregularSectionOverbankControl.UnloadUserControl();
         }

         // Detaches the grid from the collection field assigned in InitializeBindings.
         collectionFieldDefinitionControlGeometry.CollectionDomainFieldDefinition = null;
      }

      /// <summary>
      /// Looks for a toolbar button tagged "Help" and adds one only if none exists. This keeps the
      /// button, its image and the ButtonClick subscription from being duplicated when the control
      /// is initialized again.
      /// </summary>
      protected override void InitializeVisually() {
         bool helpButtonFound = false;
         foreach (ToolBarButton button in collectionEditorToolbarUserControl.ToolBar.Buttons) {
            if (button.Tag != null &&
               button.Tag.ToString().Equals("Help")) {
               helpButtonFound = true;
            }
         }

         if (!helpButtonFound) {
            collectionEditorToolbarUserControl.ToolBar.ImageList.Images.Add((Icon)Support.GraphicResourceManager.Current["help"]);
            ToolBarButton helpButton = new ToolBarButton();
            helpButton.Tag = "Help";
            helpButton.ToolTipText = Support.TextManager.Current["tooltipHelp"];
            // The help icon was appended to the image list just above, so the last image index
            // points at it.
            helpButton.ImageIndex = collectionEditorToolbarUserControl.ToolBar.ImageList.Images.Count - 1;
            collectionEditorToolbarUserControl.ToolBar.Buttons.Add(helpButton);
            collectionEditorToolbarUserControl.ToolBar.ButtonClick += ToolBar_ButtonClick;
         }
      }

      protected override void InitializeEvents() {
         // Subscribed only when overbank types are supported; DisposeEvents removes it under the
         // same condition.
         if (IrregularChannelEditorUserControlModel.SupportOverBankType) {
            irregularSectionOverbankControl.ValueChanged += irregularSectionOverbankControl_ValueChanged;
         }
      }

      protected override void InitializeText() {
         // The chart header shares the control's title; DrawGraph sets both again on each redraw.
         Text =  IrregularChannelEditorUserControlModel.GetTitle();
         irrSecTChart.Header.Text = Text;
      }

      protected override void DisposeEvents() {
         if (IrregularChannelEditorUserControlModel.SupportOverBankType) {
            irregularSectionOverbankControl.ValueChanged -= irregularSectionOverbankControl_ValueChanged;
         }
      }

      /// <summary>
      /// The segments panel and the overbank control are both docked Fill in the same parent.
      /// Visibility and z-order together decide which one takes the space. The overbank control
      /// shows only when overbank types are supported and the current type is an overbank type;
      /// otherwise the segments panel shows.
      /// </summary>
      private void RefreshOverbankControlVisually() {
         if (IrregularChannelEditorUserControlModel.SupportOverBankType &&
             IrregularChannelEditorUserControlModel.IsOverbankType) {
            panelSegments.Visible = false;
            panelSegments.SendToBack();
            irregularSectionOverbankControl.Visible = true;
            irregularSectionOverbankControl.BringToFront();
         } else {
            panelSegments.Visible = true;
            panelSegments.BringToFront();
            irregularSectionOverbankControl.Visible = false;
            irregularSectionOverbankControl.SendToBack();
         }
      }

      /// <summary>
      /// Starts from a blank icon, so a previous error or warning icon does not linger.
      /// </summary>
      private void ValidateInput() {
         // clear icon
         statusBarPanelStatus.Icon = (Icon)Support.GraphicResourceManager.Current["blankicon"];

         // Errors take precedence: warnings are checked only when there is no error and the
         // roughness type is All. An empty message clears the status text and tooltips.
         string errorMsgs = ValidateForErrors();
         if (!string.IsNullOrEmpty(errorMsgs)) {
            // error!
            statusBarPanelStatus.Icon = (Icon)Support.GraphicResourceManager.Current["error"];
         } else {
            if (IrregularChannelEditorUserControlModel.GetCurrentRoughtnessTypeValue() == (int)RoughnessTypeEnum.All) {
               errorMsgs = ValidateForWarnings();
               if (!string.IsNullOrEmpty(errorMsgs)) {
                  // warning!
                  statusBarPanelStatus.Icon = (Icon)Support.GraphicResourceManager.Current["warning"];
               }
            }
         }

         statusBarPanelMessages.Text = errorMsgs;
         statusBarPanelMessages.ToolTipText = errorMsgs;
         statusBarPanelStatus.ToolTipText = errorMsgs;
         statusBarMessages.Refresh();
      }

      /// <summary>
      /// Chooses the channel, left and right roughness fields for the friction method of the
      /// selected solver. Manning and any value not listed use the Manning fields. A missing field
      /// or a null value yields 0, which ValidateForWarnings and the chart colouring treat as not
      /// set (not above 0). Note that the out parameters come in the order left, channel, right.
      /// </summary>
      private void GetBankChannelRoughness(out double leftRoughness, out double channelRoughness, out double rightRoughness) {
         IBindingFieldDefinition fieldChannel;
         IBindingFieldDefinition fieldLeft;
         IBindingFieldDefinition fieldRight;

         IDomainElementEditorModel editorModel = IrregularChannelEditorUserControlModel.IrregularSectionOverbankControlModel.DomainEditorModel;

         // The three field names in each case come from the model for that friction method.
         switch ((FrictionMethodTypeEnum)IrregularChannelEditorUserControlModel.GetFrictionMethodValueForSelectedSolver()) {
            case FrictionMethodTypeEnum.HazenWilliams:
               fieldChannel = (IBindingFieldDefinition)editorModel.FieldDefinitionNamed(IrregularChannelEditorUserControlModel.ChannelHazenWilliamsCFieldName);
               fieldLeft = (IBindingFieldDefinition)editorModel.FieldDefinitionNamed(IrregularChannelEditorUserControlModel.LeftHazenWilliamsCFieldName);
               fieldRight = (IBindingFieldDefinition)editorModel.FieldDefinitionNamed(IrregularChannelEditorUserControlModel.RightHazenWilliamsCFieldName);
               break;
            case FrictionMethodTypeEnum.DarcyWeisbach:
               fieldChannel = (IBindingFieldDefinition)editorModel.FieldDefinitionNamed(IrregularChannelEditorUserControlModel.ChannelDarcyWeisbachEFieldName);
               fieldLeft = (IBindingFieldDefinition)editorModel.FieldDefinitionNamed(IrregularChannelEditorUserControlModel.LeftDarcyWeisbachEFieldName);
               fieldRight = (IBindingFieldDefinition)editorModel.FieldDefinitionNamed(IrregularChannelEditorUserControlModel.RightDarcyWeisbachEFieldName);
               break;
            case FrictionMethodTypeEnum.Kutter:
               fieldChannel = (IBindingFieldDefinition)editorModel.FieldDefinitionNamed(IrregularChannelEditorUserControlModel.ChannelKuttersNFieldName);
               fieldLeft = (IBindingFieldDefinition)editorModel.FieldDefinitionNamed(IrregularChannelEditorUserControlModel.LeftKuttersNFieldName);
               fieldRight = (IBindingFieldDefinition)editorModel.FieldDefinitionNamed(IrregularChannelEditorUserControlModel.RightKuttersNFieldName);
               break;
            case FrictionMethodTypeEnum.Manning: // Manning's
            default:
               fieldChannel = (IBindingFieldDefinition)editorModel.FieldDefinitionNamed(IrregularChannelEditorUserControlModel.ChannelManningNFieldName);
               fieldLeft = (IBindingFieldDefinition)editorModel.FieldDefinitionNamed(IrregularChannelEditorUserControlModel.LeftManningNFieldName);
               fieldRight = (IBindingFieldDefinition)editorModel.FieldDefinitionNamed(IrregularChannelEditorUserControlModel.RightManningNFieldName);
               break;
         }
         if (fieldChannel == null) {
            channelRoughness = 0;
         } else {
            channelRoughness = fieldChannel.Value == null ? 0 : Convert.ToDouble(fieldChannel.Value);
         }

         if (fieldLeft == null) {
            leftRoughness = 0;
         } else {
            leftRoughness = fieldLeft.Value == null ? 0 : Convert.ToDouble(fieldLeft.Value);
         }

         if (fieldRight == null) {
            rightRoughness = 0;
         } else {
            rightRoughness = fieldRight.Value == null ? 0 : Convert.ToDouble(fieldRight.Value);
         }
      }

      /// <summary>
      /// Copies the station and elevation values into arrays by row index. The loop runs over the
      /// station count and reads the elevation at the same index, so both fields are expected to
      /// have the same number of rows. Checks run in order (single vertical line, line
      /// intersection, ascending order) and only the first failure is returned. An empty collection
      /// returns an empty string.
      /// </summary>
      private string ValidateForErrors() {
         string errorMsgs = string.Empty;

         IUnitizedField stationField = (IUnitizedField)((CollectionFieldListManagerEditorModelBase)collectionFieldDefinitionControlGeometry.CollectionTableModel).
            CollectionFieldListManager.Field(IrregularChannelEditorUserControlModel.StationFieldName);
         IDictionary stationsDic = stationField.GetValues();
         double[] stations = new Double[stationsDic.Count];

         IUnitizedField elevationField = (IUnitizedField)((CollectionFieldListManagerEditorModelBase)collectionFieldDefinitionControlGeometry.CollectionTableModel).
            CollectionFieldListManager.Field(IrregularChannelEditorUserControlModel.ElevationFieldName);
         IDictionary elevationsDic = elevationField.GetValues();
         double[] elevations = new Double[elevationsDic.Count];

         for (int i = 0; i < stationsDic.Count; i++) {
            stations[i] = stationField.GetDoubleValue(i);
            elevations[i] = elevationField.GetDoubleValue(i);
         }

         if (stations.Length != 0 && elevations.Length != 0) {
            // test all the elements in the collection for problems
            if (IsSingleVerticalLine(stations)) {
               return Support.TextManager.Current["IrregularEditor.Error.SingleVerticalLine"];
            } else {
               double stationIntercept = 0;
               if (IsThereLineIntersection(stations, elevations, out stationIntercept)) {
                  // The message includes the crossing station, already rounded to two decimals by
                  // IsThereLineIntersection.
                  return Support.TextManager.Current["IrregularEditor.Error.LineIntersection", stationIntercept.ToString()];
               } else {
                  if (IsOutOfOrder(stations)) {
                     return Support.TextManager.Current["IrregularEditor.Error.MustBeInAscendingOrder"];
                  }
               }
            }
         }

         return errorMsgs;
      }

      /// <summary>
      /// Checks left, then right, then channel roughness and returns only the first one that is not
      /// above zero, or an empty string if all are positive.
      /// </summary>
      private string ValidateForWarnings() {
         double channelRoughness;
         double leftRoughness;
         double rightRoughness;

         GetBankChannelRoughness(out leftRoughness, out channelRoughness, out rightRoughness);

         if (leftRoughness <= 0) {
            return Support.TextManager.Current["IrregularEditor.Warning.LeftBankRoughnessGreaterThanZero"];
         }

         if (rightRoughness <= 0) {
            return Support.TextManager.Current["IrregularEditor.Warning.RightBankRoughnessGreaterThanZero"];
         }

         if (channelRoughness <= 0) {
            return Support.TextManager.Current["IrregularEditor.Warning.ChannelRoughnessGreaterThanZero"];
         }

         return string.Empty;
      }

      /// <summary>
      /// True when any adjacent pair is not strictly increasing. For example, stations 0, 5, 5 fail
      /// at the pair (5, 5), and 0, 10, 4 fail at (10, 4). Fewer than two stations are never out of
      /// order.
      /// </summary>
      private bool IsOutOfOrder(double[] stations) {
         if (stations.Length > 1) {
            for (int i = 0; i < stations.Length - 1; i++) {
               if (stations[i] >= stations[i + 1]) {
                  return true;
               }
            }

            if (stations[stations.Length - 1] <= stations[0]) {
               return true;
            }
         }

         return false;
      }

      /// <summary>
      /// Matches only the exact two-row case with equal stations, such as [3, 3]. With more rows,
      /// such as [3, 3, 4], the adjacent segments are skipped by the intersection test, so the
      /// ascending-order check reports it instead.
      /// </summary>
      private bool IsSingleVerticalLine(double[] stations) {
         if (stations.Length == 2 && stations[0] == stations[1]) {
            return true;
         }

         return false;
      }

      /// <summary>
      /// Compares each segment i with every later segment j, including the adjacent one. It stops
      /// at the first crossing that CrossingLines reports and returns its station rounded to two
      /// decimals.
      /// </summary>
      private bool IsThereLineIntersection(double[] stations, double[] elevations, out double stationIntercept) {
         double x2 = 0;
         double y2 = 0;
         double x4 = 0;
         double y4 = 0;
         double x3 = 0;
         double y3 = 0;
         double x1 = 0;
         double y1 = 0;
         double ax;
         double ay;
         bool intersect = false;

         stationIntercept = 0;

         for (int i = 0; i < (stations.Length - 1); i++) {
            y1 = elevations[i];
            x1 = stations[i];
            y2 = elevations[i + 1];
            x2 = stations[i + 1];
            for (int j = i + 1; j < (stations.Length - 1); j++) {
               y3 = elevations[j];
               x3 = stations[j];
               y4 = elevations[j + 1];
               x4 = stations[j + 1];

               intersect = Graphics3D.CrossingLines(x1, y1, x2, y2, x3, y3, x4, y4, out ax, out ay);
               if (intersect) {
                  // A crossing is ignored when the two segments share an end station (x2 == x3 or
                  // x1 == x4). Adjacent segments always have x2 == x3, so their shared vertex
                  // never counts. For example, segments (0,10)-(10,0) and (5,0)-(15,10) meet at
                  // station 7.5; if CrossingLines reports that point, neither test matches and 7.5
                  // is returned.
                  if (!(x2 == x3 || x1 == x4)) {
                     ax = Math.Round(ax, 2);
                     ay = Math.Round(ay, 2);
                     stationIntercept = ax;
                     return true;
                  }
               }
            }
         }

         return false;
      }

      /// <summary>
      /// Rebuilds the whole chart: the title, axis captions with display-unit labels, then one
      /// two-point Line series per segment and two point series, with both axes fitted to the data.
      /// </summary>
      private void DrawGraph() {
         NumericPresentationManager manager = ((IrregularChannelEditorUserControlModelBase)UserControlModel).NumericPresentationManager;

         irrSecTChart.Header.Text = Text =  IrregularChannelEditorUserControlModel.GetTitle();

         irrSecTChart.Axes.Bottom.Title.Caption = Support.TextManager.Current["IrregularChannelEditorUserControl.TeeChart.Axis.Caption",
            Support.TextManager.Current["IrregularGutterCrossSection_Station"], 
            manager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.LengthLargeUnit)].DisplayUnit.Label];

         irrSecTChart.Axes.Left.Title.Caption = Support.TextManager.Current["IrregularChannelEditorUserControl.TeeChart.Axis.Caption",
            Support.TextManager.Current["IrregularGutterCrossSection_RelativeElevation"], 
            manager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ElevationRelative)].DisplayUnit.Label];

         int numberOfElements = ((ListManagerEditorModelBase)collectionFieldDefinitionControlGeometry.CollectionTableModel).Count;
         // With zero or one row there is no segment to draw, so the chart is emptied and nothing
         // else runs.
         if (numberOfElements <=1) {
            irrSecTChart.Series.RemoveAllSeries();
            irrSecTChart.Refresh();

            return;
         } 
       
         IDomainElementEditorModel editorModel = IrregularChannelEditorUserControlModel.IrregularSectionOverbankControlModel.DomainEditorModel;        
         // The bank stations come from the overbank control's editor model; they split the section
         // into left bank, channel and right bank for the colouring in IsLineGreen and
         // IsPointGreen.
         IBindingFieldDefinition fieldLeft = (IBindingFieldDefinition)editorModel.FieldDefinitionNamed(IrregularChannelEditorUserControlModel.ChannelTypeLeftBankStationFieldName);
         IBindingFieldDefinition fieldRight = (IBindingFieldDefinition)editorModel.FieldDefinitionNamed(IrregularChannelEditorUserControlModel.ChannelTypeRightBankStationFieldName);

         double leftRoughness;
         double channelRoughness;
         double rightRoughness;
         GetBankChannelRoughness(out leftRoughness, out channelRoughness, out rightRoughness);

         IUnitizedField stationField = (IUnitizedField)((CollectionFieldListManagerEditorModelBase)collectionFieldDefinitionControlGeometry.CollectionTableModel).
            CollectionFieldListManager.Field(IrregularChannelEditorUserControlModel.StationFieldName);
         IUnitizedField elevationField = (IUnitizedField)((CollectionFieldListManagerEditorModelBase)collectionFieldDefinitionControlGeometry.CollectionTableModel).
            CollectionFieldListManager.Field(IrregularChannelEditorUserControlModel.ElevationFieldName);

         NumericFormatter formatter = manager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.LengthLargeUnit)];
         // Station and elevation fields get the display units of the two formatters as working
         // units before their values are read. The bank stations below are parsed in the same
         // station display unit and are compared directly with these station values.
         stationField.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(formatter.DisplayUnit);
         elevationField.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(manager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ElevationRelative)].DisplayUnit);

         //  the friction factor field is optional..
         IUnitizedField frictionField = null;
         // With no friction field name, every per-station resistance stays 0, so in
         // horizontal-segment mode every line and point is drawn red.
         if (!string.IsNullOrEmpty(IrregularChannelEditorUserControlModel.FrictionMethodFieldName)) {
            frictionField = (IUnitizedField)((CollectionFieldListManagerEditorModelBase)collectionFieldDefinitionControlGeometry.CollectionTableModel).
               CollectionFieldListManager.Field(IrregularChannelEditorUserControlModel.FrictionMethodFieldName);
         }

         // A missing bank field or a null value becomes 0. With both banks at 0 and all stations
         // at 0 or above, a point at 0 counts as left bank, while a segment 0→5 counts as right
         // bank.
         double x1 = fieldLeft != null && fieldLeft.Value != null ? formatter.DoubleUnitFromString(formatter.DisplayUnit, fieldLeft.Value.ToString()) : 0;
         double x2 = fieldRight != null && fieldRight.Value != null ? formatter.DoubleUnitFromString(formatter.DisplayUnit, fieldRight.Value.ToString()) : 0;
         // Minima start at +infinity, but maxima start at 0, so the upper axis limit is never
         // below 0.25 even when all values are negative.
         double minStation = double.PositiveInfinity;
         double minElev = double.PositiveInfinity;
         double maxElev = 0;
         double maxStation = 0;

         IDictionary stationsDic = stationField.GetValues();
         double[] stations = new Double[stationsDic.Count];
         IDictionary elevationsDic = elevationField.GetValues();
         double[] elevations = new Double[elevationsDic.Count];
         double[] stationResistance = new Double[stationsDic.Count];
         for (int i = 0; i < stationsDic.Count; i++) {
            stations[i] = stationField.GetDoubleValue(i);
            elevations[i] = elevationField.GetDoubleValue(i);
            if (frictionField != null) {
               stationResistance[i] = frictionField.GetDoubleValue(i);
            } else {
               stationResistance[i] = 0;
            }
         }

         if (stations != null && elevations != null && stationResistance != null) {
            irrSecTChart.Series.RemoveAllSeries();

            ArrayList lineSeries = new ArrayList();

            // Draw lines
            if (stations.Length >= 2) {
               // Each segment gets its own Line series so that it can have its own colour, and the
               // extents are updated from both of its ends.
               for (int i = 0; i < stations.Length - 1; i++) {
                  // get stations
                  double curXStatn = stations[i];
                  double nextXStatn = stations[i + 1];

                  // get elevations
                  double curYStatn = elevations[i];
                  double nextYStatn = elevations[i + 1];

                  // re-determine min/max's

                  minStation = curXStatn < minStation ? curXStatn : minStation;
                  minStation = nextXStatn < minStation ? nextXStatn : minStation;
                  minElev = curYStatn < minElev ? curYStatn : minElev;
                  minElev = nextYStatn < minElev ? nextYStatn : minElev;

                  maxStation = curXStatn > maxStation ? curXStatn : maxStation;
                  maxStation = nextXStatn > maxStation ? nextXStatn : maxStation;
                  maxElev = curYStatn > maxElev ? curYStatn : maxElev;
                  maxElev = nextYStatn > maxElev ? nextYStatn : maxElev;

                  // draw lines
                  Line line = new Line(irrSecTChart.Chart);
                  line.Pointer.Visible = false;
                  line.LinePen.Width = 2;                  
                  // The segment's colour uses the resistance at both of its stations plus the bank
                  // stations and bank roughness values read above.
                  line.Color = IsLineGreen(curXStatn, nextXStatn, stationResistance[i], stationResistance[i + 1], x1, x2, leftRoughness, channelRoughness, rightRoughness) ? Color.Green : Color.Red;

                  double[] x = new double[] { curXStatn, nextXStatn };
                  double[] y = new double[] { curYStatn, nextYStatn };
                  line.Add(x, y);
                  lineSeries.Add(line);
               }

               // Add line series
               foreach (Line series in lineSeries) {
                  irrSecTChart.Series.Add(series);
               }

               // The points are added as separate series after all the line series.
               DrawChartPoints(stations, elevations, stationResistance, x1, x2, leftRoughness, channelRoughness, rightRoughness);

               // Pads both axes by 0.25 in display units. For example, stations 0 to 20 and
               // elevations 2 to 8 give a bottom axis of -0.25 to 20.25 and a left axis of 1.75 to
               // 8.25.
               irrSecTChart.Axes.Left.SetMinMax(minElev - 0.25, maxElev + 0.25);
               irrSecTChart.Axes.Bottom.SetMinMax(minStation - 0.25, maxStation + 0.25);                        
            }
         }
      }

      /// <summary>
      /// Splits the rows into a green series and a red series of small circles using IsPointGreen.
      /// A series with no points is not added to the chart.
      /// </summary>
      private void DrawChartPoints(double[] stations, double[] elevations, double[] stationRoughnessCoefficients, double leftBankStation, double rightBankStation, double leftRoughness, double channelRoughness, double rightRoughness) {
         Points pointsGreen = new Points();
         Points pointsRed = new Points();

         pointsGreen.Pointer.Style = Steema.TeeChart.Styles.PointerStyles.Circle;
         pointsGreen.Pointer.Color = Color.Green;
         pointsGreen.Pointer.HorizSize = 3;
         pointsGreen.Pointer.VertSize = 3;

         pointsRed.Pointer.Style = Steema.TeeChart.Styles.PointerStyles.Circle;
         pointsRed.Pointer.Color = Color.Red;
         pointsRed.Pointer.HorizSize = 3;
         pointsRed.Pointer.VertSize = 3;

         for (int i = 0; i < stations.Length; i++) {
            if (IsPointGreen(stations[i], stationRoughnessCoefficients[i], leftBankStation, rightBankStation, leftRoughness, channelRoughness, rightRoughness)) {
               pointsGreen.Add(stations[i], elevations[i]);
            } else {
               pointsRed.Add(stations[i], elevations[i]);
            }
         }

         if (pointsGreen.Count > 0) {
            irrSecTChart.Series.Add(pointsGreen);
         }

         if (pointsRed.Count > 0) {
            irrSecTChart.Series.Add(pointsRed);
         }
      }

      /// <summary>
      /// In single-roughness mode every segment is green. In horizontal-segment mode both end
      /// resistances must be above zero. Otherwise bank rules apply: a segment starting left of the
      /// left bank and ending at or before it uses left roughness; one ending right of the right
      /// bank and starting at or after it uses right roughness; anything else uses channel
      /// roughness, including a segment that straddles a bank. With banks at 10 and 30: 5→10 is
      /// left, 10→15 and 25→30 are channel, and 30→35 is right.
      /// </summary>
      private bool IsLineGreen(double x1, double x2, double stationRoughness1, double stationRoughness2, double leftBankStation, double rightBankStation, double leftRoughness, double channelRoughness, double rightRoughness) {
         if (IrregularChannelEditorUserControlModel.GetCurrentRoughtnessTypeValue() == IrregularChannelEditorUserControlModel.SingleRoughnessTypeID) {
            return true;
         } else if (IrregularChannelEditorUserControlModel.GetCurrentRoughtnessTypeValue() == IrregularChannelEditorUserControlModel.HorizontalSegmentTypeID) {
            return IsHorizontalSegmentGreen(stationRoughness1, stationRoughness2);
         } else {
            if (x1 < leftBankStation && x2 <= leftBankStation) {
               return leftRoughness > 0;
            } else if (x2 > rightBankStation && x1 >= rightBankStation) {
               return rightRoughness > 0;
            } else {
               return channelRoughness > 0;
            }
         }
      }

      private bool IsHorizontalSegmentGreen(double stationRoughness1, double stationRoughness2) {
         return (stationRoughness1 > 0 && stationRoughness2 > 0);
      }

      /// <summary>
      /// Same modes as IsLineGreen, but a point exactly on a bank station belongs to that bank.
      /// With a left bank at 10, station 10 uses left roughness, while a segment starting there
      /// uses channel roughness.
      /// </summary>
      private bool IsPointGreen(double station, double stationRoughnessCoefficient, double leftBankStation, double rightBankStation, double leftRoughness, double channelRoughness, double rightRoughness) {
         if (IrregularChannelEditorUserControlModel.GetCurrentRoughtnessTypeValue() == IrregularChannelEditorUserControlModel.SingleRoughnessTypeID) {
            return true;
         } else if (IrregularChannelEditorUserControlModel.GetCurrentRoughtnessTypeValue() == IrregularChannelEditorUserControlModel.HorizontalSegmentTypeID) {
            return IsHorizontalSegmentPointGreen(stationRoughnessCoefficient);
         } else {
            if (station <= leftBankStation) {
               return leftRoughness > 0;
            } else if (station >= rightBankStation) {
               return rightRoughness > 0;
            } else {
               return channelRoughness > 0;
            }
         }
      }

      private bool IsHorizontalSegmentPointGreen(double stationRoughnessCoefficient) {
         return (stationRoughnessCoefficient > 0);
      }

      /// <summary>
      /// Casts UserControlModel on every access; a model of another type makes the cast throw.
      /// </summary>
      private IrregularChannelEditorUserControlModelBase IrregularChannelEditorUserControlModel {
         get {
            return (IrregularChannelEditorUserControlModelBase)UserControlModel;
         }
      }

      /// <summary>
      /// Reacts only to rows being added or removed; other change types are ignored here, and cell
      /// edits arrive through FlexGridControl_AfterGlobalEdit. The grid's HandleLeave runs before
      /// Commit, followed by the overbank refresh, validation and a redraw.
      /// </summary>
      private void GeometryCollection_ItemsChanged(object aobject, ItemsChangedEventArgs e) {
         switch (e.ItemChangeType) {
            case ItemChangeType.ItemsAdded:
            case ItemChangeType.ItemsRemoved:
               collectionFieldDefinitionControlGeometry.HandleLeave();
               collectionFieldDefinitionControlGeometry.CollectionTableModel.Commit();
               if (IrregularChannelEditorUserControlModel.SupportOverBankType) {
                  irregularSectionOverbankControl.RefreshUserControl();
               }
               ValidateInput();
               DrawGraph();
               break;
         }
      }

      /// <summary>
      /// Deletes the selected rows and commits the collection. Then, if overbank types are
      /// supported, it clears any bank station that no longer matches a remaining station.
      /// </summary>
      private void collectionEditorToolbarUserControl_DeleteClicked(object sender, EventArgs e) {
         collectionFieldDefinitionControlGeometry.FlexGridControl.DeleteSelectedItems();
         collectionFieldDefinitionControlGeometry.CollectionTableModel.Commit();

         // do an extra check here to see that the delete did not take out the current left and right banks
         if (IrregularChannelEditorUserControlModel.SupportOverBankType) {
            NumericPresentationManager manager = ((IrregularChannelEditorUserControlModelBase)UserControlModel).NumericPresentationManager;

            SelectableCollectionElementTableEditorModelBase geometrySectionCollection = (SelectableCollectionElementTableEditorModelBase)((IBindingFieldDefinition)IrregularChannelEditorUserControlModel.DomainElementEditorModel.FieldDefinitionNamed(IrregularChannelEditorUserControlModel.IrregularChannelCollectionListFieldName)).Value;
            ICollectionFieldListManager fieldListManager = geometrySectionCollection.CollectionFieldListManager;
            IUnitizedField stationsField = (IUnitizedField)fieldListManager.Field(IrregularChannelEditorUserControlModel.StationFieldName);
            IBindingFieldDefinition fieldRight = (IBindingFieldDefinition)IrregularChannelEditorUserControlModel.DomainElementEditorModel.FieldDefinitionNamed(IrregularChannelEditorUserControlModel.ChannelTypeRightBankStationFieldName);
            IBindingFieldDefinition fieldLeft = (IBindingFieldDefinition)IrregularChannelEditorUserControlModel.DomainElementEditorModel.FieldDefinitionNamed(IrregularChannelEditorUserControlModel.ChannelTypeLeftBankStationFieldName);

            // The bank values are parsed using the station field's storage unit and compared with
            // the raw stored station values by exact double equality. A null bank becomes NaN,
            // which never equals any station, so it is set to null again. For example, with
            // stations 0, 10, 20, 30 and banks at 10 and 30, deleting the row at 30 clears only
            // the right bank.
            NumericFormatter formatter = manager[((IDomainField)stationsField).FieldType.NumericFormatterName];
            Unit dispUnit = UnitConversionManager.Current.UnitAt(stationsField.StorageUnitIndex);
            double valFlowRight = fieldRight.Value != null ? formatter.DoubleUnitFromString(dispUnit, fieldRight.Value.ToString()) : double.NaN;
            double valFlowLeft = fieldLeft.Value != null ? formatter.DoubleUnitFromString(dispUnit, fieldLeft.Value.ToString()) : double.NaN;

            bool rightValid = false;
            bool leftValid = false;

            IDictionaryEnumerator stationsEnum = stationsField.GetValues().GetEnumerator();
            while (stationsEnum.MoveNext()) {
               if ((double)stationsEnum.Value == valFlowRight) {
                  rightValid = true;
               }
               if ((double)stationsEnum.Value == valFlowLeft) {
                  leftValid = true;
               }
            }

            if (!leftValid) {
               fieldLeft.Value = null;
            }

            if (!rightValid) {
               fieldRight.Value = null;
            }
         }
      }

      private void collectionEditorToolbarUserControl_ReportClicked(object sender, EventArgs e) {
         // The report measures text through this control's Graphics. It is disposed in the finally
         // block whether or not launching the report throws.
         Graphics g = CreateGraphics();
         IrregularChannelEditorUserControlModel.MeasureStringDelegate = new MeasureStringDelegate(g.MeasureString);

         try {
            IrregularChannelEditorUserControlModel.LaunchIrregularSectionReport(this.irrSecTChart, this.Text);
         } finally {
            g.Dispose();
         }
      }

      /// <summary>
      /// Only the button tagged "Help", added in InitializeVisually, is acted on here; clicks on
      /// other buttons are ignored.
      /// </summary>
      private void ToolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e) {
         string tag = (string)e.Button.Tag;
         if (tag == "Help") {
            HtmlHelp.ShowHelp(this, HelpWindowType.ElementEditorUserControl, "9999");
         }
      }

      /// <summary>
      /// Also wired to the grid's FormatChanged in the designer, so a format change revalidates and
      /// redraws only when overbank types are supported.
      /// </summary>
      private void irregularSectionOverbankControl_ValueChanged(object sender, EventArgs e) {
         if (IrregularChannelEditorUserControlModel.SupportOverBankType) {
            ValidateInput();
            DrawGraph();
         }
      }

      /// <summary>
      /// Any grid edit revalidates first and then redraws, so the status bar and the chart show the
      /// same data.
      /// </summary>
      private void FlexGridControl_AfterGlobalEdit(GlobalEditEventArgs e) {
         ValidateInput();
         DrawGraph();
      }
   }
}
