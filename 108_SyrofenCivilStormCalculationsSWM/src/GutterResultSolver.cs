/*
 * Computes gutter flow spread and gutter depth at a catch basin inlet, for one flow or for a
 * series of flows, using the cross-section solvers of the hydraulics library. Each public Solve
 * method first stores the catch basin ID and the flow or flows in fields. It then reads Manning's
 * n and the longitudinal slope from that catch basin and branches on the inlet gutter type.
 * User-defined gutters take their geometry from the catch basin's own fields, and catalog gutters
 * take it from the catalog record named by the catch basin's catalog gutter ID. A second branch on
 * gutter shape (conventional, parabolic, trapezoidal, V-shaped or irregular) reads that shape's
 * geometry and calls the matching section class; the shape helpers read the flow from the stored
 * fields rather than from a parameter. Attributes are loaded on first use into two cached data
 * chunks through the data helper that the constructor initialises, and unmatched cases give NaN
 * for a single flow or an empty array for a flow series.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.SwmmInputBuilder;
using DataChunk = Syrofen.SwmmInputBuilder.SwmmDataHelper.DataChunk;
using Syrofen.Domain.StormSewer;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Garvivik.Tools.SwmmInputBuilder;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    /// <summary>
    /// Keeps per-call state in fields, so each Solve call overwrites the ID and flows left by the
    /// previous one. Calls on one instance therefore must not overlap, because a helper could read
    /// another call's flow or catch basin ID.
    /// </summary>
    class GutterResultSolver
    {
        #region Private Fields
        /// <summary>
        /// Set by every public Solve method before dispatch; the user-defined (catch basin) helpers
        /// look up gutter geometry by this ID instead of taking it as a parameter.
        /// </summary>
        int _CurrentCatchBasinID;
        /// <summary>
        /// Flow for the single-value methods. The single-value shape helpers read it here, and a
        /// value of zero or less makes the conventional, parabolic and V-shaped helpers return 0
        /// without calling a solver.
        /// </summary>
        double _CurrentFlow;
        /// <summary>
        /// Flow series for the OverTime methods; every result array is sized from its length, and
        /// element i of a result belongs to element i of this array.
        /// </summary>
        double[] _CurrentFlows;
        /// <summary>
        /// Backing cache for CatchBasinData; stays null until the property is first read, then
        /// holds the chunk for the life of the instance.
        /// </summary>
        private SwmmDataHelper.DataChunk _CatchBasinData;
        /// <summary>
        /// Backing cache for CatalogGutterData; it is only read on catalog gutter paths, so it is
        /// built only when a catalog gutter is solved.
        /// </summary>
        private SwmmDataHelper.DataChunk _CatalogGutterData;
        #endregion

        #region Constructors
        /// <summary>
        /// Initialises the shared SwmmDataHelper with the data set. Both lazy loaders later call
        /// SwmmDataHelper.Instance.GetDataChunk, so this step has to come before any catch basin or
        /// catalog data is read.
        /// </summary>
        public GutterResultSolver(IDomainDataSet dataSet)
        {
            SwmmDataHelper.InitializeInstance(dataSet, null);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns gutter depth for one flow. For example, a user-defined conventional gutter goes
        /// UserDefined → GetDepthForCatchBasinGutter → GetConventionalGutterDepth, which solves the
        /// spread first and then converts that spread to a depth.
        /// </summary>
        public double SolveForGutterDepth(int catchBasinID, int scenarioID, double flow)
        {
            // Must be set before the switch, because GetDepthForCatchBasinGutter and the helpers
            // it calls read geometry by this field.
            _CurrentCatchBasinID = catchBasinID;
            // The shape helpers take the flow from this field, not from an argument, so it has to
            // be stored before dispatch.
            _CurrentFlow = flow;


            // Roughness and slope come from the catch basin's on-grade fields for both
            // user-defined and catalog gutters; the catalog gutter's own ManningsN entry is not
            // read on this path.
            double mannings = (double)CatchBasinData.GetValue("OnGradeType_ManningsN", catchBasinID);
            double slope = (double)CatchBasinData.GetValue("OnGradeType_LongitudinalSlope", catchBasinID);

            // Chooses the geometry source: the catch basin's Physical_ fields for user-defined
            // gutters, or a catalog gutter record for catalog gutters.
            InletGutterTypeEnum gutType = (InletGutterTypeEnum)CatchBasinData.GetValue("InletGutterType", catchBasinID);


            switch (gutType)
            {
                case InletGutterTypeEnum.UserDefined:

                    return GetDepthForCatchBasinGutter(slope, mannings);

                case InletGutterTypeEnum.CatalogGutter:

                    // The ID is read as a nullable int; a null value leaves the switch and reaches
                    // the NaN return below.
                    int? catGutterID = (int?)CatchBasinData.GetValue("CatalogGutterType_CatalogGutterID", catchBasinID);

                    if (catGutterID != null)
                    {
                        return GetDepthForCatalogGutter(catGutterID.Value, slope, mannings);
                    }

                    break;
            }

            // NaN is returned for any gutter type other than user defined or catalog, or for a catalog
            // gutter without an ID.
            return double.NaN;
        }

        /// <summary>
        /// Same dispatch as SolveForGutterDepth but returns spread. For trapezoidal and irregular
        /// shapes the spread is the section's top width at the solved depth; for the other three
        /// shapes it comes straight from the section's spread calculation.
        /// </summary>
        public double SolveForSpread(int catchBasinID, int scenarioID, double flow)
        {
            // Stored for the user-defined helpers, which read geometry by this ID.
            _CurrentCatchBasinID = catchBasinID;
            // Read by the single-value spread helpers in place of a flow parameter.
            _CurrentFlow = flow;


            // As in the depth path, roughness and slope come from the catch basin whatever the
            // gutter source.
            double mannings = (double)CatchBasinData.GetValue("OnGradeType_ManningsN", catchBasinID);
            double slope = (double)CatchBasinData.GetValue("OnGradeType_LongitudinalSlope", catchBasinID);

            InletGutterTypeEnum gutType = (InletGutterTypeEnum)CatchBasinData.GetValue("InletGutterType", catchBasinID);

                switch (gutType)
                {
                    case InletGutterTypeEnum.UserDefined:

                        return GetSpreadForCatchBasinGutter(slope, mannings);

                    case InletGutterTypeEnum.CatalogGutter:

                        // A null catalog ID falls through to the NaN return.
                        int? catGutterID = (int?)CatchBasinData.GetValue("CatalogGutterType_CatalogGutterID", catchBasinID);

                        if (catGutterID != null)
                        {
                            return GetSpreadForCatalogGutter(catGutterID.Value, slope, mannings);
                        }

                        break;
                }

                // Reached for any inlet gutter type other than user-defined or catalog, and for
                // catalog gutters whose ID is null.
                return double.NaN;
            }

        /// <summary>
        /// Spread for a catalog gutter. The shape and geometry are read from the catalog record
        /// with this ID, and the generic shape helpers receive the catalog field names, for example
        /// ConventionalGutterType_GutterDepression as the depressed-gutter flag.
        /// </summary>
        private double GetSpreadForCatalogGutter(int catGutterID, double slope, double mannings)
        {
            GutterShapeTypeEnum gutShape = (GutterShapeTypeEnum)CatalogGutterData.GetValue("GutterShape", catGutterID);

            switch (gutShape)
            {
                case GutterShapeTypeEnum.ConventionalGutter:

                    return GetConventionalGutterSpread(CatalogGutterData, catGutterID, "ConventionalGutterType_GutterDepression",
                        "ConventionalGutterType_RoadCrossSlope", "ConventionalGutterType_GutterWidth", "ConventionalGutterType_GutterCrossSlope", slope, mannings);

                case GutterShapeTypeEnum.ParabolicGutter:

                    return GetParabolicGutterSpread(CatalogGutterData, catGutterID, slope, mannings);

                case GutterShapeTypeEnum.TrapezoidalGutter:

                    // Catalog trapezoids take their bottom width from
                    // TrapezoidalGutterType_BottomWidth; the side slope field names are the same
                    // ones the catch basin path uses.
                    return GetTrapezoidalGutterSpread(CatalogGutterData, catGutterID, "TrapezoidalGutterType_BottomWidth",
                        "GutterShapeType_RightSideSlope", "GutterShapeType_LeftSideSlope", slope, mannings);

                case GutterShapeTypeEnum.VShapedGutter:

                    // V-shaped gutters reuse the conventional gutter fields plus a curb cross
                    // slope; this helper takes mannings before slope, the reverse of the other
                    // helpers.
                    return GetVShapedGutterSpread(CatalogGutterData, catGutterID, "ConventionalGutterType_GutterDepression",
                        "ConventionalGutterType_RoadCrossSlope", "ConventionalGutterType_GutterWidth", "ConventionalGutterType_GutterCrossSlope", "VShapedGutterType_CurbCrossSlope",
                        mannings, slope);

                case GutterShapeTypeEnum.IrregularGutter:

                    return GetIrregularSectionSpread(CatalogGutterData, catGutterID, slope, mannings);
            }

            // Gutter shapes outside the five cases give NaN.
            return double.NaN;
        }

        /// <summary>
        /// Mirror of GetSpreadForCatalogGutter that reads the Physical_ fields of the current catch
        /// basin instead, with Physical_DitchBottomWidth as the trapezoid's bottom width.
        /// </summary>
        private double GetSpreadForCatchBasinGutter(double slope, double mannings)
        {
            // The catch basin ID comes from the field set by SolveForSpread, not from a parameter.
            GutterShapeTypeEnum gutShape = (GutterShapeTypeEnum)CatchBasinData.GetValue("GutterShape", _CurrentCatchBasinID);

            switch (gutShape)
            {
                case GutterShapeTypeEnum.ConventionalGutter:

                    return GetConventionalGutterSpread(CatchBasinData, _CurrentCatchBasinID, "Physical_DepressedGutter",
                        "Physical_RoadCrossSlope", "Physical_GutterWidth", "Physical_GutterCrossSlope", slope, mannings);

                case GutterShapeTypeEnum.ParabolicGutter:

                    return GetParabolicGutterSpread(CatchBasinData, _CurrentCatchBasinID, slope, mannings);

                case GutterShapeTypeEnum.TrapezoidalGutter:

                    return GetTrapezoidalGutterSpread(CatchBasinData, _CurrentCatchBasinID, "Physical_DitchBottomWidth",
                        "GutterShapeType_RightSideSlope", "GutterShapeType_LeftSideSlope", slope, mannings);

                case GutterShapeTypeEnum.VShapedGutter:

                    return GetVShapedGutterSpread(CatchBasinData, _CurrentCatchBasinID, "Physical_DepressedGutter",
                        "Physical_RoadCrossSlope", "Physical_GutterWidth", "Physical_GutterCrossSlope", "VShapedGutterType_CurbCrossSlope",
                        mannings, slope);

                case GutterShapeTypeEnum.IrregularGutter:

                    return GetIrregularSectionSpread(CatchBasinData, _CurrentCatchBasinID, slope, mannings);
            }

            return double.NaN;
        }

        /// <summary>
        /// Series version of SolveForSpread. Unsupported types or a null catalog ID give an empty
        /// array rather than one NaN per flow, so callers cannot assume the result has as many
        /// entries as flows.
        /// </summary>
        public double[] SolveForSpreadOverTime(int catchBasinID, int scenarioID, double[] flows)
        {
            _CurrentCatchBasinID = catchBasinID;
            // Every OverTime helper sizes its output array from this field.
            _CurrentFlows = flows;


            double mannings = (double)CatchBasinData.GetValue("OnGradeType_ManningsN", catchBasinID);
            double slope = (double)CatchBasinData.GetValue("OnGradeType_LongitudinalSlope", catchBasinID);

            InletGutterTypeEnum gutType = (InletGutterTypeEnum)CatchBasinData.GetValue("InletGutterType", catchBasinID);

            switch (gutType)
            {
                case InletGutterTypeEnum.UserDefined:

                    return GetSpreadForCatchBasinGutterOverTime(slope, mannings);

                case InletGutterTypeEnum.CatalogGutter:

                    int? catGutterID = (int?)CatchBasinData.GetValue("CatalogGutterType_CatalogGutterID", catchBasinID);

                    if (catGutterID != null)
                    {
                        // This over-time catalog helper takes mannings before slope, the reverse
                        // of the single-flow GetSpreadForCatalogGutter; the arguments here follow
                        // that order.
                        return GetSpreadForCatalogGutterOverTime(catGutterID.Value, mannings, slope);
                    }

                    break;
            }

            // Empty result for unsupported types or a missing catalog ID.
            return new double[0];
        }

        /// <summary>
        /// Series counterpart of GetSpreadForCatalogGutter, with the same catalog field names. Its
        /// parameters are (mannings, slope), while the shape helpers it calls take (slope,
        /// mannings), except the V-shaped one.
        /// </summary>
        private double[] GetSpreadForCatalogGutterOverTime(int catGutterID, double mannings, double slope)
        {
            GutterShapeTypeEnum gutShape = (GutterShapeTypeEnum)CatalogGutterData.GetValue("GutterShape", catGutterID);

            switch (gutShape)
            {
                case GutterShapeTypeEnum.ConventionalGutter:

                    return GetConventionalGutterSpreadsOverTime(CatalogGutterData, catGutterID, "ConventionalGutterType_GutterDepression",
                        "ConventionalGutterType_RoadCrossSlope", "ConventionalGutterType_GutterWidth", "ConventionalGutterType_GutterCrossSlope", slope, mannings);

                case GutterShapeTypeEnum.ParabolicGutter:

                    return GetParabolicGutterSpreadOverTime(CatalogGutterData, catGutterID, slope, mannings);

                case GutterShapeTypeEnum.TrapezoidalGutter:

                    return GetTrapezoidalGutterSpreadsOverTime(CatalogGutterData, catGutterID, "TrapezoidalGutterType_BottomWidth",
                        "GutterShapeType_RightSideSlope", "GutterShapeType_LeftSideSlope", slope, mannings);

                case GutterShapeTypeEnum.VShapedGutter:

                    return GetVShapedGutterSpreadsOverTime(CatalogGutterData, catGutterID, "ConventionalGutterType_GutterDepression",
                        "ConventionalGutterType_RoadCrossSlope", "ConventionalGutterType_GutterWidth", "ConventionalGutterType_GutterCrossSlope", "VShapedGutterType_CurbCrossSlope",
                        mannings, slope);

                case GutterShapeTypeEnum.IrregularGutter:

                    return GetIrregularSectionSpreadsOverTime(CatalogGutterData, catGutterID, slope, mannings);
            }

            // An unknown shape gives an empty array.
            return new double[0];
        }
        /// <summary>
        /// Series counterpart of GetSpreadForCatchBasinGutter, reading the Physical_ fields of the
        /// current catch basin.
        /// </summary>
        private double[] GetSpreadForCatchBasinGutterOverTime(double slope, double mannings)
        {
            GutterShapeTypeEnum gutShape = (GutterShapeTypeEnum)CatchBasinData.GetValue("GutterShape", _CurrentCatchBasinID);

            switch (gutShape)
            {
                case GutterShapeTypeEnum.ConventionalGutter:

                    return GetConventionalGutterSpreadsOverTime(CatchBasinData, _CurrentCatchBasinID, "Physical_DepressedGutter",
                        "Physical_RoadCrossSlope", "Physical_GutterWidth", "Physical_GutterCrossSlope", slope, mannings);

                case GutterShapeTypeEnum.ParabolicGutter:

                    return GetParabolicGutterSpreadOverTime(CatchBasinData, _CurrentCatchBasinID, slope, mannings);

                case GutterShapeTypeEnum.TrapezoidalGutter:

                    return GetTrapezoidalGutterSpreadsOverTime(CatchBasinData, _CurrentCatchBasinID, "Physical_DitchBottomWidth",
                        "GutterShapeType_RightSideSlope", "GutterShapeType_LeftSideSlope", slope, mannings);

                case GutterShapeTypeEnum.VShapedGutter:

                    return GetVShapedGutterSpreadsOverTime(CatchBasinData, _CurrentCatchBasinID, "Physical_DepressedGutter",
                        "Physical_RoadCrossSlope", "Physical_GutterWidth", "Physical_GutterCrossSlope", "VShapedGutterType_CurbCrossSlope",
                        mannings, slope);

                case GutterShapeTypeEnum.IrregularGutter:

                    return GetIrregularSectionSpreadsOverTime(CatchBasinData, _CurrentCatchBasinID, slope, mannings);
            }

            // An unknown shape gives an empty array.
            return new double[0];
        }
        /// <summary>
        /// Reads the parabola's height and width, then asks the parabolic section for the spread at
        /// the current flow.
        /// </summary>
        private double GetParabolicGutterSpread(DataChunk dataChunk, int elementID, double slope, double mannings)
        {
            double height, width;
            GetParabolicGutterData(dataChunk, elementID, out height, out width);

            ParabolicGutterSection psec = new ParabolicGutterSection();

            // Flows of zero or less give 0 directly, so the solver never sees a dry or negative
            // flow.
            if (_CurrentFlow > 0)
            {
                return psec.CalculateSpread(height, width, mannings, _CurrentFlow, slope);
            }
            else
            {
                return 0;
            }
        }
        /// <summary>
        /// Reads the geometry and creates the section once, then solves every step of the series
        /// with that same section.
        /// </summary>
        private double[] GetParabolicGutterSpreadOverTime(DataChunk dataChunk, int elementID, double slope, double mannings)
        {
            double height, width;
            GetParabolicGutterData(dataChunk, elementID, out height, out width);

            ParabolicGutterSection psec = new ParabolicGutterSection();

            double[] spreads = new double[_CurrentFlows.Length];

            for (int i = 0; i < spreads.Length; i++)
            {
                double thisFlow = _CurrentFlows[i];

                // Steps with zero or negative flow are set to 0 instead of being solved.
                if (thisFlow > 0)
                {
                    spreads[i] = psec.CalculateSpread(height, width, mannings, _CurrentFlows[i], slope);
                }
                else
                {
                    spreads[i] = 0;
                }
            }

            return spreads;
        }
        /// <summary>
        /// Solves normal depth over the station/elevation profile, then returns the top width at
        /// that depth as the spread. The profile needs more than two points: with a count of 2 or
        /// less it returns NaN without reading the profile.
        /// </summary>
        private double GetIrregularSectionSpread(DataChunk dataChunk, int elementID, double slope, double mannings)
        {
            // The stored point count decides how many rows GetIrregularChannelData reads from the
            // cross-section collection.
            int count = (int)dataChunk.GetValue("IrregularGutterCrossSectionCount", elementID);

            // For example, a count of 3 goes on to the solver, while a count of 2 skips it and
            // returns NaN.
            if (count > 2)
            {
                double[] stations, elevations, ns, startStations, stopStations;
                GetIrregularChannelData(dataChunk, elementID, count, out stations, out elevations, out startStations, out stopStations);

                // One roughness value, paired with the single start station and single stop
                // station from GetIrregularChannelData, applies the catch basin's Manning's n
                // across the whole profile.
                ns = new double[1] { mannings };

                // Set Up the Irregular Section
                IrregularSection irSect = new IrregularSection();

                // Solve For Depth
                double depth = irSect.CalculateDepth(slope, Pavlovskii.Instance, _CurrentFlow, Mannings.Instance, new DoubleCollection(ns), new DoubleCollection(elevations),
                    new DoubleCollection(stations), new DoubleCollection(startStations), new DoubleCollection(stopStations), (double)1.407E-05);

                // The profile collections are passed again so that the top width is measured on
                // the same geometry the depth was solved for.
                return irSect.CalculateTopWidth(depth, new DoubleCollection(ns), new DoubleCollection(stations),
                                new DoubleCollection(elevations), new DoubleCollection(startStations), new DoubleCollection(stopStations));
            }

            return double.NaN;
        }
        /// <summary>
        /// Same setup as GetIrregularSectionSpread but returns the solved depth itself; fewer than
        /// three points gives NaN.
        /// </summary>
        private double GetIrregularSectionDepth(DataChunk dataChunk, int elementID, double slope, double mannings)
        {
            int count = (int)dataChunk.GetValue("IrregularGutterCrossSectionCount", elementID);

            if (count > 2)
            {
                double[] stations, elevations, ns, startStations, stopStations;
                GetIrregularChannelData(dataChunk, elementID, count, out stations, out elevations, out startStations, out stopStations);

                // A single n spans from the first station to the last.
                ns = new double[1] { mannings };

                // Set Up the Irregular Section
                IrregularSection irSect = new IrregularSection();

                // Solve For Depth
                return irSect.CalculateDepth(slope, Pavlovskii.Instance, _CurrentFlow, Mannings.Instance, new DoubleCollection(ns), new DoubleCollection(elevations),
                    new DoubleCollection(stations), new DoubleCollection(startStations), new DoubleCollection(stopStations), (double)1.407E-05);
            }

            return double.NaN;
        }
        /// <summary>
        /// Series version of the irregular spread. The profile is read once, and each flow is then
        /// solved for depth and converted to a top width; with fewer than three points it returns
        /// an empty array.
        /// </summary>
        private double[] GetIrregularSectionSpreadsOverTime(DataChunk dataChunk, int elementID, double slope, double mannings)
        {
            int count = (int)dataChunk.GetValue("IrregularGutterCrossSectionCount", elementID);

            if (count > 2)
            {
                double[] stations, elevations, ns, startStations, stopStations;
                GetIrregularChannelData(dataChunk, elementID, count, out stations, out elevations, out startStations, out stopStations);

                ns = new double[1] { mannings };

                // Set Up the Irregular Section
                IrregularSection irSect = new IrregularSection();

                // One spread per flow, in the same order as _CurrentFlows.
                double[] irSectSpreads = new double[_CurrentFlows.Length];

                // There is no zero-flow shortcut here, unlike the conventional, parabolic and
                // V-shaped helpers, so every flow is passed to CalculateDepth.
                for (int i = 0; i < _CurrentFlows.Length; i++)
                {
                    double depth = irSect.CalculateDepth(slope, Pavlovskii.Instance, _CurrentFlows[i], Mannings.Instance, new DoubleCollection(ns), new DoubleCollection(elevations),
                        new DoubleCollection(stations), new DoubleCollection(startStations), new DoubleCollection(stopStations), (double)1.407E-05);

                    irSectSpreads[i] = irSect.CalculateTopWidth(depth, new DoubleCollection(ns), new DoubleCollection(stations),
                                    new DoubleCollection(elevations), new DoubleCollection(startStations), new DoubleCollection(stopStations));
                }

                return irSectSpreads;
            }

            return new double[0];
        }
        /// <summary>
        /// Series of irregular-profile depths, each solved straight from its flow with no zero-flow
        /// shortcut; fewer than three points gives an empty array.
        /// </summary>
        private double[] GetIrregularChannelDepthsOverTime(DataChunk dataChunk, int elementID, double slope, double mannings)
        {
            int count = (int)dataChunk.GetValue("IrregularGutterCrossSectionCount", elementID);

            if (count > 2)
            {
                double[] stations, elevations, ns, startStations, stopStations;
                GetIrregularChannelData(dataChunk, elementID, count, out stations, out elevations, out startStations, out stopStations);

                ns = new double[1] { mannings };

                // Set Up the Irregular Section
                IrregularSection irSect = new IrregularSection();

                double[] irSectDepths = new double[_CurrentFlows.Length];

                for (int i = 0; i < _CurrentFlows.Length; i++)
                {
                    irSectDepths[i] = irSect.CalculateDepth(slope, Pavlovskii.Instance, _CurrentFlows[i], Mannings.Instance, new DoubleCollection(ns), new DoubleCollection(elevations),
                        new DoubleCollection(stations), new DoubleCollection(startStations), new DoubleCollection(stopStations), (double)1.407E-05);
                }

                return irSectDepths;
            }

            return new double[0];
        }

        /// <summary>
        /// Fills the station and elevation arrays from the gutter's cross-section collection, count
        /// rows long, and gives the roughness range as one start station and one stop station.
        /// </summary>
        private void GetIrregularChannelData(DataChunk domainDataChunk, int elementID, int count, out double[] stations, out double[] elevations, out double[] startStations, out double[] stopStations)
        {
            stations = new double[count];
            elevations = new double[count];

            // The collection value is cast to a field-list manager, from which the elevation and
            // station columns are taken by name.
            ICollectionFieldListManager columnFields = (ICollectionFieldListManager)domainDataChunk.GetValue("IrregularGutterCrossSection", elementID);

            IField elevationsField = columnFields.Field("IrregularGutterCrossSection_RelativeElevation");
            IField stationsField = columnFields.Field("IrregularGutterCrossSection_Station");

            // Row i of both columns goes to index i, so each station stays paired with its own
            // elevation.
            for (int i = 0; i < count; i++)
            {
                elevations[i] = (double)elevationsField.GetValue(i);
                stations[i] = (double)stationsField.GetValue(i);
            }

            // The roughness range runs from the first station to the last. For example, stations
            // {0, 2, 5, 8} give startStations {0} and stopStations {8}, so the one n covers the
            // whole section.
            startStations = new double[] { stations[0] };
            stopStations = new double[] { stations[stations.Length - 1] };
        }

        /// <summary>
        /// Spread for a conventional gutter, from the gutter width, road cross slope and gutter
        /// cross slope that GetConventionalGutterData resolves from the depressed flag.
        /// </summary>
        private double GetConventionalGutterSpread(DataChunk dataChunk, int elementID, string isDepressedField, string roadCrossSlopeField,
                                                   string gutterWidthField, string gutterCrossSlopeField, double slope, double mannings)
        {
            double gutterCrossSlope, roadCrossSlope, gutterWidth;

            // The depressed-flag field decides whether the width and gutter cross slope come from
            // the record or fall back to 0 and the road slope.
            GetConventionalGutterData(dataChunk, elementID, isDepressedField, roadCrossSlopeField, gutterWidthField,
                gutterCrossSlopeField, out roadCrossSlope, out gutterWidth, out gutterCrossSlope);

            ConventionalGutterSection csec = new ConventionalGutterSection();

            // Zero or negative flow gives a spread of 0 without calling the section.
            if (_CurrentFlow > 0)
            {
                return csec.CalculateSpread(gutterWidth, roadCrossSlope, gutterCrossSlope, mannings, _CurrentFlow, slope);
            }
            else
            {
                return 0;
            }
        }
        /// <summary>
        /// Series version of the conventional spread; the geometry is read once and each positive
        /// flow is solved separately.
        /// </summary>
        private double[] GetConventionalGutterSpreadsOverTime(DataChunk dataChunk, int elementID, string isDepressedField, string roadCrossSlopeField,
                                                string gutterWidthField, string gutterCrossSlopeField, double slope, double mannings)
        {
            double gutterCrossSlope, roadCrossSlope, gutterWidth;

            GetConventionalGutterData(dataChunk, elementID, isDepressedField, roadCrossSlopeField, gutterWidthField,
                gutterCrossSlopeField, out roadCrossSlope, out gutterWidth, out gutterCrossSlope);

            ConventionalGutterSection csec = new ConventionalGutterSection();

            double[] spreads = new double[_CurrentFlows.Length];

            for (int i = 0; i < spreads.Length; i++)
            {
                double thisFlow = _CurrentFlows[i];

                // Dry or negative steps are recorded as 0.
                if (thisFlow > 0)
                {
                    spreads[i] = csec.CalculateSpread(gutterWidth, roadCrossSlope, gutterCrossSlope, mannings, thisFlow, slope);
                }
                else
                {
                    spreads[i] = 0;
                }
            }

            return spreads;
        }
        /// <summary>
        /// Spread for a V-shaped gutter: the conventional geometry plus the curb cross slope.
        /// </summary>
        private double GetVShapedGutterSpread(DataChunk dataChunk, int elementID, string isDepressedField, string roadCrossSlopeField,
                                              string gutterWidthField, string gutterCrossSlopeField, string curbSlopeField,
                                              double mannings, double slope)
        {
            // The flow is checked before any field is read, so a dry call returns 0 without
            // touching the record.
            if (_CurrentFlow <= 0)
            {
                return 0;
            }

            double gutterCrossSlope, roadCrossSlope, gutterWidth;

            GetConventionalGutterData(dataChunk, elementID, isDepressedField, roadCrossSlopeField, gutterWidthField,
                gutterCrossSlopeField, out roadCrossSlope, out gutterWidth, out gutterCrossSlope);

            // The curb cross slope is read from its own field, which both the catalog and catch
            // basin paths name VShapedGutterType_CurbCrossSlope.
            double curbSlope = (double)dataChunk.GetValue(curbSlopeField, elementID);

            VShapedConventionalGutterSection vcsec = new VShapedConventionalGutterSection();

            return vcsec.CalculateVShapedSpread(gutterWidth, curbSlope, roadCrossSlope, gutterCrossSlope, mannings, _CurrentFlow, slope);
        }
        /// <summary>
        /// Series version of the V-shaped spread. Unlike the single-flow method, it reads the
        /// geometry once up front even if every flow is dry.
        /// </summary>
        private double[] GetVShapedGutterSpreadsOverTime(DataChunk dataChunk, int elementID, string isDepressedField, string roadCrossSlopeField,
                                              string gutterWidthField, string gutterCrossSlopeField, string curbSlopeField,
                                              double mannings, double slope)
        {
            double gutterCrossSlope, roadCrossSlope, gutterWidth;

            GetConventionalGutterData(dataChunk, elementID, isDepressedField, roadCrossSlopeField, gutterWidthField,
                gutterCrossSlopeField, out roadCrossSlope, out gutterWidth, out gutterCrossSlope);

            double curbSlope = (double)dataChunk.GetValue(curbSlopeField, elementID);

            VShapedConventionalGutterSection vcsec = new VShapedConventionalGutterSection();

            double[] spreads = new double[_CurrentFlows.Length];

            for (int i = 0; i < spreads.Length; i++)
            {
                double thisFlow = _CurrentFlows[i];

                // Steps with zero or negative flow are set to 0 and skip the solver.
                if (thisFlow <= 0)
                {
                    spreads[i] = 0;
                }
                else
                {
                    spreads[i] = vcsec.CalculateVShapedSpread(gutterWidth, curbSlope, roadCrossSlope, gutterCrossSlope, mannings, thisFlow, slope);
                }
            }

            return spreads;
        }

        /// <summary>
        /// Spread for a trapezoidal gutter: solves depth from the flow first, then returns the top
        /// width at that depth.
        /// </summary>
        private double GetTrapezoidalGutterSpread(DataChunk dataChunk, int elementID, string bottomWidthField, string rightSideSlope,
                                                string leftSideSlope, double slope, double mannings)
        {
            double bottomWidth, rss, lss;

            // The out parameters come back in the order bottom width, right slope, left slope.
            GetTrapezoidalGutterData(dataChunk, elementID, bottomWidthField, rightSideSlope, leftSideSlope, out bottomWidth, out rss, out lss);

            TrapezoidalSection tsec = new TrapezoidalSection();

            // Left side slope is passed before right, the reverse of the out-parameter order
            // above. There is no zero-flow check, so the flow is passed as it is.
            double depth = tsec.CalculateDepth(mannings, slope, bottomWidth, lss, rss, _CurrentFlow, 1, Mannings.Instance);

            // The top width uses the same bottom width and side slopes as the depth solve.
            return tsec.CalculateTopWidth(depth, bottomWidth, lss, rss);
        }
        /// <summary>
        /// Series version of the trapezoidal spread; each flow is solved for depth and then turned
        /// into a top width.
        /// </summary>
        private double[] GetTrapezoidalGutterSpreadsOverTime(DataChunk dataChunk, int elementID, string bottomWidthField, string rightSideSlope,
                                                            string leftSideSlope, double slope, double mannings)
        {
            double bottomWidth, rss, lss;

            GetTrapezoidalGutterData(dataChunk, elementID, bottomWidthField, rightSideSlope, leftSideSlope, out bottomWidth, out rss, out lss);

            TrapezoidalSection tsec = new TrapezoidalSection();

            double[] spreads = new double[_CurrentFlows.Length];

            for (int i = 0; i < spreads.Length; i++)
            {
                // Each step solves depth from its own flow; no step is skipped for zero flow.
                double depth = tsec.CalculateDepth(mannings, slope, bottomWidth, lss, rss, _CurrentFlows[i], 1, Mannings.Instance);

                spreads[i] = tsec.CalculateTopWidth(depth, bottomWidth, lss, rss);
            }

            return spreads;
        }
        #endregion

        /// <summary>
        /// Depth counterpart of GetSpreadForCatalogGutter, passing the same catalog field names to
        /// the depth helpers.
        /// </summary>
        private double GetDepthForCatalogGutter(int catGutterID, double slope, double mannings)
        {
            GutterShapeTypeEnum gutShape = (GutterShapeTypeEnum)CatalogGutterData.GetValue("GutterShape", catGutterID);

            switch (gutShape)
            {
                case GutterShapeTypeEnum.ConventionalGutter:

                    return GetConventionalGutterDepth(CatalogGutterData, catGutterID, "ConventionalGutterType_GutterDepression",
                        "ConventionalGutterType_RoadCrossSlope", "ConventionalGutterType_GutterWidth", "ConventionalGutterType_GutterCrossSlope", slope, mannings);

                case GutterShapeTypeEnum.ParabolicGutter:

                    return GetParabolicGutterDepth(CatalogGutterData, catGutterID, slope, mannings);

                case GutterShapeTypeEnum.TrapezoidalGutter:

                    return GetTrapezoidalGutterDepth(CatalogGutterData, catGutterID, "TrapezoidalGutterType_BottomWidth",
                        "GutterShapeType_RightSideSlope", "GutterShapeType_LeftSideSlope", slope, mannings);

                case GutterShapeTypeEnum.VShapedGutter:

                    // The V-shaped depth helper also takes mannings before slope.
                    return GetVShapedGutterDepth(CatalogGutterData, catGutterID, "ConventionalGutterType_GutterDepression",
                        "ConventionalGutterType_RoadCrossSlope", "ConventionalGutterType_GutterWidth", "ConventionalGutterType_GutterCrossSlope", "VShapedGutterType_CurbCrossSlope",
                        mannings, slope);

                case GutterShapeTypeEnum.IrregularGutter:

                    return GetIrregularSectionDepth(CatalogGutterData, catGutterID, slope, mannings);
            }

            // An unknown catalog shape gives NaN.
            return double.NaN;
        }

        /// <summary>
        /// Depth counterpart of GetSpreadForCatchBasinGutter, using the Physical_ fields of the
        /// current catch basin.
        /// </summary>
        private double GetDepthForCatchBasinGutter(double slope, double mannings)
        {
            GutterShapeTypeEnum gutShape = (GutterShapeTypeEnum)CatchBasinData.GetValue("GutterShape", _CurrentCatchBasinID);

            switch (gutShape)
            {
                case GutterShapeTypeEnum.ConventionalGutter:

                    return GetConventionalGutterDepth(CatchBasinData, _CurrentCatchBasinID, "Physical_DepressedGutter",
                        "Physical_RoadCrossSlope", "Physical_GutterWidth", "Physical_GutterCrossSlope", slope, mannings);

                case GutterShapeTypeEnum.ParabolicGutter:

                    return GetParabolicGutterDepth(CatchBasinData, _CurrentCatchBasinID, slope, mannings);

                case GutterShapeTypeEnum.TrapezoidalGutter:

                    return GetTrapezoidalGutterDepth(CatchBasinData, _CurrentCatchBasinID, "Physical_DitchBottomWidth",
                        "GutterShapeType_RightSideSlope", "GutterShapeType_LeftSideSlope", slope, mannings);

                case GutterShapeTypeEnum.VShapedGutter:

                    return GetVShapedGutterDepth(CatchBasinData, _CurrentCatchBasinID, "Physical_DepressedGutter",
                        "Physical_RoadCrossSlope", "Physical_GutterWidth", "Physical_GutterCrossSlope", "VShapedGutterType_CurbCrossSlope",
                        mannings, slope);

                case GutterShapeTypeEnum.IrregularGutter:

                    return GetIrregularSectionDepth(CatchBasinData, _CurrentCatchBasinID, slope, mannings);
            }

            // An unknown shape gives NaN.
            return double.NaN;
        }

        /// <summary>
        /// Series version of SolveForGutterDepth; as with spreads, unsupported types or a null
        /// catalog ID give an empty array, not an array of NaN.
        /// </summary>
        public double[] SolveForDepthOverTime(int catchBasinID, int scenarioID, double[] flows)
        {
            _CurrentCatchBasinID = catchBasinID;
            // The depth helpers size their output from this array.
            _CurrentFlows = flows;

            double mannings = (double)CatchBasinData.GetValue("OnGradeType_ManningsN", catchBasinID);
            double slope = (double)CatchBasinData.GetValue("OnGradeType_LongitudinalSlope", catchBasinID);

            InletGutterTypeEnum gutType = (InletGutterTypeEnum)CatchBasinData.GetValue("InletGutterType", catchBasinID);

            switch (gutType)
            {
                case InletGutterTypeEnum.UserDefined:

                    return GetDepthForCatchBasinGutterOverTime(slope, mannings);

                case InletGutterTypeEnum.CatalogGutter:

                    int? catGutterID = (int?)CatchBasinData.GetValue("CatalogGutterType_CatalogGutterID", catchBasinID);

                    if (catGutterID != null)
                    {
                        // Arguments in (mannings, slope) order to match this helper's signature.
                        return GetDepthForCatalogGutterOverTime(catGutterID.Value, mannings, slope);
                    }

                    break;
            }

            return new double[0];
        }

        /// <summary>
        /// Series depth dispatch for a catalog gutter. Its parameters are (mannings, slope), and it
        /// passes them on in each helper's own order.
        /// </summary>
        private double[] GetDepthForCatalogGutterOverTime(int catGutterID, double mannings, double slope)
        {
            GutterShapeTypeEnum gutShape = (GutterShapeTypeEnum)CatalogGutterData.GetValue("GutterShape", catGutterID);

            switch (gutShape)
            {
                case GutterShapeTypeEnum.ConventionalGutter:

                    return GetConventionalGutterDepthsOverTime(CatalogGutterData, catGutterID, "ConventionalGutterType_GutterDepression",
                        "ConventionalGutterType_RoadCrossSlope", "ConventionalGutterType_GutterWidth", "ConventionalGutterType_GutterCrossSlope", slope, mannings);

                case GutterShapeTypeEnum.ParabolicGutter:

                    return GetParabolicGutterDepthsOverTime(CatalogGutterData, catGutterID, slope, mannings);

                case GutterShapeTypeEnum.TrapezoidalGutter:

                    return GetTrapezoidalGutterDepthsOverTime(CatalogGutterData, catGutterID, "TrapezoidalGutterType_BottomWidth",
                        "GutterShapeType_RightSideSlope", "GutterShapeType_LeftSideSlope", slope, mannings);

                case GutterShapeTypeEnum.VShapedGutter:

                    return GetVShapedGutterDepthsOverTime(CatalogGutterData, catGutterID, "ConventionalGutterType_GutterDepression",
                        "ConventionalGutterType_RoadCrossSlope", "ConventionalGutterType_GutterWidth", "ConventionalGutterType_GutterCrossSlope", "VShapedGutterType_CurbCrossSlope",
                        mannings, slope);

                case GutterShapeTypeEnum.IrregularGutter:

                    // Irregular catalog gutters use the series depth helper for irregular
                    // profiles.
                    return GetIrregularChannelDepthsOverTime(CatalogGutterData, catGutterID, slope, mannings);
            }

            return new double[0];
        }
        /// <summary>
        /// Series depth dispatch using the current catch basin's Physical_ fields.
        /// </summary>
        private double[] GetDepthForCatchBasinGutterOverTime(double slope, double mannings)
        {
            GutterShapeTypeEnum gutShape = (GutterShapeTypeEnum)CatchBasinData.GetValue("GutterShape", _CurrentCatchBasinID);

            switch (gutShape)
            {
                case GutterShapeTypeEnum.ConventionalGutter:

                    return GetConventionalGutterDepthsOverTime(CatchBasinData, _CurrentCatchBasinID, "Physical_DepressedGutter",
                        "Physical_RoadCrossSlope", "Physical_GutterWidth", "Physical_GutterCrossSlope", slope, mannings);

                case GutterShapeTypeEnum.ParabolicGutter:

                    return GetParabolicGutterDepthsOverTime(CatchBasinData, _CurrentCatchBasinID, slope, mannings);

                case GutterShapeTypeEnum.TrapezoidalGutter:

                    return GetTrapezoidalGutterDepthsOverTime(CatchBasinData, _CurrentCatchBasinID, "Physical_DitchBottomWidth",
                        "GutterShapeType_RightSideSlope", "GutterShapeType_LeftSideSlope", slope, mannings);

                case GutterShapeTypeEnum.VShapedGutter:

                    return GetVShapedGutterDepthsOverTime(CatchBasinData, _CurrentCatchBasinID, "Physical_DepressedGutter",
                        "Physical_RoadCrossSlope", "Physical_GutterWidth", "Physical_GutterCrossSlope", "VShapedGutterType_CurbCrossSlope",
                        mannings, slope);

                case GutterShapeTypeEnum.IrregularGutter:

                    return GetIrregularChannelDepthsOverTime(CatchBasinData, _CurrentCatchBasinID, slope, mannings);
            }

            return new double[0];
        }

        /// <summary>
        /// Depth for a parabolic gutter: solves the spread at the current flow, then converts that
        /// spread into the gutter depth for the same height and width.
        /// </summary>
        private double GetParabolicGutterDepth(DataChunk dataChunk, int elementID, double slope, double mannings)
        {
            double height, width;
            GetParabolicGutterData(dataChunk, elementID, out height, out width);

            ParabolicGutterSection psec = new ParabolicGutterSection();

            // Zero or negative flow gives a depth of 0.
            if (_CurrentFlow > 0)
            {
                double spread = psec.CalculateSpread(height, width, mannings, _CurrentFlow, slope);
                // The depth is taken from the spread, not solved on its own, so it stays
                // consistent with GetParabolicGutterSpread for the same inputs.
                return psec.CalculateGutterDepth(spread, height, width);
            }
            else
            {
                return 0;
            }
        }
        /// <summary>
        /// Series version of the parabolic depth. Each element of the returned array receives the
        /// depth derived from that step's spread, not the spread itself.
        /// </summary>
        private double[] GetParabolicGutterDepthsOverTime(DataChunk dataChunk, int elementID, double slope, double mannings)
        {
            double height, width;
            GetParabolicGutterData(dataChunk, elementID, out height, out width);

            ParabolicGutterSection psec = new ParabolicGutterSection();

            double[] spreads = new double[_CurrentFlows.Length];

            for (int i = 0; i < spreads.Length; i++)
            {
                double thisFlow = _CurrentFlows[i];

                // Dry or negative steps get depth 0.
                if (thisFlow > 0)
                {
                    double thisSpread = psec.CalculateSpread(height, width, mannings, _CurrentFlows[i], slope);
                    spreads[i] = psec.CalculateGutterDepth(thisSpread, height, width);
                }
                else
                {
                    spreads[i] = 0;
                }
            }

            return spreads;
        }

        /// <summary>
        /// Depth for a conventional gutter: solves the spread, then converts it to depth with the
        /// same width and slopes, so depth and spread stay consistent.
        /// </summary>
        private double GetConventionalGutterDepth(DataChunk dataChunk, int elementID, string isDepressedField, string roadCrossSlopeField,
                                                   string gutterWidthField, string gutterCrossSlopeField, double slope, double mannings)
        {
            double gutterCrossSlope, roadCrossSlope, gutterWidth;

            GetConventionalGutterData(dataChunk, elementID, isDepressedField, roadCrossSlopeField, gutterWidthField,
                gutterCrossSlopeField, out roadCrossSlope, out gutterWidth, out gutterCrossSlope);

            ConventionalGutterSection csec = new ConventionalGutterSection();

            // A zero or negative flow gives 0 before any solver call.
            if (_CurrentFlow > 0)
            {
                double spread = csec.CalculateSpread(gutterWidth, roadCrossSlope, gutterCrossSlope, mannings, _CurrentFlow, slope);
                return csec.CalculateGutterDepth(spread, gutterWidth, roadCrossSlope, gutterCrossSlope);
            }
            else
            {
                return 0;
            }
        }
        /// <summary>
        /// Series version of the conventional depth; the geometry is read once and each positive
        /// flow goes through spread and then depth.
        /// </summary>
        private double[] GetConventionalGutterDepthsOverTime(DataChunk dataChunk, int elementID, string isDepressedField, string roadCrossSlopeField,
                                                string gutterWidthField, string gutterCrossSlopeField, double slope, double mannings)
        {
            double gutterCrossSlope, roadCrossSlope, gutterWidth;

            GetConventionalGutterData(dataChunk, elementID, isDepressedField, roadCrossSlopeField, gutterWidthField,
                gutterCrossSlopeField, out roadCrossSlope, out gutterWidth, out gutterCrossSlope);

            ConventionalGutterSection csec = new ConventionalGutterSection();

            double[] depths = new double[_CurrentFlows.Length];

            for (int i = 0; i < depths.Length; i++)
            {
                double thisFlow = _CurrentFlows[i];

                // Steps with zero or negative flow stay at depth 0.
                if (thisFlow > 0)
                {
                    double thisSpread = csec.CalculateSpread(gutterWidth, roadCrossSlope, gutterCrossSlope, mannings, thisFlow, slope);
                    depths[i] = csec.CalculateGutterDepth(thisSpread, gutterWidth, roadCrossSlope, gutterCrossSlope);
                }
                else
                {
                    depths[i] = 0;
                }
            }

            return depths;
        }
        /// <summary>
        /// Depth for a V-shaped gutter, derived from its solved spread in the same way as the
        /// conventional case.
        /// </summary>
        private double GetVShapedGutterDepth(DataChunk dataChunk, int elementID, string isDepressedField, string roadCrossSlopeField,
                                      string gutterWidthField, string gutterCrossSlopeField, string curbSlopeField,
                                      double mannings, double slope)
        {
            // The flow is checked before the record is read, so a dry call reads no fields.
            if (_CurrentFlow <= 0)
            {
                return 0;
            }

            double gutterCrossSlope, roadCrossSlope, gutterWidth;

            GetConventionalGutterData(dataChunk, elementID, isDepressedField, roadCrossSlopeField, gutterWidthField,
                gutterCrossSlopeField, out roadCrossSlope, out gutterWidth, out gutterCrossSlope);

            double curbSlope = (double)dataChunk.GetValue(curbSlopeField, elementID);

            VShapedConventionalGutterSection vcsec = new VShapedConventionalGutterSection();

            double spread = vcsec.CalculateVShapedSpread(gutterWidth, curbSlope, roadCrossSlope, gutterCrossSlope, mannings, _CurrentFlow, slope);

            // The depth is computed from the spread with the same gutter width and slopes used to
            // solve that spread.
            return vcsec.CalculateDepthUsingSpread(spread, gutterWidth, curbSlope, roadCrossSlope, gutterCrossSlope);
        }
        /// <summary>
        /// Series version of the V-shaped depth; the geometry and curb slope are read once before
        /// the loop.
        /// </summary>
        private double[] GetVShapedGutterDepthsOverTime(DataChunk dataChunk, int elementID, string isDepressedField, string roadCrossSlopeField,
                                      string gutterWidthField, string gutterCrossSlopeField, string curbSlopeField,
                                      double mannings, double slope)
        {
            double gutterCrossSlope, roadCrossSlope, gutterWidth;

            GetConventionalGutterData(dataChunk, elementID, isDepressedField, roadCrossSlopeField, gutterWidthField,
                gutterCrossSlopeField, out roadCrossSlope, out gutterWidth, out gutterCrossSlope);

            double curbSlope = (double)dataChunk.GetValue(curbSlopeField, elementID);

            VShapedConventionalGutterSection vcsec = new VShapedConventionalGutterSection();
            double[] depths = new double[_CurrentFlows.Length];

            for (int i = 0; i < depths.Length; i++)
            {
                double thisFlow = _CurrentFlows[i];

                // Dry or negative steps are set to 0 without solving.
                if (thisFlow <= 0)
                {
                    depths[i] = 0;
                }
                else
                {
                    double spread = vcsec.CalculateVShapedSpread(gutterWidth, curbSlope, roadCrossSlope, gutterCrossSlope, mannings, thisFlow, slope);
                    depths[i] = vcsec.CalculateDepthUsingSpread(spread, gutterWidth, curbSlope, roadCrossSlope, gutterCrossSlope);
                }
            }

            return depths;
        }

        /// <summary>
        /// Depth for a trapezoidal gutter, solved straight from the flow rather than through the
        /// spread.
        /// </summary>
        private double GetTrapezoidalGutterDepth(DataChunk dataChunk, int elementID, string bottomWidthField, string rightSideSlope,
                                        string leftSideSlope, double slope, double mannings)
        {
            double bottomWidth, rss, lss;

            GetTrapezoidalGutterData(dataChunk, elementID, bottomWidthField, rightSideSlope, leftSideSlope, out bottomWidth, out rss, out lss);

            TrapezoidalSection tsec = new TrapezoidalSection();

            // Left slope goes before right here too; the flow is passed with no zero-flow check.
            return tsec.CalculateDepth(mannings, slope, bottomWidth, lss, rss, _CurrentFlow, 1, Mannings.Instance);
        }
        /// <summary>
        /// Series of trapezoidal depths, one CalculateDepth call per flow, in the same order as
        /// _CurrentFlows.
        /// </summary>
        private double[] GetTrapezoidalGutterDepthsOverTime(DataChunk dataChunk, int elementID, string bottomWidthField, string rightSideSlope,
                                                    string leftSideSlope, double slope, double mannings)
        {
            double bottomWidth, rss, lss;

            GetTrapezoidalGutterData(dataChunk, elementID, bottomWidthField, rightSideSlope, leftSideSlope, out bottomWidth, out rss, out lss);

            TrapezoidalSection tsec = new TrapezoidalSection();

            double[] depths = new double[_CurrentFlows.Length];

            for (int i = 0; i < depths.Length; i++)
            {
                depths[i] = tsec.CalculateDepth(mannings, slope, bottomWidth, lss, rss, _CurrentFlows[i], 1, Mannings.Instance);
            }

            return depths;
        }

        /// <summary>
        /// Reads the parabola's height and width; both the catch basin and catalog chunks register
        /// these same two field names.
        /// </summary>
        private void GetParabolicGutterData(DataChunk dataChunk, int elementID, out double height, out double width)
        {
            height = (double)dataChunk.GetValue("ParabolicGutterType_Height", elementID);
            width = (double)dataChunk.GetValue("ParabolicGutterType_Width", elementID);
        }

        /// <summary>
        /// Resolves the conventional gutter geometry from the depressed-gutter flag. If the gutter
        /// is not depressed, the gutter width becomes 0 and the gutter cross slope equals the road
        /// cross slope, so the section reduces to one straight cross slope.
        /// </summary>
        private void GetConventionalGutterData(DataChunk dataChunk, int elementID, string isDepressedField, string roadCrossSlopeField,
                                                    string gutterWidthField, string gutterCrossSlopeField, out double roadCrossSlope,
                                                    out double gutterWidth, out double gutterCrossSlope)
        {
            bool isDepressed = (bool)dataChunk.GetValue(isDepressedField, elementID);
            // The road cross slope is always read; the gutter width and gutter cross slope are
            // read only for depressed gutters.
            roadCrossSlope = (double)dataChunk.GetValue(roadCrossSlopeField, elementID);
            gutterWidth = 0;

            // Default for non-depressed gutters. For example, a road slope of 0.02 with the flag
            // false gives a width of 0 and a gutter cross slope of 0.02.
            gutterCrossSlope = roadCrossSlope;

            // With the flag true, both values come from the record instead, for example a width of
            // 2.0 and a gutter cross slope of 0.08.
            if (isDepressed)
            {
                gutterWidth = (double)dataChunk.GetValue(gutterWidthField, elementID);
                gutterCrossSlope = (double)dataChunk.GetValue(gutterCrossSlopeField, elementID);
            }
        }

        /// <summary>
        /// Reads the right side slope, left side slope and bottom width using the field names the
        /// caller passes, so the catalog and catch basin paths can share it.
        /// </summary>
        private void GetTrapezoidalGutterData(DataChunk dataChunk, int elementID, string bottomWidthField, string rightSideSlope,
                                        string leftSideSlope, out double bottomWidth, out double rss, out double lss)
        {
            rss = (double)dataChunk.GetValue(rightSideSlope, elementID);
            lss = (double)dataChunk.GetValue(leftSideSlope, elementID);
            bottomWidth = (double)dataChunk.GetValue(bottomWidthField, elementID);
        }

        /// <summary>
        /// Builds a trapezoidal section with its side slopes, roughness, Manning friction method
        /// and the longitudinal slope as friction slope already set.
        /// </summary>
        private TrapezoidalSection GetTrapezoidalSection(DataChunk dataChunk, int elementID, string bottomWidthField, string rightSideSlope,
                                        string leftSideSlope, double slope, double mannings)
        {
            double bottomWidth, rss, lss;

            // The bottom width is read together with the slopes, but it is not assigned to the
            // section below.
            GetTrapezoidalGutterData(dataChunk, elementID, bottomWidthField, rightSideSlope, leftSideSlope, out bottomWidth, out rss, out lss);

            TrapezoidalSection csec = new TrapezoidalSection();

            csec.RightSideSlope = rss;
            csec.LeftSideSlope = lss;
            csec.Roughness = mannings;
            csec.FrictionMethod = Syrofen.Hydraulics.FrictionMethods.Mannings.Instance;
            csec.FrictionSlope = slope;

            return csec;
        }

        /// <summary>
        /// Lazily built chunk of catch basin attributes; the first read builds it and later reads
        /// return the cached instance.
        /// </summary>
        private SwmmDataHelper.DataChunk CatchBasinData
        {
            get
            {
                if (_CatchBasinData == null)
                    InitializeCatchBasinData();

                return _CatchBasinData;
            }
        }
        /// <summary>
        /// Registers every catch basin attribute this class reads, each from the physical
        /// alternative and loaded in bulk, then asks the shared helper for the chunk.
        /// </summary>
        private void InitializeCatchBasinData()
        {
            SwmmDataHelper.DataManager dataManager = new SwmmDataHelper.DataManager();

            // InletGutterType and GutterShape drive the two switches, so both must be present for
            // any Solve call to dispatch.
            dataManager.AddEntry("InletGutterType", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            dataManager.AddEntry("GutterShape", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            // These entries cover the Physical_ geometry fields that the user-defined gutter paths
            // pass to the shape helpers.
            dataManager.AddEntry("Physical_MaximumGutterDepth", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);

            dataManager.AddEntry("GutterShapeType_LeftSideSlope", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            dataManager.AddEntry("GutterShapeType_RightSideSlope", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            dataManager.AddEntry("ParabolicGutterType_Height", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            dataManager.AddEntry("ParabolicGutterType_Width", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);

            dataManager.AddEntry("Physical_GutterManningsN", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            dataManager.AddEntry("Physical_DitchBottomWidth", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            dataManager.AddEntry("Physical_RoadCrossSlope", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            dataManager.AddEntry("Physical_GutterCrossSlope", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            dataManager.AddEntry("Physical_DepressedGutter", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            dataManager.AddEntry("Physical_GutterWidth", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);

            // Needed only for catalog gutters, where a null value ends the call with NaN or an
            // empty array.
            dataManager.AddEntry("CatalogGutterType_CatalogGutterID", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);

            dataManager.AddEntry("VShapedGutterType_CurbCrossSlope", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);

            // These two on-grade fields supply the roughness and slope for every Solve call,
            // whatever the gutter source.
            dataManager.AddEntry("OnGradeType_ManningsN", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            dataManager.AddEntry("OnGradeType_LongitudinalSlope", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);

            // The data manager is a local, so each initialisation builds a new entry list and
            // stores only the resulting chunk.
            _CatchBasinData = SwmmDataHelper.Instance.GetDataChunk(dataManager);
        }

        /// <summary>
        /// Lazily built chunk of catalog gutter attributes, keyed by catalog gutter ID; it is built
        /// on the first catalog access and cached after that.
        /// </summary>
        private SwmmDataHelper.DataChunk CatalogGutterData
        {
            get
            {
                if (_CatalogGutterData == null)
                    InitializeCatalogGutterData();

                return _CatalogGutterData;
            }
        }
        /// <summary>
        /// Registers the catalog gutter attributes as support-element entries with no alternative,
        /// loaded in bulk, then asks the shared helper for the chunk.
        /// </summary>
        private void InitializeCatalogGutterData()
        {

            SwmmDataHelper.DataManager dataManager = new SwmmDataHelper.DataManager();

            dataManager.AddEntry("CatalogGutter_ManningsN", SupportElementType.CatalogGutter, false, DataChunkletType.Bulk);
            dataManager.AddEntry("GutterShape", SupportElementType.CatalogGutter, false, DataChunkletType.Bulk);

            dataManager.AddEntry("GutterShapeType_RightSideSlope", SupportElementType.CatalogGutter, false, DataChunkletType.Bulk);
            dataManager.AddEntry("GutterShapeType_LeftSideSlope", SupportElementType.CatalogGutter, false, DataChunkletType.Bulk);
            dataManager.AddEntry("VShapedGutterType_CurbCrossSlope", SupportElementType.CatalogGutter, false, DataChunkletType.Bulk);
            // The conventional and V-shaped catalog paths read GutterDepression as the depressed
            // flag and the other conventional fields as their geometry.
            dataManager.AddEntry("ConventionalGutterType_GutterDepression", SupportElementType.CatalogGutter, false, DataChunkletType.Bulk);
            dataManager.AddEntry("ConventionalGutterType_GutterCrossSlope", SupportElementType.CatalogGutter, false, DataChunkletType.Bulk);
            dataManager.AddEntry("ConventionalGutterType_RoadCrossSlope", SupportElementType.CatalogGutter, false, DataChunkletType.Bulk);
            dataManager.AddEntry("ConventionalGutterType_GutterWidth", SupportElementType.CatalogGutter, false, DataChunkletType.Bulk);
            dataManager.AddEntry("TrapezoidalGutterType_BottomWidth", SupportElementType.CatalogGutter, false, DataChunkletType.Bulk);
            // The irregular catalog path reads the station and elevation columns from this
            // collection field.
            dataManager.AddEntry("IrregularGutterCrossSection", SupportElementType.CatalogGutter, false, DataChunkletType.Bulk);
            dataManager.AddEntry("ParabolicGutterType_Height", SupportElementType.CatalogGutter, false, DataChunkletType.Bulk);
            dataManager.AddEntry("ParabolicGutterType_Width", SupportElementType.CatalogGutter, false, DataChunkletType.Bulk);

            // Cached in the backing field, so the catalog entries are registered only once per
            // instance.
            _CatalogGutterData = SwmmDataHelper.Instance.GetDataChunk(dataManager);
        }
    }
}
