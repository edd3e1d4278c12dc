/*
 * Works out how much of the flow reaching a storm-sewer inlet is intercepted, how much bypasses
 * it, and the gutter depth and spread that go with that flow, then turns rainfall intensity into
 * the inlet's local, carryover and system flows. FlowCalculator drives one pass per inlet: it sets
 * intensities and rational flows, then CalculateBypassFlow gets an efficiency either from
 * ComputeInletEfficiency or from the inlet's fixed percentage, maximum or curve settings.
 * ComputeInletEfficiency picks one get...Efficiency method by inlet type and by on-grade or in-sag
 * location. Those methods, GutterCalculation and the gutter helpers share state through the
 * inlet's InterceptGutter, where they write GutterDepth, GutterSpread and
 * GutterDepressionCalculated for later steps to read. CalculateCapacity reuses the same efficiency
 * code at a flow found by bisection for a design spread, and saves and restores the inlet's flows
 * and gutter state around that search.
 */
using System;
using System.Linq;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Support.NumericalMethods.RootFinding;
using Syrofen.Hydraulics;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.Library;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Units;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.NumericalMethods.Interpolation;
using Syrofen.Hydraulics.InletElements;

namespace Syrofen.Calculations.GVFSolver
{
    public partial class GVFInletCal
    {

        /// <summary>
        /// Options object set by the constructor and read throughout: minimum Tc and whether system
        /// time must reach it, areal reduction, carryover method, grate flow option,
        /// combination-inlet options for grade and sag, the side-flow cross-slope switch, and the
        /// UK grating parameter values, which are read through CalcOptions.
        /// </summary>
        private GVFCalOptions m_CalOpt;

        public GVFInletCal(GVFCalOptions aCalOpt)
        {
            m_CalOpt = aCalOpt;
        }

        /// <summary>
        /// Refreshes the intercept gutter's depth and spread for an inflow after efficiency and
        /// bypass are known. Trapezoidal gutters rerun the ditch efficiency methods only for the
        /// depth and spread those methods write back, and the efficiency they return is discarded.
        /// Other shapes take the on-grade path, which also sizes the downstream gutter for the
        /// bypass flow, or the in-sag path, which derives a depth only when the stored one is
        /// exactly 0 and a spread only when none is stored. With no intercept gutter nothing
        /// changes.
        /// </summary>
        protected void GutterCalculation(ref GVFInlet aInlet, double inflow, bool isComputingCapacityFlows)
        {

            if ((aInlet.InterceptGutter == null))
            { return; }

            // A fresh section built from the gutter's geometry and given the full inflow; only the
            // non-trapezoidal paths below use it.
            FreeSurfaceSection aGutter = InitializeGutterSectionCalculator(aInlet.InterceptGutter);
            aGutter.FlowDischarge = inflow;
            
            //Compute for Gutter Spread and Gutter Depth
            if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.TrapezoidalGutter)
            {
                // In capacity mode, capture-curve inlets on a trapezoidal gutter keep the depth
                // and spread that the efficiency step left, because the ditch methods below would
                // otherwise overwrite them with values for this inflow.
                if (isComputingCapacityFlows)
                {
                    if (aInlet.InletType == GVFInlet.DEPTH_CAPTURED_CURVE || aInlet.InletType == GVFInlet.INFLOW_CAPTURED_CURVE)
                    {
                        return;
                    }
                }
                // Only the side effects are wanted here: both ditch methods write GutterDepth and
                // GutterSpread onto InterceptGutter. The efficiency they return is ignored, and
                // the sag one returns 1 in any case.
                if (aInlet.InletLoc == InletLoc.OnGrade)
                {
                    getGradeDitchEfficiency(aInlet, inflow);
                }
                else
                {
                    getSagDitchEfficiency(aInlet, inflow);
                }
                return;
            }
            else
            {
                aGutter.FlowDischarge = inflow;
                if (aInlet.InletLoc == InletLoc.OnGrade)
                {
                    // Writes the depth and spread for the full inflow onto InterceptGutter, and
                    // FlowArea and FlowDepth onto aGutter when a spread is found.
                    OnGradeGutterCalculation(ref aInlet, ref aGutter);
                    // The downstream gutter is sized from BypassFlow, which
                    // CalculateBypassFlowImpl sets before it calls here. In capacity mode this
                    // step is skipped, so trial flows leave the downstream gutter's depth and
                    // spread untouched.
                    if ((aInlet.DownstreamGutter != null) && !isComputingCapacityFlows)
                    {
                        FreeSurfaceSection aDownstreamGutter = InitializeGutterSectionCalculator(aInlet.DownstreamGutter);
                        // The downstream gutter carries the bypass flow of this inlet.
                        aDownstreamGutter.FlowDischarge = aInlet.BypassFlow;
                        // With isDownstreamGutter true the results are stored on DownstreamGutter,
                        // not InterceptGutter. For example, a bypass of 2 gives the downstream
                        // gutter the normal depth and top width for a discharge of 2.
                        ComputeGutterUniformFlowDepth(ref aInlet, ref aDownstreamGutter, aInlet.BypassFlow, true);
                    }
                }
                else
                {
					// Not quite sure why we need to do this and why is this limited to an InSag scenario
                    if (aInlet.InterceptGutter.GutterDepth==0)
                    {
                        // A stored depth of exactly 0 is taken as no depth yet, so a normal depth
                        // for the full inflow is derived from the gutter's own roughness,
                        // longitudinal slope and cross-section properties. A stored NaN or a
                        // nonzero depth skips this block.
                        aGutter.FlowDischarge = inflow;
                        aGutter.Roughness = aInlet.InterceptGutter.GutterManning;
                        aGutter.ChannelSlope = aInlet.InterceptGutter.GutterLongSlope;

                        // Shape properties are copied from InterceptGutter onto whichever section
                        // type InitializeGutterSectionCalculator returned. A trapezoidal gutter
                        // never reaches this point because that shape returned earlier, and a
                        // section matching none of these types keeps only the roughness, slope and
                        // discharge set above.
                        if (aGutter is Syrofen.Hydraulics.UniformFlowSections.VShapedConventionalGutterSection)
                        {
                            (aGutter as VShapedConventionalGutterSection).CurbCrossSlope = aInlet.InterceptGutter.CurbCrossSlope;
                            (aGutter as VShapedConventionalGutterSection).RoadCrossSlope = aInlet.InterceptGutter.RoadCrossSlope;
                            (aGutter as VShapedConventionalGutterSection).GutterWidth = aInlet.InterceptGutter.GutterWidth;
                            (aGutter as VShapedConventionalGutterSection).GutterCrossSlope = aInlet.InterceptGutter.GutterCrossSlope;
                        }
                        else if (aGutter is ConventionalGutterSection)
                        {
                            (aGutter as ConventionalGutterSection).RoadCrossSlope = aInlet.InterceptGutter.RoadCrossSlope;
                            (aGutter as ConventionalGutterSection).GutterWidth = aInlet.InterceptGutter.GutterWidth;
                            (aGutter as ConventionalGutterSection).GutterCrossSlope = aInlet.InterceptGutter.GutterCrossSlope;
                        }
                        else if (aGutter is Syrofen.Hydraulics.UniformFlowSections.ParabolicGutterSection)
                        {
                            (aGutter as Syrofen.Hydraulics.UniformFlowSections.ParabolicGutterSection).ParabolicHeight = aInlet.InterceptGutter.ParabolicHeight;
                            (aGutter as Syrofen.Hydraulics.UniformFlowSections.ParabolicGutterSection).ParabolicWidth = aInlet.InterceptGutter.ParabolicWidth;
                        }
                        // Any exception from the normal-depth solve is recorded as a NaN depth,
                        // and a NaN depth makes the spread step below skip.
                        try
                        {
                            aInlet.InterceptGutter.GutterDepth = aGutter.ComputeNormalDepthGivenDischarge();
                        }
                        catch
                        {
                            aInlet.InterceptGutter.GutterDepth = double.NaN;
                        }

                    }
                    // Spread is computed only when a valid depth exists and no spread is stored
                    // (NaN or 0), so a spread already set by the in-sag efficiency method is kept.
                    // InSagGutterCalculation also adds the local depression to GutterDepth, so
                    // this call changes the stored depth as well as the spread.
                    if (!double.IsNaN(aInlet.InterceptGutter.GutterDepth))
                    {
                        if (double.IsNaN(aInlet.InterceptGutter.GutterSpread) || (aInlet.InterceptGutter.GutterSpread == 0))
                        {
                            InSagGutterCalculation(ref aInlet, aInlet.InterceptGutter.GutterDepth);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the normal (uniform-flow) depth and the matching top width, stored as spread, for a
        /// discharge on the intercept gutter, or on the downstream gutter when isDownstreamGutter
        /// is true. For V-shaped, conventional and other non-trapezoidal shapes the caller's
        /// section calculator supplies the geometry, so it must match the chosen gutter. The
        /// trapezoidal branch builds its own section from the chosen gutter. Invalid geometry
        /// stores a NaN depth and returns before the solver runs, leaving the spread as it was.
        /// </summary>
        protected void ComputeGutterUniformFlowDepth(ref GVFInlet gvfInlet, ref FreeSurfaceSection gutterSectionCalculator, double gutterUniformFlow,bool isDownstreamGutter)
        {
            gutterSectionCalculator.FlowDischarge = gutterUniformFlow;

            GVFGutter aGutter = gvfInlet.InterceptGutter;
            if (isDownstreamGutter)
            {
                aGutter = gvfInlet.DownstreamGutter;
            }

            GutterShapeTypeEnum gutterShapeType = aGutter.GutterShapeType;
            switch (gutterShapeType)
            {
                case GutterShapeTypeEnum.TrapezoidalGutter:
                    FreeSurfaceSection tempGutterSectionCalculator = InitializeGutterSectionCalculator(aGutter);
                    tempGutterSectionCalculator.FlowDischarge = gutterUniformFlow;

                    // A non-positive slope or roughness stores a NaN depth and leaves the spread
                    // untouched, without calling the depth solver.
                    if (tempGutterSectionCalculator.ChannelSlope <= 0 || tempGutterSectionCalculator.Roughness <= 0)
                    {
                        aGutter.GutterDepth = double.NaN;
                        return;
                    }
                    // The depth is solved first and then set on the section, because the top-width
                    // call takes no argument and reads the section's current depth.
                    aGutter.GutterDepth = tempGutterSectionCalculator.ComputeNormalDepthGivenDischarge();
                    tempGutterSectionCalculator.FlowDepth = aGutter.GutterDepth;
                    aGutter.GutterSpread = tempGutterSectionCalculator.ComputeTopWidthGivenDepth();
                    break;
                case GutterShapeTypeEnum.VShapedGutter:
                case GutterShapeTypeEnum.ConventionalGutter:
                    // It is possible to get infinite loop while trying to compute normal depth.
                    // So, we need to check these conditions before calculating.
                    if ((aGutter.GutterManning <= 0)
                        || (aGutter.GutterLongSlope <= 0)
                        || (aGutter.RoadCrossSlope <= 0)
                        || (aGutter.GutterWidth > 0 && aGutter.GutterCrossSlope < aGutter.RoadCrossSlope))
                    {
                        // Example: gutter width 2 with a gutter cross slope of 0.02 against a road
                        // cross slope of 0.03 fails the last test and ends here with a NaN depth.
                        // A gutter width of 0 skips that test, so equal or smaller gutter cross
                        // slopes are accepted when there is no gutter width.
                        aGutter.GutterDepth = double.NaN;
                        return;
                    }

                    // For V-shaped and conventional shapes the passed calculator is used, so a
                    // downstream call has to pass the section built from DownstreamGutter, as
                    // GutterCalculation does.
                    aGutter.GutterDepth = gutterSectionCalculator.ComputeNormalDepthGivenDischarge();
                    gutterSectionCalculator.FlowDepth = aGutter.GutterDepth;
                    aGutter.GutterSpread = gutterSectionCalculator.ComputeTopWidthGivenDepth();
                    break;
                default:
                    // It is possible to get infinite loop while trying to compute normal depth.
                    // So, we need to check these conditions before calculating.
                    if ((aGutter.GutterManning <= 0)
                        || (aGutter.GutterLongSlope <= 0))
                    {
                        // Parabolic gutters, and any shape not named above, need only a positive
                        // Manning value and a positive longitudinal slope before solving.
                        aGutter.GutterDepth = double.NaN;
                        return;
                    }

                    aGutter.GutterDepth = gutterSectionCalculator.ComputeNormalDepthGivenDischarge();
                    gutterSectionCalculator.FlowDepth = aGutter.GutterDepth;
                    aGutter.GutterSpread = gutterSectionCalculator.ComputeTopWidthGivenDepth();
                    break;
            }
        }

        #region  On grade helper methods
        /// <summary>
        /// Finds the on-grade gutter spread for the section's FlowDischarge with each shape's own
        /// spread formula, then the depth at that spread, and writes both onto InterceptGutter. For
        /// conventional, V-shaped and parabolic sections it also sets FlowArea and FlowDepth on the
        /// passed section, and the grate methods divide inflow by that FlowArea. Conventional,
        /// V-shaped and parabolic branches are picked by the section's runtime type; the
        /// trapezoidal branch is picked by the gutter's shape type. If the inlet is not on grade,
        /// or no branch matches, NaN depth and spread are written.
        /// </summary>
        public static void OnGradeGutterCalculation(ref GVFInlet aInlet, ref FreeSurfaceSection aGutterSection)
        {

            // The inflow is read from the section's FlowDischarge, so callers set it before
            // calling; each caller here does so right after creating the section.
            double gutterManningValue = aInlet.InterceptGutter.GutterManning;
            double inflow = aGutterSection.FlowDischarge;
            double gutterLongSlope = aInlet.InterceptGutter.GutterLongSlope;
            // NaN marks a value as not computed. A branch whose preconditions fail leaves these
            // NaN, and they are still written at the end, overwriting any earlier depth and
            // spread.
            double topWidth = double.NaN;
            double depth = double.NaN;

            if (aInlet.InletLoc == InletLoc.OnGrade)
            {
                if (aGutterSection is ConventionalGutterSection)
                {
                    double roadCrossSlope = aInlet.InterceptGutter.RoadCrossSlope;
                    double gutterCrossSlope = aInlet.InterceptGutter.GutterCrossSlope;
                    double gutterWidth = aInlet.InterceptGutter.GutterWidth;

                    // A zero or negative longitudinal or road cross slope leaves spread and depth
                    // NaN instead of calling the spread formula.
                    if (gutterLongSlope > 0 && roadCrossSlope > 0)
                    {
                        topWidth = (aGutterSection as ConventionalGutterSection).CalculateSpread(gutterWidth, roadCrossSlope, gutterCrossSlope, gutterManningValue, inflow, gutterLongSlope);
                        depth = (aGutterSection as ConventionalGutterSection).CalculateGutterDepth(topWidth, gutterWidth, roadCrossSlope, gutterCrossSlope);
                    }

                    // FlowArea and FlowDepth are updated only when a spread was found; otherwise
                    // the section keeps the values it was created with.
                    if (!double.IsNaN(topWidth))
                    {
                        aGutterSection.FlowArea = (aGutterSection as ConventionalGutterSection).CalculateFlowArea(depth, topWidth, gutterWidth, roadCrossSlope, gutterCrossSlope);
                        aGutterSection.FlowDepth = depth;
                    }
                }
                else if (aGutterSection is VShapedConventionalGutterSection)
                {
                    double curbCrossSlope = aInlet.InterceptGutter.CurbCrossSlope;
                    double roadCrossSlope = aInlet.InterceptGutter.RoadCrossSlope;
                    double gutterWidth = aInlet.InterceptGutter.GutterWidth;
                    // With no gutter width the gutter cross slope is replaced by the road cross
                    // slope. For example, width 0 with a road slope of 0.02 gives gutterCrossSlope
                    // 0.02, so the positivity test below then checks the road slope.
                    double gutterCrossSlope = (gutterWidth == 0) ? roadCrossSlope : aInlet.InterceptGutter.GutterCrossSlope;

                    if (gutterLongSlope > 0 && gutterCrossSlope > 0 && curbCrossSlope > 0)
                    {
                        topWidth = (aGutterSection as VShapedConventionalGutterSection).CalculateVShapedSpread(gutterWidth, curbCrossSlope, roadCrossSlope, gutterCrossSlope, gutterManningValue, inflow, gutterLongSlope);
                        depth = (aGutterSection as VShapedConventionalGutterSection).CalculateDepthUsingSpread(topWidth, gutterWidth, curbCrossSlope, roadCrossSlope, gutterCrossSlope);
                    }

                    if (!double.IsNaN(topWidth))
                    {
                        aGutterSection.FlowArea = (aGutterSection as VShapedConventionalGutterSection).CalculateFlowArea(depth, topWidth, gutterWidth, curbCrossSlope, roadCrossSlope, gutterCrossSlope);
                        aGutterSection.FlowDepth = depth;
                    }
                }
                 else if (aGutterSection is ParabolicGutterSection)
                {
                    double height = aInlet.InterceptGutter.ParabolicHeight;
                    double width = aInlet.InterceptGutter.ParabolicWidth;

                    // The parabolic spread needs a positive longitudinal slope, parabolic height
                    // and parabolic width; otherwise depth and spread stay NaN.
                    if (gutterLongSlope > 0 && height > 0 && width > 0)
                    {
                        topWidth = (aGutterSection as ParabolicGutterSection).CalculateSpread(height, width, gutterManningValue, inflow, gutterLongSlope);
                        depth = (aGutterSection as ParabolicGutterSection).CalculateGutterDepth(topWidth, height, width);
                    }

                    if (!double.IsNaN(topWidth))
                    {
                        aGutterSection.FlowArea = (aGutterSection as ParabolicGutterSection).CalculateFlowArea(depth, topWidth, height, width); ;
                        aGutterSection.FlowDepth = depth;
                    }
                } 
                else if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.TrapezoidalGutter)
                {
                    // Trapezoidal ditches solve the depth by Manning's equation with an
                    // irregularity parameter of 0, then the top width from depth and side slopes.
                    // This branch calls the depth solve without first checking the slope, and it
                    // sets neither FlowArea nor FlowDepth on the section.
                    TrapezoidalSection aTrapezoidalSectionCalc = new TrapezoidalSection();
                    double ditchBottomWidth = aInlet.InterceptGutter.DitchBottomWidth;
                    double leftSlope = aInlet.InterceptGutter.LeftSideSlope;
                    double rightSlope = aInlet.InterceptGutter.RightSideSlope;

                    depth = aTrapezoidalSectionCalc.CalculateDepth(
                        gutterManningValue,
                        gutterLongSlope,
                        ditchBottomWidth,
                        leftSlope,
                        rightSlope,
                        inflow,
                        0,
                        Mannings.Instance);

                    // A non-positive depth or side slope gives a spread of 0 rather than NaN. For
                    // example, a depth of 0 for zero inflow stores depth 0 and spread 0.
                    if(depth>0 && leftSlope>0 && rightSlope>0)
                    {
                        topWidth = aTrapezoidalSectionCalc.CalculateTopWidth(depth, ditchBottomWidth, leftSlope, rightSlope);
                    }
                    else
                    {
                        topWidth=0;
                    }
                }

            }
            // Written in every case, so callers read InterceptGutter.GutterDepth and GutterSpread
            // right after this call as the current on-grade state.
            aInlet.InterceptGutter.GutterDepth = depth;
            aInlet.InterceptGutter.GutterSpread = topWidth;
        }

        #endregion

        #region In sag helper methods
        /// <summary>
        /// Turns a ponding depth at an in-sag inlet into the stored gutter depth and spread. The
        /// stored depth is the passed depth plus LocalDepression when the conditions below hold.
        /// The spread formulas receive the unadjusted depth together with the local depression
        /// depth and width. Inlets not in a sag are ignored entirely, a shape with no branch keeps
        /// its previous spread, and any exception from a spread formula stores a NaN spread.
        /// </summary>
        protected void InSagGutterCalculation(ref GVFInlet aInlet, double inletSagDepth)
        {
            if (aInlet.InletLoc == InletLoc.InSag)
            {
                double locDepr = aInlet.DepressionWidth;
                double locDepth = aInlet.LocalDepression;
                double gutterManningValue = aInlet.InterceptGutter.GutterManning;
                double gutterSlopeValue = aInlet.InterceptGutter.GutterLongSlope;

                if (aInlet.InterceptGutter != null)
                {
                    aInlet.InterceptGutter.GutterDepth = inletSagDepth;
                    // Example: a depth of 0.3 with a local depression of 0.1 stores 0.4. A NaN,
                    // exactly 0, or a depth at or below minus the depression (for example −0.2
                    // with depression 0.1) is stored as passed.
                    if (!double.IsNaN(inletSagDepth)  &&  (inletSagDepth != 0)  &&  (inletSagDepth > -locDepth))
                    { aInlet.InterceptGutter.GutterDepth = aInlet.InterceptGutter.GutterDepth + locDepth; }
                }

                // Each branch builds a fresh section object and calls its depth-to-spread method
                // with the passed, unadjusted depth, not the stored one.
                try
                {
                    if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.ConventionalGutter)
                    {
                        ConventionalGutterSection cgs = new ConventionalGutterSection();
                        double roadCrossSlope = aInlet.InterceptGutter.RoadCrossSlope;
                        double gutterCrossSlope = aInlet.InterceptGutter.GutterCrossSlope;
                        double gutterWidth = aInlet.InterceptGutter.GutterWidth;
                        double spread = cgs.CalculateSpreadUsingDepth(inletSagDepth, locDepth, locDepr, gutterCrossSlope, roadCrossSlope, gutterWidth);
                        aInlet.InterceptGutter.GutterSpread = spread;
                    }
                    else if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.ParabolicGutter)
                    {
                        ParabolicGutterSection pgs = new ParabolicGutterSection();
                        double gutterHeight = aInlet.InterceptGutter.ParabolicHeight;
                        double gutterWidth = aInlet.InterceptGutter.ParabolicWidth;
                        double spread = pgs.CalculateSpreadUsingDepth(inletSagDepth, gutterHeight, gutterWidth, locDepth, locDepr);
                        aInlet.InterceptGutter.GutterSpread = spread;
                    }
                    else if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.VShapedGutter)
                    {
                        VShapedConventionalGutterSection vcgs = new VShapedConventionalGutterSection();
                        double roadCrossSlope = aInlet.InterceptGutter.RoadCrossSlope;
                        double curbCrossSlope = aInlet.InterceptGutter.CurbCrossSlope;
                        double gutterCrossSlope = aInlet.InterceptGutter.GutterCrossSlope;
                        double gutterWidth = aInlet.InterceptGutter.GutterWidth;
                        double spread = vcgs.CalculateSpreadUsingDepth(inletSagDepth, gutterWidth, curbCrossSlope, roadCrossSlope, gutterCrossSlope, locDepth, locDepr);
                        aInlet.InterceptGutter.GutterSpread = spread;
                    }
                    else if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.TrapezoidalGutter)
                    {
                        // The trapezoidal spread formula takes the side slopes in right-then-left
                        // order, unlike the left-then-right order used by the depth and top-width
                        // calls.
                        TrapezoidalChannelInSag aTrapInSag = new TrapezoidalChannelInSag();
                        double ditchBottomWidth = aInlet.InterceptGutter.DitchBottomWidth;
                        double leftSlope = aInlet.InterceptGutter.LeftSideSlope;
                        double rightSlope = aInlet.InterceptGutter.RightSideSlope;
                        double spread = aTrapInSag.CalculateSpread(locDepth, locDepr, inletSagDepth, ditchBottomWidth, rightSlope, leftSlope);
                        aInlet.InterceptGutter.GutterSpread = spread;
                    }
                }
                catch
                {
                    // After a failure the depth set above stays updated while the spread becomes
                    // NaN.
                    aInlet.InterceptGutter.GutterSpread = double.NaN;
                }
            }
        }

        #endregion

        #region helper methods
        /// <summary>
        /// Creates the gutter capacity calculator object base on gutter shape type.
        /// </summary>
        /// <remarks>
        /// The gutter capacity calculator are: 
        ///     <see cref="VShapedConventionalGutterSection"/>, 
        ///     <see cref="ParabolicGutterSection"/>,
        ///     <see cref="ConventionalGutterSection"/>
        /// </remarks>
        public static FreeSurfaceSection InitializeGutterSectionCalculator(GVFGutter gvfGutter)
        {
            // Builds a fresh section on each call, with slope, roughness and shape geometry copied
            // from the gutter but no discharge; callers set FlowDischarge themselves. Trapezoidal
            // gutters get a TrapezoidalSection, and any shape type other than parabolic, V-shaped
            // or trapezoidal, including conventional, falls through to a conventional section.
            if (gvfGutter.GutterShapeType == GutterShapeTypeEnum.ParabolicGutter)
            {
                ParabolicGutterSection parabolicGutterSectionCalculator = new ParabolicGutterSection();
                parabolicGutterSectionCalculator.ChannelSlope = gvfGutter.GutterLongSlope;
                parabolicGutterSectionCalculator.ParabolicHeight = gvfGutter.ParabolicHeight;
                parabolicGutterSectionCalculator.ParabolicWidth = gvfGutter.ParabolicWidth;
                parabolicGutterSectionCalculator.Roughness = gvfGutter.GutterManning;
                parabolicGutterSectionCalculator.ChannelSlope = gvfGutter.GutterLongSlope;
                return parabolicGutterSectionCalculator;
            }
            else if (gvfGutter.GutterShapeType == GutterShapeTypeEnum.VShapedGutter)
            {
                VShapedConventionalGutterSection vShapedConventionalGutterSectionCalculator = new VShapedConventionalGutterSection();
                vShapedConventionalGutterSectionCalculator.ChannelSlope = gvfGutter.GutterLongSlope;
                vShapedConventionalGutterSectionCalculator.CurbCrossSlope = gvfGutter.CurbCrossSlope;
                vShapedConventionalGutterSectionCalculator.RoadCrossSlope = gvfGutter.RoadCrossSlope;
                vShapedConventionalGutterSectionCalculator.Roughness = gvfGutter.GutterManning;
                vShapedConventionalGutterSectionCalculator.GutterWidth = gvfGutter.GutterWidth;
                vShapedConventionalGutterSectionCalculator.GutterCrossSlope = gvfGutter.GutterCrossSlope;
                return vShapedConventionalGutterSectionCalculator;
            }
            if (gvfGutter.GutterShapeType == GutterShapeTypeEnum.TrapezoidalGutter)
            {
                TrapezoidalSection trapezoidalSectionCalculator = new TrapezoidalSection();
                trapezoidalSectionCalculator.ChannelSlope = gvfGutter.GutterLongSlope;
                trapezoidalSectionCalculator.LeftSideSlope = gvfGutter.LeftSideSlope;
                trapezoidalSectionCalculator.RightSideSlope = gvfGutter.RightSideSlope;
                trapezoidalSectionCalculator.Roughness = gvfGutter.GutterManning;
                trapezoidalSectionCalculator.BottomWidth = gvfGutter.DitchBottomWidth;
                return trapezoidalSectionCalculator;
            }
            else //Conventional
            {
                ConventionalGutterSection conventionalGutterSectionCalculator = new ConventionalGutterSection();
                conventionalGutterSectionCalculator.ChannelSlope = gvfGutter.GutterLongSlope;
                conventionalGutterSectionCalculator.RoadCrossSlope = gvfGutter.RoadCrossSlope;
                conventionalGutterSectionCalculator.Roughness = gvfGutter.GutterManning;
                conventionalGutterSectionCalculator.GutterWidth = gvfGutter.GutterWidth;
                conventionalGutterSectionCalculator.GutterCrossSlope = gvfGutter.GutterCrossSlope;
                return conventionalGutterSectionCalculator;
            }
        }

        #endregion

        /// <summary>
        /// On-grade grate efficiency. The gutter flow is sized with OnGradeGutterCalculation, and
        /// inflow divided by the flow area gives an approach velocity. That velocity is compared
        /// with the splash-over velocity of the unclogged grate length to get the frontal-flow
        /// ratio. Side-flow and lateral-flow ratios come from the gutter shape, and
        /// CalculateEfficiency combines the three ratios by the configured grate flow option.
        /// Depth, spread and, for V-shaped or depressed conventional gutters, the calculated
        /// depression are written onto InterceptGutter.
        /// </summary>
        public double getGradeGrateEfficiency(GVFInlet aInlet, double inflow)
        {
            GrateInletOnGrade aGrateIOG = new GrateInletOnGrade();

            FreeSurfaceSection aGutterSectionCal = InitializeGutterSectionCalculator(aInlet.InterceptGutter);
            aGutterSectionCal.FlowDischarge = inflow;
            double roadSlopeValue = aInlet.InterceptGutter.RoadCrossSlope;
            double gutterSlopeValue = aInlet.InterceptGutter.GutterLongSlope;
            double gutterCrossSlope = aInlet.InterceptGutter.GutterCrossSlope;
            double curbSlope = aInlet.InterceptGutter.CurbCrossSlope;
            bool gutterDepressed = aInlet.InterceptGutter.IsGutterDepressed;
            double gutterWidth = aInlet.InterceptGutter.GutterWidth;
            double type1Width = aInlet.InletWidth;
            double dep = aInlet.DepressionWidth;
            double inletLength = aInlet.InletLength;
            // CloggingFactor is a percentage. For example, a 3 ft grate with CloggingFactor 25
            // keeps 3 × (1 − 0.25) = 2.25 ft active, and a factor of 100 leaves 0.
            double activeGratelength = inletLength * (1d - 0.01 * aInlet.CloggingFactor);
            double activeGrateSplashOverVel = aGrateIOG.CalculateSplashOverVelocity(aInlet.grateType, activeGratelength);

            #region
            //***************************
            // Check if gutter is EV0-2 or EV3
            // If gutter is EV0-2 than the gutter is depressed
            // else the gutter is not depressed
            //***************************
            OnGradeGutterCalculation(ref aInlet, ref aGutterSectionCal);
            // For V-shaped gutters the depression is computed from the raw gutter cross slope
            // first. That local is then replaced by an equivalent cross slope that depends on the
            // spread just computed, and the side and lateral ratios below use the equivalent
            // slope.
            if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.VShapedGutter)
            {
                ConventionalGutterSection cv = new ConventionalGutterSection();
                aInlet.InterceptGutter.GutterDepressionCalculated = cv.CalculateGutterDepression(gutterCrossSlope, roadSlopeValue, gutterWidth);

                VShapedConventionalGutterSection pv = new VShapedConventionalGutterSection();
                gutterCrossSlope = pv.CalculateEquivalentGutterCrossSlopeSx(curbSlope, gutterCrossSlope, roadSlopeValue, gutterWidth, aInlet.InterceptGutter.GutterSpread);
            }
            else if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.ConventionalGutter)
            {
                // Conventional gutters get a depression only when flagged as depressed and wider
                // than 0; otherwise GutterDepressionCalculated keeps whatever value it already
                // had.
                if (gutterDepressed && gutterWidth > 0)
                {
                    ConventionalGutterSection cv = new ConventionalGutterSection();
                    aInlet.InterceptGutter.GutterDepressionCalculated = cv.CalculateGutterDepression(gutterCrossSlope, roadSlopeValue, gutterWidth);
                }
            }
	        #endregion

            // Approach velocity from the section's FlowArea, which OnGradeGutterCalculation set
            // only if it found a spread. For example, an inflow of 3 over an area of 1.5 gives 2.
            double flowVelFrontCalc = inflow / aGutterSectionCal.FlowArea;
            double frontalFlowRatioEV0_2 = aGrateIOG.CalculateFrontalFlowRatio(flowVelFrontCalc, activeGrateSplashOverVel);
            double sideFlowRatioEV0_2 = 0;
            double grateEfficiency_EV0_2 = 0;
            double lateralFlowRatio_EV0_2 = 0;
            // Side and lateral ratios stay 0 for shapes other than conventional, V-shaped and
            // parabolic, so only the frontal ratio reaches the efficiency for them.
            if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.ConventionalGutter || aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.VShapedGutter)
            {
                sideFlowRatioEV0_2 = aGrateIOG.CalculateSideFlowRatio(m_CalOpt.NeglectGutterCrossSlopeForSideFlow, flowVelFrontCalc, roadSlopeValue, gutterCrossSlope, activeGratelength, type1Width, gutterWidth);
                lateralFlowRatio_EV0_2 = aGrateIOG.CalculateGrateFlowRatio(type1Width, gutterWidth, dep, gutterCrossSlope, roadSlopeValue, aInlet.InterceptGutter.GutterSpread, aInlet.InterceptGutter.GutterDepth);
            }
            else if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.ParabolicGutter)
            {
                sideFlowRatioEV0_2 = aGrateIOG.CalculateParabolicSideFlowRatio(flowVelFrontCalc, aInlet.InterceptGutter.ParabolicHeight, aInlet.InterceptGutter.ParabolicWidth, activeGratelength, type1Width);
                lateralFlowRatio_EV0_2 = aGrateIOG.CalculateParabolicGutterFlowRatioAtGrate(type1Width, aInlet.InterceptGutter.GutterSpread);
            }

            grateEfficiency_EV0_2 = aGrateIOG.CalculateEfficiency(frontalFlowRatioEV0_2, sideFlowRatioEV0_2, lateralFlowRatio_EV0_2,
                                                                    m_CalOpt.GrateFlowOption);
            return grateEfficiency_EV0_2;
        }

        /// <summary>
        /// In-sag grate. The ponding depth for the whole inflow is solved from the grate's open
        /// area, its clogged wetted perimeter and the water height across the grate, and stored
        /// through InSagGutterCalculation. It returns 1, which makes the bypass computed from it 0.
        /// A grate with non-positive length or width instead stores NaN depth and spread, and still
        /// returns 1.
        /// </summary>
        protected double getSagGrateEfficiency(GVFInlet aInlet, double inflow)
        {
            GrateInletInSag aGrateIIS = new GrateInletInSag();
            FreeSurfaceSection aGutterSectionCal = InitializeGutterSectionCalculator(aInlet.InterceptGutter);
            aGutterSectionCal.FlowDischarge = inflow;

            double roadSlopeValue = aInlet.InterceptGutter.RoadCrossSlope;
            double gutterSlopeValue = aInlet.InterceptGutter.GutterCrossSlope;
            bool gutterDepressed = aInlet.InterceptGutter.IsGutterDepressed;
            double curbSlope = aInlet.InterceptGutter.CurbCrossSlope;
            double gutterParaboliucHeight = aInlet.InterceptGutter.ParabolicHeight;
            double gutterParabolicWidth = aInlet.InterceptGutter.ParabolicWidth;
            double type1Width = aInlet.InletWidth;
            double inletLength = aInlet.InletLength;
            if (inletLength > 0d && type1Width > 0d)
            {
                double flowVelFrontCalc = inflow;
                double clogFactor = 0.01 * aInlet.CloggingFactor;
                double locDepth = aInlet.LocalDepression;
                double locDepr = aInlet.DepressionWidth;
                // Open area is 0.9 times the plan area reduced by clogging. For example, width 2,
                // length 3 and clogging 20 give 0.9 × 6 × 0.8 = 4.32.
                double activeAreaGrateType = 0.9 * type1Width * inletLength * (1 - clogFactor);
                double activePerimeterGrateType1 = inletLength;
                double gutterWidthValue = aInlet.InterceptGutter.GutterWidth;

                #region
                //***********************
                // Check if gutter  is EV0-2 or EV3
                // If gutter is EV0-2 then the gutter is depressed
                // else the gutter is not depressed
                //***********************
                if (gutterDepressed && gutterWidthValue > 0)
                {
                    if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.ConventionalGutter)
                    {
                        ConventionalGutterSection cv = new ConventionalGutterSection();
                        aInlet.InterceptGutter.GutterDepressionCalculated = cv.CalculateGutterDepression(gutterSlopeValue, roadSlopeValue, gutterWidthValue);
                    }
                    else if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.VShapedGutter)
                    {
                        // With no spread known yet in a sag, the V-shaped equivalent slope is
                        // taken at spread 0. It replaces gutterSlopeValue (the cross slope here)
                        // before the depression is computed, so the height across the grate below
                        // uses it too.
                        VShapedConventionalGutterSection pv = new VShapedConventionalGutterSection();
                        gutterSlopeValue = pv.CalculateEquivalentGutterCrossSlopeSx(curbSlope, gutterSlopeValue, roadSlopeValue, gutterWidthValue, 0);

                        ConventionalGutterSection cv = new ConventionalGutterSection();
                        aInlet.InterceptGutter.GutterDepressionCalculated = cv.CalculateGutterDepression(gutterSlopeValue, roadSlopeValue, gutterWidthValue);
                    }
                }
                #endregion
                // The height across the grate stays 0 for trapezoidal and any other shape not
                // matched below.
                double spreadAcrossGrateType1_DIS = 0;
                if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.ConventionalGutter || aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.VShapedGutter)
                {
                    spreadAcrossGrateType1_DIS = aGrateIIS.CalculateHeightAcrossGrate(type1Width, roadSlopeValue, gutterSlopeValue, gutterWidthValue, locDepth, locDepr);
                }
                else if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.ParabolicGutter)
                {
                    spreadAcrossGrateType1_DIS = aGrateIIS.CalculateParabolicHeightAcrossGrate(type1Width, gutterParabolicWidth, gutterParaboliucHeight, locDepth, locDepr);
                }
                double wetPerimeterType1 = aGrateIIS.CalculateActiveGratePerimeter(clogFactor, inletLength, type1Width);
                double depthType1 = 0;
                // Trapezoidal gutters solve the depth with the ditch in-sag calculator and other
                // shapes with the grate calculator, with the same arguments in both cases; the
                // first argument is the inflow itself.
                if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.TrapezoidalGutter)
                {
                    TrapezoidalChannelInSag aTrapIIS = new TrapezoidalChannelInSag();
                    depthType1 = aTrapIIS.CalculateDepth(flowVelFrontCalc, activeAreaGrateType, locDepth, type1Width, spreadAcrossGrateType1_DIS, wetPerimeterType1, inletLength);
                }
                else
                {
                    depthType1 = aGrateIIS.CalculateDepth(flowVelFrontCalc, activeAreaGrateType, locDepth, type1Width, spreadAcrossGrateType1_DIS, wetPerimeterType1, inletLength);
                }

                // Stores the depth plus local depression and the matching spread.
                InSagGutterCalculation(ref aInlet, depthType1);
            }
            else
            {
                aInlet.InterceptGutter.GutterSpread = double.NaN;
                aInlet.InterceptGutter.GutterDepth = double.NaN;
            }
            return 1;

        }

        /// <summary>
        /// On-grade curb opening. After the gutter pass fixes the spread, an equivalent cross slope
        /// is derived for the shape and used with inflow, longitudinal slope and Manning's n to get
        /// the length needed to intercept all flow. The ratio of the opening length to that length
        /// gives the efficiency. A shape other than conventional, V-shaped or parabolic keeps an
        /// equivalent cross slope of 0.
        /// </summary>
        private double getGradeCurbEfficiency(GVFInlet aInlet, double inflow)
        {
            CurbInletOnGrade aCurbIOG = new CurbInletOnGrade();

            // initialize the gutter section
            FreeSurfaceSection aGutterSectionCal = InitializeGutterSectionCalculator(aInlet.InterceptGutter);
            aGutterSectionCal.FlowDischarge = inflow;
            double roadSlopeValue = aInlet.InterceptGutter.RoadCrossSlope;
            double gutterSlopeValue = aInlet.InterceptGutter.GutterLongSlope;
            double gutterCrossSlope = aInlet.InterceptGutter.GutterCrossSlope;
            double curbSlope = aInlet.InterceptGutter.CurbCrossSlope;
            double gutterWidth = aInlet.InterceptGutter.GutterWidth;
            double manning = aInlet.InterceptGutter.GutterManning;
            bool gutterDepressed = aInlet.InterceptGutter.IsGutterDepressed;

            double locDepr = aInlet.DepressionWidth;
            double locDepth = aInlet.LocalDepression;

            OnGradeGutterCalculation(ref aInlet, ref aGutterSectionCal);
            // The equivalent slope replaces the cross slope first, and the depression is then
            // computed from it, so the depression here depends on the spread just found.
            if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.VShapedGutter)
            {
                ConventionalGutterSection cv = new ConventionalGutterSection();
                VShapedConventionalGutterSection pv = new VShapedConventionalGutterSection();

                gutterCrossSlope = pv.CalculateEquivalentGutterCrossSlopeSx(curbSlope, gutterCrossSlope, roadSlopeValue, gutterWidth, aInlet.InterceptGutter.GutterSpread);
                aInlet.InterceptGutter.GutterDepressionCalculated = cv.CalculateGutterDepression(gutterCrossSlope, roadSlopeValue, gutterWidth);
            }
            else if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.ConventionalGutter)
            {
                if (gutterDepressed && gutterWidth > 0)
                {
                    ConventionalGutterSection cv = new ConventionalGutterSection();
                    aInlet.InterceptGutter.GutterDepressionCalculated = cv.CalculateGutterDepression(gutterCrossSlope, roadSlopeValue, gutterWidth);
                }
            }

            double grateInletLength = aInlet.OpeningLength;
            double spread = aInlet.InterceptGutter.GutterSpread;
            double effCrossSlope = 0;
            if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.ConventionalGutter || aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.VShapedGutter)
            {
                effCrossSlope = aCurbIOG.CalculateEquivalentCrossSlope(gutterWidth, roadSlopeValue, gutterCrossSlope, aInlet.InterceptGutter.GutterDepressionCalculated, locDepth, locDepr, spread);
            }
            else if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.ParabolicGutter)
            {
                effCrossSlope = aCurbIOG.CalculateParabolicEquivalentCrossSlope(aInlet.InterceptGutter.ParabolicHeight, aInlet.InterceptGutter.ParabolicWidth, locDepth, locDepr, spread);

            }
            // Required length from flow, slope, roughness and equivalent cross slope. For example,
            // an opening of 10 against a required 20 gives a length ratio of 0.5, and
            // CalculateEfficiency maps that ratio to the returned efficiency.
            double interceptingLength = aCurbIOG.CalculateTotalInterceptionLength(inflow, gutterSlopeValue, manning, effCrossSlope);
            double efficiencyRatio = aCurbIOG.CalculateLengthFactor(grateInletLength, interceptingLength);
            double efficiency = aCurbIOG.CalculateEfficiency(efficiencyRatio);
            return efficiency;
        }

        /// <summary>
        /// In-sag curb opening. The ponding depth is solved from inflow, opening length and height,
        /// throat angle, local depression, depression width, gutter width and the gutter
        /// depression, stored through InSagGutterCalculation, and the method returns 1. No gutter
        /// pass runs first, so when the depression is not recomputed here,
        /// GutterDepressionCalculated is whatever an earlier step left on the gutter.
        /// </summary>
        protected double getSagCurbEfficiency(GVFInlet aInlet, double inflow)
        {
            CurbInletInSag aCurbIIS = new CurbInletInSag();

            double roadSlopeValue = aInlet.InterceptGutter.RoadCrossSlope;
            double gutterSlopeValue = aInlet.InterceptGutter.GutterLongSlope;
            double gutterCrossSlope = aInlet.InterceptGutter.GutterCrossSlope;
            double curbSlope = aInlet.InterceptGutter.CurbCrossSlope;
            double gutterWidth = aInlet.InterceptGutter.GutterWidth;
            double manning = aInlet.InterceptGutter.GutterManning;
            bool gutterDepressed = aInlet.InterceptGutter.IsGutterDepressed;

            #region
            //***********************
            // Check if gutter  is EV0-2 or EV3
            // If gutter is EV0-2 then the gutter is depressed
            // else the gutter is not depressed
            //***********************
            if (gutterDepressed && gutterWidth > 0)
            {
                if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.ConventionalGutter)
                {
                    ConventionalGutterSection cv = new ConventionalGutterSection();
                    aInlet.InterceptGutter.GutterDepressionCalculated = cv.CalculateGutterDepression(gutterCrossSlope, roadSlopeValue, gutterWidth);
                }
                else if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.VShapedGutter)
                {
                    // With no spread known in a sag, the V-shaped equivalent slope is taken at
                    // spread 0 and used for the depression.
                    VShapedConventionalGutterSection pv = new VShapedConventionalGutterSection();
                    gutterCrossSlope = pv.CalculateEquivalentGutterCrossSlopeSx(curbSlope, gutterCrossSlope, roadSlopeValue, gutterWidth, 0);
                    ConventionalGutterSection cv = new ConventionalGutterSection();
                    aInlet.InterceptGutter.GutterDepressionCalculated = cv.CalculateGutterDepression(gutterCrossSlope, roadSlopeValue, gutterWidth);
                }
            }
            #endregion
            double locDepr = aInlet.DepressionWidth;
            double locDepth = aInlet.LocalDepression;
            double grateLength = aInlet.OpeningLength;
            double grateHeight = aInlet.OpeningHeight;
            double throatAngle = aInlet.ThroatAngle;

            double depth = aCurbIIS.CalculateDepth(
                locDepth,   
                inflow,
                grateLength,
                grateHeight,
                aInlet.InterceptGutter.GutterDepressionCalculated,  
                locDepr, 
                gutterWidth,
                throatAngle);
            InSagGutterCalculation(ref aInlet, depth);

            return 1;
        }

        /// <summary>
        /// On-grade slotted drain, following the same steps as the curb method with the
        /// slotted-drain calculator: gutter pass, depression, equivalent cross slope, required
        /// interception length, length ratio and efficiency. OpeningLength is used as the slot
        /// length.
        /// </summary>
        private double getGradeSlotEfficiency(GVFInlet aInlet, double inflow)
        {

            SlottedDrainInletOnGrade aSlotIOG = new SlottedDrainInletOnGrade();

            FreeSurfaceSection aGutterSectionCal = InitializeGutterSectionCalculator(aInlet.InterceptGutter);
            aGutterSectionCal.FlowDischarge = inflow;

            double roadSlopeValue = aInlet.InterceptGutter.RoadCrossSlope;
            double gutterSlopeValue = aInlet.InterceptGutter.GutterLongSlope;
            double gutterCrossSlope = aInlet.InterceptGutter.GutterCrossSlope;
            double curbSlope = aInlet.InterceptGutter.CurbCrossSlope;
            double gutterWidth = aInlet.InterceptGutter.GutterWidth;
            double manning = aInlet.InterceptGutter.GutterManning;
            bool gutterDepressed = aInlet.InterceptGutter.IsGutterDepressed;

            OnGradeGutterCalculation(ref aInlet, ref aGutterSectionCal);

            #region
            //***********************
            // Check if gutter  is EV0-2 or EV3
            // If gutter is EV0-2 then the gutter is depressed
            // else the gutter is not depressed
            //***********************
            if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.VShapedGutter)
            {
                VShapedConventionalGutterSection pv = new VShapedConventionalGutterSection();
                gutterCrossSlope = pv.CalculateEquivalentGutterCrossSlopeSx(curbSlope, gutterCrossSlope, roadSlopeValue, gutterWidth, aInlet.InterceptGutter.GutterSpread);

                ConventionalGutterSection cv = new ConventionalGutterSection();
                aInlet.InterceptGutter.GutterDepressionCalculated = cv.CalculateGutterDepression(gutterCrossSlope, roadSlopeValue, gutterWidth);
            }
            else if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.ConventionalGutter)
            {
                if (gutterDepressed && gutterWidth > 0)
                {
                    ConventionalGutterSection cv = new ConventionalGutterSection();
                    aInlet.InterceptGutter.GutterDepressionCalculated = cv.CalculateGutterDepression(gutterCrossSlope, roadSlopeValue, gutterWidth);
                }
            }
            #endregion
            double locDepr = aInlet.DepressionWidth;
            double locDepth = aInlet.LocalDepression;
            double grateLength = aInlet.OpeningLength;
            double grateHeight = aInlet.OpeningHeight;
            double spread = aInlet.InterceptGutter.GutterSpread;
            double effCrossSlope = 0;
            if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.ConventionalGutter || aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.VShapedGutter)
            {
                effCrossSlope = aSlotIOG.CalculateEquivalentCrossSlope(gutterWidth, roadSlopeValue, gutterCrossSlope, aInlet.InterceptGutter.GutterDepressionCalculated, locDepth, locDepr, spread);
            }
            else if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.ParabolicGutter)
            {
                effCrossSlope = aSlotIOG.CalculateParabolicEquivalentCrossSlope(aInlet.InterceptGutter.ParabolicHeight, aInlet.InterceptGutter.ParabolicWidth, locDepth, locDepr, spread);
            }
            double interceptingLength = aSlotIOG.CalculateTotalInterceptionLength(inflow, gutterSlopeValue, manning, effCrossSlope);
            double efficiencyRatio = aSlotIOG.CalculateLengthFactor(grateLength, interceptingLength);
            double efficiency = aSlotIOG.CalculateEfficiency(efficiencyRatio);
            return efficiency;

        }

        /// <summary>
        /// In-sag slotted drain. The depth is solved from inflow, local depression, slot length and
        /// a nominal opening area of height times length (for example 0.15 × 10 = 1.5), stored
        /// through InSagGutterCalculation, and the method returns 1.
        /// </summary>
        private double getSagSlotEfficiency(GVFInlet aInlet, double inflow)
        {
            SlottedDrainInletInSag aSlotIIS = new SlottedDrainInletInSag();

            FreeSurfaceSection aGutterSectionCal = InitializeGutterSectionCalculator(aInlet.InterceptGutter);
            aGutterSectionCal.FlowDischarge = inflow;

            double roadSlopeValue = aInlet.InterceptGutter.RoadCrossSlope;
            double gutterSlopeValue = aInlet.InterceptGutter.GutterLongSlope;
            double gutterCrossSlope = aInlet.InterceptGutter.GutterCrossSlope;
            double curbSlope = aInlet.InterceptGutter.CurbCrossSlope;
            double gutterWidth = aInlet.InterceptGutter.GutterWidth;
            double manning = aInlet.InterceptGutter.GutterManning;
            bool gutterDepressed = aInlet.InterceptGutter.IsGutterDepressed;

            #region
            //***********************
            // Check if gutter  is EV0-2 or EV3
            // If gutter is EV0-2 then the gutter is depressed
            // else the gutter is not depressed
            //***********************
            if (gutterDepressed && gutterWidth > 0)
            {
                if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.ConventionalGutter)
                {
                    ConventionalGutterSection cv = new ConventionalGutterSection();
                    aInlet.InterceptGutter.GutterDepressionCalculated = cv.CalculateGutterDepression(gutterCrossSlope, roadSlopeValue, gutterWidth);
                }
                else if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.VShapedGutter)
                {
                    VShapedConventionalGutterSection pv = new VShapedConventionalGutterSection();
                    gutterCrossSlope = pv.CalculateEquivalentGutterCrossSlopeSx(curbSlope, gutterCrossSlope, roadSlopeValue, gutterWidth, 0);

                    ConventionalGutterSection cv = new ConventionalGutterSection();
                    aInlet.InterceptGutter.GutterDepressionCalculated = cv.CalculateGutterDepression(gutterCrossSlope, roadSlopeValue, gutterWidth);
                }
            }
            #endregion
            double locDepr = aInlet.DepressionWidth;
            double locDepth = aInlet.LocalDepression;
            double grateLength = aInlet.OpeningLength;
            double grateHeight = aInlet.OpeningHeight;
            double nominalOpeningArea = grateHeight * grateLength;
            double depth = aSlotIIS.CalculateDepth(inflow, locDepth, grateLength, nominalOpeningArea);
            InSagGutterCalculation(ref aInlet, depth);
            return 1;
        }

         /// <summary>
         /// On-grade grate in a trapezoidal ditch. The normal depth for the inflow is solved, then
         /// the top width and flow area at that depth. Velocity over area is compared with the
         /// splash-over velocity for the frontal ratio, the lateral ratio comes from the grate
         /// width within the ditch, and side flow uses an equivalent road cross slope derived from
         /// the side slopes. Depth and top width are stored as the gutter's depth and spread, and
         /// the combined efficiency is returned.
         /// </summary>
         private double getGradeDitchEfficiency(GVFInlet aInlet, double inflow)
        {
            TrapezoidalChannelOnGrade aTrapIOG = new TrapezoidalChannelOnGrade();
            TrapezoidalSection gutterCapacityCalc = new TrapezoidalSection();
            // roadSlopeValue holds the longitudinal gutter slope and drives the depth solve, while
            // gutterSlopeValue holds the gutter cross slope.
            double roadSlopeValue = aInlet.InterceptGutter.GutterLongSlope;
            double gutterSlopeValue = aInlet.InterceptGutter.GutterCrossSlope;
            double gutterWidth = aInlet.InterceptGutter.GutterWidth;
            double gutterManningValue = aInlet.InterceptGutter.GutterManning;
            double locDepr = aInlet.DepressionWidth;
            double locDepth = aInlet.LocalDepression;
            double grateLength = aInlet.InletLength;
            double grateWidth = aInlet.InletWidth;
            double ditchBottomWidth = aInlet.InterceptGutter.DitchBottomWidth;
            double leftSlope = aInlet.InterceptGutter.LeftSideSlope;
            double rightSlope = aInlet.InterceptGutter.RightSideSlope;
            // Clogging percent to a fraction; for example, 30 becomes 0.3.
            double clophash = 0.01 * aInlet.CloggingFactor;
            IFrictionMethod aIFrictionMethod = Mannings.Instance;
            double irregParameter = 0;

            //Calculate Depth And Theorital Top Width
            double depth = gutterCapacityCalc.CalculateDepth(
                gutterManningValue,
                roadSlopeValue,
                ditchBottomWidth,
                leftSlope,
                rightSlope,
                inflow,
                irregParameter,
                aIFrictionMethod);
            double topWidth = gutterCapacityCalc.CalculateTopWidth(
                depth,
                ditchBottomWidth,
                leftSlope,
                rightSlope);

            // Flow area at the solved depth. For example, an inflow of 12 over an area of 4 gives
            // a velocity of 3.
            double flowArea = (new TrapezoidalSection()).CalculateFlowArea(depth, ditchBottomWidth, leftSlope, rightSlope);
            double flowVelFrontCalc = inflow / flowArea;

            double lateralFlowRatio = aTrapIOG.CalculateGrateFlowRatio(grateWidth, leftSlope, rightSlope, depth, ditchBottomWidth);
            double activeGrateLength = aTrapIOG.CalculateActiveGrateLength(grateLength, clophash);
            double activeGrateSplashOverVel = aTrapIOG.CalculateSplashOverVelocity(aInlet.grateType, activeGrateLength);
            double frontalFlowRatio = aTrapIOG.CalculateFrontalFlowRatio(flowVelFrontCalc, activeGrateSplashOverVel);

            double roadCrossSlope = aTrapIOG.CalculateRoadCrossSlope(leftSlope, rightSlope, ditchBottomWidth, grateWidth);
            // Only a gutter whose shape type is conventional gets a depression here, and it is
            // computed against the equivalent road cross slope from the ditch geometry.
            if (aInlet.InterceptGutter.IsGutterDepressed && gutterWidth > 0
                && aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.ConventionalGutter)
            {
                ConventionalGutterSection cv = new ConventionalGutterSection();
                aInlet.InterceptGutter.GutterDepressionCalculated = cv.CalculateGutterDepression(gutterSlopeValue, roadCrossSlope, gutterWidth);
            }
            double sideFlowRatio = aTrapIOG.CalculateSideFlowRatio(flowVelFrontCalc, roadCrossSlope, activeGrateLength);
            double efficiency = aTrapIOG.CalculateEfficiency(frontalFlowRatio, sideFlowRatio, lateralFlowRatio,
                 m_CalOpt.GrateFlowOption);

            // Written last, so the stored depth and spread match this inflow on every path that
            // calls here.
            aInlet.InterceptGutter.GutterDepth = depth;
            aInlet.InterceptGutter.GutterSpread = topWidth;
            return efficiency;
        }

         /// <summary>
         /// In-sag grate in a trapezoidal ditch. From the clogged perimeter and the open grate area
         /// for the grate type, the ponding depth is solved with a height-across-grate term of 0,
         /// then the spread across the ditch; both are stored. Returns 1.
         /// </summary>
         private double getSagDitchEfficiency(GVFInlet aInlet, double inflow)
        {
            TrapezoidalChannelInSag aTrapIIS = new TrapezoidalChannelInSag();
            TrapezoidalSection gutterCapacityCalc = new TrapezoidalSection();
            // initialize the gutter section         
            double roadSlopeValue = aInlet.InterceptGutter.GutterLongSlope;
            double gutterSlopeValue = aInlet.InterceptGutter.GutterCrossSlope;
            double gutterWidth = aInlet.InterceptGutter.GutterWidth;
            double gutterManningValue = aInlet.InterceptGutter.GutterManning;
            double gutterParabolicHeight = aInlet.InterceptGutter.ParabolicHeight;
            double gutterParabolicWidth = aInlet.InterceptGutter.ParabolicWidth;

            double locDepr = aInlet.DepressionWidth;
            double locDepth = aInlet.LocalDepression;
            double grateLength = aInlet.InletLength;
            double grateWidth = aInlet.InletWidth;
            double ditchBottomWidth = aInlet.InterceptGutter.DitchBottomWidth;
            double leftSlope = aInlet.InterceptGutter.LeftSideSlope;
            double rightSlope = aInlet.InterceptGutter.RightSideSlope;
            double clophash = 0.01 * aInlet.CloggingFactor;
            double activePerimeter = aTrapIIS.CalculateActiveGratePerimeter(clophash, grateLength, grateWidth);
            // The grate type enum is passed as its integer value.
            double openRatio = aTrapIIS.CalculateOpenGrateArea(grateLength, grateWidth, clophash, (int)aInlet.grateType);
            double depth = aTrapIIS.CalculateDepth(inflow, openRatio, locDepth, grateWidth, 0, activePerimeter, grateLength);

            double spread = aTrapIIS.CalculateSpread(locDepth, locDepr, depth, ditchBottomWidth, rightSlope, leftSlope);

            aInlet.InterceptGutter.GutterDepth = depth;
            aInlet.InterceptGutter.GutterSpread = spread;

            double eff = 1;
            return eff;
        }

        /// <summary>
        /// The capture curve maps the inflow to the inlet (X) to the flow it intercepts (Y).
        /// </summary>
        private double getInFlowCapturedCurveEfficiency(ref GVFInlet aInlet, double inflow)
        {
            // On grade, the gutter pass runs only to store depth and spread; the efficiency comes
            // from the curve alone. In a sag no depth or spread is set here.
            FreeSurfaceSection gutterCalculator = InitializeGutterSectionCalculator(aInlet.InterceptGutter);
            gutterCalculator.FlowDischarge = inflow;
            if (aInlet.InletLoc == InletLoc.OnGrade)
            {
                OnGradeGutterCalculation(ref aInlet, ref gutterCalculator);
            }

            // Example: the curve gives 4 for an inflow of 5, so efficiency is 0.8 and
            // InterceptedFlow is 4. A curve value of 6 is capped at 1, so all 5 is intercepted.
            double flow = GVFTools.getCurveValue(aInlet.CaptureCurve, inflow, 0);
            double efficiency = Math.Min(1, flow / inflow);
            aInlet.InterceptedFlow = inflow * efficiency;
            return efficiency;
        }

        /// <summary>
        /// Capture curve with gutter depth on X and intercepted flow on Y. On grade, the gutter
        /// depth for the inflow is looked up on the curve to give the intercepted flow and the
        /// efficiency. In a sag the curve is read the other way: the inflow is matched against the
        /// Y values to give a ponding depth, which is stored through InSagGutterCalculation, and
        /// the whole inflow is captured.
        /// </summary>
        private double getDepthCapturedCurveEfficiency(ref GVFInlet aInlet, double inflow)
        {
            FreeSurfaceSection gutterCalculator = InitializeGutterSectionCalculator(aInlet.InterceptGutter);
            gutterCalculator.FlowDischarge = inflow;

            double roadSlopeValue = aInlet.InterceptGutter.RoadCrossSlope;
            double gutterSlopeValue = aInlet.InterceptGutter.GutterLongSlope;
            double gutterCrossSlope = aInlet.InterceptGutter.GutterCrossSlope;
            double gutterWidth = aInlet.InterceptGutter.GutterWidth;
            double gutterManningValue = aInlet.InterceptGutter.GutterManning;
            bool gutterDepressed = aInlet.InterceptGutter.IsGutterDepressed;

            // Only conventional gutters get a depression in this method.
            if (gutterDepressed && gutterWidth > 0)
            {
                if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.ConventionalGutter)
                {
                    ConventionalGutterSection cv = new ConventionalGutterSection();
                    aInlet.InterceptGutter.GutterDepressionCalculated = cv.CalculateGutterDepression(gutterCrossSlope, roadSlopeValue, gutterWidth);
                }
            }

            double efficiency;
            double flow;

            if (aInlet.InletLoc == InletLoc.OnGrade)
            {
                OnGradeGutterCalculation(ref aInlet, ref gutterCalculator);
                // Example: a gutter depth of 0.4 maps to a curve flow of 3; with an inflow of 5
                // the efficiency is 0.6. A curve flow above the inflow is capped at 1.
                flow = GVFTools.getCurveValue(aInlet.CaptureCurve, aInlet.InterceptGutter.GutterDepth, 0);

                efficiency = Math.Min(1, flow / inflow);

                aInlet.InterceptedFlow = inflow * efficiency;

                return efficiency;
            }

            //In Sag            
            double depth = double.NaN;
            double dummy = 0;
            // The curve points are split into parallel arrays in enumeration order. The
            // interpolator is given the flows first, the depths second and the inflow, and writes
            // its result into depth; the second output is discarded.
            double[] flows = new double [aInlet.CaptureCurve.Count];
            double[] depths = new double[aInlet.CaptureCurve.Count];

            int i = 0;
            foreach (Syrofen.Support.NumericalMethods.Point point in aInlet.CaptureCurve)
            {
                depths[i] = point.X;
                flows[i++] = point.Y;
            }

            Syrofen.Support.NumericalMethods.Interpolation.Interpolator.Linear(flows, depths, inflow, ref depth, ref dummy);
            InSagGutterCalculation(ref aInlet, depth);

            // Reported as fully captured whatever depth was found.
            aInlet.InterceptedFlow = inflow;

            return 1;
        }

        /// <summary>
        /// On-grade combination of grate and curb opening. It runs the gutter pass and the
        /// depression, derives the grate's splash-over velocity and the curb's required
        /// interception length from an equivalent cross slope, then asks the combo calculator for
        /// the intercepted flow under the configured combination option. Efficiency is that flow
        /// divided by inflow. Shapes other than conventional, V-shaped and parabolic, trapezoidal
        /// included, throw NotImplementedException under each option.
        /// </summary>
        private double getGradeCombEfficiency(GVFInlet aInlet, double inflow)
        {
            ComboInletOnGrade aCombIOG = new ComboInletOnGrade();
            GrateInletOnGrade aGrateIOG = new GrateInletOnGrade();
            CurbInletOnGrade aCurbIOG = new CurbInletOnGrade();

            FreeSurfaceSection aGutterSectionCal = InitializeGutterSectionCalculator(aInlet.InterceptGutter);
            aGutterSectionCal.FlowDischarge = inflow;
            double roadSlopeValue = aInlet.InterceptGutter.RoadCrossSlope;
            double gutterSlopeValue = aInlet.InterceptGutter.GutterLongSlope;
            double gutterCrossSlope = aInlet.InterceptGutter.GutterCrossSlope;
            double curbSlope = aInlet.InterceptGutter.CurbCrossSlope;
            double gutterParaboliucHeight = aInlet.InterceptGutter.ParabolicHeight;
            double gutterParabolicWidth = aInlet.InterceptGutter.ParabolicWidth;
            double gutterWidth = aInlet.InterceptGutter.GutterWidth;
            double type1Width = aInlet.InletWidth;
            double dep = aInlet.DepressionWidth;
            double locDepth = aInlet.LocalDepression;
            double inletLength = aInlet.InletLength;
            double manning = aInlet.InterceptGutter.GutterManning;
            double grateInletLength = aInlet.OpeningLength;
            bool gutterDepressed = aInlet.InterceptGutter.IsGutterDepressed;

            #region
            //***********************
            // Check if gutter  is EV0-2 or EV3
            // If gutter is EV0-2 then the gutter is depressed
            // else the gutter is not depressed
            //***********************
            OnGradeGutterCalculation(ref aInlet, ref aGutterSectionCal);
            if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.VShapedGutter)
            {
                VShapedConventionalGutterSection pv = new VShapedConventionalGutterSection();
                gutterCrossSlope = pv.CalculateEquivalentGutterCrossSlopeSx(curbSlope, gutterCrossSlope, roadSlopeValue, gutterWidth, aInlet.InterceptGutter.GutterSpread);

                ConventionalGutterSection cv = new ConventionalGutterSection();
                aInlet.InterceptGutter.GutterDepressionCalculated = cv.CalculateGutterDepression(gutterCrossSlope, roadSlopeValue, gutterWidth);
            }
            else if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.ConventionalGutter)
            {
                if (gutterDepressed && gutterWidth > 0)
                {
                    ConventionalGutterSection cv = new ConventionalGutterSection();
                    aInlet.InterceptGutter.GutterDepressionCalculated = cv.CalculateGutterDepression(gutterCrossSlope, roadSlopeValue, gutterWidth);
                }
            }
            #endregion

            // Example: a grate length of 4 with clogging 50 leaves 2 active.
            double activeGratelength = inletLength * (1d - 0.01 * aInlet.CloggingFactor);
            double activeGrateSplashOverVel = aGrateIOG.CalculateSplashOverVelocity(aInlet.grateType, activeGratelength);

            double flowVelFrontCalc = inflow / aGutterSectionCal.FlowArea;
            double frontalFlowRatioEV0_2 = aGrateIOG.CalculateFrontalFlowRatio(flowVelFrontCalc, activeGrateSplashOverVel);
            double sideFlowRatioEV0_2 = 0;
            if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.ConventionalGutter || aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.VShapedGutter)
            {
                sideFlowRatioEV0_2 = aGrateIOG.CalculateSideFlowRatio(m_CalOpt.NeglectGutterCrossSlopeForSideFlow, flowVelFrontCalc, roadSlopeValue, gutterCrossSlope, activeGratelength, type1Width,
                gutterWidth);
            }
            else if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.ParabolicGutter) 
            {
                sideFlowRatioEV0_2 = aGrateIOG.CalculateParabolicSideFlowRatio(flowVelFrontCalc, aInlet.InterceptGutter.ParabolicHeight, aInlet.InterceptGutter.ParabolicWidth, activeGratelength, type1Width);
            }

            double lateralFlowRatio_EV0_2 = aGrateIOG.CalculateGrateFlowRatio(type1Width, gutterWidth, dep, gutterCrossSlope, roadSlopeValue, aInlet.InterceptGutter.GutterSpread, aInlet.InterceptGutter.GutterDepth);

            double spread = aInlet.InterceptGutter.GutterSpread;
            double lateralFlowRatio_EV1 = 0d;

            // Any shape other than conventional or V-shaped takes the parabolic equivalent slope.
            double effCrossSlope = double.NaN;
            if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.ConventionalGutter || aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.VShapedGutter)
            {
                effCrossSlope = aCurbIOG.CalculateEquivalentCrossSlope(gutterWidth, roadSlopeValue, gutterCrossSlope, aInlet.InterceptGutter.GutterDepressionCalculated, locDepth, dep, spread);
            }
            else 
            {
                effCrossSlope = aCurbIOG.CalculateParabolicEquivalentCrossSlope(gutterParaboliucHeight, gutterParabolicWidth, locDepth, dep, spread);
            }
            // In combo inlet analysis, when the ratio of grate spacing to grate length is greater than
            // .5, the side flow ratio we need to neglect the gutter cross slope and also the iteractiom
            // between curb length and lateral flow ratio should also be neglected 
            double interceptingLength = aCurbIOG.CalculateTotalInterceptionLength(inflow, gutterSlopeValue, manning, effCrossSlope);
            double efficiencyRatio = aCurbIOG.CalculateLengthFactor(grateInletLength, interceptingLength);

            // UseBoth passes the real curb opening length and the active grate length for all
            // three shapes.
            if (m_CalOpt.CombInletGradeOption == CombinationCalculationOption.UseBoth)
            {
                switch (aInlet.InterceptGutter.GutterShapeType)
                {
                    case GutterShapeTypeEnum.ConventionalGutter:
                        lateralFlowRatio_EV1 = aCombIOG.CalculateInterceptedFlow(inflow, gutterSlopeValue, gutterWidth, gutterCrossSlope, roadSlopeValue, manning, dep, grateInletLength, inletLength, type1Width, activeGratelength, activeGrateSplashOverVel, interceptingLength, m_CalOpt.GrateFlowOption);
                        break;
                    case GutterShapeTypeEnum.VShapedGutter:
                        lateralFlowRatio_EV1 = aCombIOG.CalculateVShapedInterceptedFlow(inflow, gutterSlopeValue, gutterWidth, curbSlope, gutterCrossSlope, roadSlopeValue, manning, dep, grateInletLength, inletLength, type1Width, activeGratelength, activeGrateSplashOverVel, interceptingLength, m_CalOpt.GrateFlowOption);
                        break;
                    case GutterShapeTypeEnum.ParabolicGutter:
                        lateralFlowRatio_EV1 = aCombIOG.CalculateParabolicInterceptedFlow(inflow, gutterSlopeValue, gutterParaboliucHeight, gutterParabolicWidth, manning, dep, grateInletLength, inletLength, type1Width, activeGratelength, activeGrateSplashOverVel, interceptingLength, 
                            m_CalOpt.GrateFlowOption);
                        break;
                    default:
                        throw new NotImplementedException("unexpected gutter shape type");
                }
            }
            else if (m_CalOpt.CombInletGradeOption == CombinationCalculationOption.UseGrateOnly)
            {
                // UseGrateOnly passes 0 as the curb opening length for conventional and parabolic
                // gutters, while the V-shaped call still gets the real opening length.
                switch (aInlet.InterceptGutter.GutterShapeType)
                {
                    case GutterShapeTypeEnum.ConventionalGutter:
                        lateralFlowRatio_EV1 = aCombIOG.CalculateInterceptedFlow(inflow, gutterSlopeValue, gutterWidth, gutterCrossSlope, roadSlopeValue, manning, dep, 0, inletLength, type1Width, activeGratelength, activeGrateSplashOverVel, interceptingLength, m_CalOpt.GrateFlowOption);
                        break;
                    case GutterShapeTypeEnum.VShapedGutter:
                        lateralFlowRatio_EV1 = aCombIOG.CalculateVShapedInterceptedFlow(inflow, gutterSlopeValue, gutterWidth, curbSlope, gutterCrossSlope, roadSlopeValue, manning, dep, grateInletLength, inletLength, type1Width, activeGratelength, activeGrateSplashOverVel, interceptingLength, m_CalOpt.GrateFlowOption);
                        break;
                    case GutterShapeTypeEnum.ParabolicGutter:
                        lateralFlowRatio_EV1 = aCombIOG.CalculateParabolicInterceptedFlow(inflow, gutterSlopeValue, gutterParaboliucHeight, gutterParabolicWidth, manning, dep, 0, inletLength, type1Width, activeGratelength, activeGrateSplashOverVel, interceptingLength, 
                            m_CalOpt.GrateFlowOption);
                        break;
                    default:
                        throw new NotImplementedException("unexpected gutter shape type");
                }
            }
            else // This is for HC123, where the curb section with NG is not computed as lateral flow does not exist
            {
                // The remaining option passes 0 as the active grate length for conventional and
                // parabolic gutters, while the V-shaped call keeps the real value.
                switch (aInlet.InterceptGutter.GutterShapeType)
                {
                    case GutterShapeTypeEnum.ConventionalGutter:
                        lateralFlowRatio_EV1 = aCombIOG.CalculateInterceptedFlow(inflow, gutterSlopeValue, gutterWidth, gutterCrossSlope, roadSlopeValue, manning, dep, grateInletLength, inletLength, type1Width, 0, activeGrateSplashOverVel, interceptingLength, m_CalOpt.GrateFlowOption);
                        break;
                    case GutterShapeTypeEnum.VShapedGutter:
                        lateralFlowRatio_EV1 = aCombIOG.CalculateVShapedInterceptedFlow(inflow, gutterSlopeValue, gutterWidth, curbSlope, gutterCrossSlope, roadSlopeValue, manning, dep, grateInletLength, inletLength, type1Width, activeGratelength, activeGrateSplashOverVel, interceptingLength, m_CalOpt.GrateFlowOption);
                        break;
                    case GutterShapeTypeEnum.ParabolicGutter:
                        lateralFlowRatio_EV1 = aCombIOG.CalculateParabolicInterceptedFlow(inflow, gutterSlopeValue, gutterParaboliucHeight, gutterParabolicWidth, manning, dep, grateInletLength, inletLength, type1Width, 0, activeGrateSplashOverVel, interceptingLength, 
                            m_CalOpt.GrateFlowOption);
                        break;
                    default:
                        throw new NotImplementedException("unexpected gutter shape type");
                }
            }

            // The combo calculators return an intercepted flow, so dividing by inflow gives the
            // fraction; for example, 6 of 8 gives 0.75. Values outside 0..1 are clamped by
            // CalculateBypassFlowImpl and CalculateCapacity.
            double efficiency = (lateralFlowRatio_EV1 / inflow);
            return efficiency;

        }

        /// <summary>
        /// In-sag combination inlet. It derives the grate's open area, its active perimeter and the
        /// height across the grate, then solves one ponding depth for grate and curb together. The
        /// inputs include the curb opening length and height, throat angle, slopes, gutter
        /// depression and clogging, under the configured sag option. The depth is stored through
        /// InSagGutterCalculation and the method returns 1.
        /// </summary>
        private double getSagCombEfficiency(GVFInlet aInlet, double inflow)
        {
            GrateInletInSag aGrateIIS = new GrateInletInSag();
            ComboInletInSag aCombIIS=new ComboInletInSag();

            FreeSurfaceSection aGutterSectionCal = InitializeGutterSectionCalculator(aInlet.InterceptGutter);
            aGutterSectionCal.FlowDischarge = inflow;
            double roadSlopeValue = aInlet.InterceptGutter.RoadCrossSlope;
            double gutterCrossSlope = aInlet.InterceptGutter.GutterCrossSlope;
            double curbSlope = aInlet.InterceptGutter.CurbCrossSlope;
            double type1Width = aInlet.InletWidth;
            double inletLength = aInlet.InletLength;
            double gutterParaboliucHeight = aInlet.InterceptGutter.ParabolicHeight;
            double gutterParabolicWidth = aInlet.InterceptGutter.ParabolicWidth;

            double flowVelFrontCalc = inflow;
            double clogFactor = 0.01 * aInlet.CloggingFactor;
            double locDepth = aInlet.LocalDepression;
            double locDepr = aInlet.DepressionWidth;
            // Same open-area rule as the sag grate: 0.9 × width × length × (1 − clogging
            // fraction).
            double activeAreaGrateType = 0.9 * type1Width * inletLength * (1 - clogFactor);
            double activePerimeterGrateType1 = inletLength;
            double gutterWidthValue = aInlet.InterceptGutter.GutterWidth;
            double grateInletLength = aInlet.OpeningLength;
            double grateInletWidth = aInlet.OpeningHeight;
            bool gutterDepressed = aInlet.InterceptGutter.IsGutterDepressed;

            #region
            //***********************
            // Check if gutter  is EV0-2 or EV3
            // If gutter is EV0-2 then the gutter is depressed
            // else the gutter is not depressed
            //***********************
            if (gutterDepressed && gutterWidthValue > 0)
            {
                if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.ConventionalGutter)
                {
                    ConventionalGutterSection cv = new ConventionalGutterSection();
                    aInlet.InterceptGutter.GutterDepressionCalculated = cv.CalculateGutterDepression(gutterCrossSlope, roadSlopeValue, gutterWidthValue);
                }
                else if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.VShapedGutter)
                {
                    VShapedConventionalGutterSection pv = new VShapedConventionalGutterSection();
                    // With no spread known in a sag, the V-shaped equivalent slope at spread 0
                    // replaces the cross slope for the depression, the height across the grate and
                    // the combo depth.
                    gutterCrossSlope = pv.CalculateEquivalentGutterCrossSlopeSx(curbSlope, gutterCrossSlope, roadSlopeValue, gutterWidthValue, 0);

                    ConventionalGutterSection cv = new ConventionalGutterSection();
                    aInlet.InterceptGutter.GutterDepressionCalculated = cv.CalculateGutterDepression(gutterCrossSlope, roadSlopeValue, gutterWidthValue);
                }
            }
            #endregion

            double spreadAcrossGrateType1_DIS = 0;
            if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.ConventionalGutter || aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.VShapedGutter)
            {
                spreadAcrossGrateType1_DIS = aGrateIIS.CalculateHeightAcrossGrate(type1Width, roadSlopeValue, gutterCrossSlope, gutterWidthValue, locDepth, locDepr);
            }
            else if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.ParabolicGutter)
            {
                spreadAcrossGrateType1_DIS = aGrateIIS.CalculateParabolicHeightAcrossGrate(type1Width, gutterParabolicWidth, gutterParaboliucHeight, locDepth, locDepr);
            }
            double wetPerimeterType1 = aGrateIIS.CalculateActiveGratePerimeter(clogFactor, inletLength, type1Width);
            double activePerimeterGrateType1_TYPE1 = aGrateIIS.CalculateActiveGratePerimeter(clogFactor, inletLength, type1Width);
            double throatAngle = aInlet.ThroatAngle;

            // In combo inlet analysis, when the ratio of grate spacing to grate length is greater than
            // .5, the side flow ratio we need to neglect the gutter cross slope and also the iteractiom
            // between curb length and lateral flow ratio should also be neglected 
            double depth = aCombIIS.CalculateDepth(
                inflow,
                activeAreaGrateType,
                locDepth,
                spreadAcrossGrateType1_DIS,
                activePerimeterGrateType1_TYPE1,
                grateInletLength,
                grateInletWidth, inletLength, type1Width,
                throatAngle, gutterCrossSlope, roadSlopeValue, gutterWidthValue,
                aInlet.InterceptGutter.GutterDepressionCalculated, aInlet.grateType, locDepr, clogFactor,
                 m_CalOpt.CombInletSagOption);

            InSagGutterCalculation(ref aInlet, depth);

            return 1;
        }

         /// <summary>
         /// UK kerb inlet in a sag, evaluated with the on-gradient kerb calculator. The on-grade
         /// gutter pass supplies a flow depth, the kerb length and the two angles give a
         /// longitudinal opening length, and the efficiency follows from the maintenance factor,
         /// the flow and the depth in metric units. The result is floored at 0.00001 and is not
         /// fixed at 1 as in the other sag methods.
         /// </summary>
         private double getSagKerbUKEfficiency(GVFInlet aInlet, double inflow)
         {
             KerbInletOnGradient aKerbIII = new KerbInletOnGradient();

             // initialize the gutter section
             FreeSurfaceSection aGutterSectionCal = InitializeGutterSectionCalculator(aInlet.InterceptGutter);
             aGutterSectionCal.FlowDischarge = inflow;

             double roadSlopeValue = aInlet.InterceptGutter.RoadCrossSlope;
             double gutterSlopeValue = aInlet.InterceptGutter.GutterLongSlope;
             double gutterCrossSlope = aInlet.InterceptGutter.GutterCrossSlope;
             double curbSlope = aInlet.InterceptGutter.CurbCrossSlope;
             double gutterWidth = aInlet.InterceptGutter.GutterWidth;
             double manning = aInlet.InterceptGutter.GutterManning;

             #region
             //***********************
             // Check if gutter  is EV0-2 or EV3
             // If gutter is EV0-2 then the gutter is depressed
             // else the gutter is not depressed
             //***********************
             bool gutterDepressed = aInlet.InterceptGutter.IsGutterDepressed;

             double locDepr = aInlet.DepressionWidth;
             double locDepth = aInlet.LocalDepression;

             if (gutterDepressed && gutterWidth > 0)
             {
                 if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.ConventionalGutter)
                 {
                     ConventionalGutterSection cv = new ConventionalGutterSection();
                     aInlet.InterceptGutter.GutterDepressionCalculated = cv.CalculateGutterDepression(gutterCrossSlope, roadSlopeValue, gutterWidth);
                 }
                 else if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.VShapedGutter)
                 {
                     VShapedConventionalGutterSection pv = new VShapedConventionalGutterSection();
                     gutterCrossSlope = pv.CalculateEquivalentGutterCrossSlopeSx(curbSlope, gutterCrossSlope, roadSlopeValue, gutterWidth, 0);

                     ConventionalGutterSection cv = new ConventionalGutterSection();
                     aInlet.InterceptGutter.GutterDepressionCalculated = cv.CalculateGutterDepression(gutterCrossSlope, roadSlopeValue, gutterWidth);
                 }
             }
             #endregion

             double grateInletLength = aInlet.OpeningLength;

             // This is added for UK method as they use throat angle in on grade mode of UK Kerb Y4 is
             // the length of the kerb in m.
             aInlet.InletLoc = InletLoc.OnGrade;
             // The location is switched to on grade because OnGradeGutterCalculation writes NaN
             // for any other location, and it is set back to in sag right after. A missing or
             // non-positive longitudinal slope is replaced by 0.000001 on the gutter itself, and
             // that replacement stays after this method returns.
             if (double.IsNaN(aInlet.InterceptGutter.GutterLongSlope) || aInlet.InterceptGutter.GutterLongSlope <= 0)
             {
                 aInlet.InterceptGutter.GutterLongSlope = 0.000001;
             }
             OnGradeGutterCalculation(ref aInlet, ref aGutterSectionCal);
             aInlet.InletLoc = InletLoc.InSag;

             // Spread along KERB (m)
             double spread = aInlet.InterceptGutter.GutterSpread;

             // Each conversion calls ConvertFrom on the target unit with the value and its source
             // unit. Angles go from degrees to radians, opening length and depth from feet to
             // meters, and inflow from the CommonFlowMeasurement unit to the FlowMeasurement unit
             // the kerb formulas take.
             double angleAlphaInRadians = Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((Syrofen.Support.Units.UnitConversionManager.UnitIndex)BaseUnits.AngleInRadians).ConvertFrom(aInlet.AngleAlphaInDegrees, Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((Syrofen.Support.Units.UnitConversionManager.UnitIndex)BaseUnits.AngleInDegrees));
             double angleBetaInRadians = Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((Syrofen.Support.Units.UnitConversionManager.UnitIndex)BaseUnits.AngleInRadians).ConvertFrom(aInlet.AngleBetaInDegrees, Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((Syrofen.Support.Units.UnitConversionManager.UnitIndex)BaseUnits.AngleInDegrees));
             double lengthY4 = Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((Syrofen.Support.Units.UnitConversionManager.UnitIndex)BaseUnits.LengthInMeters).ConvertFrom(grateInletLength, Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((Syrofen.Support.Units.UnitConversionManager.UnitIndex)BaseUnits.LengthInFeet));
             double flowDepthY2 = Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((Syrofen.Support.Units.UnitConversionManager.UnitIndex)BaseUnits.LengthInMeters).ConvertFrom(aInlet.InterceptGutter.GutterDepth, Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((Syrofen.Support.Units.UnitConversionManager.UnitIndex)BaseUnits.LengthInFeet));
             double lengthX4 = KerbInletOnGradient.CalculateLongitudinalKerbOpeningLength(lengthY4, angleAlphaInRadians, angleBetaInRadians);
             double flowX0 = Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((Syrofen.Support.Units.UnitConversionManager.UnitIndex)BaseUnits.FlowMeasurement).ConvertFrom(inflow, Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((Syrofen.Support.Units.UnitConversionManager.UnitIndex)BaseUnits.CommonFlowMeasurement));
             double efficiencyPercent = aKerbIII.CalculateEfficiency(aInlet.GratingMaintenanceFactor, flowX0,
                 flowDepthY2, lengthX4);

             // The floor keeps the efficiency strictly positive; for example, a computed 0 becomes
             // 0.00001. There is no upper cap here, and values above 1 are clamped by the callers.
             efficiencyPercent = Math.Max(efficiencyPercent, 0.00001);
             return efficiencyPercent;
         }

         /// <summary>
         /// Design variant for a UK kerb in a sag. Instead of reading a depth from the gutter, it
         /// solves the ponding depth in meters from flow, kerb length and the two angles, converts
         /// that depth into the feet unit and stores it through InSagGutterCalculation. Returns 1.
         /// </summary>
         private double getSagKerbUKEfficiencyForDesign(GVFInlet aInlet, double inflow)
         {
             KerbInletInSag aKerbIIS = new KerbInletInSag();
             FreeSurfaceSection aGutterSectionCal = new ConventionalGutterSection();
             aGutterSectionCal.FlowDischarge = inflow;

             double roadSlopeValue = aInlet.InterceptGutter.RoadCrossSlope;
             double gutterSlopeValue = aInlet.InterceptGutter.GutterLongSlope;
             double gutterCrossSlope = aInlet.InterceptGutter.GutterCrossSlope;
             double curbSlope = aInlet.InterceptGutter.CurbCrossSlope;
             double gutterWidth = aInlet.InterceptGutter.GutterWidth;
             double manning = aInlet.InterceptGutter.GutterManning;

             #region
             //***********************
             // Check if gutter  is EV0-2 or EV3
             // If gutter is EV0-2 then the gutter is depressed
             // else the gutter is not depressed
             //***********************
             bool gutterDepressed = aInlet.InterceptGutter.IsGutterDepressed;

             double locDepr = aInlet.DepressionWidth;
             double locDepth = aInlet.LocalDepression;

             if (gutterDepressed && gutterWidth > 0)
             {
                 if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.ConventionalGutter)
                 {
                     ConventionalGutterSection cv = new ConventionalGutterSection();
                     aInlet.InterceptGutter.GutterDepressionCalculated = cv.CalculateGutterDepression(gutterCrossSlope, roadSlopeValue, gutterWidth);
                 }
                 else if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.VShapedGutter)
                 {
                     VShapedConventionalGutterSection pv = new VShapedConventionalGutterSection();
                     gutterCrossSlope = pv.CalculateEquivalentGutterCrossSlopeSx(curbSlope, gutterCrossSlope, roadSlopeValue, gutterWidth, 0);

                     ConventionalGutterSection cv = new ConventionalGutterSection();
                     aInlet.InterceptGutter.GutterDepressionCalculated = cv.CalculateGutterDepression(gutterCrossSlope, roadSlopeValue, gutterWidth);
                 }
             }
             #endregion

             double angleAlphaInRadians = Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((Syrofen.Support.Units.UnitConversionManager.UnitIndex)BaseUnits.AngleInRadians).ConvertFrom(aInlet.AngleAlphaInDegrees, Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((Syrofen.Support.Units.UnitConversionManager.UnitIndex)BaseUnits.AngleInDegrees));
             double angleBetaInRadians = Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((Syrofen.Support.Units.UnitConversionManager.UnitIndex)BaseUnits.AngleInRadians).ConvertFrom(aInlet.AngleBetaInDegrees, Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((Syrofen.Support.Units.UnitConversionManager.UnitIndex)BaseUnits.AngleInDegrees));
             double grateInletLength = aInlet.OpeningLength;
             double flowX0 = Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((Syrofen.Support.Units.UnitConversionManager.UnitIndex)BaseUnits.FlowMeasurement).ConvertFrom(inflow, Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((Syrofen.Support.Units.UnitConversionManager.UnitIndex)BaseUnits.CommonFlowMeasurement));
             // Here the converted opening length is used directly as X4, without the angle-based
             // longitudinal length that the on-gradient variants derive.
             double lengthX4 = Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((Syrofen.Support.Units.UnitConversionManager.UnitIndex)BaseUnits.LengthInMeters).ConvertFrom(grateInletLength, Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((Syrofen.Support.Units.UnitConversionManager.UnitIndex)BaseUnits.LengthInFeet)); //need this to be m
             double flowDepthY2 = Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((Syrofen.Support.Units.UnitConversionManager.UnitIndex)BaseUnits.LengthInMeters).ConvertFrom(aInlet.InterceptGutter.GutterDepth, Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((Syrofen.Support.Units.UnitConversionManager.UnitIndex)BaseUnits.LengthInFeet));

             double flowDepthY2Meters = aKerbIIS.CalculateDepthInMeters(flowX0, lengthX4, angleAlphaInRadians, angleBetaInRadians);

             // flowDepthInMeters receives the depth converted from the meter unit into the feet
             // unit, and that value is what InSagGutterCalculation gets.
             double flowDepthInMeters = Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((Syrofen.Support.Units.UnitConversionManager.UnitIndex)BaseUnits.LengthInFeet).ConvertFrom(flowDepthY2Meters, Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((Syrofen.Support.Units.UnitConversionManager.UnitIndex)BaseUnits.LengthInMeters));
             InSagGutterCalculation(ref aInlet, flowDepthInMeters);
             
             return 1;
         }

 
        /// <summary>
        /// UK kerb on grade: the same steps as the sag kerb variant but without the location switch
        /// or the slope substitution. For conventional, V-shaped and parabolic gutters a
        /// non-positive longitudinal slope therefore leaves the gutter depth NaN. The result is
        /// floored at 0.00001.
        /// </summary>
        private double getGradeKerbUKEfficiency(GVFInlet aInlet, double inflow)
        {
            KerbInletOnGradient akerbIOG = new KerbInletOnGradient();

            FreeSurfaceSection aGutterSectionCal = InitializeGutterSectionCalculator(aInlet.InterceptGutter);
            aGutterSectionCal.FlowDischarge = inflow;

            double roadSlopeValue = aInlet.InterceptGutter.RoadCrossSlope;
            double gutterSlopeValue = aInlet.InterceptGutter.GutterLongSlope;
            double curbSlope = aInlet.InterceptGutter.CurbCrossSlope;
            double gutterCrossSlope = aInlet.InterceptGutter.GutterCrossSlope;
            double gutterWidth = aInlet.InterceptGutter.GutterWidth;
            double manning = aInlet.InterceptGutter.GutterManning;
            bool gutterDepressed = aInlet.InterceptGutter.IsGutterDepressed;
            double locDepr = aInlet.DepressionWidth;
            double locDepth = aInlet.LocalDepression;

            #region
            //***********************
            // Check if gutter  is EV0-2 or EV3
            // If gutter is EV0-2 then the gutter is depressed
            // else the gutter is not depressed
            //***********************
            if (gutterDepressed && gutterWidth > 0)
            {
                if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.ConventionalGutter)
                {
                    ConventionalGutterSection cv = new ConventionalGutterSection();
                    aInlet.InterceptGutter.GutterDepressionCalculated = cv.CalculateGutterDepression(gutterCrossSlope, roadSlopeValue, gutterWidth);
                }
                else if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.VShapedGutter)
                {
                    VShapedConventionalGutterSection pv = new VShapedConventionalGutterSection();
                    gutterCrossSlope = pv.CalculateEquivalentGutterCrossSlopeSx(curbSlope, gutterCrossSlope, roadSlopeValue, gutterWidth, 0);

                    ConventionalGutterSection cv = new ConventionalGutterSection();
                    aInlet.InterceptGutter.GutterDepressionCalculated = cv.CalculateGutterDepression(gutterCrossSlope, roadSlopeValue, gutterWidth);
                }
            }
            #endregion

            double grateInletLength = aInlet.OpeningLength;
            OnGradeGutterCalculation(ref aInlet, ref aGutterSectionCal);

            // Spread along KERB (m)
            double spread = aInlet.InterceptGutter.GutterSpread;

            double angleAlphaInRadians = Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((Syrofen.Support.Units.UnitConversionManager.UnitIndex)BaseUnits.AngleInRadians).ConvertFrom(aInlet.AngleAlphaInDegrees, Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((Syrofen.Support.Units.UnitConversionManager.UnitIndex)BaseUnits.AngleInDegrees));
            double angleBetaInRadians = Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((Syrofen.Support.Units.UnitConversionManager.UnitIndex)BaseUnits.AngleInRadians).ConvertFrom(aInlet.AngleBetaInDegrees, Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((Syrofen.Support.Units.UnitConversionManager.UnitIndex)BaseUnits.AngleInDegrees));
            double lengthY4 = Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((Syrofen.Support.Units.UnitConversionManager.UnitIndex)BaseUnits.LengthInMeters).ConvertFrom(grateInletLength, Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((Syrofen.Support.Units.UnitConversionManager.UnitIndex)BaseUnits.LengthInFeet));
            double flowDepthY2 = Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((Syrofen.Support.Units.UnitConversionManager.UnitIndex)BaseUnits.LengthInMeters).ConvertFrom(aInlet.InterceptGutter.GutterDepth, Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((Syrofen.Support.Units.UnitConversionManager.UnitIndex)BaseUnits.LengthInFeet));
            // X4 is derived from the kerb length Y4 in meters and the two angles in radians.
            double lengthX4 = KerbInletOnGradient.CalculateLongitudinalKerbOpeningLength(lengthY4, angleAlphaInRadians, angleBetaInRadians);
            double flowX0 = Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((Syrofen.Support.Units.UnitConversionManager.UnitIndex)BaseUnits.FlowMeasurement).ConvertFrom(inflow, Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((Syrofen.Support.Units.UnitConversionManager.UnitIndex)BaseUnits.CommonFlowMeasurement));
            double efficiencyPercent = akerbIOG.CalculateEfficiency(aInlet.GratingMaintenanceFactor, flowX0, flowDepthY2, lengthX4);
            efficiencyPercent = Math.Max(efficiencyPercent, 0.00001);

            return efficiencyPercent;
        }

         /// <summary>
         /// UK grating in a sag, evaluated with the on-gradient grating calculator after an
         /// on-grade gutter pass under a temporary on-grade location, as in the sag kerb method.
         /// The grating parameter comes from the options by GratingType, and the efficiency from
         /// that parameter, the flow, the ponding depth in meters and the maintenance factor. The
         /// result is kept between 0.00001 and 1.
         /// </summary>
         private double getSagGratingUKEfficiency(GVFInlet aInlet, double inflow)
         {
             GratingInletOnGradient aGradIOG = new GratingInletOnGradient();

             // initialize the gutter section
             FreeSurfaceSection aGutterSectionCal = InitializeGutterSectionCalculator(aInlet.InterceptGutter);
             aGutterSectionCal.FlowDischarge = inflow;

             double roadSlopeValue = aInlet.InterceptGutter.RoadCrossSlope;
             double gutterSlopeValue = aInlet.InterceptGutter.GutterLongSlope;
             double gutterCrossSlope = aInlet.InterceptGutter.GutterCrossSlope;
             double curbSlope = aInlet.InterceptGutter.CurbCrossSlope;
             double gutterWidth = aInlet.InterceptGutter.GutterWidth;
             double manning = aInlet.InterceptGutter.GutterManning;
             bool gutterDepressed = aInlet.InterceptGutter.IsGutterDepressed;
             double locDepr = aInlet.DepressionWidth;
             double locDepth = aInlet.LocalDepression;

             #region
             //***********************
             // Check if gutter  is EV0-2 or EV3
             // If gutter is EV0-2 then the gutter is depressed
             // else the gutter is not depressed
             //***********************
             if (gutterDepressed && gutterWidth > 0)
             {
                 if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.ConventionalGutter)
                 {
                     ConventionalGutterSection cv = new ConventionalGutterSection();
                     aInlet.InterceptGutter.GutterDepressionCalculated = cv.CalculateGutterDepression(gutterCrossSlope, roadSlopeValue, gutterWidth);
                 }
                 else if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.VShapedGutter)
                 {
                     VShapedConventionalGutterSection pv = new VShapedConventionalGutterSection();
                     gutterCrossSlope = pv.CalculateEquivalentGutterCrossSlopeSx(curbSlope, gutterCrossSlope, roadSlopeValue, gutterWidth, 0);

                     ConventionalGutterSection cv = new ConventionalGutterSection();
                     aInlet.InterceptGutter.GutterDepressionCalculated = cv.CalculateGutterDepression(gutterCrossSlope, roadSlopeValue, gutterWidth);
                 }
             }
             #endregion

             double grateInletLength = aInlet.OpeningLength;

             // This is added for UK method as they use throat angle in on grade mode of UK Kerb Y4 is
             // the length of the kerb in m.
             aInlet.InletLoc = InletLoc.OnGrade;
             // Same temporary location switch and the same lasting slope substitution as in the
             // sag kerb method.
             if (double.IsNaN(aInlet.InterceptGutter.GutterLongSlope) || aInlet.InterceptGutter.GutterLongSlope <= 0)
             {
                 aInlet.InterceptGutter.GutterLongSlope = 0.000001;
             }
             OnGradeGutterCalculation(ref aInlet, ref aGutterSectionCal);
             aInlet.InletLoc = InletLoc.InSag;

             // Spread along KERB (m)
             double spread = aInlet.InterceptGutter.GutterSpread;


             // this is key nominal area in m^2 but in GetGrateUKParameterValue, the naming is
             // not clear
             double gratingUKParameterValue = getGratingUKParameterValue(aInlet.GratingType, CalcOptions);

             double pondingDepthY2 = Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((Syrofen.Support.Units.UnitConversionManager.UnitIndex)BaseUnits.LengthInMeters).ConvertFrom(aInlet.InterceptGutter.GutterDepth, Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((Syrofen.Support.Units.UnitConversionManager.UnitIndex)BaseUnits.LengthInFeet));
             double flowX0 = Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((Syrofen.Support.Units.UnitConversionManager.UnitIndex)BaseUnits.FlowMeasurement).ConvertFrom(inflow, Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((Syrofen.Support.Units.UnitConversionManager.UnitIndex)BaseUnits.CommonFlowMeasurement));

             // The maintenance factor is what the grating formula receives as its clogging input.
             double clogFactor = aInlet.GratingMaintenanceFactor;
             double efficiencyType1_DIS = aGradIOG.CalculateEfficiency(gratingUKParameterValue, flowX0, pondingDepthY2, clogFactor);

             // efficiency for UK method can be greater than 1, this should be corrected
             efficiencyType1_DIS = Math.Min(efficiencyType1_DIS, 1);
             // Example: 1.3 is cut to 1 above, and 0 is raised to 0.00001 here.
             efficiencyType1_DIS = Math.Max(efficiencyType1_DIS, 0.00001);
             return efficiencyType1_DIS;
         }

         /// <summary>
         /// Design variant for a UK grating in a sag. It picks the grating parameter from the
         /// options by GratingType, builds the open area from length, width, maintenance factor and
         /// that parameter, solves the ponding depth with the grate in-sag formula and stores it
         /// through InSagGutterCalculation. Returns 1.
         /// </summary>
         private double getSagGratingUKEfficiencyForDesign(GVFInlet aInlet, double inflow)
         {
             GratingInletInSag aGrateIIS = new GratingInletInSag();

             // initialize the gutter section
             FreeSurfaceSection aGutterSectionCal = new ConventionalGutterSection();
             aGutterSectionCal.FlowDischarge = inflow;

             double roadSlopeValue = aInlet.InterceptGutter.RoadCrossSlope;
             double gutterSlopeValue = aInlet.InterceptGutter.GutterLongSlope;
             double gutterCrossSlope = aInlet.InterceptGutter.GutterCrossSlope;
             double curbSlope = aInlet.InterceptGutter.CurbCrossSlope;
             double gutterWidth = aInlet.InterceptGutter.GutterWidth;
             double manning = aInlet.InterceptGutter.GutterManning;
             bool gutterDepressed = aInlet.InterceptGutter.IsGutterDepressed;

             #region
             //***********************
             // Check if gutter  is EV0-2 or EV3
             // If gutter is EV0-2 then the gutter is depressed
             // else the gutter is not depressed
             //***********************
             double locDepr = aInlet.DepressionWidth;
             double locDepth = aInlet.LocalDepression;
             if (gutterDepressed && gutterWidth > 0)
             {
                 if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.ConventionalGutter)
                 {
                     ConventionalGutterSection cv = new ConventionalGutterSection();
                     aInlet.InterceptGutter.GutterDepressionCalculated = cv.CalculateGutterDepression(gutterCrossSlope, roadSlopeValue, gutterWidth);
                 }
                 else if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.VShapedGutter)
                 {
                     VShapedConventionalGutterSection pv = new VShapedConventionalGutterSection();
                     gutterCrossSlope = pv.CalculateEquivalentGutterCrossSlopeSx(curbSlope, gutterCrossSlope, roadSlopeValue, gutterWidth, 0);

                     ConventionalGutterSection cv = new ConventionalGutterSection();
                     aInlet.InterceptGutter.GutterDepressionCalculated = cv.CalculateGutterDepression(gutterCrossSlope, roadSlopeValue, gutterWidth);
                 }
             }
             #endregion

             double type1Width = aInlet.InletWidth;
             double inletLength = aInlet.InletLength;
             double gutterParaboliucHeight = aInlet.InterceptGutter.ParabolicHeight;
             double gutterParabolicWidth = aInlet.InterceptGutter.ParabolicWidth;

             double spreadAcrossGrateType1_DIS = 0;
             if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.ConventionalGutter || aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.VShapedGutter)
             {
                 spreadAcrossGrateType1_DIS = aGrateIIS.CalculateHeightAcrossGrate(type1Width, roadSlopeValue, gutterCrossSlope, gutterWidth, locDepth, locDepr);
             }
             else if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.ParabolicGutter)
             {
                 spreadAcrossGrateType1_DIS = aGrateIIS.CalculateParabolicHeightAcrossGrate(type1Width, gutterParabolicWidth, gutterParaboliucHeight, locDepth, locDepr);
             }

             double clogFactor = aInlet.GratingMaintenanceFactor;
             double wetPerimeterType1 = aGrateIIS.CalculateActiveGratePerimeter(clogFactor, inletLength, type1Width);
             int selectedGratingUKType = aInlet.GratingType;
             double gratingSelectedParameter = 0;
             double nominalOpenArea = 0;
             // Types 0 to 4 select the P to T option values, as in getGratingUKParameterValue; any
             // other type leaves the parameter 0.
             switch (selectedGratingUKType)
             {
                 case 0:
                     gratingSelectedParameter = CalcOptions.GratingTypePValue;
                     break;
                 case 1:
                     gratingSelectedParameter = CalcOptions.GratingTypeQValue;
                     break;
                 case 2:
                     gratingSelectedParameter = CalcOptions.GratingTypeRValue;
                     break;
                 case 3:
                     gratingSelectedParameter = CalcOptions.GratingTypeSValue;
                     break;
                 case 4:
                     gratingSelectedParameter = CalcOptions.GratingTypeTValue;
                     break;
                 default:
                     break;
             }
             // The nominal open area is passed as 0.
             double type1_activeAreaGrateType1_DIS = aGrateIIS.CalculateOpenGratingArea(inletLength, type1Width, clogFactor, gratingSelectedParameter, nominalOpenArea);

             // In sag is set before storing, because InSagGutterCalculation does nothing for any
             // other location.
             aInlet.InletLoc = InletLoc.InSag;
             double type1_depth_DIS = aGrateIIS.CalculateDepth(inflow, type1_activeAreaGrateType1_DIS, locDepth,
                                         type1Width, spreadAcrossGrateType1_DIS, wetPerimeterType1, inletLength);

             InSagGutterCalculation(ref aInlet, type1_depth_DIS);

             double pondingDepthY2 = Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((Syrofen.Support.Units.UnitConversionManager.UnitIndex)BaseUnits.LengthInMeters).ConvertFrom(aInlet.InterceptGutter.GutterDepth, Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((Syrofen.Support.Units.UnitConversionManager.UnitIndex)BaseUnits.LengthInFeet));
             double flowX0 = Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((Syrofen.Support.Units.UnitConversionManager.UnitIndex)BaseUnits.FlowMeasurement).ConvertFrom(inflow, Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((Syrofen.Support.Units.UnitConversionManager.UnitIndex)BaseUnits.CommonFlowMeasurement));

             double efficiencyType1_DIS = 1;
             return efficiencyType1_DIS;
         }

        /// <summary>
        /// Maps the grating type index to its option value: 0 to GratingTypePValue, 1 to Q, 2 to R,
        /// 3 to S and 4 to T. Any other index, negatives included, returns 0.
        /// </summary>
        public static double getGratingUKParameterValue(int gratingUKType, GVFCalOptions calcOptions)
        {
            double gratingSelectedParameter = 0;
            switch (gratingUKType)
            {
                case 0:
                    gratingSelectedParameter = calcOptions.GratingTypePValue;
                    break;
                case 1:
                    gratingSelectedParameter = calcOptions.GratingTypeQValue;
                    break;
                case 2:
                    gratingSelectedParameter = calcOptions.GratingTypeRValue;
                    break;
                case 3:
                    gratingSelectedParameter = calcOptions.GratingTypeSValue;
                    break;
                case 4:
                    gratingSelectedParameter = calcOptions.GratingTypeTValue;
                    break;
            }
            return gratingSelectedParameter;
        }
        
        /// <summary>
        /// UK grating on grade: depression first, then the on-grade gutter pass for depth, then the
        /// efficiency from the grating parameter, the flow in the FlowMeasurement unit, the ponding
        /// depth in meters and the maintenance factor. It is floored at 0.00001 but not capped at 1
        /// here; the callers clamp it.
        /// </summary>
        private double getGradeGratingUKEfficiency(GVFInlet aInlet, double inflow)
        {
            GratingInletOnGradient aGradIOG = new GratingInletOnGradient();

            FreeSurfaceSection aGutterSectionCal = InitializeGutterSectionCalculator(aInlet.InterceptGutter);
            aGutterSectionCal.FlowDischarge = inflow;
            double roadSlopeValue = aInlet.InterceptGutter.RoadCrossSlope;
            double curbSlope = aInlet.InterceptGutter.CurbCrossSlope;
            double gutterSlopeValue = aInlet.InterceptGutter.GutterLongSlope;
            double gutterCrossSlope = aInlet.InterceptGutter.GutterCrossSlope;
            double gutterWidth = aInlet.InterceptGutter.GutterWidth;
            double manning = aInlet.InterceptGutter.GutterManning;
            bool gutterDepressed = aInlet.InterceptGutter.IsGutterDepressed;
            double locDepr = aInlet.DepressionWidth;
            double locDepth = aInlet.LocalDepression;

            #region
            //***********************
            // Check if gutter  is EV0-2 or EV3
            // If gutter is EV0-2 then the gutter is depressed
            // else the gutter is not depressed
            //***********************
            if (gutterDepressed && gutterWidth > 0)
            {
                if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.ConventionalGutter)
                {
                    ConventionalGutterSection cv = new ConventionalGutterSection();
                    aInlet.InterceptGutter.GutterDepressionCalculated = cv.CalculateGutterDepression(gutterCrossSlope, roadSlopeValue, gutterWidth);
                }
                else if (aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.VShapedGutter)
                {
                    VShapedConventionalGutterSection pv = new VShapedConventionalGutterSection();
                    gutterCrossSlope = pv.CalculateEquivalentGutterCrossSlopeSx(curbSlope, gutterCrossSlope, roadSlopeValue, gutterWidth, 0);

                    ConventionalGutterSection cv = new ConventionalGutterSection();
                    aInlet.InterceptGutter.GutterDepressionCalculated = cv.CalculateGutterDepression(gutterCrossSlope, roadSlopeValue, gutterWidth);
                }
            }
            #endregion
            OnGradeGutterCalculation(ref aInlet, ref aGutterSectionCal);

            double spread = aInlet.InterceptGutter.GutterSpread;

            // this is key Type I nominal area in m^2
            double gratingUKParameterValue = getGratingUKParameterValue(aInlet.GratingType, CalcOptions);

            double pondingDepthY2 = Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((Syrofen.Support.Units.UnitConversionManager.UnitIndex)BaseUnits.LengthInMeters).ConvertFrom(aInlet.InterceptGutter.GutterDepth, Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((Syrofen.Support.Units.UnitConversionManager.UnitIndex)BaseUnits.LengthInFeet));
            double flowX0 = Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((Syrofen.Support.Units.UnitConversionManager.UnitIndex)BaseUnits.FlowMeasurement).ConvertFrom(inflow, Syrofen.Support.Units.UnitConversionManager.Current.UnitAt((Syrofen.Support.Units.UnitConversionManager.UnitIndex)BaseUnits.CommonFlowMeasurement));
            // this is the guaranteed clogging factor
            double clogFactor = aInlet.GratingMaintenanceFactor;
            double efficiencyType1_EV0_2 = aGradIOG.CalculateEfficiency(gratingUKParameterValue, flowX0, pondingDepthY2,
                clogFactor);
            efficiencyType1_EV0_2 = Math.Max(efficiencyType1_EV0_2, 0.00001);
            return efficiencyType1_EV0_2;
        }

        #region Capacity Methods

        /// <summary>
        /// Capacity-mode entry: carryover flows are left out of the inflow, and the downstream
        /// gutter is not resized.
        /// </summary>
        protected void CalculateBypassWithTrialCapacityFlow(GVFInlet aInlet)
        {
            CalculateBypassFlowImpl(aInlet, true);
        }

        /// <summary>
        /// Normal entry, called by FlowCalculator: the inflow includes carryover and fixed
        /// carryover, and the downstream gutter is sized for the resulting bypass.
        /// </summary>
        public void CalculateBypassFlow(GVFInlet aInlet)
        {
            CalculateBypassFlowImpl(aInlet, false);
        }

        /// <summary>
        /// Sets bypass flow, bypass CA, capture efficiency and intercepted flow for the inlet's
        /// current flows, then refreshes gutter depth and spread. Calculated and head-based-curve
        /// inlets get their efficiency from ComputeInletEfficiency. Other methods first store a
        /// uniform-flow depth for the intercept gutter, then take the efficiency from the inlet's
        /// fixed settings. Results start at zero bypass and 100 percent capture, which is what the
        /// early returns leave.
        /// </summary>
        private void CalculateBypassFlowImpl(GVFInlet aInlet, bool isComputingCapacityFlows)
        {
            aInlet.BypassFlow = 0;
            aInlet.BypassCA = 0;

            // By defaut, the inlet has a 100% efficiency.
            // So if there is no flow to be intercepted, no need to do the calculation.
            aInlet.CaptureEfficiency = 100;

            // Flow going into the inlet at underlying section is sum of the
            // local flow and any carryover flow that is the upstream gutter bypass flow.
            double inflow = aInlet.LocalRationalFlow;
            // Fixed and additional carryover are part of the inflow but are taken out before the
            // bypass is computed below, so only a share of the local and upstream carryover flow
            // is passed on.
            double fixedCarryover = aInlet.FixedCarryoverFlow + aInlet.CarryoverAdditionalCarryoverFlow;

            // While computing inlet capacity, we just ignore the carryover flow
            if (!isComputingCapacityFlows)
            {
                // Example: local 10, carryover 3, fixed 1.5 and additional 0.5 give fixedCarryover
                // 2 and an inflow of 15; in capacity mode the inflow stays 10.
                inflow += aInlet.CarryoverFlow + fixedCarryover;
            }

            double efficiency = 0;

            // local flow going into this inlet.
            aInlet.InterceptedFlow = inflow;
            // An inflow below 1e-8 returns with full capture, zero bypass and InterceptedFlow
            // equal to that tiny inflow, and leaves gutter depth and spread untouched.
            if (inflow < 0.00000001)
            {
                return;
            }

            // The efficiency is computed based on the inflow,
            // the gutter geometry, and inlet inteception method.
            if (aInlet.aInletMethod == InletMethod.Calculation || aInlet.aInletMethod == InletMethod.HeadBasedCurve)
            {
                // These efficiency methods also write the gutter depth and spread, and for
                // HeadBasedCurve ComputeInletEfficiency switches InletType to the depth-capture
                // curve.
                efficiency = ComputeInletEfficiency(aInlet, inflow);
            }
            else
            {
                if (aInlet.InterceptGutter != null)
                {
                    // There are muliptle gutters at one inlet
                    // here we compute the depth of the upper gutter
                    // The depth is used to interpolate the flow capacity in HTA method
                    // or to calculate gutter capacity.
                    FreeSurfaceSection aGutter = InitializeGutterSectionCalculator(aInlet.InterceptGutter);
                    // Stores the intercept gutter's normal depth and spread for the whole inflow
                    // before any of the early returns below.
                    ComputeGutterUniformFlowDepth(ref aInlet, ref aGutter, inflow, false);
                }

                // Neglect inlet bypass
                if (aInlet.aInletMethod == InletMethod.Percentage && aInlet.PercentCapacity > 99.99)
                {
                    // A percentage above 99.99 and full capture return with the default 100
                    // percent efficiency and zero bypass, and skip the gutter pass at the end.
                    return;
                }

                // Neglect inlet bypass
                if (aInlet.aInletMethod == InletMethod.FullCapture)
                {
                    return;
                }

                // Example: MaxCapacity 6 with an inflow of 10 gives 0.6. A maximum above the
                // inflow sets 100, which the clamp below brings down to 1, and an in-sag inlet is
                // set to 1.
                if (aInlet.aInletMethod == InletMethod.Maximun)
                {
                    double maxFlow = aInlet.MaxCapacity;
                    if (maxFlow > inflow)
                    {
                        efficiency = 100;
                    }
                    else
                    {
                        efficiency = maxFlow / inflow;
                    }
                    if (aInlet.InletLoc == InletLoc.InSag)
                    {
                        efficiency = 1;
                    }
                }
                if (aInlet.aInletMethod == InletMethod.Percentage)
                {
                    // Example: PercentCapacity 75 gives 0.75 on grade; an in-sag inlet gets 1.
                    efficiency = 0.01 * aInlet.PercentCapacity;
                    if (aInlet.InletLoc == InletLoc.InSag)
                    {
                        efficiency = 1;
                    }
                }

                if (aInlet.aInletMethod == InletMethod.FullCapture)
                {
                    efficiency = 1;
                }
                // Total-flow curve on grade: the curve's Y at the inflow divided by the inflow,
                // for example 3 of 4 gives 0.75. An in-sag inlet gets 1.
                if (aInlet.aInletMethod == InletMethod.TotalBasedCurve)
                {
                    if (aInlet.InletLoc == InletLoc.InSag)
                    {
                        efficiency = 1;
                    }
                    else
                    {
                        double interceptedFlow = GVFTools.getCurveValue(aInlet.CaptureCurve, inflow, 0);
                        efficiency = interceptedFlow / inflow;
                    }
                }


            }

            // Normalize if the efficiency returned is out of range
            if (efficiency < 0)
            {
                // The efficiency is clamped to the range 0..1. A NaN efficiency passes both tests
                // unchanged.
                efficiency = 0;
            }

            if (efficiency > 1)
            {
                efficiency = 1;
            }

            // The bypass flow does not include the FixedCarryOverFlow
            // and the CarryOverAdditionalCarryoverFlow
            aInlet.BypassFlow = (1 - efficiency)
                    * (inflow - fixedCarryover);

            // Convert the bypass flow to Composite Runoff Coefficient
            aInlet.BypassCA = aInlet.BypassFlow / (1.008 * aInlet.LocalIntensity);

            // Example continued: efficiency 0.6 with inflow 15 and fixedCarryover 2 gives
            // BypassFlow 0.4 × 13 = 5.2, CaptureEfficiency 60 and InterceptedFlow 9. BypassCA
            // divides the bypass by 1.008 × LocalIntensity, the same factor FlowCalculator uses to
            // turn CA into flow.
            aInlet.CaptureEfficiency = 100 * efficiency;
            aInlet.InterceptedFlow = efficiency * inflow;

            // The gutter depth has been computed while computing inlet efficiency
            // However, the pending depth can not exceed grate height
            // We compute depth again limiting the gutter depth
            // to be less than the maximum depth.
            if (!double.IsNaN(inflow))
            {
                // The gutter pass runs after the efficiency and bypass are known, because for on-grade inlets
                // with a downstream gutter it reads BypassFlow. In capacity mode it is skipped for
                // the curve inlet types on trapezoid gutters.
                GutterCalculation(ref aInlet, inflow, isComputingCapacityFlows);
            }

            // Example: depth 0.5 with LongSlope 0.04 gives 0.5 / 0.05 = 10. The added 0.01 makes a
            // zero slope divide by 0.01 rather than by zero.
            if (aInlet.InterceptGutter != null)
            {
                aInlet.SpreadSagLong = aInlet.InterceptGutter.GutterDepth / (aInlet.LongSlope + .01);
            }

            // The value is kept only for in-sag inlets using the calculation or head-based-curve
            // method; every other case overwrites it with NaN.
            if (aInlet.InletLoc == InletLoc.OnGrade
                || (aInlet.aInletMethod != InletMethod.Calculation && aInlet.aInletMethod != InletMethod.HeadBasedCurve))
            {
                aInlet.SpreadSagLong = double.NaN;
            }
        }

        #endregion

        /// <summary>
        /// Rational-method flows for one inlet, in a fixed order. Local and external intensities
        /// come from the rainfall at their Tc, then areal reduction, the local rational and
        /// carryover flows, and the bypass through CalculateBypassFlow. After that come the system
        /// flow time, the system intensity, and the system rational and total flows. Later steps
        /// read values the earlier ones store on the inlet, such as BypassCA and CaptureEfficiency,
        /// so reordering them changes the results. aNode is only passed on to
        /// ComputeSystemRationalFlow.
        /// </summary>
        public void FlowCalculator(GVFInlet aInlet, GVFManhole aNode, IIDFRainfallTimeSeries aRain)
        {
            //*********************************
            // Due to some manhole properties, sometimes the minimum Tc is not
            // the one from the settings.  Use minimum Tc anyway.
            //******************************
            double minTc = m_CalOpt.MinimumTc;

            //****************************
            // Intensity for local flow
            //****************************
            double localTc = aInlet.InletTc;

            // A Tc below the option's minimum is raised to it; for example, 3 with minimum 5
            // becomes 5.
            if (localTc < minTc)
            {
                localTc = minTc;
            }

            // A NaN return period makes the local, external and system intensities all use a
            // duration of 720 instead of their Tc.
            if (double.IsNaN(aRain.ReturnPeriod))
            {
                aInlet.LocalIntensity = aRain.ComputeIntensity(720);
            }
            else
            {
                aInlet.LocalIntensity = aRain.ComputeIntensity(localTc);
            }

            double externalTc = aInlet.ExternalTc;

            if (externalTc < minTc)
            {
                externalTc = minTc;
            }

            //****************************
            // Intensity for external flow.
            // In case there is an external flow 
            // in the inlet upnode, we need to calculate
            // ExternalIntensity(used for S00 and F00 comparison) 
            //***************************
            if (double.IsNaN(aRain.ReturnPeriod))
            {
                aInlet.ExternalIt = aRain.ComputeIntensity(720);
            }
            else
            {
                aInlet.ExternalIt = aRain.ComputeIntensity(externalTc);
            }

            // External flow is 1.008 × external intensity × ExternalCA; ComputeSystemRationalFlow
            // may recompute it at the system intensity.
            aInlet.ExternalFlow = 1.008 * aInlet.ExternalIt * aInlet.ExternalCA;

            //***************************************
            // Calculate the local intensity with areal reduction factor
            //**************************************
            double passTimeForLocalArealReductionFactor = aInlet.Local[3];

            // The areal-reduction time is element 3 of Local, raised to the minimum Tc and divided
            // by 60 before it is passed as args[0].
            if (passTimeForLocalArealReductionFactor < minTc)
            {
                passTimeForLocalArealReductionFactor = minTc;
            }

            object[] args = {passTimeForLocalArealReductionFactor / 60, null};
            // The factor defaults to 1 and is computed and applied only when areal reduction is
            // enabled. The virtual method stores it on the inlet rather than returning it, so the
            // intensity is scaled after the call.
            aInlet.LocalArealReductionFactor = 1;
            if(m_CalOpt.UseArealReductionFactor)
            {
                ComputeLocalArealReductionFactor(aInlet, args);
                aInlet.LocalIntensity = aInlet.LocalIntensity*aInlet.LocalArealReductionFactor;
            }

            //*****************************
            // Calculate local flow, carryover flow and bypass flow
            //*****************************
            aInlet.LocalRationalFlow = 1.008 * aInlet.LocalIntensity * aInlet.TotalInletCA;

            // With UseCA the carryover flow follows from the carryover CA. With UseFlow the given
            // flow is used and the CA is back-computed; for example, a flow of 2.016 with
            // intensity 2 gives CA 1. Any other method leaves both unchanged.
            if (m_CalOpt.CarryoverMathod == CarryoverMethod.UseCA)
            {
                aInlet.CarryoverFlow = 1.008 * aInlet.LocalIntensity * aInlet.CarryoverCA2;
            }

            if (m_CalOpt.CarryoverMathod == CarryoverMethod.UseFlow)
            {
                aInlet.CarryoverFlow = aInlet.CarryoverMethodFlow2;
                aInlet.CarryoverCA2 = aInlet.CarryoverFlow / (1.008 * aInlet.LocalIntensity);
            }

            // After this, we need to compare the pending depth
            // and the maximum depth the inlet allows
            // If the pending depth is deeper than the maximum depth
            // the inlet bypasses more flow
            CalculateBypassFlow(aInlet);

            //*****************************
            // Determine the peak flow time at this manhole
            //****************************
            if (aInlet.SystemFlowTime < aInlet.InletTc)
            {
                // System flow time is raised to the inlet Tc and then to the external Tc when
                // those are larger. With IsSystemTimeAtLeastTc each raise is also held to at least
                // the minimum Tc.
                aInlet.SystemFlowTime = aInlet.InletTc;

                if (m_CalOpt.IsSystemTimeAtLeastTc)
                {
                    aInlet.SystemFlowTime = Math.Max(aInlet.SystemFlowTime, m_CalOpt.MinimumTc);
                }
            }

            double IncomingFlowTime = aInlet.SystemFlowTime;

            if (aInlet.ExternalTc > aInlet.SystemFlowTime)
            {
                aInlet.SystemFlowTime = aInlet.ExternalTc;

                if (m_CalOpt.IsSystemTimeAtLeastTc)
                {
                    aInlet.SystemFlowTime = Math.Max(aInlet.SystemFlowTime, m_CalOpt.MinimumTc);
                }
            }

            // Example: system time 4, inlet Tc 6, external Tc 9 and minimum 5 give a duration of 9
            // for the system intensity.
            double passTime = aInlet.SystemFlowTime;
            if (passTime < minTc)
            {
                passTime = minTc;
            }

            // This is system intensity.
            // But since it does not actually include the flow from upstream nodes.
            // It is not really the system intensity.
            if (double.IsNaN(aRain.ReturnPeriod))
            {
                aInlet.SystemIntensity = aRain.ComputeIntensity(720);
            }
            else
            {
                aInlet.SystemIntensity = aRain.ComputeIntensity(passTime);
            }

            // System areal reduction uses the total upstream drainage area through the static
            // ComputeArealReductionFactor, and the factor defaults to 1 when the option is off.
            aInlet.ArealReductionFactor = 1;
            if (m_CalOpt.UseArealReductionFactor)
            {
                args = new object[2] {passTime / 60, null};
                aInlet.ArealReductionFactor = ComputeArealReductionFactor(aInlet, args);
                aInlet.SystemIntensity = aInlet.SystemIntensity * aInlet.ArealReductionFactor;
            }

            // A negative fixed carryover is left out of the locally captured part. Example: fixed
            // 4, additional 1 and capture 80 give bypassOrg 5, bypassLocal 4 and
            // BypassAdditionalCarryoverFlow 1. Fixed −2 instead gives bypassLocal 0.8, and −1.8 is
            // passed on.
            double spreadFactor = 1;
            if (aInlet.FixedCarryoverFlow < 0)
            {
                spreadFactor = 0;
            }

            double bypassOrg = aInlet.FixedCarryoverFlow + aInlet.CarryoverAdditionalCarryoverFlow;
            double bypassLocal = (aInlet.FixedCarryoverFlow * spreadFactor + aInlet.CarryoverAdditionalCarryoverFlow)
                                 * aInlet.CaptureEfficiency * .01;

            // SystemAdditionalCarryoverFlow accumulates with +=, so calling this again on the same
            // inlet adds to it again.
            aInlet.SystemAdditionalCarryoverFlow += bypassLocal;
            aInlet.BypassAdditionalCarryoverFlow = bypassOrg - bypassLocal;

            // System CA is the inlet's own CA plus carried and carryover CA, minus the CA
            // equivalent of the flow bypassed here.
            double thisSysCA = aInlet.TotalInletCA + aInlet.CarriedCA + aInlet.CarryoverCA2 - aInlet.BypassCA;
            ComputeSystemRationalFlow(aInlet, aNode, thisSysCA);

            // system CA for non adjust rendatia
            aInlet.SystemCA = thisSysCA + aInlet.ExternalCA;

            // Total system flow adds the additional, known, diversion-fixed and pond-fixed flows
            // and the captured additional carryover to the rational flow, then subtracts the
            // additional and known flow adjustments.
            double thisSysFlow = aInlet.SystemAdditionalFlow + aInlet.SystemKnownFlow + aInlet.SystemDivFixedFlow;
            aInlet.SystemFlow = aInlet.SystemRationalFlow + thisSysFlow + aInlet.SystemAdditionalCarryoverFlow -
                                aInlet.AdditionalFlowAdjust - aInlet.KnownFlowAdjust + aInlet.PondFixedFlow;
        }


        #region  Capacity calculations for HTA method
        /// <summary>
        /// Finds the inlet's capacity at a design spread. A bisection search over flow, driven by a
        /// CapacityAtDesignSpreadFunction built from DesignSpread, gives a flow; the efficiency at
        /// that flow gives InletCapacity and EfficiencyAtCapacity, and the remainder gives
        /// GutterCapacity. The inlet's local and carryover flows are zeroed for the search and,
        /// together with the gutter spread and depth, restored afterwards whatever the outcome. A
        /// missing gutter, a non-positive road cross slope for conventional or V-shaped gutters, or
        /// a non-positive parabolic height returns before anything changes.
        /// </summary>
        public void CalculateCapacity(GVFInlet aInlet, double DesignSpread)
        {
            // inlet capacity calculation is only applied to HTA method
            if (aInlet.InterceptGutter == null)
            {
                return;
            }

            //Gutter data is required for inlet capacity computation
            switch (aInlet.InterceptGutter.GutterShapeType)
            {
                case GutterShapeTypeEnum.ConventionalGutter:
                case GutterShapeTypeEnum.VShapedGutter:
                    if (aInlet.InterceptGutter.RoadCrossSlope <= 0)
                    {
                        return;
                    }
                    break;
                case GutterShapeTypeEnum.ParabolicGutter:
                    if (aInlet.InterceptGutter.ParabolicHeight <= 0)
                    {
                        return;
                    }
                    break;
            }

            //Backup the gutter spread and depth, flows
            double flowBackup = aInlet.LocalRationalFlow;
            double flowCarryOverBackup = aInlet.CarryoverFlow;
            double flowFixedCarryOverBackup = aInlet.FixedCarryoverFlow;
            double flowCarryoverAdditionalBackup = aInlet.CarryoverAdditionalCarryoverFlow;
            double backupSpread = aInlet.InterceptGutter.GutterSpread;
            double backupDepth = aInlet.InterceptGutter.GutterDepth;

            // Zeroed for the duration of the search; the values saved above are put back at the
            // end.
            aInlet.LocalRationalFlow = 0;
            aInlet.CarryoverFlow = 0;
            aInlet.FixedCarryoverFlow = 0;
            aInlet.CarryoverAdditionalCarryoverFlow = 0;

            //Check if the gutter data make sense or not.
            if (aInlet.InterceptGutter.GutterManning <= 0 || DesignSpread == 0)
            {
                // Set the value as not valid
                aInlet.InletCapacity = double.NaN;
                aInlet.EfficiencyAtCapacity = double.NaN;
                aInlet.GutterCapacity = double.NaN;
            }
            else
            {
                //Compute the capacity flow
                try
                {
                    // A negative spread reaches here and is rejected by throwing, so it takes the
                    // same NaN path as a solver failure and writes the same trace line.
                    if (DesignSpread <= 0)
                    {
                        throw new Exception("InvalidDesignSpread");
                    }

                    // The efficiency call writes gutter depth and spread for the capacity flow,
                    // which is why they are restored below. For head-based curves it also switches
                    // InletType, and that change is not restored.
                    double inletCapacity = CalculateCapacityAtDesignSpread(DesignSpread, aInlet);
                    double efficiency = Math.Max(ComputeInletEfficiency(aInlet, inletCapacity),0);
                    
                    efficiency = Math.Min(efficiency, 1);

                    aInlet.EfficiencyAtCapacity = 100 * efficiency;
                    // Example: a capacity flow of 8 at efficiency 0.75 gives InletCapacity 6,
                    // EfficiencyAtCapacity 75 and GutterCapacity 0.25 × (6 / 0.75) = 2.
                    aInlet.InletCapacity = inletCapacity * efficiency;

                    // In-sag inlets get no gutter capacity, except inlet types 100 and 101.
                    if (aInlet.InletLoc == InletLoc.InSag && aInlet.InletType !=100 && aInlet.InletType !=101)
                    {
                        aInlet.GutterCapacity = double.NaN;
                    }
                    else
                    {
                        aInlet.GutterCapacity = (1 - efficiency) * (aInlet.InletCapacity / efficiency);

                    }
                }
                catch (Exception e)
                {
                    //Set the value as not valid
                    aInlet.InletCapacity = double.NaN;
                    aInlet.EfficiencyAtCapacity = double.NaN;
                    aInlet.GutterCapacity = double.NaN;
                    TraceLibrary.WriteLine(
                        HmTraceLevel.Release,
                        this,
                        "CalculateInletCapacity()",
                        "OutOfRangeException, likely due to invalid gutter dimensions.");
                }
            }

            //Restore the orginal data
            aInlet.LocalRationalFlow = flowBackup;
            aInlet.CarryoverFlow = flowCarryOverBackup;
            aInlet.FixedCarryoverFlow = flowFixedCarryOverBackup;
            aInlet.CarryoverAdditionalCarryoverFlow = flowCarryoverAdditionalBackup;

            aInlet.InterceptGutter.GutterSpread = backupSpread;
            aInlet.InterceptGutter.GutterDepth = backupDepth;
        }
        #endregion

        /// <summary>
        /// Sets the local areal reduction factor from the inlet's own area and the time in args[0].
        /// The area is converted from the AreaMeasurementInAcres unit into the AreaMeasurement unit
        /// before the Wallingford calculator is called. A zero or negative area leaves the factor
        /// at 1, and missing args give a time of 0. args[0] must hold a boxed double, as
        /// FlowCalculator passes it.
        /// </summary>
        protected virtual void ComputeLocalArealReductionFactor(GVFInlet inlet, object[] args)
        {
            double linktime = 0;
            double totalArea = inlet.InletArea;

            if (args != null && args.Length >= 1)
            {
                linktime = (double)args[0];
            }

            Unit areaUnit = UnitConversionManager.Current.UnitAt((UnitConversionManager.UnitIndex)BaseUnits.AreaMeasurement);
            Unit sourceAreaUnit = UnitConversionManager.Current.UnitAt((UnitConversionManager.UnitIndex)BaseUnits.AreaMeasurementInAcres);

            double areaInAcre = areaUnit.ConvertFrom(totalArea, sourceAreaUnit);
            double factor = 1d;
            if (totalArea > 0)
            {
                factor = Syrofen.Hydraulics.WallingfordMethodCalculator.ComputeArealReductionFactor(areaInAcre,
                                                                                                    linktime);
            }

            inlet.LocalArealReductionFactor = factor;
        }

        /// <summary>
        /// Same rule as the local version, but over TotalUpDrainArea, and it returns the factor
        /// instead of storing it. Being static, it reads no options.
        /// </summary>
        public static double ComputeArealReductionFactor(GVFInlet inlet, object[] args)
        {
            double linktime = 0;
            double totalArea = inlet.TotalUpDrainArea;

            if (args != null && args.Length >= 1)
            {
                linktime = (double)args[0];
            }

            Unit areaUnit = UnitConversionManager.Current.UnitAt((UnitConversionManager.UnitIndex)BaseUnits.AreaMeasurement);
            Unit sourceAreaUnit = UnitConversionManager.Current.UnitAt((UnitConversionManager.UnitIndex)BaseUnits.AreaMeasurementInAcres);

            double areaInAcre = areaUnit.ConvertFrom(totalArea, sourceAreaUnit);
            double factor = 1d;
            if (totalArea > 0)
            {
                factor = Syrofen.Hydraulics.WallingfordMethodCalculator.ComputeArealReductionFactor(areaInAcre,
                                                                                                    linktime);
            }

            return factor;
        }

        /// <summary>
        /// System rational flow is 1.008 × system intensity × system CA plus the external flow; for
        /// example, intensity 2, CA 5 and external flow 1 give 11.08. When the system intensity is
        /// below the external one and the runoff method type is 0 or 4, the external flow is first
        /// recomputed at the system intensity. With IsNoRationalFlowReduction the result is never
        /// below PartialAreaFlow.
        /// </summary>
        protected virtual void ComputeSystemRationalFlow(GVFInlet inlet, GVFManhole aNode, double thisSysCA)
        {
            if (inlet.SystemIntensity < inlet.ExternalIt)
            {
                if (inlet.InletRunoffMethodType == 0 ||
                    inlet.InletRunoffMethodType == 4)
                {
                    inlet.ExternalFlow = 1.008 * inlet.SystemIntensity * inlet.ExternalCA;
                }
            }

            inlet.SystemRationalFlow = 1.008*inlet.SystemIntensity*thisSysCA + inlet.ExternalFlow;

            if (m_CalOpt.IsNoRationalFlowReduction && inlet.SystemRationalFlow < inlet.PartialAreaFlow)
            {
                inlet.SystemRationalFlow = inlet.PartialAreaFlow;
            }
        }

        /// <summary>
        /// Returns the intercepted fraction for an inflow by dispatching on inlet type and
        /// location. Percentage, full-capture and maximum inlets return the stored
        /// CaptureEfficiency as a fraction, so they reflect the last stored result rather than this
        /// inflow. Head-based curves become depth-capture inlets by overwriting InletType, and
        /// grates on trapezoidal gutters use the ditch methods. An unknown type, or a known type at
        /// a location other than on grade or in sag, returns NaN. Most branches also write gutter
        /// depth and spread.
        /// </summary>
        public virtual double ComputeInletEfficiency(GVFInlet aInlet, double localInflow)
        {
            if (aInlet.aInletMethod == InletMethod.Percentage ||
                    aInlet.aInletMethod == InletMethod.FullCapture)
            {
                // Example: a stored CaptureEfficiency of 60 returns 0.6, whatever localInflow is.
                return aInlet.CaptureEfficiency/100;
            }

            if (aInlet.aInletMethod == InletMethod.Maximun)
            {
                return aInlet.CaptureEfficiency/100;
            }

            if (aInlet.aInletMethod == InletMethod.HeadBasedCurve)
            {
                aInlet.InletType = GVFInlet.DEPTH_CAPTURED_CURVE;
            }

            switch (aInlet.InletType)
            {
                case GVFInlet.GRATE:
                    if (aInlet.InletLoc == InletLoc.OnGrade)
                    {                        
                        if(aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.TrapezoidalGutter)
                        {
                            return getGradeDitchEfficiency(aInlet, localInflow);
                        }

                        return getGradeGrateEfficiency(aInlet, localInflow);
                    }

                    if (aInlet.InletLoc == InletLoc.InSag)
                    {
                        if(aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.TrapezoidalGutter)
                        {
                            return getSagDitchEfficiency(aInlet, localInflow);
                        }

                        return getSagGrateEfficiency(aInlet, localInflow);
                    }

                    break;

                case GVFInlet.CURB:
                    if (aInlet.InletLoc == InletLoc.OnGrade)
                    {
                        return getGradeCurbEfficiency(aInlet, localInflow);
                    }

                    if (aInlet.InletLoc == InletLoc.InSag)
                    {
                        return getSagCurbEfficiency(aInlet, localInflow);
                    }
                    break;

                case GVFInlet.SLOT:
                    if (aInlet.InletLoc == InletLoc.OnGrade)
                    {
                        return getGradeSlotEfficiency(aInlet, localInflow);
                    }

                    if (aInlet.InletLoc == InletLoc.InSag)
                    {
                        return getSagSlotEfficiency(aInlet, localInflow);
                    }
                    break;

                case GVFInlet.DITCH:
                    if (aInlet.InletLoc == InletLoc.OnGrade)
                    {
                        return getGradeDitchEfficiency(aInlet, localInflow);
                    }

                    if (aInlet.InletLoc == InletLoc.InSag)
                    {
                        return getSagDitchEfficiency(aInlet, localInflow);
                    }
                    break;

                case GVFInlet.COMBO:
                    if (aInlet.InletLoc == InletLoc.OnGrade)
                    {
                        return getGradeCombEfficiency(aInlet, localInflow);
                    }

                    if (aInlet.InletLoc == InletLoc.InSag)
                    {
                        return getSagCombEfficiency(aInlet, localInflow);
                    }

                    break;

                case GVFInlet.INFLOW_CAPTURED_CURVE:
                    return getInFlowCapturedCurveEfficiency(ref aInlet, localInflow);

                case GVFInlet.DEPTH_CAPTURED_CURVE:
                    return getDepthCapturedCurveEfficiency(ref aInlet, localInflow);

                case GVFInlet.GRATING_UK:
                    if (aInlet.InletLoc == InletLoc.OnGrade)
                    {
                        return getGradeGratingUKEfficiency(aInlet, localInflow);
                    }

                    if (aInlet.InletLoc == InletLoc.InSag)
                    {
                        return getSagGratingUKEfficiency(aInlet, localInflow);
                    }
                    break;

                case GVFInlet.KERB_UK:
                    if (aInlet.InletLoc == InletLoc.OnGrade)
                    {
                        return getGradeKerbUKEfficiency(aInlet, localInflow);
                    }

                    if (aInlet.InletLoc == InletLoc.InSag)
                    {
                        return getSagKerbUKEfficiency(aInlet, localInflow);
                    }
                    break;
            }

            return double.NaN;
        }

        /// <summary>
        /// Factory that a derived class can override to supply its own inlet type.
        /// </summary>
        protected virtual GVFInlet NewInlet()
        {
            return new GVFInlet();
        }

        #region helper methods

        /// <summary>
        /// Builds the bracket for the bisection over trial flows, using a function tied to the
        /// design spread. The search starts between 0.0035 and 200, or 10000 for trapezoidal
        /// gutters. If that throws, it retries once with an upper limit 1000 times larger (200000,
        /// or 10000000 for trapezoids) and different search settings. A second failure propagates
        /// to CalculateCapacity, which records NaN.
        /// </summary>
        private ZeroBracket BracketDesignSpread(double designSpread_Ft, GVFInlet aGVFInlet)
        {
            CapacityAtDesignSpreadFunction func = new CapacityAtDesignSpreadFunction(designSpread_Ft, aGVFInlet, m_CalOpt);
            ZeroBracket aZeroBracket = new ZeroBracket(func);

            double xMin = 0.0035;
            double xMax = 200;
            if (aGVFInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.TrapezoidalGutter)
            { xMax = xMax * 50; }

            //Determine the search range first.
            try
            {
                aZeroBracket.AssignMinMaxAbsMin(xMin, xMax, 0.0005, 10);
            }
            catch
            {
                // Widen the search range when the first bracket fails.
                aZeroBracket.AssignMinMaxAbsMin(xMin, xMax * 1000, 0.001, 50);
            }
            return aZeroBracket;
        }

        /// <summary>
        /// Returns the flow found by bisection to a tolerance of 1e-3 and also stores it in
        /// InletCapacity, which CalculateCapacity then overwrites with the intercepted share. A
        /// trapezoidal gutter whose design spread does not exceed the ditch bottom width throws
        /// first; for example, spread 4 with bottom width 4.
        /// </summary>
        private double CalculateCapacityAtDesignSpread(double designSpread_Ft, GVFInlet aGVFInlet)
        {
            if (aGVFInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.TrapezoidalGutter &&
                    designSpread_Ft <= aGVFInlet.InterceptGutter.DitchBottomWidth)
            {
                throw new Exception("MaximumSpreadLessThanDitchBottomWidth");
            }

            //Find the zero
            RootFindBisect aBisect = new RootFindBisect();
            aGVFInlet.InletCapacity = aBisect.Solve(BracketDesignSpread(designSpread_Ft, aGVFInlet), 1e-3);
           
            return aGVFInlet.InletCapacity;
        }
        #endregion

        /// <summary>
        /// Read access to the same options object, used by the UK grating methods and available to
        /// derived classes.
        /// </summary>
        protected GVFCalOptions CalcOptions
        {
            get
            {
                return m_CalOpt;
            }
        }
    }
}
