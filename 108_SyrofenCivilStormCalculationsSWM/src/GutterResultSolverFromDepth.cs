/*
 * Computes gutter flow spread for a gutter link or a catch basin, either for one water depth or
 * for each depth in a series. A public entry point first stores the depth or depths and the local
 * depression values in fields. It then dispatches on element type: gutter links branch on their
 * gutter type, catch basins on their inlet gutter type, and either may end at a catalog gutter
 * record. Once the record holding the geometry is known, its gutter shape picks a helper that
 * reads the geometry fields and calls the matching section calculator. Element and catalog data
 * are loaded lazily into three cached data chunks through the helper instance that the constructor
 * initializes. Cases that cannot be resolved give NaN for a single depth and an empty array for a
 * series.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Hydraulics;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.SwmmInputBuilder;
using static Syrofen.SwmmInputBuilder.SwmmDataHelper;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    /// <summary>
    /// Per-call inputs are kept in fields rather than passed down, so every shape helper reads the
    /// depth state set by the most recent public call. Each call overwrites that state, and the
    /// single-depth and series entry points each set only their own depth field.
    /// </summary>
    internal class GutterResultSolverFromDepth
    {
        /// <summary>
        /// Depth for the single-depth path. Only SolveForSpread sets it, and only the non-series
        /// shape helpers read it.
        /// </summary>
        private double _CurrentDepth;
        /// <summary>
        /// Local depression, set by both entry points. Of all the section calculators, only the
        /// conventional one receives it.
        /// </summary>
        private double _CurrentLocalDepression;
        /// <summary>
        /// Width of the local depression. Like the depression itself, it reaches only the
        /// conventional section calculator.
        /// </summary>
        private double _CurrentLocalDepressionWidth;
        /// <summary>
        /// Depth series for the over-time path. Each series helper sizes its result from this
        /// array's length, so it must be non-null whenever those helpers run.
        /// </summary>
        private double[] _CurrentDepths;
        /// <summary>
        /// Cached data chunks. Each stays null until its property first builds it and is then
        /// reused for the life of the instance.
        /// </summary>
        private DataChunk _CatchBasinData;
        private DataChunk _CatalogGutterData;
        private DataChunk _GutterData;

        #region Construction

        public GutterResultSolverFromDepth(IDomainDataSet dataSet)
            : base()
        {
            // The lazy loaders fetch their chunks through SwmmDataHelper.Instance, which is
            // initialized here with the data set, so no chunk can be read before construction has
            // run.
            SwmmDataHelper.InitializeInstance(dataSet);
        }

        #endregion

        #region Calculators

        /// <summary>
        /// Returns the spread for one depth. Any element type other than a gutter link is treated
        /// as a catch basin, so elementID must then be a catch basin ID. NaN comes back when the
        /// gutter definition cannot be resolved, for example a catalog gutter type with no catalog
        /// ID, or an unhandled gutter type or shape.
        /// </summary>
        public double SolveForSpread(int elementID, DomainElementType domType,
                                     int scenarioID, double depth, double localDepression, double depressionWidth)
        {
            //store the values locally
            _CurrentDepth = depth;
            _CurrentLocalDepression = localDepression;
            _CurrentLocalDepressionWidth = depressionWidth;

            if (domType == DomainElementType.GutterLinkElementManager)
            {
                return SolveForSpreadForGutterLink(elementID, scenarioID);
            }

            return GetSpreadForStartCatchBasin(elementID);
        }

        /// <summary>
        /// Resolves a gutter link by its gutter type. A catalog gutter uses its referenced catalog
        /// record, a derived gutter reuses the gutter definition of its start inlet, and a
        /// user-defined gutter reads its own geometry from the gutter link chunk. Any other type
        /// gives NaN.
        /// </summary>
        private double SolveForSpreadForGutterLink(int gutterID, int scenarioID)
        {
            // The stored value is unboxed straight to the enum, so the gutter type field must hold
            // a value for this ID.
            var sectionType = (GutterLinkGutterType)GutterData.GetValue("GutterLinkGutterType", gutterID);

            switch (sectionType)
            {
                case GutterLinkGutterType.CatalogGutter:
                    // The catalog ID is unboxed as a nullable int, so a missing reference gives
                    // NaN instead of throwing.
                    int? catGutterId = (int?)GutterData.GetValue("CatalogGutterType_CatalogGutterID", gutterID);
                    if (catGutterId != null)
                    {
                        return GetSpreadForCatalogGutter((int) catGutterId);
                    }
                    return double.NaN;

                case GutterLinkGutterType.DerivedFromStartInlet:
                    // The start node ID comes from the topology alternative and is used directly
                    // as a catch basin ID. The link's spread therefore follows whatever gutter its
                    // start inlet defines, whether user-defined or catalog.
                    var uniqueStartCb = (int)GutterData.GetValue("HMITopologyStartNodeID", gutterID);
                    return GetSpreadForStartCatchBasin(uniqueStartCb);

                case GutterLinkGutterType.UserDefined:
                    // Passing the gutter link chunk makes the shape helpers read the Physical_*
                    // fields that are registered for gutter links.
                    return GetSpreadForDomainElementGutter(GutterData, gutterID);

                default:
                    return double.NaN;
            }
        }

        /// <summary>
        /// Resolves a catch basin by its inlet gutter type. Only UserDefined and CatalogGutter are
        /// handled, and every other value returns NaN. Each path ends here or at a catalog record,
        /// so the lookup chain is at most gutter link, then catch basin, then catalog, and never
        /// loops.
        /// </summary>
        private double GetSpreadForStartCatchBasin(int catchBasinID)
        {
            var cbType = (InletGutterTypeEnum)CatchBasinData.GetValue("InletGutterType", catchBasinID);
            switch (cbType)
            {
                case InletGutterTypeEnum.UserDefined:
                    return GetSpreadForDomainElementGutter(CatchBasinData, catchBasinID);
                case InletGutterTypeEnum.CatalogGutter:
                    int? catGutterId = (int?)CatchBasinData.GetValue("CatalogGutterType_CatalogGutterID", catchBasinID);
                    if (catGutterId != null)
                    {
                        return GetSpreadForCatalogGutter((int)catGutterId);
                    }
                    return double.NaN;
            }
            return double.NaN;
        }

        /// <summary>
        /// Reads geometry from the catalog chunk under the catalog field names, for example
        /// ConventionalGutterType_GutterWidth where a domain element uses Physical_GutterWidth.
        /// Each shape goes to the same helpers the domain path uses. Shapes outside the five
        /// handled give NaN.
        /// </summary>
        private double GetSpreadForCatalogGutter(int catGutterID)
        {
            var shape = (GutterShapeTypeEnum)CatalogGutterData.GetValue("GutterShape", catGutterID);
            switch (shape)
            {
                case GutterShapeTypeEnum.ConventionalGutter:
                    return GetConventionalGutterSpread(CatalogGutterData, catGutterID,
                                                  "ConventionalGutterType_GutterDepression",
                                                  "ConventionalGutterType_RoadCrossSlope",
                                                  "ConventionalGutterType_GutterWidth",
                                                  "ConventionalGutterType_GutterCrossSlope");
                case GutterShapeTypeEnum.ParabolicGutter:
                    return GetParabolicGutterSpread(CatalogGutterData, catGutterID);
                case GutterShapeTypeEnum.TrapezoidalGutter:
                    return GetTrapezoidalGutterSpread(CatalogGutterData, catGutterID,
                                                      "TrapezoidalGutterType_BottomWidth",
                                                      "GutterShapeType_RightSideSlope",
                                                      "GutterShapeType_LeftSideSlope");
                case GutterShapeTypeEnum.VShapedGutter:
                    return GetVShapedGutterSpread(CatalogGutterData, catGutterID,
                                                  "ConventionalGutterType_GutterDepression",
                                                  "ConventionalGutterType_RoadCrossSlope",
                                                  "ConventionalGutterType_GutterWidth",
                                                  "ConventionalGutterType_GutterCrossSlope",
                                                  "VShapedGutterType_CurbCrossSlope");
                case GutterShapeTypeEnum.IrregularGutter:
                    return GetIrregularGutterSpread(CatalogGutterData, catGutterID,
                                                    "IrregularGutterCrossSection",
                                                    "IrregularGutterCrossSection_Station",
                                                    "IrregularGutterCrossSection_RelativeElevation");
            }

            return double.NaN;
        }

        /// <summary>
        /// Same shape dispatch as the catalog path, but against a catch basin or gutter link chunk,
        /// so the Physical_* names are used. Both element chunks register identical names, which
        /// lets one method serve either. The trapezoid bottom width comes from
        /// Physical_DitchBottomWidth here.
        /// </summary>
        private double GetSpreadForDomainElementGutter(DataChunk domainDataChunk, int elementID)
        {
            var shape = (GutterShapeTypeEnum)domainDataChunk.GetValue("GutterShape", elementID);
            switch (shape)
            {
                case GutterShapeTypeEnum.ConventionalGutter:
                    return GetConventionalGutterSpread(domainDataChunk, elementID,
                                                       "Physical_DepressedGutter",
                                                       "Physical_RoadCrossSlope",
                                                       "Physical_GutterWidth",
                                                       "Physical_GutterCrossSlope");
                case GutterShapeTypeEnum.ParabolicGutter:
                    return GetParabolicGutterSpread(domainDataChunk, elementID);
                case GutterShapeTypeEnum.TrapezoidalGutter:
                    return GetTrapezoidalGutterSpread(domainDataChunk, elementID,
                                                      "Physical_DitchBottomWidth",
                                                      "GutterShapeType_RightSideSlope",
                                                      "GutterShapeType_LeftSideSlope");
                case GutterShapeTypeEnum.VShapedGutter:
                    return GetVShapedGutterSpread(domainDataChunk, elementID,
                                                  "Physical_DepressedGutter",
                                                  "Physical_RoadCrossSlope",
                                                  "Physical_GutterWidth",
                                                  "Physical_GutterCrossSlope",
                                                  "VShapedGutterType_CurbCrossSlope");
                case GutterShapeTypeEnum.IrregularGutter:
                    return GetIrregularGutterSpread(domainDataChunk, elementID,
                                                    "IrregularGutterCrossSection",
                                                    "IrregularGutterCrossSection_Station",
                                                    "IrregularGutterCrossSection_RelativeElevation");
            }

            return double.NaN;
        }

        /// <summary>
        /// Series counterpart of SolveForSpread. It uses the same dispatch, but each helper returns
        /// one spread per entry of depths, in the same order. Cases that cannot be resolved return
        /// an empty array rather than NaN entries, and an empty depths array also yields an empty
        /// result.
        /// </summary>
        public double[] SolveForSpreadOverTime(int elementID, DomainElementType domType, int scenarioID, double[] depths, double localDepression, double localDepressionWidth)
        {
            //store the values locally
            _CurrentDepths = depths;
            _CurrentLocalDepression = localDepression;
            _CurrentLocalDepressionWidth = localDepressionWidth;

            if (domType == DomainElementType.GutterLinkElementManager)
            {
                return SolveForGutterSpreadOverTime(elementID);
            }

            return GetSpreadForStartCatchBasinOverTime(elementID);
        }

        /// <summary>
        /// Mirrors SolveForSpreadForGutterLink case by case, returning an empty array wherever that
        /// method returns NaN.
        /// </summary>
        private double[] SolveForGutterSpreadOverTime(int gutterID)
        {
            var sectionType = (GutterLinkGutterType)GutterData.GetValue("GutterLinkGutterType", gutterID);

            switch (sectionType)
            {
                case GutterLinkGutterType.CatalogGutter:
                    int? catGutterId = (int?)GutterData.GetValue("CatalogGutterType_CatalogGutterID", gutterID);
                    if (catGutterId != null)
                    {
                        return GetSpreadForCatalogGutterOverTime((int)catGutterId);
                    }
                    return new double[0];

                case GutterLinkGutterType.DerivedFromStartInlet:
                    var uniqueStartCb = (int)GutterData.GetValue("HMITopologyStartNodeID", gutterID);
                    return GetSpreadForStartCatchBasinOverTime(uniqueStartCb);

                case GutterLinkGutterType.UserDefined:
                    return GetSpreadForDomainElementGutterOverTime(GutterData, gutterID);

                default:
                    return new double[0];
            }
        }

        /// <summary>
        /// Mirrors GetSpreadForStartCatchBasin. Inlet gutter types other than UserDefined and
        /// CatalogGutter give an empty array.
        /// </summary>
        private double[] GetSpreadForStartCatchBasinOverTime(int catchBasinID)
        {
            var cbType = (InletGutterTypeEnum)CatchBasinData.GetValue("InletGutterType", catchBasinID);
            switch (cbType)
            {
                case InletGutterTypeEnum.UserDefined:
                    return GetSpreadForDomainElementGutterOverTime(CatchBasinData, catchBasinID);
                case InletGutterTypeEnum.CatalogGutter:
                    int? catGutterId = (int?)CatchBasinData.GetValue("CatalogGutterType_CatalogGutterID", catchBasinID);
                    if (catGutterId != null)
                    {
                        return GetSpreadForCatalogGutterOverTime((int)catGutterId);
                    }
                    return new double[0];
            }
            return new double[0];
        }

        /// <summary>
        /// Same field-name mapping as GetSpreadForCatalogGutter, but feeding the series helpers.
        /// </summary>
        private double[] GetSpreadForCatalogGutterOverTime(int catGutterID)
        {
            var shape = (GutterShapeTypeEnum)CatalogGutterData.GetValue("GutterShape", catGutterID);
            switch (shape)
            {
                case GutterShapeTypeEnum.ConventionalGutter:
                    return GetConventionalGutterSpreadsOverTime(CatalogGutterData, catGutterID,
                                                  "ConventionalGutterType_GutterDepression",
                                                  "ConventionalGutterType_RoadCrossSlope",
                                                  "ConventionalGutterType_GutterWidth",
                                                  "ConventionalGutterType_GutterCrossSlope");
                case GutterShapeTypeEnum.ParabolicGutter:
                    return GetParabolicGutterSpreadOverTime(CatalogGutterData, catGutterID);
                case GutterShapeTypeEnum.TrapezoidalGutter:
                    return GetTrapezoidalGutterSpreadsOverTime(CatalogGutterData, catGutterID,
                                                      "TrapezoidalGutterType_BottomWidth",
                                                      "GutterShapeType_RightSideSlope",
                                                      "GutterShapeType_LeftSideSlope");
                case GutterShapeTypeEnum.VShapedGutter:
                    return GetVShapedGutterSpreadsOverTime(CatalogGutterData, catGutterID,
                                                  "ConventionalGutterType_GutterDepression",
                                                  "ConventionalGutterType_RoadCrossSlope",
                                                  "ConventionalGutterType_GutterWidth",
                                                  "ConventionalGutterType_GutterCrossSlope",
                                                  "VShapedGutterType_CurbCrossSlope");
                case GutterShapeTypeEnum.IrregularGutter:
                    return GetIrregularGutterSpreadsOverTime(CatalogGutterData, catGutterID,
                                                    "IrregularGutterCrossSection",
                                                    "IrregularGutterCrossSection_Station",
                                                    "IrregularGutterCrossSection_RelativeElevation");
            }

            return new double[0];
        }

        /// <summary>
        /// Same field-name mapping as GetSpreadForDomainElementGutter, but feeding the series
        /// helpers.
        /// </summary>
        private double[] GetSpreadForDomainElementGutterOverTime(DataChunk domainDataChunk, int elementID)
        {
            var shape = (GutterShapeTypeEnum)domainDataChunk.GetValue("GutterShape", elementID);
            switch (shape)
            {
                case GutterShapeTypeEnum.ConventionalGutter:
                    return GetConventionalGutterSpreadsOverTime(domainDataChunk, elementID,
                                                       "Physical_DepressedGutter",
                                                       "Physical_RoadCrossSlope",
                                                       "Physical_GutterWidth",
                                                       "Physical_GutterCrossSlope");
                case GutterShapeTypeEnum.ParabolicGutter:
                    return GetParabolicGutterSpreadOverTime(domainDataChunk, elementID);
                case GutterShapeTypeEnum.TrapezoidalGutter:
                    return GetTrapezoidalGutterSpreadsOverTime(domainDataChunk, elementID,
                                                      "Physical_DitchBottomWidth",
                                                      "GutterShapeType_RightSideSlope",
                                                      "GutterShapeType_LeftSideSlope");
                case GutterShapeTypeEnum.VShapedGutter:
                    return GetVShapedGutterSpreadsOverTime(domainDataChunk, elementID,
                                                  "Physical_DepressedGutter",
                                                  "Physical_RoadCrossSlope",
                                                  "Physical_GutterWidth",
                                                  "Physical_GutterCrossSlope",
                                                  "VShapedGutterType_CurbCrossSlope");
                case GutterShapeTypeEnum.IrregularGutter:
                    return GetIrregularGutterSpreadsOverTime(domainDataChunk, elementID,
                                                    "IrregularGutterCrossSection",
                                                    "IrregularGutterCrossSection_Station",
                                                    "IrregularGutterCrossSection_RelativeElevation");
            }

            return new double[0];
        }

        /// <summary>
        /// All three chunks register the parabolic height and width under the same two names. That
        /// is why, unlike the other shapes, no field names are passed in here.
        /// </summary>
        private void GetParabolicGutterData(DataChunk dataChunk, int elementID,
                                            out double height, out double width)
        {
            height = (double)dataChunk.GetValue("ParabolicGutterType_Height", elementID);
            width = (double)dataChunk.GetValue("ParabolicGutterType_Width", elementID);
        }

        /// <summary>
        /// The parabolic section receives only the depth, height and width, with zeros for its last
        /// two arguments. The local depression values are not passed.
        /// </summary>
        private double GetParabolicGutterSpread(DataChunk dataChunk, int elementID)
        {
            double height;
            double width;
            GetParabolicGutterData(dataChunk, elementID, out height, out width);
            var parSection = new ParabolicGutterSection();
            return parSection.CalculateSpreadUsingDepth(_CurrentDepth, height, width, 0d, 0d);
        }

        private double[] GetParabolicGutterSpreadOverTime(DataChunk dataChunk, int elementID)
        {
            double height;
            double width;
            GetParabolicGutterData(dataChunk, elementID, out height, out width);
            var parSection = new ParabolicGutterSection();
            // One result slot per depth. The geometry is read once before the loop and reused for
            // every depth.
            var spreads = new double[_CurrentDepths.Length];

            for (int i = 0; i < spreads.Length; i++)
            {
                spreads[i] = parSection.CalculateSpreadUsingDepth(_CurrentDepths[i], height, width, 0d, 0d);
            }
            return spreads;
        }

        /// <summary>
        /// Conventional gutter spread is the only calculation that also takes the local depression
        /// and its width from the current request. The isDepressed field decides whether the gutter
        /// width and gutter slope fields are read at all.
        /// </summary>
        private double GetConventionalGutterSpread(DataChunk dataChunk, int elementID,
                                                   string isDepressedField,
                                                   string roadCrossSlopeField,
                                                   string gutterWidthField,
                                                   string gutterCrossSlopeField)
        {
            double roadCrossSlope;
            double gutterCrossSlope;
            double gutterWidth;
            GetConventionalGutterData(dataChunk, elementID,
                                      isDepressedField, roadCrossSlopeField, gutterWidthField, gutterCrossSlopeField,
                                      out roadCrossSlope, out gutterWidth, out gutterCrossSlope);
            var convSection = new ConventionalGutterSection();
            return convSection.CalculateSpreadUsingDepth(_CurrentDepth,
                                                         _CurrentLocalDepression,
                                                         _CurrentLocalDepressionWidth,
                                                         gutterCrossSlope, roadCrossSlope, gutterWidth);
        }

        private double[] GetConventionalGutterSpreadsOverTime(DataChunk dataChunk, int elementID,
                                                   string isDepressedField,
                                                   string roadCrossSlopeField,
                                                   string gutterWidthField,
                                                   string gutterCrossSlopeField)
        {
            double roadCrossSlope;
            double gutterCrossSlope;
            double gutterWidth;
            GetConventionalGutterData(dataChunk, elementID,
                                      isDepressedField, roadCrossSlopeField, gutterWidthField, gutterCrossSlopeField,
                                      out roadCrossSlope, out gutterWidth, out gutterCrossSlope);
            var convSection = new ConventionalGutterSection();
            var spreads = new double[_CurrentDepths.Length];
            for (int i = 0; i < spreads.Length; i++)
            {
                // Each depth in the series is passed with the local depression and depression
                // width of the current request.
                spreads[i] = convSection.CalculateSpreadUsingDepth(_CurrentDepths[i],
                                                                   _CurrentLocalDepression, _CurrentLocalDepressionWidth,
                                                                   gutterCrossSlope, roadCrossSlope,
                                                                   gutterWidth);
            }

            return spreads;
        }

        /// <summary>
        /// Reads the conventional geometry. When the element is not marked depressed, gutter width
        /// stays 0 and gutter cross slope copies the road cross slope, giving a single uniform
        /// slope. For example, a road cross slope of 0.02 with no depression yields width 0 and
        /// gutter slope 0.02, and the width and gutter slope fields are never read. The isDepressed
        /// field is unboxed directly, so it must hold a bool.
        /// </summary>
        private void GetConventionalGutterData(DataChunk dataChunk, int elementID,
                                               string isDepressedField,
                                               string roadCrossSlopeField,
                                               string gutterWidthField,
                                               string gutterCrossSlopeField,
                                               out double roadCrossSlope,
                                               out double gutterWidth,
                                               out double gutterCrossSlope)
        {
            bool isGutterDepression = (bool)dataChunk.GetValue(isDepressedField, elementID);
            roadCrossSlope = (double)dataChunk.GetValue(roadCrossSlopeField, elementID);

            gutterWidth = 0.0;
            gutterCrossSlope = roadCrossSlope;

            if (isGutterDepression)
            {
                gutterWidth = (double)dataChunk.GetValue(gutterWidthField, elementID);
                gutterCrossSlope = (double)dataChunk.GetValue(gutterCrossSlopeField, elementID);
            }
        }

        /// <summary>
        /// A V-shaped gutter reuses the conventional geometry reader for road slope, gutter width
        /// and gutter slope, then adds a curb cross slope. The same fallback for a gutter that is
        /// not depressed applies: width 0, and gutter slope equal to road slope.
        /// </summary>
        private double GetVShapedGutterSpread(DataChunk dataChunk, int elementID,
                                              string isDepressedField,
                                              string roadCrossSlopeField,
                                              string gutterWidthField,
                                              string gutterCrossSlopeField,
                                              string curbSlopeField)
        {
            double roadCrossSlope;
            double gutterCrossSlope;
            double gutterWidth;
            GetConventionalGutterData(dataChunk, elementID,
                          isDepressedField, roadCrossSlopeField, gutterWidthField, gutterCrossSlopeField,
                          out roadCrossSlope, out gutterWidth, out gutterCrossSlope);

            // The curb cross slope is read from VShapedGutterType_CurbCrossSlope, which all three
            // chunks register under that name.
            double curbCrossSlope = (double)dataChunk.GetValue("VShapedGutterType_CurbCrossSlope", elementID);

            // The arguments go in this order: depth, gutter width, curb slope, road slope, gutter
            // slope, then two zeros. The local depression values are not passed.
            var section = new VShapedConventionalGutterSection();
            return section.CalculateSpreadUsingDepth(_CurrentDepth,
                                                     gutterWidth,
                                                     curbCrossSlope,
                                                     roadCrossSlope,
                                                     gutterCrossSlope,
                                                     0.0, 0.0);
        }

        /// <summary>
        /// The geometry and curb slope are read once, and then every depth in the series goes
        /// through the same section instance.
        /// </summary>
        private double[] GetVShapedGutterSpreadsOverTime(DataChunk dataChunk, int elementID,
                                              string isDepressedField,
                                              string roadCrossSlopeField,
                                              string gutterWidthField,
                                              string gutterCrossSlopeField,
                                              string curbSlopeField)
        {
            double roadCrossSlope;
            double gutterCrossSlope;
            double gutterWidth;
            GetConventionalGutterData(dataChunk, elementID,
                          isDepressedField, roadCrossSlopeField, gutterWidthField, gutterCrossSlopeField,
                          out roadCrossSlope, out gutterWidth, out gutterCrossSlope);

            double curbCrossSlope = (double)dataChunk.GetValue("VShapedGutterType_CurbCrossSlope", elementID);

            var section = new VShapedConventionalGutterSection();
            var spreads = new double[_CurrentDepths.Length];
            for (int i=0; i<spreads.Length; i++)
            {
                spreads[i]=section.CalculateSpreadUsingDepth(_CurrentDepths[i],
                                                             gutterWidth,
                                                             curbCrossSlope,
                                                             roadCrossSlope,
                                                             gutterCrossSlope,
                                                             0.0, 0.0);
            }

            return spreads;
        }

        /// <summary>
        /// Trapezoidal spread is the section's top width at the current depth. The reader returns
        /// bottom width, then right slope, then left slope, while CalculateTopWidth takes left
        /// before right. The names lss and rss are what keep the two sides from being swapped if
        /// either call changes.
        /// </summary>
        private double GetTrapezoidalGutterSpread(DataChunk dataChunk, int elementID,
                                                  string bottomWidthField,
                                                  string rightSideSlope,
                                                  string leftSideSlope)
        {
            double bottomWidth;
            double lss;
            double rss;
            GetTrapezoidalGutterData(dataChunk, elementID, bottomWidthField,
                                     rightSideSlope, leftSideSlope,
                                     out bottomWidth, out rss, out lss);

            var section = new TrapezoidalSection();
            return section.CalculateTopWidth(_CurrentDepth, bottomWidth, lss, rss);
        }
        private double[] GetTrapezoidalGutterSpreadsOverTime(DataChunk dataChunk, int elementID,
                                                  string bottomWidthField,
                                                  string rightSideSlope,
                                                  string leftSideSlope)
        {
            double bottomWidth;
            double lss;
            double rss;
            GetTrapezoidalGutterData(dataChunk, elementID, bottomWidthField,
                                     rightSideSlope, leftSideSlope,
                                     out bottomWidth, out rss, out lss);

            var section = new TrapezoidalSection();
            var spreads = new double[_CurrentDepths.Length];
            for (int i = 0; i < spreads.Length; i++)
            {
                // Left slope goes before right slope, the same order as in the single-depth
                // helper.
                spreads[i]=section.CalculateTopWidth(_CurrentDepths[i], bottomWidth, lss, rss);
            }
            return spreads;
        }

        /// <summary>
        /// Reads both side slopes and the bottom width from the given field names. The side slope
        /// names are the same for catalog and element chunks; only the bottom width field differs.
        /// </summary>
        private void GetTrapezoidalGutterData(DataChunk dataChunk, int elementID,
                                              string bottomWidthField,
                                              string rightSideSlope,
                                              string leftSideSlope,
                                              out double bottomWidth, out double rss, out double lss)
        {
            rss = (double)dataChunk.GetValue(rightSideSlope, elementID);
            lss = (double)dataChunk.GetValue(leftSideSlope, elementID);
            bottomWidth = (double)dataChunk.GetValue(bottomWidthField, elementID);
        }

        /// <summary>
        /// Irregular spread needs a cross section with more than two points. The point count is
        /// read from the collection field name plus Count, for example
        /// IrregularGutterCrossSectionCount. A count of 0, 1 or 2 gives NaN without reading any
        /// points.
        /// </summary>
        private double GetIrregularGutterSpread(DataChunk domainDataChunk, int elementID,
                                                string collectionField,
                                                string stationField,
                                                string elevationField)
        {
            int count = (int)domainDataChunk.GetValue(collectionField + "Count", elementID);
            if (count > 2)
            {
                double[] stations, elevations, mannings, startStations, stopStations;
                GetIrregularChannelData(domainDataChunk, elementID, count,
                                        collectionField, stationField, elevationField,
                                        out stations, out elevations, out mannings, out startStations, out stopStations);
                var section = new IrregularSection();
                // Spread is the irregular section's top width at the current depth, with the
                // roughness, station, elevation and segment arrays each wrapped in a
                // DoubleCollection.
                return section.CalculateTopWidth(_CurrentDepth, new DoubleCollection(mannings),
                                                 new DoubleCollection(stations), new DoubleCollection(elevations),
                                                 new DoubleCollection(startStations), new DoubleCollection(stopStations));
            }
            return double.NaN;
        }

        /// <summary>
        /// Same point-count rule as GetIrregularGutterSpread, except that two or fewer points give
        /// an empty array. The point arrays are read once, but fresh DoubleCollection wrappers are
        /// built for every depth.
        /// </summary>
        private double[] GetIrregularGutterSpreadsOverTime(DataChunk domainDataChunk, int elementID,
                                                string collectionField,
                                                string stationField,
                                                string elevationField)
        {
          int count = (int)domainDataChunk.GetValue(collectionField + "Count", elementID);
          if (count > 2)
          {
              double[] stations, elevations, mannings, startStations, stopStations;
              GetIrregularChannelData(domainDataChunk, elementID, count, 
                                      collectionField, stationField, elevationField,
                                      out stations, out elevations, out mannings, out startStations, out stopStations);
              var section = new IrregularSection();
              // The result array is sized from the depth series, and the loop runs over that same
              // length.
              var spreads=new double[_CurrentDepths.Length];
              for (int i = 0; i < _CurrentDepths.Length; i++)
              {
                  spreads[i]=section.CalculateTopWidth(_CurrentDepths[i], new DoubleCollection(mannings),
                        new DoubleCollection(stations), new DoubleCollection(elevations),
                        new DoubleCollection(startStations), new DoubleCollection(stopStations));
              }
              return spreads;
          }
          return new double[0];
        }

        /// <summary>
        /// Copies the first count entries of the elevation and station fields into two parallel
        /// arrays, so count must not exceed the number of entries in the collection. It then builds
        /// a single roughness segment from the first station to the last. For example, stations 0,
        /// 2 and 10 give one segment from 0 to 10.
        /// </summary>
        private void GetIrregularChannelData(DataChunk domainDataChunk, int elementID, int count,
                                                string collectionField,
                                                string stationField,
                                                string elevationField,
                                                out double[] stations,
                                                out double[] elevations,
                                                out double[] mannings,
                                                out double[] startStations,
                                                out double[] stopStations)
        {
            stations = new double[count];
            elevations = new double[count];
            var collectionOfField = (ICollectionFieldListManager) domainDataChunk.GetValue(collectionField, elementID);
            IField elevationFieldData = collectionOfField.Field(elevationField);
            IField stationFieldData = collectionOfField.Field(stationField);
            for (int i = 0; i < count; i++)
            {
                elevations[i] = (double)elevationFieldData.GetValue(i);
                stations[i] = (double)stationFieldData.GetValue(i);
            }
            // One roughness value, 0.013, is used for the whole cross section.
            var mann = 0.013;
            mannings = new []{mann};
            // Indexing the ends of the station array needs count of at least 1. Callers only reach
            // this method with more than two points.
            startStations = new[] {stations[0]};
            stopStations = new[] {stations[count-1]};
        }

        #endregion

        #region Data Managers

        /// <summary>
        /// Lazy accessor: the first use builds the catch basin chunk, and later uses return the
        /// cached one.
        /// </summary>
        DataChunk CatchBasinData
        {
            get
            {
                if (_CatchBasinData == null)
                {
                    InitializeCatchBasinData();
                }
                return _CatchBasinData;
            }
        }

        /// <summary>
        /// Fetches every registered catch basin field as one chunk. Every name the shape helpers
        /// read for a catch basin must be registered here, including
        /// IrregularGutterCrossSectionCount, which the irregular helpers build by appending Count
        /// to the collection field name.
        /// </summary>
        private void InitializeCatchBasinData()
        {
            var dataManager = new DataManager();
            // Entries are read for the physical alternative of inlets, all of them in bulk.
            dataManager.AddEntry("InletGutterType", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            dataManager.AddEntry("InletType", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            dataManager.AddEntry("GutterShape", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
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
            dataManager.AddEntry("CatalogGutterType_CatalogGutterID", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            dataManager.AddEntry("VShapedGutterType_CurbCrossSlope", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            dataManager.AddEntry("OnGradeType_ManningsN", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            dataManager.AddEntry("OnGradeType_LongitudinalSlope", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            dataManager.AddEntry("IrregularGutterCrossSection", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            dataManager.AddEntry("IrregularGutterCrossSectionCount", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            _CatchBasinData = SwmmDataHelper.Instance.GetDataChunk(dataManager);
        }

        /// <summary>
        /// Same lazy pattern for catalog gutter records, which are keyed by catalog gutter ID
        /// rather than by element ID.
        /// </summary>
        DataChunk CatalogGutterData
        {
            get
            {
                if (_CatalogGutterData == null)
                {
                    InitializeCatalogGutterData();
                }
                return _CatalogGutterData;
            }
        }

        /// <summary>
        /// Catalog entries are registered by support element type with no alternative. They use the
        /// catalog field names, such as ConventionalGutterType_GutterDepression, that
        /// GetSpreadForCatalogGutter passes to the shape helpers.
        /// </summary>
        private void InitializeCatalogGutterData()
        {
            var dataManager = new DataManager();
            dataManager.AddEntry("CatalogGutter_ManningsN", SupportElementType.CatalogGutter, false, DataChunkletType.Bulk);
            dataManager.AddEntry("GutterShape", SupportElementType.CatalogGutter, false, DataChunkletType.Bulk);
            dataManager.AddEntry("GutterShapeType_RightSideSlope", SupportElementType.CatalogGutter, false, DataChunkletType.Bulk);
            dataManager.AddEntry("GutterShapeType_LeftSideSlope", SupportElementType.CatalogGutter, false, DataChunkletType.Bulk);
            dataManager.AddEntry("VShapedGutterType_CurbCrossSlope", SupportElementType.CatalogGutter, false, DataChunkletType.Bulk);
            dataManager.AddEntry("ConventionalGutterType_GutterDepression", SupportElementType.CatalogGutter, false, DataChunkletType.Bulk);
            dataManager.AddEntry("ConventionalGutterType_GutterCrossSlope", SupportElementType.CatalogGutter, false, DataChunkletType.Bulk);
            dataManager.AddEntry("ConventionalGutterType_RoadCrossSlope", SupportElementType.CatalogGutter, false, DataChunkletType.Bulk);
            dataManager.AddEntry("ConventionalGutterType_GutterWidth", SupportElementType.CatalogGutter, false, DataChunkletType.Bulk);
            dataManager.AddEntry("TrapezoidalGutterType_BottomWidth", SupportElementType.CatalogGutter, false, DataChunkletType.Bulk);
            dataManager.AddEntry("ParabolicGutterType_Height", SupportElementType.CatalogGutter, false, DataChunkletType.Bulk);
            dataManager.AddEntry("ParabolicGutterType_Width", SupportElementType.CatalogGutter, false, DataChunkletType.Bulk);
            dataManager.AddEntry("IrregularGutterCrossSection", SupportElementType.CatalogGutter, false, DataChunkletType.Bulk);
            dataManager.AddEntry("IrregularGutterCrossSectionCount", SupportElementType.CatalogGutter, false, DataChunkletType.Bulk);
            _CatalogGutterData = SwmmDataHelper.Instance.GetDataChunk(dataManager);
        }

        /// <summary>
        /// Same lazy pattern for gutter link records.
        /// </summary>
        DataChunk GutterData
        {
            get
            {
                if (_GutterData == null)
                {
                    InitializeGutterData();
                }
                return _GutterData;
            }
        }

        /// <summary>
        /// Registers every gutter link field that the dispatch and the shape helpers read. The
        /// maximum gutter depth entry and the cross section count entry also carry a message key
        /// argument.
        /// </summary>
        private void InitializeGutterData()
        {
            var dataManager = new DataManager();
            // The start node is read from the topology alternative, while every other gutter link
            // field is read from the physical alternative.
            dataManager.AddEntry("HMITopologyStartNodeID", DomainElementType.GutterLinkElementManager, AlternativeType.HMIDataSetTopologyAlternative, false, DataChunkletType.Bulk);
            dataManager.AddEntry("GutterLinkGutterType", DomainElementType.GutterLinkElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            dataManager.AddEntry("GutterShape", DomainElementType.GutterLinkElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            dataManager.AddEntry("Physical_MaximumGutterDepth", DomainElementType.GutterLinkElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk, MessageKeys.GutterCalc_MaximumGutterDepth_InvalidData);
            dataManager.AddEntry("GutterShapeType_LeftSideSlope", DomainElementType.GutterLinkElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            dataManager.AddEntry("GutterShapeType_RightSideSlope", DomainElementType.GutterLinkElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            dataManager.AddEntry("ParabolicGutterType_Height", DomainElementType.GutterLinkElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            dataManager.AddEntry("ParabolicGutterType_Width", DomainElementType.GutterLinkElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            dataManager.AddEntry("Physical_GutterManningsN", DomainElementType.GutterLinkElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            dataManager.AddEntry("Physical_DitchBottomWidth", DomainElementType.GutterLinkElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            dataManager.AddEntry("Physical_RoadCrossSlope", DomainElementType.GutterLinkElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            dataManager.AddEntry("Physical_GutterCrossSlope", DomainElementType.GutterLinkElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            dataManager.AddEntry("Physical_DepressedGutter", DomainElementType.GutterLinkElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            dataManager.AddEntry("Physical_GutterWidth", DomainElementType.GutterLinkElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            dataManager.AddEntry("CatalogGutterType_CatalogGutterID", DomainElementType.GutterLinkElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            dataManager.AddEntry("VShapedGutterType_CurbCrossSlope", DomainElementType.GutterLinkElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            dataManager.AddEntry("IrregularGutterCrossSection", DomainElementType.GutterLinkElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            dataManager.AddEntry("IrregularGutterCrossSectionCount", DomainElementType.GutterLinkElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk, MessageKeys.GutterCalc_GutterCrossSection_InvalidData);
            _GutterData = SwmmDataHelper.Instance.GetDataChunk(dataManager);
        }
        #endregion
    }
}
