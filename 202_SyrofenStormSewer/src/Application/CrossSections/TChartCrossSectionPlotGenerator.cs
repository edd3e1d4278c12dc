/*
 * Draws an ICrossSectionPlot onto a TeeChart control and keeps it in step with number-format
 * changes. ApplyPlotToChart remembers the plot and removes every existing series. It then adds
 * series for the water band, a white area at the highest elevation, the horizontal decorations,
 * the ground outline and the custom polylines. Last, it fixes the axis ranges and binds unitized
 * axis designers. The constructor subscribes to FormatChanged, and a Length or Elevation formatter
 * change replays the last plot, so Dispose must be called to unsubscribe and release the axis
 * binders.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using Steema.TeeChart;
using Steema.TeeChart.Styles;
using System.Drawing;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Library;

using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Steema.Library;
using Syrofen.Framework.Windows.Forms.Steema.Components;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;

namespace Syrofen.StormSewer.Application.CrossSections
{
    public class TChartCrossSectionPlotGenerator : IDisposable
    {
        public TChartCrossSectionPlotGenerator(TChart chart, NumericPresentationManager npm )
        {
            _TChart = chart;
            _Npm = npm;
            // The handler is removed in Dispose, so the format manager stops redrawing the chart
            // once this generator is disposed.
            _Npm.FormatChanged += new FormatChangeHandler(HandleFormatChanged);
        }

        #region IDisposable Members
        public void Dispose()
        {
            // The format handler and the axis binders are released here; the series created on
            // the chart remain owned by the chart.
            _Npm.FormatChanged -= new FormatChangeHandler(HandleFormatChanged);
            if (BottomBinder != null)
                BottomBinder.Dispose();
            BottomBinder = null;
            if (LeftBinder != null)
                LeftBinder.Dispose();
            LeftBinder = null;
        }
        #endregion        

        /// <summary>
        /// Fills out the series of a given TChart with 
        /// the information sotred in an instance of ICrossSectionPlot
        /// </summary>
        public void ApplyPlotToChart(ICrossSectionPlot plot)
        {
            // The plot is stored before the checks, so a later format change replays it, including
            // a null plot.
            _PlotData = plot;

            // Old series are removed even when the new plot is null or has no stations, which
            // leaves the chart empty.
            PurgeChart();

            if (_PlotData != null && _PlotData.Stations.Length > 0)
            {

                // A NaN RENDATIA means there are no hydraulic results for this time step, so no water
                // band is drawn.
                if (!double.IsNaN(plot.RendatiaElevation))
                {
                    DrawWaterArea();
                }
                // Series are added in this order, which is also their order in the chart's series
                // list. Only the decoration lines are shown in the legend.
                DrawStructureArea();
                
                ApplyHorizontalDecorations();
                DrawGroundArea();

                ApplyCustomDecorations();
                ApplyGraphSettings();
            }

        }        

        private void PurgeChart()
        {
            int cnt = _TChart.Series.Count;
            // Walking backward keeps the remaining indexes valid while series are removed.
            for (int i = cnt - 1; i >= 0; i--)
            {
                _TChart.Series[i].Clear();
                _TChart.Chart.Series.Remove(_TChart.Chart.Series[i]);
            }
        }

        private void DrawWaterArea()
        {
            Area waterArea = new Area(Chart);
            waterArea.Color = System.Drawing.Color.Blue;
            waterArea.Transparency = 40;
            waterArea.AreaLines.Visible = false;
            waterArea.LinePen.Visible = false;
            waterArea.Title = TextManager.Current["hfwfstp.TeeChartSeriesRENDATIAArea"];
            waterArea.ShowInLegend = false;

            // Two points at the water elevation span the full station range, which gives a flat
            // band across the section.
            waterArea.Add(_PlotData.Stations[0], _PlotData.RendatiaElevation);
            waterArea.Add(_PlotData.Stations[_PlotData.Count - 1], _PlotData.RendatiaElevation);

            waterArea.ValueFormat = TChartLibrary.GetValueFormatForAxis(
                _Npm[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length)],
                ShouldShowDateTimeFormat);
        }

        private bool ShouldShowDateTimeFormat(NumericFormatter formatter)
        {
            // Chart values are plain lengths, never dates.
            return false;
        }

        private void DrawStructureArea()
        {
            Area structArea = new Area(Chart);
            structArea.Color = System.Drawing.Color.White;
            structArea.Transparency = 40;
            structArea.Title = TextManager.Current["hfwfstp.TeeChartSeriesPipeTop"];
            structArea.ShowInLegend = false;
            structArea.AreaLines.Visible = false;
            structArea.LinePen.Visible = false;

            // Drawn at GroundElevation, which is the highest point elevation, across the full
            // width.
            structArea.Add(_PlotData.Stations[0], _PlotData.GroundElevation);
            structArea.Add(_PlotData.Stations[_PlotData.Count - 1], _PlotData.GroundElevation);

            structArea.ValueFormat = TChartLibrary.GetValueFormatForAxis(
                _Npm[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length)],
                ShouldShowDateTimeFormat);

        }

        private void ApplyHorizontalDecorations()
        {
            IEnumerable<ICrossSectionPlotDecoration> horizDecorations = _PlotData.Decorations.Where(
                (ICrossSectionPlotDecoration dec) => dec.DecorationType == CrossSectionDecorationType.HorizontalLine);

            foreach (ICrossSectionPlotDecoration decoration in horizDecorations)
                ApplyHorizontalDecoration(decoration);            
        }

        private void ApplyHorizontalDecoration(ICrossSectionPlotDecoration decoration)
        {
            Line rendatiaLine = new Line(Chart);
            rendatiaLine.Color = decoration.DecorationColor;
            rendatiaLine.Title = decoration.DecorationLabel;
            rendatiaLine.ShowInLegend = true;
            rendatiaLine.LinePen.Width = 2;
            rendatiaLine.LinePen.Style = decoration.LineStyle;

            // Value is cast to double, so a horizontal decoration must carry a number in the
            // Y-axis unit. The line runs from the first station to the last.
            rendatiaLine.Add(_PlotData.MinStation, (double)decoration.Value);
            rendatiaLine.Add(_PlotData.MaxStation, (double)decoration.Value);
        }

        private void ApplyCustomDecorations()
        {
            IEnumerable<ICrossSectionPlotDecoration> customDecorations = _PlotData.Decorations.Where(
                (ICrossSectionPlotDecoration dec) => dec.DecorationType == CrossSectionDecorationType.Custom);

            foreach (ICrossSectionPlotDecoration decoration in customDecorations)
                ApplyCustomDecoration(decoration);
        }

        private void ApplyCustomDecoration(ICrossSectionPlotDecoration decoration)
        {
            Line customLine = new Line(Chart);
            customLine.Color = decoration.DecorationColor;
            customLine.Title = decoration.DecorationLabel;
            customLine.ShowInLegend = true;
            customLine.LinePen.Width = 2;
            customLine.LinePen.Style = decoration.LineStyle;

            // A custom decoration carries a point list already in axis units. Points are added in
            // list order, so the line joins them as they are stored.
            IList<GeometryPoint> points = decoration.Value as IList<GeometryPoint>;

            foreach (GeometryPoint pnt in points)
            {
                customLine.Add(pnt.X, pnt.Y);
            }

        }

        private void DrawGroundArea()
        {
            Area groundArea = new Area(Chart);
            groundArea.Color = System.Drawing.Color.LightGray;
            groundArea.AreaLines.Color = groundArea.Color;
            groundArea.AreaLines.Transparency = 100;
            groundArea.LinePen.Color = System.Drawing.Color.Gray;
            groundArea.LinePen.Visible = true;
            groundArea.LinePen.Width = 2;
            groundArea.ShowInLegend = false;
            groundArea.Title = TextManager.Current["hfwfstp.TeeChartSeriesGround"];
            // Stations and elevations are added pairwise as the terrain outline.
            groundArea.Add(_PlotData.Stations, _PlotData.Elevations);
            groundArea.ValueFormat = TChartLibrary.GetValueFormatForAxis(
                _Npm[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length)],
                ShouldShowDateTimeFormat);
        }

        private void ApplyGraphSettings()
        {
            _TChart.Axes.DrawBehind = false;
            _TChart.Header.Text = _PlotData.Title;            
            _TChart.Legend.Visible = true;
            _TChart.Legend.Alignment = LegendAlignments.Bottom;

            // The left axis spans the invert to the highest elevation, and the bottom axis spans
            // the first to the last station.
            SetAxisPreferences(_TChart.Axes.Left, "Elevation", 90, _PlotData.InvertElevation,
                _PlotData.GroundElevation, _PlotData.YAxisUnit,
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation));

            SetAxisPreferences(_TChart.Axes.Bottom, "IrregularGutterCrossSection_Station", 0,
                _PlotData.MinStation, _PlotData.MaxStation, _PlotData.XAxisUnit, 
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length));

            // The station and elevation fields are wrapped with their formatters so the binders
            // can design and bind the axes in unitized form.
            GenericCollectionGraphModel genGraphModel = new GenericCollectionGraphModel(_Npm, true);
            
            UnitizedGraphFieldDefinition stationGraphDef = new UnitizedGraphFieldDefinition(AxisType.BottomAxis, 
                genGraphModel, _PlotData.GetStationField(), 
                _Npm[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length)]);

            UnitizedGraphFieldDefinition elevGraphDef = new UnitizedGraphFieldDefinition(AxisType.LeftAxis, 
                genGraphModel, _PlotData.GetElevationField(), 
                _Npm[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation)]);

            genGraphModel.GraphFieldDefinitions = new IGraphFieldDefinition[] { stationGraphDef, elevGraphDef };

            // Binders from a previous apply are disposed before being replaced.
            if (BottomBinder != null) BottomBinder.Dispose();
            BottomBinder = new UnitizedAxisDesignerBinder(_TChart, _TChart.Axes.Bottom, stationGraphDef);
            BottomBinder.Design();
            BottomBinder.Bind();

            if (LeftBinder != null) LeftBinder.Dispose();
            LeftBinder = new UnitizedAxisDesignerBinder(_TChart, _TChart.Axes.Left, elevGraphDef);
            LeftBinder.Design();
            LeftBinder.Bind();
        }

        private void SetAxisPreferences(Axis axis, string fieldName, int angle, double minVal, 
            double maxVal, Unit axisUnit, string formatterName)
        {
            axis.Visible = true;
            // With automatic scaling off, the range and increment computed next are used as they
            // are.
            axis.Automatic = false;
            
            double inc;
            // ChartLibrary adjusts minVal and maxVal in place and returns the tick increment.
            ChartLibrary.CalculateRangeAndIncrementForAxis(minVal, maxVal, out minVal, out maxVal, out inc);
            axis.Minimum = minVal;
            axis.Maximum = maxVal;
            axis.Increment = inc;
        }

        private string BuildAxisTitle(string fieldName, Unit axisUnit)
        {            
            return string.Format("{0}: ({1})", TextManager.Current[fieldName], axisUnit.Label);
        }

        private bool IsDependency(FormatChangeEventArgs afea)
        {
            // Only the Length and Elevation formatters affect this chart; other format changes are
            // ignored.
            if (afea.ContainsNumericFormatterNamed(NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length)) 
                || afea.ContainsNumericFormatterNamed(NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation)))
            {
                return true;
            }
            return false;
        }

        private UnitizedAxisDesignerBinder BottomBinder { get; set; }
        private UnitizedAxisDesignerBinder LeftBinder { get; set; }

        private ICrossSectionPlot _PlotData;
        
        private TChart _TChart;
        private Steema.TeeChart.Chart Chart 
        { 
            get 
            {
                return _TChart.Chart;
            }
        }

        private NumericPresentationManager _Npm;

        private void HandleFormatChanged(object aobject, FormatChangeEventArgs afea)
        {
            // Replays the last plot as stored; its values keep the units they were built with.
            if (IsDependency(afea))
                ApplyPlotToChart(_PlotData);
        }
    }
}
