/*
 * Paints a sparkline of one element's results over time in a flex table cell, builds the tooltip
 * showing that series' rounded value range, and opens the dialog that sets a column's sparkline
 * range. DrawSparkline first rebuilds the column's axes and series if the active scenario has
 * changed, then reads the row's x and y values. It compares their extremes with the configured
 * limits, and GetSparklineCoordinates then picks a flat, clipped or coloured-overflow drawing. It
 * ends by drawing a time-step marker over the returned points. The entry points store the table
 * form model in m_flexTableFormModel, and the Project property and every helper that uses it read
 * from that field, so an entry point must run first. The graph model that builds axes and series
 * is given separately through SetGraphModel.
 */
using System;

using System.Drawing;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Adapting;
using System.Collections;
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using System.Windows.Forms;
using Syrofen.Mapping.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Domain;
using Syrofen.Mapping.Forms;
using Syrofen.Mapping.Library;
using Syrofen.Framework.Windows.Forms.Application;
using FlexTableFormModel = Syrofen.Framework.Windows.Forms.Application.FlexTableFormModel;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Mapping.Support
{
    public partial class Sparkline : ISparklineRenderer
    {
        /// <summary>
        /// Table form model handed to the last entry point. The private Project property reads the
        /// current project from it, so it has to be set before anything uses Project.
        /// </summary>
        FlexTableFormModel m_flexTableFormModel;
        /// <summary>
        /// Graph model given through SetGraphModel. While it is null, InitializeSparklineFeature
        /// only records the scenario id and leaves the axes and series model as they are.
        /// </summary>
        DomainGraphModel m_graphModel;
        /// <summary>
        /// Subclasses can override this to false, which keeps the vertical time-step line but drops
        /// the dot drawn where that line meets the sparkline.
        /// </summary>
        protected virtual bool DrawTimeStepIndicatorTick { get { return true; } }
        /// <summary>
        /// Draws sparkline for each cell
        /// </summary>
        /// <param name="bounds">
        /// cell bounds. I removed the margins from the cell bounds so that 
        /// sparkline drawing routines don't have to take care about the margin
        /// </param>
        /// <returns>true if drawing was performed; otherwise false</returns>
        public virtual bool DrawSparkline(
            Graphics graphics, Rectangle bounds, int rowIndex,
            SparklineSettings sparklineSettings, bool ifShowOutOfRangeSparkline, IDomainElementEditorModel tableModel, ColumnDefinition colDef, FlexTableFormModel flexTableFormModel,
            DrawingColor sparklineMaxColor, DrawingColor sparklineMinColor)
        {
            // Stores the flexTableFormModel argument first, so the project is read from the
            // table that is being painted now.
            m_flexTableFormModel = flexTableFormModel;
            // The cast assumes the table's current project is a domain project; the scenario
            // manager and the time-step lookup both come from it.
            IDomainProject domainProject = (IDomainProject)m_flexTableFormModel.CurrentProject;
            double[] xValues, yValues;

            // The settings remember the scenario they were built for. When that differs from the
            // active one, axes and series are rebuilt before reading. For example, switching from
            // scenario 3 to 5 triggers one rebuild on the next paint, and later paints with 5 skip
            // it.
            if (domainProject.DomainDataSet.ScenarioManager.ActiveScenarioID != colDef.SparklineSettings.SparklineScenarioID)
            {
                int elementTypeID = tableModel.ElementTypeID;
                InitializeSparklineFeature(domainProject, elementTypeID, colDef);
            }

            // The series model is pointed at this row's element before reading. For rows outside
            // the table, both outputs come back null and the cell is left undrawn.
            getSparklineYCoordinateValues(rowIndex, sparklineSettings, out xValues, out yValues, tableModel);
            if (xValues == null || yValues == null)
                return false;

            // Nothing is drawn for an empty series or a NaN first time. A NaN first value also
            // stops drawing, except for SCADA series, which may begin with NaN values and are
            // still passed on.
            if (yValues.Length == 0 ||
                double.IsNaN(xValues[0]) ||
                (double.IsNaN(yValues[0]) && !(sparklineSettings.GraphSeriesModel is SCADAGraphSeriesModel)))
                return false;

            // One pen is shared by all the drawing helpers below. They reset it to dark blue and
            // recolour it for parts above or below the limits.
            Pen sparklinePen = new Pen(Color.DarkBlue, 2f);
            // The data's own extremes decide overflow and underflow. They are also the vertical
            // scale when the user has set no limits and when out-of-range data is shown in full.
            float maxLocalInputData =
                (float)SparklineLibrary.getMaxData(yValues);
            float minLocalInputData =
                (float)SparklineLibrary.getMinData(yValues);

            // Without user limits the range equals the data extremes, so neither overflow nor
            // underflow can be true.
            float maxYCoordinateValue = maxLocalInputData;
            float minYCoordinateValue = minLocalInputData;

            // The stored limits are converted by getValueInDisplayUnit. It gives NaN when the
            // field is not unitized or has no numeric formatter, and every comparison against NaN
            // below is false.
            if (sparklineSettings.isMaxValueSpecified)
                maxYCoordinateValue = (float)getValueInDisplayUnit(sparklineSettings.MaxValue, colDef);

            if (sparklineSettings.isMinValueSpecified)
                minYCoordinateValue = (float)getValueInDisplayUnit(sparklineSettings.MinValue, colDef);

            // An inverted range, with the minimum above the maximum, draws nothing unless the user
            // chose to show out-of-range data.
            if (minYCoordinateValue > maxYCoordinateValue && !ifShowOutOfRangeSparkline)
                return false;

            PointF[] coordinatePoints = null;
            // For example, data from 2 to 12 with limits 0 to 10 gives overflow true and underflow
            // false, because only the top of the data passes a limit.
            bool ifSparklineValueOverflow = maxLocalInputData > maxYCoordinateValue ? true : false;
            bool ifSparklineValueUnderflow = minLocalInputData < minYCoordinateValue ? true : false;

            // Draws the line and returns its points in cell coordinates. The time-step marker uses
            // those points to find the line's height at the active step.
            coordinatePoints = GetSparklineCoordinates(graphics, bounds, sparklineSettings, ifShowOutOfRangeSparkline, sparklineMaxColor, sparklineMinColor,
                xValues, yValues, sparklinePen, maxLocalInputData, minLocalInputData, maxYCoordinateValue,
                minYCoordinateValue, ifSparklineValueOverflow, ifSparklineValueUnderflow);

            if (sparklineSettings.GraphSeriesModel is SCADAGraphSeriesModel)
            {
                // For a SCADA series, a two-point result whose both heights are NaN counts as
                // nothing drawn. In that case the marker is skipped and false is returned.
                if (coordinatePoints.Length == 2 && double.IsNaN(coordinatePoints[0].Y) && double.IsNaN(coordinatePoints[1].Y))
                    return false;
            }

            //draw time step indicator...
            DrawTimeStepIndicator(graphics, bounds, coordinatePoints);
            return true;
        }

        
        /// <summary>
        /// Shows the sparkline properties form.  
        /// </summary>
        /// <param name="sparklineSettings">GraphSeriesModel and the Field definition are part of SparklineSettings</param>
        public virtual void ShowSparklinePropertiesForm(IDomainApplicationModel applicationModel, SparklineSettings sparklineSettings, Syrofen.Support.Support.IField field, bool isResetRange, int elementTypeID)
        {
            // Every call builds a new definition manager, editor model and form model, so nothing
            // is kept between dialogs.
            IDomainProject domainProject = (IDomainProject)applicationModel.ProjectManager.CurrentProject;
            SparklineDefinitionManager sparklineDefinitionManager = new SparklineDefinitionManager(10, new SymbologyDefinitionsManager((IMappingApplicationModel)applicationModel, (IMappingProject)domainProject));
            SparklinePropertiesEditorModel sparklinePropertiesEditorModel = new SparklinePropertiesEditorModel(sparklineDefinitionManager, "SparklinePropertiesEditorModel", applicationModel, domainProject, field, elementTypeID);

            SparklinePropertiesFormModel sparklinePropertiesFormModel = new SparklinePropertiesFormModel(applicationModel, sparklinePropertiesEditorModel, field);

            SparklinePropertiesForm sparklineForm = new SparklinePropertiesForm(sparklinePropertiesFormModel);
            // This overload serves the quick-graph path. It labels the form with the field's
            // label, seeds only the range limits, and leaves out the out-of-range flag and the
            // colours.
            sparklineForm.InitializeForQuickGraphSettings(field.Label);
            
            // The form starts from the current settings, so cancelling leaves the limits exactly
            // as they were.
            sparklineForm.IsMinValueSpecified = sparklineSettings.isMinValueSpecified;
            sparklineForm.IsMaxValueSpecified = sparklineSettings.isMaxValueSpecified;
            sparklineForm.SparklineMinValue = sparklineSettings.MinValue;
            sparklineForm.SparklineMaxValue = sparklineSettings.MaxValue;

            // The dialog is shown owned by the application window. On OK the same settings object
            // is changed in place, so the caller sees the new limits without a return value.
            if (FormLibrary.ShowDialog(sparklineForm, applicationModel.UserInterface.OwnerWindow, false) == DialogResult.OK)
            {
                sparklineSettings.isEnabled = true;
                sparklineSettings.MinValue = sparklineForm.SparklineMinValue;
                sparklineSettings.MaxValue = sparklineForm.SparklineMaxValue;
                sparklineSettings.isMinValueSpecified = sparklineForm.IsMinValueSpecified;
                sparklineSettings.isMaxValueSpecified = sparklineForm.IsMaxValueSpecified;
            }
            else
            {
                // On cancel the sparkline is switched off, except when the dialog was opened only
                // to reset the range; then the earlier enabled state is kept.
                if (!isResetRange)
                    sparklineSettings.isEnabled = false;
            }
        }


        /// <summary>
        /// Shows the sparkline properties form.  
        /// </summary>
        public virtual void ShowSparklinePropertiesForm(ColumnDefinition acolumnDef, bool isResetRange, int elementTypeID, FlexTableFormModel flexTableFormModel)
        {
            // Set first, because SaveSparklineAsDefault reads the project through this field.
            m_flexTableFormModel = flexTableFormModel;

            IApplicationModel applicationModel = m_flexTableFormModel.FlexTableApplicationModel;
            // The column is expected to hold a result field definition; the as-cast gives null for
            // any other kind.
            Syrofen.Support.Support.IField field = (acolumnDef.FieldDefinition as ResultFieldDefinitionBase).GetResultField();
            IDomainProject domainProject = (IDomainProject)m_flexTableFormModel.CurrentProject;
            SparklineDefinitionManager sparklineDefinitionManager = new SparklineDefinitionManager(10, new SymbologyDefinitionsManager((IMappingApplicationModel)applicationModel, (IMappingProject)domainProject));
            SparklinePropertiesEditorModel sparklinePropertiesEditorModel = new SparklinePropertiesEditorModel(sparklineDefinitionManager, "Sparkline Properties Form", (IDomainApplicationModel)applicationModel, domainProject, field, elementTypeID);

            SparklinePropertiesFormModel sparklinePropertiesFormModel = new SparklinePropertiesFormModel(applicationModel, sparklinePropertiesEditorModel, field);

            SparklinePropertiesForm sparklineForm = new SparklinePropertiesForm(sparklinePropertiesFormModel);

            sparklineForm.IsMinValueSpecified = acolumnDef.SparklineSettings.isMinValueSpecified;
            sparklineForm.IsMaxValueSpecified = acolumnDef.SparklineSettings.isMaxValueSpecified;
            sparklineForm.SparklineMinValue = acolumnDef.SparklineSettings.MinValue;
            sparklineForm.SparklineMaxValue = acolumnDef.SparklineSettings.MaxValue;
            // Besides the limits, the form is seeded with the column's out-of-range flag and with
            // the colours from the global user options.
            sparklineForm.IfShowOutOfRangeSparkline = acolumnDef.SparklineSettings.ifShowOutOfRangeSparkline;
            sparklineForm.SparklineMaxColor = domainProject.ProjectManager.ApplicationModel.UserOptions.SparklineMaxColor;
            sparklineForm.SparklineMinColor = domainProject.ProjectManager.ApplicationModel.UserOptions.SparklineMinColor;

            // The form is shown without an owner window, unlike the quick-graph overload.
            if (sparklineForm.ShowDialog() == DialogResult.OK)
            {
                acolumnDef.SparklineSettings.isEnabled = true;
                acolumnDef.SparklineSettings.MinValue = sparklineForm.SparklineMinValue;
                acolumnDef.SparklineSettings.MaxValue = sparklineForm.SparklineMaxValue;
                acolumnDef.SparklineSettings.isMinValueSpecified = sparklineForm.IsMinValueSpecified;
                acolumnDef.SparklineSettings.isMaxValueSpecified = sparklineForm.IsMaxValueSpecified;
                acolumnDef.SparklineSettings.ifShowOutOfRangeSparkline = sparklineForm.IfShowOutOfRangeSparkline;
                // The colours go to the global user options and so affect every sparkline. The
                // limits stay on this column. The column is then rebuilt for the active scenario
                // so the next paint uses fresh axes.
                SaveSparklineAsDefault(sparklineForm.SparklineMaxColor, sparklineForm.SparklineMinColor);
                InitializeSparklineFeature(domainProject, elementTypeID, acolumnDef);
            }
            else
            {
                // Cancel has the same rule as the other overload: the sparkline is disabled unless
                // this was a range reset.
                if (!isResetRange)
                    acolumnDef.SparklineSettings.isEnabled = false;
            }
        }
        
        public virtual void getSparklineYCoordinateValues(int rowIndex, SparklineSettings sparklineSettings, out double[] xValues, out double[] yValues,IDomainElementEditorModel tableModel)
        {
            // Rows outside 0..Count-1, such as the new-row line, have no element. Null outputs
            // tell callers that nothing can be drawn.
            if (rowIndex < 0 || rowIndex >= tableModel.Count)
            {
                xValues = null;
                yValues = null;
                return;
            }

            // One series model serves the whole column. It is retargeted to this row's element id
            // before each read, so the values belong to this row and the last row read stays set.
            int id = tableModel.ElementIdAt(rowIndex);
            sparklineSettings.GraphSeriesModel.Id = id;
            // Extended models return x and y together, and SCADA models use their sparkline
            // reader. Other models read each axis through its field definition, and the result is
            // cast to double arrays.
            if (sparklineSettings.GraphSeriesModel is IGraphSeriesModelEx)
            {
                if (sparklineSettings.GraphSeriesModel is ISCADAGraphSeriesModel)
                    (sparklineSettings.GraphSeriesModel as ISCADAGraphSeriesModel).GetGraphSeriesValuesSparkline(sparklineSettings.GraphFieldDefinitionX, sparklineSettings.GraphFieldDefinitionY, out xValues, out yValues);
                else
                    (sparklineSettings.GraphSeriesModel as IGraphSeriesModelEx).GetGraphSeriesValues(sparklineSettings.GraphFieldDefinitionX, sparklineSettings.GraphFieldDefinitionY, out xValues, out yValues);
            }
            else
            {
                xValues = (double[])sparklineSettings.GraphFieldDefinitionX.GetValues(sparklineSettings.GraphSeriesModel);
                yValues = (double[])sparklineSettings.GraphFieldDefinitionY.GetValues(sparklineSettings.GraphSeriesModel);
            }
        }

        public virtual string HandleSparklineCellToolTip(int colIndex, int rowIndex, ColumnDefinition colDef, IDomainElementEditorModel tableModel, FlexTableFormModel flexTableFormModel)
        {
            // Stored first, because the Project property on the next line reads it.
            m_flexTableFormModel = flexTableFormModel;

            // Both entries stay NaN when the column is not a result field or its field type has no
            // formatter name; the tooltip then shows the no-data text.
            double[] minMaxRange = { double.NaN, double.NaN };
            NumericPresentationManager numericPresentationManager = Project.NumericPresentationManager;

            if (colDef.FieldDefinition is ResultFieldDefinitionBase)
            {
                Syrofen.Domain.IDomainField field = (Syrofen.Domain.IDomainField)(colDef.FieldDefinition as ResultFieldDefinitionBase).GetResultField();

                string numericFormatterName = field.FieldType.NumericFormatterName;
                if (numericFormatterName != null)
                {
                    NumericFormatter numericFormatter = numericPresentationManager[numericFormatterName];
                    // The range is rounded to the formatter's decimal digits. For example, with 2
                    // digits a minimum of 3.14159 shows as 3.14.
                    int digits = numericFormatter.DecimalDigits;

                    double[] xValues, yValues;
                    // The values are read the same way as for painting, so the tooltip range
                    // matches the data the line is drawn from.
                    getSparklineYCoordinateValues(rowIndex, colDef.SparklineSettings, out xValues, out yValues, tableModel);
                    double maxLocalCellvalue = SparklineLibrary.getMaxData(yValues);
                    double minLocalCellvalue = SparklineLibrary.getMinData(yValues);

                    minMaxRange[0] = System.Math.Round(minLocalCellvalue, digits);
                    minMaxRange[1] = System.Math.Round(maxLocalCellvalue, digits);
                }
            }

            // A non-empty cell value is put in front as "Value: x, ". For example, value 4.2 gives
            // "Value: 4.2, " before the range text.
            String displayText = GetColumnValue(colDef, rowIndex);
            string returntext = (displayText != "" && displayText != null) ? "Value: " + displayText + ", " : "";

            string rangeString = String.Empty;
            // If either bound is missing, both placeholders of the range text are filled with the
            // short no-data text.
            if (double.IsNaN(minMaxRange[0]) || double.IsNaN(minMaxRange[1]))
                rangeString = returntext + string.Format(TextManager.Current["hfwfx.Range"], TextManager.Current["NoDataAvailable_ShortText"], TextManager.Current["NoDataAvailable_ShortText"]);
            else
                rangeString = returntext + string.Format(TextManager.Current["hfwfx.Range"], minMaxRange[0], minMaxRange[1]);

            return rangeString;
        }

        protected virtual PointF[] GetSparklineCoordinates(Graphics graphics, Rectangle bounds, SparklineSettings sparklineSettings, bool ifShowOutOfRangeSparkline, DrawingColor sparklineMaxColor, DrawingColor sparklineMinColor,
            double[] xValues, double[] yValues, Pen sparklinePen, float maxLocalInputData,
            float minLocalInputData, float maxYCoordinateValue, float minYCoordinateValue, bool ifSparklineValueOverflow, bool ifSparklineValueUnderflow)
        {
            PointF[] coordinatePoints;
            // A single sample, or data whose extremes are equal, is drawn as a flat line across
            // the whole cell.
            if (xValues.Length == 1 || maxLocalInputData == minLocalInputData)
            {
                // When flat data lies beyond a limit and out-of-range display is off, a flat line
                // at the value's scaled height is returned but not drawn. This lets the time-step
                // marker still find a height.
                if (ifSparklineValueOverflow || ifSparklineValueUnderflow)
                    if (!ifShowOutOfRangeSparkline)
                    {
                        coordinatePoints = getStraightLineCoordinates(bounds, (float)yValues[0], maxYCoordinateValue, minYCoordinateValue);
                        return coordinatePoints;
                    }

                // Otherwise the flat line is drawn. Its height follows the value only when at
                // least one limit was set by the user.
                coordinatePoints = DrawSparklineForConstantYValues(graphics, bounds, sparklinePen, yValues, maxYCoordinateValue, minYCoordinateValue, ifSparklineValueOverflow,
                    ifSparklineValueUnderflow, sparklineSettings.isMaxValueSpecified || sparklineSettings.isMinValueSpecified, sparklineMaxColor, sparklineMinColor);
            }
            else
                coordinatePoints = DrawSparklineForVariousYValues(graphics, bounds, sparklinePen, xValues, yValues, maxYCoordinateValue, minYCoordinateValue, maxLocalInputData,
                    minLocalInputData, ifSparklineValueOverflow, ifSparklineValueUnderflow, ifShowOutOfRangeSparkline, sparklineMaxColor, sparklineMinColor);
            return coordinatePoints;
        }

        protected virtual string GetColumnValue(ColumnDefinition colDef, int rowIndex)
        {
            // Subclasses can override this to change the value text in the tooltip. The cell value
            // is turned into text with ToString.
            return colDef.GetValueAt(rowIndex).ToString();
        }

        protected void SetFlexTableFormModel(FlexTableFormModel flexTableFormModel)
        {
            m_flexTableFormModel = flexTableFormModel;
        }

        /// <summary>
        /// This must be called before InitializeSparklineFeature for the column to get axes and a
        /// series model.
        /// </summary>
        protected void SetGraphModel(DomainGraphModel graphModel)
        {
            m_graphModel = graphModel;
        }

        protected FlexTableFormModel FlexTableFormModel
        {
            get
            {
                return m_flexTableFormModel;
            }
        }

        protected DomainGraphModel GraphModel
        {
            get
            {
                return m_graphModel;
            }
        }

        /// <summary>
        /// Points the column's sparkline at the active scenario: its scenario id, the time axis, the
        /// column's result field and one series model, which each row points at its element before
        /// reading. The axes and series come from the graph model that SetGraphModel gives.
        /// </summary>
        protected virtual void InitializeSparklineFeature(IDomainProject domainProject, int elementTypeID, ColumnDefinition colDef)
        {
            // Reads the scenario object for the active id so its id, time axis and series all come
            // from the same scenario.
            IScenario scenario = (IScenario)domainProject.DomainDataSet.ScenarioManager.Element(domainProject.DomainDataSet.ScenarioManager.ActiveScenarioID);
            // Recorded before the early return, so DrawSparkline does not call this again until
            // the active scenario changes, even when no graph model is set.
            colDef.SparklineSettings.SparklineScenarioID = scenario.Id;

            // Only result field columns with a graph model get new axes. Other columns keep the
            // axes and series they already have.
            if (GraphModel == null || !(colDef.FieldDefinition is ResultFieldDefinitionBase))
            {
                return;
            }

            // The x axis is time for the scenario, and the y axis is the column's result field;
            // the series model is built from both.
            IField field = ((ResultFieldDefinitionBase)colDef.FieldDefinition).GetResultField();
            IGraphFieldDefinition fdX = GraphModel.NewXAxisTimeGraphFieldDefinition(scenario);
            IGraphFieldDefinition fdY = GraphModel.NewYAxisGraphFieldDefinition(field);
            colDef.SparklineSettings.GraphFieldDefinitionX = fdX;
            colDef.SparklineSettings.GraphFieldDefinitionY = fdY;
            colDef.SparklineSettings.GraphSeriesModel = GraphModel.NewGraphSeriesModel(scenario, field, null, fdX, fdY);
        }


        #region private methods
        private void SaveSparklineAsDefault(DrawingColor sparklineMaxColor, DrawingColor sparklineMinColor)
        {
            // Reads the options through Project, so m_flexTableFormModel must already be set, as
            // the column overload of the dialog does.
            IGlobalUserOptions userOptions = Project.ProjectManager.ApplicationModel.UserOptions;

            userOptions.SparklineMaxColor = sparklineMaxColor;
            userOptions.SparklineMinColor = sparklineMinColor;
        }

        private NumericFormatter getNumericFormatter(ColumnDefinition colDef)
        {
            // Returns null both for columns that are not result fields and for field types without
            // a formatter name.
            NumericPresentationManager NumericManager = Project.NumericPresentationManager;
            if (colDef.FieldDefinition is ResultFieldDefinitionBase)
            {
                Syrofen.Domain.IDomainField field = (Syrofen.Domain.IDomainField)(colDef.FieldDefinition as ResultFieldDefinitionBase).GetResultField();

                string numericFormatterName = field.FieldType.NumericFormatterName;
                if (numericFormatterName != null)
                {
                    NumericFormatter numericFormatter = NumericManager[numericFormatterName];
                    return numericFormatter;
                }
                return null;
            }
            return null;
        }

        private double getValueInDisplayUnit(double storageValue, ColumnDefinition colDef)
        {
            NumericFormatter numericFormatter = getNumericFormatter(colDef);
            // The column is expected to hold a result field definition; the as-cast gives null
            // otherwise.
            Syrofen.Support.Support.IField resultField = (colDef.FieldDefinition as ResultFieldDefinitionBase).GetResultField();
            // Only unitized fields with a formatter are converted, from the field's storage unit
            // to the formatter's display unit. Every other case returns NaN.
            if (resultField is IUnitizedField && numericFormatter != null)
            {
                Unit storageUnit = UnitConversionManager.Current.UnitAt(((IUnitizedField)resultField).StorageUnitIndex);
                NumericConversionHandler numericConversionHandler = new NumericConversionHandler(storageUnit, numericFormatter);
                double DisplayValue = numericConversionHandler.ViewDoubleFromStorageDouble(storageValue);
                return DisplayValue;
            }
            return double.NaN;
        }

        private PointF[] DrawSparklineForVariousYValues(Graphics graphics, Rectangle bounds, Pen sparklinePen, double[] xValues, double[] yValues, float maxYCoordinateValue,
            float minYCoordinateValue, float maxLocalInputData, float minLocalInputData, bool ifSparklineValueOverflow, bool ifSparklineValueUnderflow, bool ifShowOutOfRangeSparkline, DrawingColor maxColor, DrawingColor minColor)
        {
            PointF[] coordinatePoints = null;
            // Reset because the shared pen may still carry an overflow or underflow colour from an
            // earlier draw.
            sparklinePen.Color = Color.DarkBlue;
            // Three cases are handled. Out-of-range data with display off is clipped to the
            // limits. Out-of-range data with display on is drawn whole and then recoloured.
            // In-range data is drawn whole.
            if (ifSparklineValueOverflow || ifSparklineValueUnderflow)
                if (!ifShowOutOfRangeSparkline)
                {
                    // The returned points are scaled to the limits and used only for the marker.
                    // The visible line is drawn piece by piece by DrawSparklineClipped, which
                    // leaves gaps where the data passes a limit.
                    coordinatePoints = SparklineLibrary.getCoordinatePoints(bounds, xValues, yValues,
                        maxYCoordinateValue, minYCoordinateValue, (float)xValues[xValues.Length - 1]);
                    DrawSparklineClipped(graphics, bounds, sparklinePen, xValues, yValues,
                        maxYCoordinateValue, minYCoordinateValue);
                }
                else
                {
                    // The line is scaled to the data's own extremes so all of it fits the cell.
                    // For example, data 0 to 12 with an upper limit of 10 fills the cell, and the
                    // part above 10 is then drawn again in the maximum colour.
                    coordinatePoints = SparklineLibrary.getCoordinatePoints(bounds, xValues, yValues,
                        maxLocalInputData, minLocalInputData, (float)xValues[xValues.Length - 1]);
                    graphicDrawLines(graphics, sparklinePen, coordinatePoints);
                    if (ifSparklineValueOverflow)
                    {
                        sparklinePen.Color = Color.FromArgb(maxColor.Alpha, maxColor.Red, maxColor.Green, maxColor.Blue);
                        DrawSparklineTopClipped(graphics, bounds, sparklinePen, xValues,
                            yValues, maxLocalInputData, minLocalInputData, maxYCoordinateValue);
                    }
                    if (ifSparklineValueUnderflow)
                    {
                        sparklinePen.Color = Color.FromArgb(minColor.Alpha, minColor.Red, minColor.Green, minColor.Blue);
                        DrawSparklineBottomClipped(graphics, bounds, sparklinePen, xValues,
                            yValues, maxLocalInputData, minLocalInputData, minYCoordinateValue);
                    }
                }
            else
            {
                // All data lies within the limits, so the line is scaled to them. Each scaling
                // call passes the last x value as the time extent.
                coordinatePoints = SparklineLibrary.getCoordinatePoints(bounds, xValues, yValues,
                    maxYCoordinateValue, minYCoordinateValue, (float)xValues[xValues.Length - 1]);
                graphicDrawLines(graphics, sparklinePen, coordinatePoints);
            }

            return coordinatePoints;
        }

        private PointF[] DrawSparklineForConstantYValues(Graphics graphics, Rectangle bounds, Pen sparklinePen, double[] yValues, float maxYCoordinateValue,
            float minYCoordinateValue, bool ifSparklineValueOverflow, bool ifSparklineValueUnderflow, bool isSpecifiedRange, DrawingColor maxColor, DrawingColor minColor)
        {
            PointF[] coordinatePoints = null;
            sparklinePen.Color = Color.DarkBlue;
            // With a user range that is not a single value, the line sits at the value's height
            // inside that range. Otherwise value 1 in the range 0 to 2 puts it at the midpoint of
            // that range.
            if (isSpecifiedRange && maxYCoordinateValue != minYCoordinateValue)
                coordinatePoints = getStraightLineCoordinates(bounds, (float)yValues[0], maxYCoordinateValue, minYCoordinateValue);
            else
                coordinatePoints = getStraightLineCoordinates(bounds, 1, 2, 0);

            // The underflow colour is applied after the overflow colour, so if both flags are set
            // the minimum colour is the one used.
            if (ifSparklineValueOverflow)
                sparklinePen.Color = Color.FromArgb(maxColor.Alpha, maxColor.Red, maxColor.Green, maxColor.Blue);
            if (ifSparklineValueUnderflow)
                sparklinePen.Color = Color.FromArgb(minColor.Alpha, minColor.Red, minColor.Green, minColor.Blue);
            graphicDrawLines(graphics, sparklinePen, coordinatePoints);
            return coordinatePoints;

        }

        private void DrawSparklineClipped(Graphics graphics, Rectangle bounds, Pen sparklinePen, double[] xValues, double[] yValues,
            float maxYCoordinateValue, float minYCoordinateValue)
        {
            // Holds the current in-range run in data units, with x as time and y as value. Each
            // run is scaled and drawn by itself, so stretches beyond the limits show as gaps.
            ArrayList originalSubcoordinates = new ArrayList();
            PointF currentPoint = new PointF();
            PointF nextPoint = new PointF();

            currentPoint.X = (float)xValues[0];
            currentPoint.Y = (float)yValues[0];
            
            // These flags record which side of the range the current sample is on. Together they
            // decide whether a step enters, leaves or crosses the range.
            bool currentPointOverflow = yValues[0] > maxYCoordinateValue ? true : false;
            bool currentPointUnderflow = yValues[0] < minYCoordinateValue ? true : false;

            // A run starts at the first sample only when that sample is inside the limits.
            if (!currentPointOverflow && !currentPointUnderflow)
                originalSubcoordinates.Add(currentPoint);

            for (int i = 1; i < yValues.Length; i++)
            {
                // NaN samples are skipped without moving currentPoint, so the next valid sample
                // joins up with the last valid one.
                if (double.IsNaN(xValues[i]) || double.IsNaN(yValues[i]))
                    continue;

                nextPoint.X = (float)xValues[i];
                nextPoint.Y = (float)yValues[i];
                // Stepping from inside the range to above it closes the run at the upper-limit
                // crossing and draws it.
                if (yValues[i] > maxYCoordinateValue)
                {
                    if (!currentPointOverflow && !currentPointUnderflow)
                    {
                        originalSubcoordinates.Add(currentPoint);
                        PointF intersectPoint = getIntersectPointXvalue(bounds, currentPoint, nextPoint, maxYCoordinateValue);
                        originalSubcoordinates.Add(intersectPoint);

                        PointF[] subcoordinates = originalSubcoordinates.ToArray(typeof(PointF)) as PointF[];
                        PointF[] subcoordinatePoints = SparklineLibrary.getCoordinatePoints(bounds, subcoordinates, maxYCoordinateValue, minYCoordinateValue, (float)xValues[xValues.Length - 1]);
                        graphicDrawLines(graphics, sparklinePen, subcoordinatePoints);
                        originalSubcoordinates = new ArrayList();
                    }
                    // A single step from below the minimum to above the maximum draws just the
                    // stretch between the two crossings.
                    if (currentPointUnderflow)
                    {
                        PointF intersectPoint = getIntersectPointXvalue(bounds, currentPoint, nextPoint, minYCoordinateValue);
                        originalSubcoordinates.Add(intersectPoint);
                        intersectPoint = getIntersectPointXvalue(bounds, currentPoint, nextPoint, maxYCoordinateValue);
                        originalSubcoordinates.Add(intersectPoint);

                        PointF[] subcoordinates = originalSubcoordinates.ToArray(typeof(PointF)) as PointF[];
                        PointF[] subcoordinatePoints = SparklineLibrary.getCoordinatePoints(bounds, subcoordinates, maxYCoordinateValue, minYCoordinateValue, (float)xValues[xValues.Length - 1]);
                        graphicDrawLines(graphics, sparklinePen, subcoordinatePoints);
                        originalSubcoordinates = new ArrayList();
                    }
                    currentPointOverflow = true;
                    currentPointUnderflow = false;
                }
                else if (yValues[i] < minYCoordinateValue)
                {
                    if (!currentPointUnderflow && !currentPointOverflow)
                    {
                        originalSubcoordinates.Add(currentPoint);
                        PointF intersectPoint = getIntersectPointXvalue(bounds, currentPoint, nextPoint, minYCoordinateValue);
                        originalSubcoordinates.Add(intersectPoint);

                        PointF[] subcoordinates = originalSubcoordinates.ToArray(typeof(PointF)) as PointF[];
                        PointF[] subcoordinatePoints = SparklineLibrary.getCoordinatePoints(bounds, subcoordinates, maxYCoordinateValue, minYCoordinateValue, (float)xValues[xValues.Length - 1]);
                        graphicDrawLines(graphics, sparklinePen, subcoordinatePoints);
                        originalSubcoordinates = new ArrayList();
                    }
                    // A single step from above the maximum to below the minimum draws just the
                    // stretch between the upper and lower crossings.
                    if (currentPointOverflow)
                    {
                        PointF intersectPoint = getIntersectPointXvalue(bounds, currentPoint, nextPoint, maxYCoordinateValue);
                        originalSubcoordinates.Add(intersectPoint);
                        intersectPoint = getIntersectPointXvalue(bounds, currentPoint, nextPoint, minYCoordinateValue);
                        originalSubcoordinates.Add(intersectPoint);

                        PointF[] subcoordinates = originalSubcoordinates.ToArray(typeof(PointF)) as PointF[];
                        PointF[] subcoordinatePoints = SparklineLibrary.getCoordinatePoints(bounds, subcoordinates, maxYCoordinateValue, minYCoordinateValue, (float)xValues[xValues.Length - 1]);
                        graphicDrawLines(graphics, sparklinePen, subcoordinatePoints);
                        originalSubcoordinates = new ArrayList();
                    }
                    currentPointUnderflow = true;
                    currentPointOverflow = false;
                }
                else if (currentPointOverflow)
                {
                    PointF intersectPoint = getIntersectPointXvalue(bounds, currentPoint, nextPoint, maxYCoordinateValue);
                    originalSubcoordinates.Add(intersectPoint);
                    currentPointOverflow = false;
                }
                else if (currentPointUnderflow)
                {
                    PointF intersectPoint = getIntersectPointXvalue(bounds, currentPoint, nextPoint, minYCoordinateValue);
                    originalSubcoordinates.Add(intersectPoint);
                    currentPointUnderflow = false;
                }
                else
                    originalSubcoordinates.Add(currentPoint);

                currentPoint = nextPoint;
            }

            // Flushes the run that is still open, ending it at the last in-range sample.
            if (!currentPointOverflow && !currentPointUnderflow)
                originalSubcoordinates.Add(currentPoint);
            // Nothing is left to draw when the walk ended beyond a limit with no open run, for
            // example when every sample is out of range.
            if (originalSubcoordinates.Count > 0)
            {
                PointF[] subcoordinates = originalSubcoordinates.ToArray(typeof(PointF)) as PointF[];
                PointF[] subcoordinatePoints = SparklineLibrary.getCoordinatePoints(bounds, subcoordinates, maxYCoordinateValue, minYCoordinateValue, (float)xValues[xValues.Length - 1]);
                graphicDrawLines(graphics, sparklinePen, subcoordinatePoints);
            }

        }

        private void DrawSparklineTopClipped(Graphics graphics, Rectangle bounds, Pen sparklinePen, double[] xValues, double[] yValues, float maxLocalYvalue,
            float minLocalYvalue, float maxYCoordinateValue)
        {
            // Collects the runs above the upper limit, from crossing to crossing. They are scaled
            // with the data's extremes so they lie exactly on the full blue line drawn before.
            ArrayList originalSubcoordinates = new ArrayList();
            PointF currentPoint = new PointF();
            PointF nextPoint = new PointF();

            currentPoint.X = (float)xValues[0];
            currentPoint.Y = (float)yValues[0];
            bool currentPointOverflow = yValues[0] > maxYCoordinateValue ? true : false;

            if (currentPointOverflow)
                originalSubcoordinates.Add(currentPoint);

            for (int i = 1; i < yValues.Length; i++)
            {
                nextPoint.X = (float)xValues[i];
                nextPoint.Y = (float)yValues[i];
                // Entering the area above the limit adds the crossing first. Every sample above
                // the limit is then added.
                if (yValues[i] > maxYCoordinateValue)
                {
                    if (!currentPointOverflow)
                    {
                        PointF intersectPoint = getIntersectPointXvalue(bounds, currentPoint, nextPoint, maxYCoordinateValue);
                        originalSubcoordinates.Add(intersectPoint);
                    }
                    originalSubcoordinates.Add(nextPoint);
                    currentPointOverflow = true;
                }
                else
                {
                    // Leaving the area above the limit closes the run at the crossing and draws it
                    // in the current pen colour.
                    if (currentPointOverflow)
                    {
                        PointF intersectPoint = getIntersectPointXvalue(bounds, currentPoint, nextPoint, maxYCoordinateValue);
                        originalSubcoordinates.Add(intersectPoint);

                        PointF[] subcoordinates = originalSubcoordinates.ToArray(typeof(PointF)) as PointF[];
                        PointF[] subcoordinatePoints = SparklineLibrary.getCoordinatePoints(bounds, subcoordinates, maxLocalYvalue, minLocalYvalue, (float)xValues[xValues.Length - 1]);
                        graphicDrawLines(graphics, sparklinePen, subcoordinatePoints);
                        originalSubcoordinates = new ArrayList();
                    }
                    currentPointOverflow = false;
                }
                currentPoint = nextPoint;

                // At the last sample, a run still above the limit is drawn so it does not get
                // lost.
                if (i == yValues.Length - 1)
                {
                    if (originalSubcoordinates.Count > 0)
                    {
                        PointF[] subcoordinates = originalSubcoordinates.ToArray(typeof(PointF)) as PointF[];
                        PointF[] subcoordinatePoints = SparklineLibrary.getCoordinatePoints(bounds, subcoordinates, maxLocalYvalue, minLocalYvalue, (float)xValues[xValues.Length - 1]);
                        graphicDrawLines(graphics, sparklinePen, subcoordinatePoints);
                    }
                }
            }
        }

        private void DrawSparklineBottomClipped(Graphics graphics, Rectangle bounds, Pen sparklinePen, double[] xValues, double[] yValues, float maxLocalYvalue,
            float minLocalYvalue, float minYCoordinateValue)
        {
            // This mirrors DrawSparklineTopClipped for runs below the lower limit, with the same
            // data-extreme scaling.
            ArrayList originalSubcoordinates = new ArrayList();
            PointF currentPoint = new PointF();
            PointF nextPoint = new PointF();

            currentPoint.X = (float)xValues[0];
            currentPoint.Y = (float)yValues[0];
            bool currentPointUnderflow = yValues[0] < minYCoordinateValue ? true : false;

            if (currentPointUnderflow)
                originalSubcoordinates.Add(currentPoint);

            for (int i = 1; i < yValues.Length; i++)
            {
                nextPoint.X = (float)xValues[i];
                nextPoint.Y = (float)yValues[i];
                // Entering the area below the limit adds the crossing, then each sample below the
                // limit.
                if (yValues[i] < minYCoordinateValue)
                {
                    if (!currentPointUnderflow)
                    {
                        PointF intersectPoint = getIntersectPointXvalue(bounds, currentPoint, nextPoint, minYCoordinateValue);
                        originalSubcoordinates.Add(intersectPoint);
                    }
                    originalSubcoordinates.Add(nextPoint);
                    currentPointUnderflow = true;
                }
                else
                {
                    // Rising back to the limit closes the run at the crossing and draws it.
                    if (currentPointUnderflow)
                    {
                        PointF intersectPoint = getIntersectPointXvalue(bounds, currentPoint, nextPoint, minYCoordinateValue);
                        originalSubcoordinates.Add(intersectPoint);

                        PointF[] subcoordinates = originalSubcoordinates.ToArray(typeof(PointF)) as PointF[];
                        PointF[] subcoordinatePoints = SparklineLibrary.getCoordinatePoints(bounds, subcoordinates, maxLocalYvalue, minLocalYvalue, (float)xValues[xValues.Length - 1]);
                        graphicDrawLines(graphics, sparklinePen, subcoordinatePoints);
                        originalSubcoordinates = new ArrayList();
                    }
                    currentPointUnderflow = false;
                }
                currentPoint = nextPoint;

                // A run still below the limit at the last sample is drawn here.
                if (i == yValues.Length - 1)
                {
                    if (originalSubcoordinates.Count > 0)
                    {
                        PointF[] subcoordinates = originalSubcoordinates.ToArray(typeof(PointF)) as PointF[];
                        PointF[] subcoordinatePoints = SparklineLibrary.getCoordinatePoints(bounds, subcoordinates, maxLocalYvalue, minLocalYvalue, (float)xValues[xValues.Length - 1]);
                        graphicDrawLines(graphics, sparklinePen, subcoordinatePoints);
                    }
                }
            }
        }

        protected void graphicDrawLines(Graphics graphics, Pen sparklinePen, PointF[] coordinatePoints)
        {
            // DrawLines needs at least two points, so a single point is drawn as a 0.5-wide
            // square. The pen's width is set to 2 on every call, including for the 1-pixel marker
            // pen.
            if (coordinatePoints.Length > 1)
            {
                sparklinePen.Width = 2;
                sparklinePen.MiterLimit = 0;
                graphics.DrawLines(sparklinePen, coordinatePoints);
            }
            else
                graphics.DrawRectangle(sparklinePen, coordinatePoints[0].X, coordinatePoints[0].Y, 0.5f, 0.5f);
        }

        private PointF[] getStraightLineCoordinates(Rectangle drawingCell, float inputYvalue, float maxYvalue, float minYvalue)
        {
            PointF[] coordinates = new PointF[2];

            // Both ends share one height, giving a horizontal line from the cell's left edge to
            // its right edge.
            float scaledYvalue = SparklineLibrary.getScaledYValue(drawingCell, inputYvalue, maxYvalue, minYvalue);
            coordinates[0].X = drawingCell.Left;
            coordinates[0].Y = scaledYvalue;
            coordinates[1].X = drawingCell.Right;
            coordinates[1].Y = scaledYvalue;

            return coordinates;
        }

        private PointF getIntersectPointXvalue(Rectangle drawingCell, PointF currentPoint, PointF nextPoint, float yValue)
        {
            PointF intersectPoint = new PointF();
            intersectPoint.Y = yValue;

            // For a horizontal segment there is no single crossing, so the next point is returned
            // whole, with its own y.
            if (currentPoint.Y - nextPoint.Y == 0)
                intersectPoint = nextPoint;
            else
                intersectPoint.X = (((currentPoint.Y - intersectPoint.Y) / (currentPoint.Y - nextPoint.Y)) * (nextPoint.X - currentPoint.X)) + currentPoint.X;

            return intersectPoint;
        }

        protected PointF getIntersectPointYvalue(Rectangle drawingCell, PointF currentPoint, PointF nextPoint, float xValue)
        {
            PointF intersectPoint = new PointF();
            intersectPoint.X = xValue;

            // For a vertical segment there is no single height at xValue, so the next point is
            // returned whole.
            if (currentPoint.X - nextPoint.X == 0)
                intersectPoint = nextPoint;
            else
                intersectPoint.Y = currentPoint.Y - ((intersectPoint.X - currentPoint.X) / (nextPoint.X - currentPoint.X)
                    * (currentPoint.Y - nextPoint.Y));

            return intersectPoint;

        }

        protected void DrawTimeStepIndicator(Graphics graphics, Rectangle bounds, PointF[] coordinates)
        {
            // Null means there is no usable active time step, and then no marker is drawn.
            PointF[] coordinatesTimeStepIndicator = getTimeStepIndicatorCoordinates(bounds);
            if (coordinatesTimeStepIndicator == null)
                return;

            PointF currentPoint = new PointF();
            PointF prevPoint = new PointF();
            PointF intersectPoint = new PointF();

            // Finds the first drawn point at or right of the marker. It and the point before it
            // bracket the marker's x.
            for (int i = 1; i < coordinates.Length; i++)
            {

                if (coordinates[i].X >= coordinatesTimeStepIndicator[0].X)
                {
                    currentPoint = coordinates[i];
                    prevPoint = coordinates[i - 1];
                    break;
                }
                else if (i == coordinates.Length - 1)
                {
                    intersectPoint = coordinates[i];
                }
            }

            // The dot sits on the sparkline at the marker's x, interpolated between the two
            // bracketing points.
            intersectPoint = getIntersectPointYvalue(bounds, prevPoint, currentPoint, coordinatesTimeStepIndicator[0].X);
            Pen sparklinePen = new Pen(Color.Black, 1f);

            // The marker is a vertical black line through the full height of the cell.
            graphicDrawLines(graphics, sparklinePen, coordinatesTimeStepIndicator);

            if (DrawTimeStepIndicatorTick)
            {
                Brush aBrush = Brushes.Black;

                // A filled dot 3.6 wide, centred on the crossing point.
                graphics.FillEllipse(aBrush,
                    intersectPoint.X - 1.8f,
                    intersectPoint.Y - 1.8f,
                    3.6f,
                    3.6f);
            }
        }

        protected PointF[] getTimeStepIndicatorCoordinates(Rectangle bounds)
        {
            // The active scenario is read through Project, so m_flexTableFormModel must be set
            // before this runs.
            int scenarioID = Project.DomainDataSet.ScenarioManager.ActiveScenarioID;
            IScenario scenario = (IScenario)Project.DomainDataSet.ScenarioManager.Element(scenarioID);
            int activeTimeStep = scenario.ActiveTimeStep;
            string numEngineName = scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");
            INumericalEngine numericalEngine = Project.DomainDataSet.NumericalEngine(numEngineName);

            // These are the time steps of the engine that serves the scenario's result records, in
            // seconds.
            double[] timeStepsInSeconds = numericalEngine.ResultDataConnection.TimeStepsInSeconds(scenarioID);
            // A marker is drawn only when the active step index is within the list and there are
            // at least two steps.
            if (activeTimeStep < timeStepsInSeconds.Length && timeStepsInSeconds.Length>1)
            {
                double minValue = timeStepsInSeconds[activeTimeStep];
                double maxValue = timeStepsInSeconds[timeStepsInSeconds.Length - 1];
                PointF topPoint = new PointF();
                PointF bottomPoint = new PointF();

                // The x position comes from the active step's time scaled against the last step's
                // time.
                topPoint.X = SparklineLibrary.getScaledXValue(bounds, (float)minValue, (float)maxValue);
                // A marker at or past the right edge is moved 2 pixels left so the line is drawn
                // inside the cell.
                if (topPoint.X >= bounds.Right)
                    topPoint.X = topPoint.X - 2;

                topPoint.Y = bounds.Top;
                bottomPoint.X = topPoint.X;
                bottomPoint.Y = bounds.Bottom;

                // Ordered bottom to top. graphicDrawLines draws the line, and
                // DrawTimeStepIndicator uses the first point's x to bracket the sparkline.
                PointF[] coordinates = { bottomPoint, topPoint };

                return coordinates;
            }
            else
                return null;
        }

        private IDomainProject Project
        {
            get
            {
                // The project is read anew from the stored table form model on each access, so the
                // latest project of that table is always used.
                IDomainProject domainProject = (IDomainProject)m_flexTableFormModel.CurrentProject;
                return domainProject;
            }
        }


        #endregion
    }
}
