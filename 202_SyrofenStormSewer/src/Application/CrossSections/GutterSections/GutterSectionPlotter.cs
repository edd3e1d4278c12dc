/*
 * Builds cross-section plots for the irregular sections of one gutter. GeneratePlot picks a
 * section by index and asks the caller's callbacks for the water depth at a time step and the
 * maximum flow depth. It reads the current length and elevation display units from the
 * presentation manager and passes all of this to IrregularGutterSectionPlotAdapater. The adapter
 * converts the section's points from feet into those units once, in its constructor, and builds
 * decorations for design depth, design spread and maximum depth. IrregularGutterGraphField wraps
 * an already converted array so stations and elevations can be handed to unitized graph code.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer.Library.Gutters;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Application.CrossSections.GutterSections
{

    public class GutterSectionPlotter : ICrossSectionPlotter
    {

        #region Class Definitions

        /// <summary>
        /// Read-only field over a double array that is already in the given unit; storage and
        /// working unit start out equal. The setters of Label, Notes and Category discard their
        /// values.
        /// </summary>
        public class IrregularGutterGraphField : Syrofen.Domain.IUnitizedField
        {
            private double[] _values;

            public IrregularGutterGraphField(string name, Syrofen.Support.Units.UnitConversionManager.UnitIndex storageUnitIndex,
                double[] values)
            {
                Name = name;
                StorageUnitIndex = storageUnitIndex;
                WorkingUnitIndex = storageUnitIndex;
                _values = values;
            }

            #region IUnitizedField members
            /// <summary>
            /// The id is used directly as an array index, so it must lie between 0 and Length-1.
            /// </summary>
            public double GetDoubleValue(int id)
            {
                return _values[id];
            }

            public IDictionary GetValues()
            {
                // Keys are the array positions 0 to Length-1, each mapped to its boxed value.
                IDictionary values = new System.Collections.Hashtable(_values.Length);
                for (int i = 0; i < _values.Length; i++)
                {
                    values[i] = _values[i];
                }
                return values;
            }

            public IDictionary GetValues(HmIDCollection ids)
            {
                // Keys are positions in ids, not the ids themselves: for ids {3, 7} the result is
                // {0: values[3], 1: values[7]}.
                IDictionary values = new System.Collections.Hashtable(ids.Count);
                for (int i = 0; i < ids.Count; i++)
                {
                    values[i] = GetDoubleValue(ids[i]);
                }
                return values;
            }

            public UnitConversionManager.UnitIndex WorkingUnitIndex
            {
                get;
                set;
            }

            public UnitConversionManager.UnitIndex StorageUnitIndex
            {
                get;
                private set;
            }
            #endregion

            #region IField members
            public int Id
            {
                get;
                private set;
            }

            public string Name
            {
                get;
                private set;
            }

            public string Label
            {
                get
                {
                    // The label is looked up from Name as a text key on every read.
                    return TextManager.Current[Name];
                }
                set
                {
                }
            }

            public string Notes
            {
                get
                {
                    return string.Empty;
                }
                set
                {
                }
            }

            public string Category
            {
                get
                {
                    return string.Empty;
                }
                set
                {
                }
            }
            #endregion

            public object GetValue(int id)
            {
                return _values[id];
            }

            public FieldDataType FieldDataType
            {
                get { return FieldDataType.Real; }
            }
        }

        /// <summary>
        /// Adapts an irregular gutter section to ICrossSectionPlot. All arrays and decoration
        /// values are in the axis units fixed at construction, so a change of units needs a new
        /// adapter.
        /// </summary>
        public class IrregularGutterSectionPlotAdapater : ICrossSectionPlot
        {
            private string _GutterLabel;
            private double _MaxGutterDepth;
            private double _MaxFlowDepth;
            private double[] _Elevations;
            private double[] _Stations;
            private IIrregularGutterSection _SourceData;
            /// <summary>
            /// Decorations are appended in the order design depth, design spread, maximum depth,
            /// and a renderer sees them in that order.
            /// </summary>
            private IList<ICrossSectionPlotDecoration> _Decorations = new List<ICrossSectionPlotDecoration>(2);

            /// <summary>
            /// Constructor for hydraulics dependent result
            /// </summary>
            public IrregularGutterSectionPlotAdapater(IGutter parentGutter, IIrregularGutterSection irregularSection,
                double rendatia, double maxFlowDepth, Unit xUnit, Unit yUnit, NumericFormatter stationFormatter)
            {
                // The axis units and the station formatter must be set before InitializeData,
                // because the conversions and the title use them.
                XAxisUnit = xUnit;
                YAxisUnit = yUnit;

                _MaxFlowDepth = maxFlowDepth;
                StationFormatter = stationFormatter;
                _GutterLabel = parentGutter.Label;

                _SourceData = irregularSection;

                // rendatia is a depth above the invert in feet, so the invert is added before
                // converting. For example, with invert 100 ft and rendatia 0.5, the value converted is
                // 100.5 ft. A NaN rendatia stays NaN and suppresses the water band.
                RendatiaElevation = YAxisUnit.ConvertFrom(
                     _SourceData.Invert + rendatia, Unit.Feet);

                InitializeData(parentGutter);
            }

            public IUnitizedField GetStationField()
            {
                // The field wraps the Stations array, already in XAxisUnit, and reports that
                // unit's index.
                IUnitizedField stationField =
                    new IrregularGutterGraphField("IrregularGutterCrossSection_Station", UnitConversionManager.Current.UnitIndexFor(XAxisUnit), this.Stations);
                return stationField;
            }

            public IUnitizedField GetElevationField()
            {
                IUnitizedField elevationField =
                    new IrregularGutterGraphField("Elevation", UnitConversionManager.Current.UnitIndexFor(YAxisUnit), this.Elevations);
                return elevationField;
            }

            private void InitializeData(IGutter sourceGutter)
            {
                // The title needs _GutterLabel and StationFormatter, which the constructor sets
                // beforehand.
                InitializeTitle();
                // Starting from double.MinValue, the loop leaves the highest converted point
                // elevation here. Points at 100.0, 100.4 and 101.1 ft give 101.1 ft in the Y unit;
                // with no points the value stays at double.MinValue.
                _MaxGutterDepth = double.MinValue;

                // Both arrays hold one slot per section point, each converted from feet.
                _Stations = new double[this.Count];
                _Elevations = new double[this.Count];
                for (int i = 0; i < _SourceData.Points.Count; i++)
                {
                    _Stations[i] = XAxisUnit.ConvertFrom(_SourceData.Points[i].X,
                       Unit.Feet);

                    _Elevations[i] = YAxisUnit.ConvertFrom(_SourceData.Points[i].Y,
                        Unit.Feet);

                    _MaxGutterDepth = Math.Max(_Elevations[i],_MaxGutterDepth);
                }

                CreateDesignDepthDecoration(sourceGutter);
                CreateDesignSpreadDecoration(sourceGutter);
                CreateMaxDepthDecoration();
            }

            private void CreateMaxDepthDecoration()
            {
                // Maximum flow depth is relative to the invert: with invert 100 ft and depth 1.2
                // the line sits at 101.2 ft, converted. A NaN depth gives NaN and no line.
                double val = ToYAxisUnitFromFeet(_MaxFlowDepth + _SourceData.Invert);

                if (!double.IsNaN(val))
                {
                    _Decorations.Add(new CrossSectionDecoration()
                                         {
                                             DecorationType = CrossSectionDecorationType.HorizontalLine,
                                             DecorationLabel = TextManager.Current["StandardStatistics_MaximumRENDATIA"],
                                             DecorationColor = Color.Red,
                                             Value = val
                                         });
                }
            }

            private void CreateDesignSpreadDecoration(IGutter sourceGutter)
            {
                // A spread of zero or less means there is no spread constraint, so nothing is
                // drawn.
                if (sourceGutter.DesignSpread > 0)
                {
                    IList<GeometryPoint> spreadPoints = _SourceData.CalculateBoundingSpreadPoints(
                    sourceGutter.DesignSpread);


                    // Only a pair of bounding points can be drawn; any other count drops the
                    // decoration.
                    if (spreadPoints.Count == 2)
                    {
                        // Y of 0 becomes the invert elevation once the invert is added back
                        // below, so the two outer points drop the outline to the invert at
                        // each spread edge.
                        GeometryPoint pnt1 = new GeometryPoint(spreadPoints[0].X, 0.0);
                        GeometryPoint pnt2 = new GeometryPoint(spreadPoints[1].X, 0.0);;

                        // The returned list grows in place to four points: (x0, 0), the two spread
                        // points, then (x1, 0). This traces a bracket down to the invert at both
                        // ends.
                        spreadPoints.Insert(0, pnt1);
                        spreadPoints.Add(pnt2);

                        var cfDecoration = new CrossSectionDecoration();
                        cfDecoration.DecorationType = CrossSectionDecorationType.Custom;
                        cfDecoration.DecorationLabel = TextManager.Current["GutterSectionStatisics_SpreadDesignConstraintUsed"];
                        cfDecoration.DecorationColor = Color.Purple;
                        // The invert is added to each point before conversion, so Value is already
                        // in axis units and the renderer plots it as it is.
                        cfDecoration.Value = spreadPoints.Select(
                            (GeometryPoint pnt) => new GeometryPoint(
                                ToXAxisUnitFromFeet(pnt.X), ToYAxisUnitFromFeet(pnt.Y + _SourceData.Invert))).ToList();
                        cfDecoration.LineStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                        _Decorations.Add(cfDecoration);
                    }
                }
            }

            private void CreateDesignDepthDecoration(IGutter sourceGutter)
            {
                // Design depth is relative to the invert; for example, 0.25 ft over an invert of
                // 100 ft draws at 100.25 ft, converted.
                if (sourceGutter.DesignDepth > 0 && !double.IsNaN(sourceGutter.DesignDepth))
                {
                    _Decorations.Add(new CrossSectionDecoration()
                    {
                        DecorationType = CrossSectionDecorationType.HorizontalLine,
                        DecorationLabel = TextManager.Current["GutterSectionStatisics_DepthDesignConstraintUsed"],
                        DecorationColor = Color.DarkRed,
                        Value = ToYAxisUnitFromFeet(sourceGutter.DesignDepth + _SourceData.Invert),
                        LineStyle = System.Drawing.Drawing2D.DashStyle.Solid
                    });
                }
            }

            private double ToYAxisUnitFromFeet(double val)
            {
                return YAxisUnit.ConvertFrom(val, Unit.Feet);
            }

            private double ToXAxisUnitFromFeet(double val)
            {
                return XAxisUnit.ConvertFrom(val, Unit.Feet);
            }


            private void InitializeTitle()
            {
                // The title is the gutter label, a newline, then the section station formatted
                // from feet, followed by the formatter's display unit label.
                Title = string.Format(
                   "{0}\nStation: {1} {2}", _GutterLabel,
                   StationFormatter.StringFromDoubleUnit(_SourceData.Station, Unit.Feet),
                   StationFormatter.DisplayUnit.Label);
            }

            #region ICrossSectionPlot Members

            /// <summary>
            /// Count reads the source points on each call, while Stations and Elevations are fixed
            /// at construction.
            /// </summary>
            public int Count
            {
                get
                {
                    return _SourceData.Points.Count;
                }
            }

            private NumericFormatter StationFormatter
            {
                get;
                set;
            }

            public Unit XAxisUnit
            {
                get;
                private set;
            }

            public Unit YAxisUnit
            {
                get;
                private set;
            }
            public double InvertElevation 
            {
                get
                {
                    // Converted from the section's invert in feet on every read.
                    return YAxisUnit.ConvertFrom(_SourceData.Invert, Unit.Feet);
                }
            }
            public double RendatiaElevation
            {
                get;
                private set;
            }

            public double GroundElevation
            {
                // Returns the highest point elevation, which the renderer uses as the top of the
                // plot.
                get
                {
                    return MaxDepth;
                }
            }

            public double[] Stations
            {
                get
                {
                    return _Stations;
                }
            }

            public double[] Elevations
            {
                get
                {
                    return _Elevations;
                }
            }

            public string Title
            {
                get;
                private set;
            }

            public double MinStation
            {
                get
                {
                    // The first and last points bound the station range, so the stored point order
                    // decides them; at least one point is needed.
                    return Stations[0];
                }
            }

            public double MaxStation
            {
                get
                {
                    return Stations[Count - 1];
                }
            }

            public double MaxDepth
            {
                get
                {
                    return _MaxGutterDepth;
                }
            }

            public IList<ICrossSectionPlotDecoration> Decorations
            {
                get
                {
                    return _Decorations;
                }
            }
            #endregion
        }
        #endregion

        #region Field Members
        /// <summary>
        /// Called with the section index and the time step; it may be null.
        /// </summary>
        private Func<int, int, double> _GetRendatiaAtTime;
	    /// <summary>
	    /// Called with the section index only; it must be non-null because every plot calls it
	    /// directly.
	    /// </summary>
	    private Func<int, double> _GetMaxFlowDepth;
	    private IGutter _SourceGutter;

        #endregion
        public GutterSectionPlotter(IGutter gutter, Func<int, int, double> getRendatiaAtTime, Func<int, double> getMaxDepth, 
            NumericPresentationManager npm )
	    {
            _GetRendatiaAtTime = getRendatiaAtTime;
            _GetMaxFlowDepth = getMaxDepth;
            _SourceGutter = gutter;
            NPM = npm;
	    }

        /// <summary>
        /// Each call builds a new adapter. The index selects the section and feeds both callbacks.
        /// Units come from the presentation manager at call time, so a regenerated plot follows the
        /// current formats.
        /// </summary>
        public ICrossSectionPlot GeneratePlot(int index, int timeStepIndex = 0)
        {
            return new IrregularGutterSectionPlotAdapater(_SourceGutter,
                _SourceGutter.Sections[index] as IIrregularGutterSection,
                GetRendatiaAtTime(index, timeStepIndex),
                _GetMaxFlowDepth(index),
                LengthUnit, ElevationUnit, StationFormatter);
        }

        private double GetRendatiaAtTime(int index, int timeStep)
        {
            // Having no RENDATIA callback is allowed and yields NaN, which plots the section without
            // water.
            if(_GetRendatiaAtTime != null)
            {
                return _GetRendatiaAtTime(index, timeStep);
            }
            else
            {
                return double.NaN;
            }
        }

        private NumericFormatter StationFormatter
        {
            get
            {
                // Formatters are resolved by name from NPM on each access, not cached.
                return NPM[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.StationFormatter)];
            }
        }

        private Unit ElevationUnit
        {
            get
            {
                return GetDisplayUnitForFormatter(StandardNumericFormatters.Elevation);
            }
        }

        private Unit LengthUnit
        {
            get
            {
                return GetDisplayUnitForFormatter(StandardNumericFormatters.Length);
            }
        }

        /// <summary>
        /// Both axis units are the display unit of the named standard formatter.
        /// </summary>
        private Unit GetDisplayUnitForFormatter(StandardNumericFormatters formatter)
        {
            return NPM[NumericFormatterLibrary.GetNumericFormatterName(formatter)].DisplayUnit;
        }

        private NumericPresentationManager NPM
        {
            get;
            set;
        }
    }

}
