/*
 * Produces a dimensionless curve of depth versus top width for a conduit shape. A shape code and
 * its parameter array select and build a section object. The curve routine then sets the section's
 * flow depth at evenly spaced steps from zero up to a reference size, reads the top width at each
 * step, and divides both values by that reference. The reference is parameters[0], or 1 when no
 * parameters are given, and it is divided by 12 for pipe arches. Callers choose the point count by
 * passing a preallocated array; otherwise NUMBER_POINTS is used.
 */
using System;
using Syrofen.Support.NumericalMethods;


namespace Syrofen.Hydraulics.UniformFlowSections
{
    public static class CrossSectionGeometryCalculator
    {
        /// <summary>
        /// Default point count when no array is supplied. It is a writable static, so changing it
        /// affects every later call made without an array.
        /// </summary>
        public static int NUMBER_POINTS = 11;

        /// <summary>
        /// Passes a null reference, so this overload always allocates a fresh array of
        /// NUMBER_POINTS points.
        /// </summary>
        public static Point[] ComputeDepthWidthCurveForSection(int ConduitShapeEnum, double[] parameters)
        {
            //* Creates an array of NUMBER_POINTS points in a depth-width curve. The depth values are normalized with respect to the height of the conduit.
            Point[] depthVsWidthPoints = null;
            ComputeDepthWidthCurveForSection(ConduitShapeEnum, parameters, ref depthVsWidthPoints);
            return depthVsWidthPoints;
        }

        //*** This overloaded method takes an outside reference depthVsWidthPoints argument to accomodate different number of requested points in the curve
        //*** if reference array is not null, it uses the length of the array as the number_points
        public static void ComputeDepthWidthCurveForSection(int ConduitShapeEnum, double[] parameters, ref Point[] depthVsWidthPoints)
        {
           int depthVsWidthPointsCount;
           // A supplied array is filled in place, and its length sets the point count. A null one
           // is replaced by a new array, which the caller sees through ref.
           if (depthVsWidthPoints == null)
           {
               depthVsWidthPoints = new Point[NUMBER_POINTS];
               depthVsWidthPointsCount = NUMBER_POINTS;
           }
           else
           {
               depthVsWidthPointsCount = depthVsWidthPoints.Length;
           }
           
            IUniformFlowSection section = InitializeConduitSection(ConduitShapeEnum, parameters);

            double depth_factorD = 1.0;
            double depth_factorD_English_Units = depth_factorD;
            // Circular and table-based shapes are built without reading parameters, so they work
            // with null. Every other shape indexes the array and needs enough entries. For an
            // ellipse parameters[0] is the maximum width and for a box it is the height, so those
            // curves are scaled by those values.
            if ( parameters != null && parameters.Length > 0)
            {
                depth_factorD_English_Units = parameters[0]; //*** DIAMETER IS THE FIRST ARGUMENT
            }

            //*** P.S. PIPE ARCHES DONT HAVE A LINEAR RELATIONSHIP WITH DIAMETER
            if (section is PipeArchSection)
            {
                // Example: a pipe-arch parameters[0] of 60 gives a reference of 5, so depths run
                // from 0 to 5 and both ratios divide by 5.
                depth_factorD_English_Units = depth_factorD_English_Units / 12;
            }
            

            //*** Computes the width at evenly spaced depths to create a depth-width curve
            for (int i = 0; i < depthVsWidthPointsCount; i++ )
            {
                double depth = 0.0;
                if (i > 0)
                {
                    // Depth steps evenly up to the reference: 11 points with a reference of 5 give
                    // 0, 0.5, … 5. A single point stays at depth 0, and an empty array runs no
                    // steps.
                    depth = i * (depth_factorD_English_Units / (depthVsWidthPointsCount - 1));
                }
                ((UniformFlowSectionBase)section).FlowDepth = depth;
                double width = section.ComputeTopWidthGivenDepth();
                // Example: depth 2.5 and width 4 with a reference of 5 give the point (0.5, 0.8).
                // Zero values map straight to 0 without any division.
                double depthRatio = (depth == 0.0) ? 0.0 : (depth / depth_factorD_English_Units);
                double widthRatio = (width == 0.0) ? 0.0 : (width / depth_factorD_English_Units);
                depthVsWidthPoints[i] = new Point(depthRatio, widthRatio);
            }
        }
        //*** This function will initialize a conduit section object & return it as a generic IUniformFlowSection interface
        private static IUniformFlowSection InitializeConduitSection(int conduitShapeEnum, double[] parameters)
        {
            //*** When working with non-circular conduits, UI developer can only select diameters
            double empirical_area_factor = 1.0;

            // Parameter positions differ per shape, so the same array means different things. Pipe
            // arches read seven entries, with the first two going to r2 and r1 in that order. The
            // trapezoid reads its side slopes before its bottom width, and the power shape reads
            // its exponent from index 2.
            switch (conduitShapeEnum)
            {
                case (int)ConduitShapeTables.Circular:
                    return new CircularSection(empirical_area_factor);
                case (int)ConduitShapeTables.PipeArchVariation1:
                case (int)ConduitShapeTables.PipeArchVariation2:
                    double r1 = parameters[1];
                    double r2 = parameters[0];
                    double rise = parameters[2];
                    double span_factor = parameters[4];
                    double wettedPerimeterTabularCorr = parameters[3];
                    double flowAreaTabularCorr = parameters[5];
                    double topWidthTabularCorr = parameters[6];
                    return new PipeArchSection(r1, r2, rise, span_factor, wettedPerimeterTabularCorr, flowAreaTabularCorr, topWidthTabularCorr);
                case (int)ConduitShapeTables.Ellipse:
                    double maxWidth = parameters[0];
                    double diameter = parameters[1];
                    return new EllipseSection(diameter, maxWidth);
                case (int)ConduitShapeTables.Box:
                case (int)ConduitShapeTables.BoxGeneric:
                    double height = parameters[0];
                    double width = parameters[1];
                    return new BoxSection(width, height);
                case (int)ConduitShapeTables.BasketHandleRound:
                    return new BasketHandleTableBasedSection(empirical_area_factor);
                case (int)ConduitShapeTables.HorseshoeRound:
                    HorseshoeTableBasedSection horseShoeSection = new HorseshoeTableBasedSection(empirical_area_factor);
                    return horseShoeSection;
                case (int)ConduitShapeTables.EggRound:
                    return new EggTableBasedSection(empirical_area_factor);
                case (int)ConduitShapeTables.SemiEllipticalRound:
                    return new SemiEllipticalTableBasedSection(empirical_area_factor);
                case (int)ConduitShapeTables.SemiCircularRound:
                    return new SemiCircularTableBasedSection(empirical_area_factor);
                case (int)ConduitShapeTables.CatenaryArchRound:
                    CatenaryArchTableBasedSection catenaryArchSection = new CatenaryArchTableBasedSection(empirical_area_factor);
                    return catenaryArchSection;
                case (int)ConduitShapeTables.GothicRound:
                    GothicTableBasedSection gothicSection = new GothicTableBasedSection(empirical_area_factor);
                    return gothicSection;
                case (int)ConduitShapeTables.BasketHandleModified:
                    ModifiedBasketHandleSection modifiedBasketHandleSection = new ModifiedBasketHandleSection();
                    // Rise and span are set as properties after construction rather than passed to
                    // a constructor.
                    modifiedBasketHandleSection.Rise = parameters[0];
                    modifiedBasketHandleSection.Span = parameters[1];
                    return modifiedBasketHandleSection;
                case (int)ConduitShapeTables.Trapezoidal:
                    double leftSideSlope = parameters[0];
                    double rightSideSlope = parameters[1];
                    double bottomWidth = parameters[2];
                    TrapezoidalSection trapSection = new TrapezoidalSection(bottomWidth, leftSideSlope, rightSideSlope);
                    return trapSection;
                case (int)ConduitShapeTables.RectRoundBottom:
                    double bottomRadius = parameters[0];
                    bottomWidth = parameters[1];
                    double wallHeight = parameters[2];
                    RectangularRoundBottomSection rectRoundSection = new RectangularRoundBottomSection(bottomRadius, bottomWidth, wallHeight);
                    return rectRoundSection;
                case (int)ConduitShapeTables.RectTriangleBottom:
                    double triangleBottomHeight = parameters[0];
                    double triangleWidth = parameters[1];
                    double rectangleHeight = parameters[2];
                    RectangularTriangularBottomSection rectTriangleSection = new RectangularTriangularBottomSection(triangleBottomHeight,triangleWidth,rectangleHeight);
                    return rectTriangleSection;
                case (int)ConduitShapeTables.Power:
                    double power = parameters[2];
                    double height2 = parameters[0];
                    double diameter2 = parameters[1];
                    PowerFunctionSection powerSection = new PowerFunctionSection(height2, diameter2, power);
                    return powerSection;
                case (int)ConduitShapeTables.Parabolic:
                    double span = parameters[1];
                    double rise2 = parameters[0];
                    ParabolicSection parabolicSection = new ParabolicSection(rise2, span);
                    return parabolicSection;
                case (int)ConduitShapeTables.TTbar:
                    double TopWidth = parameters[1];
                    double height3 = parameters[0];
                    // TTbar becomes a trapezoid with zero bottom width and both side slopes equal
                    // to top width divided by height: width 6 and height 3 give slopes of 2.
                    double leftRightSlope = TopWidth/height3;
                    TrapezoidalSection TTbarSection = new TrapezoidalSection(0,leftRightSlope,leftRightSlope);
                    return TTbarSection;
                case (int)ConduitShapeTables.Irregular: 
                case (int)ConduitShapeTables.IrregularClosed:
                    // Irregular shapes take their geometry from user station data, so this
                    // parameter array cannot describe them.
                    throw new Exception("Geometry for this shape is defined by user.");
                default:
                    throw new Exception("Shape is either invalid or not supported.");
            }
        }
    }
}
