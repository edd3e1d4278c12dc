/*
 * Turns a conduit shape and its dimensions in feet into a section facade for hydraulic
 * calculations. The two GetHydraulicsHelper overloads cover shapes sized by rise alone and shapes
 * sized by rise and span. Each returns null for any shape it does not handle, so the caller must
 * pick the overload that matches the shape. The remaining methods each build one facade for
 * trapezoidal, power-function, rectangular-round, rectangular-triangular, irregular or depth-width
 * sections from their own parameters.
 */
using System;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.StormSewerProduct.Support.File.FenleLix.Data;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.FenleLix.Maps.Bentley2ToMDX
{
    public class MDHydraulicSectionInitializer
    {
        /// <summary>
        /// Some sections take rise in their constructor and others get it through the Rise property
        /// after construction; both ways end with the same rise. Egg is the only shape here wrapped
        /// in StandardDepthWidthSection rather than MDFlatBottomSectionFacade.
        /// </summary>
        public MDHydraulicSectionFacade GetHydraulicsHelper(ConduitShapeEnum shape, double riseInFt)
        {
            switch (shape)
            {

                case ConduitShapeEnum.BasketHandleConduitType:
                    return new MDFlatBottomSectionFacade(new BasketHandleSection(riseInFt));
                case ConduitShapeEnum.HorseshoeConduitType:
                    return new MDFlatBottomSectionFacade(new HorseshoeArchSection(riseInFt));
                case ConduitShapeEnum.EggConduitType:
                    return new StandardDepthWidthSection(new EggTableBasedSection(riseInFt));
                case ConduitShapeEnum.Semielliptical:
                    return new MDFlatBottomSectionFacade(new SemiEllipticalSection(riseInFt));
                case ConduitShapeEnum.SemiCircularConduitType:
                    var semiCircleSection = new SemiCircleSection();
                    semiCircleSection.Rise = riseInFt;
                    return new MDFlatBottomSectionFacade(semiCircleSection);
                case ConduitShapeEnum.CatenaryConduitType:
                    var catenaryArchSection = new CatenaryArchSection();
                    catenaryArchSection.Rise = riseInFt;
                    return new MDFlatBottomSectionFacade(catenaryArchSection);
                case ConduitShapeEnum.GothicConduitType:
                    var gothicArchSection = new GothicArchSection();
                    gothicArchSection.Rise = riseInFt;
                    return new MDFlatBottomSectionFacade(gothicArchSection);
            }

            return null;
        }

        public MDHydraulicSectionFacade GetHydraulicsHelper(ConduitShapeEnum shape, double riseInFt, double spanInFt)
        {
            switch (shape)
            {
                // BoxSection and EllipseSection take span before rise, while ParabolicSection and
                // GenericArchTableBasedSection take rise first; keep each order when editing.
                case ConduitShapeEnum.BoxConduitType:
                    var boxSection = new BoxSection(spanInFt,riseInFt);
                    // Box and rectangular channel share RectangularConduitFacade and differ only
                    // in this flag, which is false here and true for the channel.
                    return new RectangularConduitFacade(boxSection, false);

                case ConduitShapeEnum.Ellipse:
                    return new StandardDepthWidthSection(new EllipseSection(spanInFt, riseInFt));

                case ConduitShapeEnum.ModifiedBasketHandle:
                    var modifiedBasketHandle = new ModifiedBasketHandleSection();
                    modifiedBasketHandle.Rise = riseInFt;
                    modifiedBasketHandle.Span = spanInFt;
                    return new MDFlatBottomSectionFacade (modifiedBasketHandle);

                case ConduitShapeEnum.ParabolicChannelType:
                    return new OpenChannelSectionFacade(new ParabolicSection(riseInFt, spanInFt));

                case ConduitShapeEnum.TriangularChannelType:
                    var triangularSection = new TriangularSection();
                    triangularSection.Rise = riseInFt;
                    triangularSection.Span = spanInFt;
                    return new TriangularSectionFacade(triangularSection);
                
                case ConduitShapeEnum.RectangularChannelType:
                    var rectSection = new RectangularSection();
                    rectSection.Rise = riseInFt;
                    rectSection.Span = spanInFt;
                    return new RectangularConduitFacade(rectSection, true);

                // Arch and GenericMdxTable fall through to the same table-based section.
                case ConduitShapeEnum.Arch:
                case ConduitShapeEnum.GenericMdxTable:
                    return new StandardDepthWidthSection(new GenericArchTableBasedSection(riseInFt, spanInFt));
            }

            return null;
        }

        /// <summary>
        /// The arguments are reordered for TrapezoidalSection, which takes base width and both side
        /// slopes before rise.
        /// </summary>
        public MDHydraulicSectionFacade GetTrapHydraulicsHelper(double riseInFt, double baseWidthInFt, double lss, double rss)
        {
            return new TrapezoidalSectionFacade(new TrapezoidalSection(baseWidthInFt, lss, rss, riseInFt));
        }

        public MDHydraulicSectionFacade GetPowerChannelHydraulicsHelper(double riseInFt, double spanInFt, double exp)
        {
            return new OpenChannelSectionFacade(new PowerFunctionSection(riseInFt, spanInFt, exp));
        }

        public MDHydraulicSectionFacade GetRectangularRoundHydraulicsHelper(double riseInFt, double spanInFt, double radiusInFt)
        {
            return new RectangularRoundChannelFacade(riseInFt, spanInFt, radiusInFt);
        }

        public MDHydraulicSectionFacade GetRectangularTriangularHelper(double riseInFt, double spanInFt, double triangleHeightInFt)
        {
            return new RectangularTriangleChannelFacade(riseInFt, spanInFt, triangleHeightInFt);
        }

        /// <summary>
        /// Splits the points into station and elevation arrays and treats the whole cross section
        /// as one segment, with joint index 0, the end index at the last point and a single
        /// roughness of .013. For five points the end index is 4. The facade keeps the original
        /// points alongside the computed section.
        /// </summary>
        public MDHydraulicSectionFacade GetIrregularChannelHelper(GeometryPoint[] statElevs)
        {
            double[] stat;
            double[] elev;
            statElevs.ToArrays(out stat, out elev);

            var jointIndicies = new double[1] { 0 };
            var endPointIndex = new double[1] { statElevs.Length - 1 };
            var roughness = new double[1] { .013 };


            var irregularSection = new IrregularSection(stat, elev, roughness, jointIndicies, endPointIndex, Pavlovskii.Instance);

            return new IrregularChannelSectionFacade(irregularSection, statElevs);
        }

        /// <summary>
        /// ToArrays yields the first coordinates and then the second, and IrregularClosedSection
        /// receives them the other way round, with the second array first.
        /// </summary>
        public MDHydraulicSectionFacade GetDepthWithPipeHelper(GeometryPoint[] depthWidths)
        {
            double[] stat;
            double[] depthInch;
            depthWidths.ToArrays(out stat, out depthInch);
            var section = new IrregularClosedSection(depthInch, stat);
            return new UserDefinedDepthWidthSection(depthWidths, section);
        }
    }
}
