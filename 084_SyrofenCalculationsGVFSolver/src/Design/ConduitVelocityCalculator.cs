/*
 * Computes the velocity, normal depth, flow area, hydraulic radius and tractive stress of a
 * GVFConduit, choosing the geometry code by its ConduitShape. CalculateVelocity first calls
 * IsDischargeExceedCapacity, which builds a ConduitCapacityCalculator on the stored network. If
 * the conduit is over capacity or its slope is not positive, velocity is discharge per barrel over
 * the full area. Otherwise the normal depth is solved through the shape's section object, and the
 * discharge per barrel is divided by the flow area at that depth. Each geometric helper reads
 * dimensions from the conduit's DesignedSectionData when it is present and falls back to the
 * dimensions on ConduitSection when it is null. The ellipse and pipe-arch cases write designed
 * dimensions onto the shared ConduitSection object, so that object keeps them for later calls.
 */
using System;
using Syrofen.Domain.StormSewer;
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.Calculations.GVFSolver.Design
{
    /// <summary>
    /// This class calculates the velocity of a conduit based on: discharge, conduit slope, full flow capacity, and hydraulic and performance constraints
    /// </summary>
    public class ConduitVelocityCalculator
    {
        /// <summary>
        /// Network passed to each ConduitCapacityCalculator that IsDischargeExceedCapacity creates;
        /// no other member of this class reads it.
        /// </summary>
        private GVFNetwork network;

        /// <summary>
        /// Only stores the network reference. Nothing is computed here, and no per-conduit result
        /// is kept on the instance between calls.
        /// </summary>
        public ConduitVelocityCalculator(GVFNetwork network)
        {
            this.network = network;
        }

        /// <summary>
        /// Calculates the velocity of the conduit analytically given discharge, number of barrels, uniform flow section and conduit slope.
        /// This does NOT consider the capacity costraint and hydraulic performace constraint, which can cause the flow in the pipe to be controlled by headwater. 
        /// </summary>
        /// <param name="conduit"></param>
        /// <returns></returns>
        public double CalculateVelocity(GVFConduit conduit)
        {
            double dischargePerBarrel = conduit.Discharge / conduit.NumOfBarres;

            //consider the 4 cases of pipe with unlimited, limited capacity, pressurized flow and negative slope.
            bool dischargeTolargeForFlowRegime = IsDischargeExceedCapacity(conduit);

            //if the discharge exceeds capacity behave same as pressured flow
            if (dischargeTolargeForFlowRegime)
            {
                // Over-capacity, flat or adverse-slope branch: velocity is discharge per barrel
                // over the full cross-section area, with no depth solve. Example: Discharge 30,
                // NumOfBarres 2 and full area 7.5 give 15 / 7.5 = 2.0.
                return VelocityFullGivenDischarge(conduit);
            }

            // Reached only when the slope is positive and the discharge does not exceed the
            // designed capacity. The normal depth is solved at the conduit slope, and the
            // discharge per barrel is divided by the flow area at that depth.
            return VelocityGivenDischarge(conduit);
        }

        /// <summary>
        /// Returns true when the slope is zero or negative, without computing any capacity, so
        /// CalculateVelocity treats such conduits as flowing full. Otherwise it compares the
        /// conduit's total Discharge with the designed capacity returned by
        /// ConduitCapacityCalculator.
        /// </summary>
        public bool IsDischargeExceedCapacity(GVFConduit conduit)
        {
            // The slope test comes before the capacity call, so the capacity calculator is never
            // asked for a capacity at a zero or negative slope.
            if (conduit.ConduitSlope <= 0)
            {
                return true;
            }

            // A fresh calculator is built on every call. It shares this instance's network and
            // holds no state from earlier calls.
            ConduitCapacityCalculator capCalculator = new ConduitCapacityCalculator(this.network);
            // Capacity is evaluated for the designed section data, which may be null. The third
            // argument is passed as false, and its effect is defined inside
            // ConduitCapacityCalculator.
            double qcap = capCalculator.DesignedConduitCapacity(conduit, conduit.DesignedSectionData, false);
            // Strict comparison: a discharge exactly equal to capacity counts as within capacity
            // and takes the normal-depth path. Example: qcap 12.0 with Discharge 12.0 returns
            // false, while Discharge 12.01 returns true.
            return conduit.Discharge > qcap;
        }
        /// <summary>
        /// Calculate the traction stress moving along the sewer. If the velocity along the pipe is high,
        /// the traction stress will be high too. This could be used to determine if the pipe will be eroded.
        /// </summary>
        /// <param name="conduit">The conduit to be observed</param>
        /// <param name="depth">depth of water along the sewer</param>
        /// <param name="slope">slope of the sewer</param>
        /// <returns></returns>
        public double CalculateTractiveStress(GVFConduit conduit, double depth, double slope)
        {
            // Water density of 1000 is combined below with g = 9.8 to give a unit weight in SI
            // units.
            double densityOfWater = 1000;

            //units coversion : 1 lb/sq feet = 47.88026 Pa
            double hydraulicRadius = CalculateHydraulicRadius(conduit, depth);

            // The 0.3048 metres-per-foot factor takes the hydraulic radius as feet, so density × g
            // × R × S comes out in pascals before dividing by 47.88026. Example: R = 0.5 and slope
            // 0.01 give 1000 × 9.8 × 0.3048 × 0.5 × 0.01 = 14.935, and 14.935 / 47.88026 ≈ 0.312.
            // A shape without a case in CalculateHydraulicRadius gives R = 0 and so zero stress.
            double tractiveStress = densityOfWater * 9.8 * 0.3048 * hydraulicRadius * slope / 47.88026;

            return tractiveStress;
        }

        #region Private
        /// <summary>
        /// Solves the depth in one barrel at the conduit's own slope. It dispatches on ConduitShape
        /// to the matching section class's CalculateDepth. ConduitSection must be an instance of
        /// the class that matches the shape, or the cast throws InvalidCastException. Shapes
        /// without a case, including Undefined, return 0 rather than throwing.
        /// </summary>
        public double CalculateNormalDepth(GVFConduit conduit, double dischargeInOneBarrel)
        {
            ConduitSectionData conduitSectionDataValue = conduit.DesignedSectionData;
            // Rise and Span of the base designed data seed the dimensions. The cases below replace
            // them from the section object only when no designed data exists, so designed
            // dimensions always take precedence.
            double rise = 0, span = 0;
            if (conduitSectionDataValue != null)
            {
                rise = conduitSectionDataValue.Rise;
                span = conduitSectionDataValue.Span;
            }

            // Parameter order differs between section classes. The box takes rise before
            // roughness, modified basket handle takes rise then span after the slope, and the
            // ellipse takes span before rise. Check each signature when adding or changing a case.
            switch (conduit.ConduitShape)
            {
                case ConduitShapeEnum.BasketHandleConduitType:
                    //fill in the incomplete input with the data from the conduit shape: tableBasedSection. 
                    if (conduitSectionDataValue == null)
                    {
                        // Basket handle is scaled by rise alone, so only rise falls back to the
                        // section; span is not passed.
                        rise = ((BasketHandleTableBasedSection)conduit.ConduitSection).Rise;
                    }
                    // Roughness, kinematic viscosity and friction method are always taken from the
                    // section object, even when the dimensions come from the designed data.
                    return ((BasketHandleTableBasedSection)conduit.ConduitSection).CalculateDepth(conduit.ConduitSection.Roughness,
                        conduit.ConduitSlope, rise, dischargeInOneBarrel, conduit.ConduitSection.KinematicViscosity,
                        conduit.ConduitSection.FrictionMethod);
                case ConduitShapeEnum.BoxConduitType:
                    if (conduitSectionDataValue == null)
                    {
                        // The box needs both dimensions, so rise and span fall back to the section
                        // together.
                        rise = ((BoxSection)conduit.ConduitSection).Rise;
                        span = ((BoxSection)conduit.ConduitSection).Span;
                    }
                    // Rise is the first argument here, ahead of roughness, unlike the table-based
                    // shapes.
                    return ((BoxSection)conduit.ConduitSection).CalculateDepth(rise, conduit.ConduitSection.Roughness,
                        conduit.ConduitSlope, span, dischargeInOneBarrel, conduit.ConduitSection.KinematicViscosity, conduit.ConduitSection.FrictionMethod);
                case ConduitShapeEnum.CatenaryConduitType:
                    if (conduitSectionDataValue == null)
                    {
                        // Like the other arch and table-based shapes, the catenary case needs only
                        // rise.
                        rise = ((CatenaryArchTableBasedSection)conduit.ConduitSection).Rise;
                    }
                    // Depth is solved from roughness, slope, rise and the discharge for one
                    // barrel.
                    return ((CatenaryArchTableBasedSection)conduit.ConduitSection).CalculateDepth(conduit.ConduitSection.Roughness,
                        conduit.ConduitSlope, rise, dischargeInOneBarrel, conduit.ConduitSection.KinematicViscosity,
                        conduit.ConduitSection.FrictionMethod);
                case ConduitShapeEnum.CircularConduitType:
                    double diameter;
                    if (conduitSectionDataValue != null)
                    {
                        // The circular case casts the designed data to CircularSectionData and
                        // reads its Diameter. A designed record of another type on a circular
                        // conduit makes this cast throw.
                        diameter = ((CircularSectionData)conduitSectionDataValue).Diameter;
                    }
                    else
                    {
                        // Without designed data, the diameter stored on the CircularSection itself
                        // is used.
                        diameter = ((CircularSection)conduit.ConduitSection).Diameter;
                    }
                    // Circular depth is solved from the diameter, not from the seeded rise or
                    // span.
                    return ((CircularSection)conduit.ConduitSection).CalculateDepth(conduit.ConduitSection.Roughness,
                        conduit.ConduitSlope, diameter, dischargeInOneBarrel, conduit.ConduitSection.KinematicViscosity,
                        conduit.ConduitSection.FrictionMethod);
                case ConduitShapeEnum.EggConduitType:
                    if (conduitSectionDataValue == null)
                    {
                        // The egg case, like the other table-based shapes, falls back only on
                        // rise.
                        rise = ((EggTableBasedSection)conduit.ConduitSection).Rise;
                    }
                    return ((EggTableBasedSection)conduit.ConduitSection).CalculateDepth(conduit.ConduitSection.Roughness,
                        conduit.ConduitSlope, rise, dischargeInOneBarrel, conduit.ConduitSection.KinematicViscosity,
                        conduit.ConduitSection.FrictionMethod);
                case ConduitShapeEnum.EllipseConduitType:         
                    // When designed data exists, its rise and span are written onto the shared
                    // EllipseSection. The section keeps them after this call, so later reads of
                    // the section's own Rise and Span return the designed values.
                    if (conduitSectionDataValue != null)
                    {
                        ((EllipseSection)conduit.ConduitSection).Rise = ((EllipticalSectionData)conduitSectionDataValue).Rise;
                        ((EllipseSection)conduit.ConduitSection).Span = ((EllipticalSectionData)conduitSectionDataValue).Span;
                        rise = ((EllipticalSectionData)conduitSectionDataValue).Rise;
                        span = ((EllipticalSectionData)conduitSectionDataValue).Span;
                    }
                    else
                    {
                        // Without designed data, both dimensions come from the ellipse section as
                        // it currently stands, which may already hold values written by an earlier
                        // call.
                        rise = ((EllipseSection)conduit.ConduitSection).Rise;
                        span = ((EllipseSection)conduit.ConduitSection).Span;
                    }

                    // The coefficient tables are sampled in 1000 steps, and v_range = 0.01 selects
                    // the bottom and top one percent of those steps.
                    double v_range = 0.01;
                    int v_range_length = 1000;
                    // Bottom window: steps 0 to (int)(1000 × 0.01) = 10, covering the lowest one
                    // percent.
                    double[] v_range_values = ((EllipseSection)conduit.ConduitSection).CalculateCoefficientsWithinRange(rise, span, 0, (int)(v_range_length * v_range), v_range_length);
                    // Full table over all 1000 steps from the same rise and span.
                    double[] v_heigh_values = ((EllipseSection)conduit.ConduitSection).CalculateCoefficients(rise, span, v_range_length);
                    // Top window: from (int)(1000 × (1 − 0.01)), near step 990, up to step 1000.
                    double[] v_range_values2 = ((EllipseSection)conduit.ConduitSection).CalculateCoefficientsWithinRange(rise, span, (int)(v_range_length * (1 -v_range)), v_range_length, v_range_length);
                    // All three tables are rebuilt on every call before the solve. The ellipse
                    // solver receives span before rise, and it also receives v_range and the three
                    // arrays.
                    return ((EllipseSection)conduit.ConduitSection).CalculateDepth(conduit.ConduitSection.Roughness,
                        conduit.ConduitSlope, span, rise, dischargeInOneBarrel, conduit.ConduitSection.KinematicViscosity, v_range,v_range_values,v_heigh_values,v_range_values2,
                        conduit.ConduitSection.FrictionMethod);                 
                case ConduitShapeEnum.GothicConduitType: 
                    if (conduitSectionDataValue == null)
                    {
                        // The gothic case falls back on rise only when there is no designed data.
                        rise = ((GothicTableBasedSection)conduit.ConduitSection).Rise;
                    }
                    // Same argument order as the other table-based shapes: roughness, slope, rise,
                    // discharge, viscosity, method.
                    return ((GothicTableBasedSection)conduit.ConduitSection).CalculateDepth(conduit.ConduitSection.Roughness,
                        conduit.ConduitSlope, rise, dischargeInOneBarrel, conduit.ConduitSection.KinematicViscosity,
                        conduit.ConduitSection.FrictionMethod);
                case ConduitShapeEnum.HorseshoeConduitType:
                    if (conduitSectionDataValue == null)
                    {
                        // The horseshoe case is scaled by rise alone, like the gothic and egg
                        // cases.
                        rise = ((HorseshoeTableBasedSection)conduit.ConduitSection).Rise;
                    }
                    return ((HorseshoeTableBasedSection)conduit.ConduitSection).CalculateDepth(conduit.ConduitSection.Roughness,
                        conduit.ConduitSlope, rise, dischargeInOneBarrel, conduit.ConduitSection.KinematicViscosity,
                        conduit.ConduitSection.FrictionMethod);
                case ConduitShapeEnum.IrregularClosedSectionType:
                    // Irregular sections have no fallback to the section object. Widths and
                    // elevations come only from DesignedSectionData, which must be a non-null
                    // IrregularClosedSectionData, or the cast or member access throws.
                    return ((IrregularClosedSection)conduit.ConduitSection).CalculateDepth(conduit.ConduitSection.Roughness,
                        conduit.ConduitSlope, ((IrregularClosedSectionData)conduitSectionDataValue).Widths, ((IrregularClosedSectionData)conduitSectionDataValue).Elevations, dischargeInOneBarrel, conduit.ConduitSection.KinematicViscosity,
                        conduit.ConduitSection.FrictionMethod);
                case ConduitShapeEnum.ModBasketHandleConduitType:
                    if (conduitSectionDataValue == null)
                    {
                        // Modified basket handle needs both dimensions, so both fall back
                        // together.
                        rise = ((ModifiedBasketHandleSection)conduit.ConduitSection).Rise;
                        span = ((ModifiedBasketHandleSection)conduit.ConduitSection).Span;
                    }
                    // Rise then span follow the slope here, unlike the box case, which puts rise
                    // first.
                    return ((ModifiedBasketHandleSection)conduit.ConduitSection).CalculateDepth(conduit.ConduitSection.Roughness,
                        conduit.ConduitSlope,  rise,  span, dischargeInOneBarrel, conduit.ConduitSection.KinematicViscosity,
                        conduit.ConduitSection.FrictionMethod);
                case ConduitShapeEnum.PipeArchConduitType:
                    //fill in the incomplete input with the data from the conduit shape: tableBasedSection. 
                    if (conduitSectionDataValue != null)
                    {
                        ((PipeArchSection)conduit.ConduitSection).Span = ((PipeArchSectionData)conduitSectionDataValue).Span;
                        ((PipeArchSection)conduit.ConduitSection).Rise = ((PipeArchSectionData)conduitSectionDataValue).Rise;
                        ((PipeArchSection)conduit.ConduitSection).FullFlowAreaInSqFeet = ((PipeArchSectionData)conduitSectionDataValue).Area;
                        ((PipeArchSection)conduit.ConduitSection).BottomRadiusInFeet = ((PipeArchSectionData)conduitSectionDataValue).BottomRadius;
                        ((PipeArchSection)conduit.ConduitSection).CornerRadiusInFeet = ((PipeArchSectionData)conduitSectionDataValue).CornerRadius;
                        ((PipeArchSection)conduit.ConduitSection).TopRadiusInFeet = ((PipeArchSectionData)conduitSectionDataValue).TopRadius;
                        ((PipeArchSection)conduit.ConduitSection).BottomDistanceInFeet = ((PipeArchSectionData)conduitSectionDataValue).BottomDistance;

                    }                   
                    // CalculateDepth receives no dimensions and reads the geometry stored on the
                    // PipeArchSection. The unnumbered block above overwrites span, rise, full
                    // area, bottom, corner and top radii and bottom distance with the designed
                    // values when designed data exists. Without designed data, the section's
                    // earlier values stand.
                    return ((PipeArchSection)conduit.ConduitSection).CalculateDepth(conduit.ConduitSection.Roughness, conduit.ConduitSlope, dischargeInOneBarrel,
                        conduit.ConduitSection.KinematicViscosity, conduit.ConduitSection.FrictionMethod);
                case ConduitShapeEnum.SemiCircularConduitType:
                    if (conduitSectionDataValue == null)
                    {
                        // The semicircular case falls back on rise only.
                        rise = ((SemiCircularTableBasedSection)conduit.ConduitSection).Rise;
                    }
                    return ((SemiCircularTableBasedSection)conduit.ConduitSection).CalculateDepth(conduit.ConduitSection.Roughness,
                        conduit.ConduitSlope, rise, dischargeInOneBarrel, conduit.ConduitSection.KinematicViscosity,
                        conduit.ConduitSection.FrictionMethod);
                case ConduitShapeEnum.SemiEllipseConduitType:
                    if (conduitSectionDataValue == null)
                    {
                        // The semi-elliptical case likewise uses rise alone.
                        rise = ((SemiEllipticalTableBasedSection)conduit.ConduitSection).Rise;
                    }
                    return ((SemiEllipticalTableBasedSection)conduit.ConduitSection).CalculateDepth(conduit.ConduitSection.Roughness,
                        conduit.ConduitSlope, rise, dischargeInOneBarrel, conduit.ConduitSection.KinematicViscosity,
                        conduit.ConduitSection.FrictionMethod);
                default:
                    // Unlisted shapes, including Undefined, give depth 0. CalculateFlowArea then
                    // also returns 0 for them, and VelocityGivenDischarge divides by that area.
                    return 0;
            }
        }

        /// <summary>
        /// calculateNormalDepthGiveSlope is for checking the headwater flowdepth
        /// </summary>
        /// <param name="conduit"></param>
        /// <param name="dischargeInOneBarrel"></param>
        /// <param name="slope"></param>
        /// <returns></returns>
        public double CalculateNormalDepthGivenSlope(GVFConduit conduit, double dischargeInOneBarrel, double slope)
        {
            // Follows CalculateNormalDepth case for case, but every CalculateDepth call receives
            // the slope argument instead of conduit.ConduitSlope, so a depth can be solved for a
            // slope other than the pipe's. Changes to a shape case in one method need the same
            // change in the other.
            ConduitSectionData conduitSectionDataValue = conduit.DesignedSectionData;
            double rise = 0, span = 0;
            if (conduitSectionDataValue != null)
            {
                rise = conduitSectionDataValue.Rise;
                span = conduitSectionDataValue.Span;
            }

            // Dispatch, casts and fallbacks match CalculateNormalDepth. The ellipse and pipe-arch
            // writes onto the shared section object also happen here.
            switch (conduit.ConduitShape)
            {
                case ConduitShapeEnum.BasketHandleConduitType:
                    //fill in the incomplete input with the data from the conduit shape: tableBasedSection. 
                    if (conduitSectionDataValue == null)
                    {
                        rise = ((BasketHandleTableBasedSection)conduit.ConduitSection).Rise;
                    }                    
                    // The basket handle receives the caller's slope together with rise.
                    return ((BasketHandleTableBasedSection)conduit.ConduitSection).CalculateDepth(conduit.ConduitSection.Roughness,
                        slope, rise, dischargeInOneBarrel, conduit.ConduitSection.KinematicViscosity,
                        conduit.ConduitSection.FrictionMethod);
                case ConduitShapeEnum.BoxConduitType:
                    if (conduitSectionDataValue == null)
                    {
                        rise = ((BoxSection)conduit.ConduitSection).Rise;
                        span = ((BoxSection)conduit.ConduitSection).Span;
                    }
                    // The box again takes rise before roughness, and the caller's slope sits
                    // between roughness and span.
                    return ((BoxSection)conduit.ConduitSection).CalculateDepth(rise, conduit.ConduitSection.Roughness,
                        slope, span, dischargeInOneBarrel, conduit.ConduitSection.KinematicViscosity, conduit.ConduitSection.FrictionMethod);
                case ConduitShapeEnum.CatenaryConduitType:
                    if (conduitSectionDataValue == null)
                    {
                        rise = ((CatenaryArchTableBasedSection)conduit.ConduitSection).Rise;
                    }
                    return ((CatenaryArchTableBasedSection)conduit.ConduitSection).CalculateDepth(conduit.ConduitSection.Roughness,
                        slope, rise, dischargeInOneBarrel, conduit.ConduitSection.KinematicViscosity,
                        conduit.ConduitSection.FrictionMethod);
                case ConduitShapeEnum.CircularConduitType:
                    double diameter;
                    if (conduitSectionDataValue != null)
                    {
                        // The designed data must be a CircularSectionData for this cast to
                        // succeed.
                        diameter = ((CircularSectionData)conduitSectionDataValue).Diameter;
                    }
                    else
                    {
                        diameter = ((CircularSection)conduit.ConduitSection).Diameter;
                    }
                    // Circular depth at the given slope uses the same diameter sourcing as the
                    // conduit-slope version.
                    return ((CircularSection)conduit.ConduitSection).CalculateDepth(conduit.ConduitSection.Roughness,
                        slope, diameter, dischargeInOneBarrel, conduit.ConduitSection.KinematicViscosity, conduit.ConduitSection.FrictionMethod);
                case ConduitShapeEnum.EggConduitType:
                    if (conduitSectionDataValue == null)
                    {
                        rise = ((EggTableBasedSection)conduit.ConduitSection).Rise;
                    }
                    return ((EggTableBasedSection)conduit.ConduitSection).CalculateDepth(conduit.ConduitSection.Roughness,
                        slope, rise, dischargeInOneBarrel, conduit.ConduitSection.KinematicViscosity,
                        conduit.ConduitSection.FrictionMethod);
                case ConduitShapeEnum.EllipseConduitType:
                    // Designed rise and span are copied onto the shared EllipseSection here too,
                    // so this method also changes the section that later calls read.
                    if (conduitSectionDataValue != null)
                    {
                        ((EllipseSection)conduit.ConduitSection).Rise = ((EllipticalSectionData)conduitSectionDataValue).Rise;
                        ((EllipseSection)conduit.ConduitSection).Span = ((EllipticalSectionData)conduitSectionDataValue).Span;
                        rise = ((EllipticalSectionData)conduitSectionDataValue).Rise;
                        span = ((EllipticalSectionData)conduitSectionDataValue).Span;
                    }
                    else
                    {
                        rise = ((EllipseSection)conduit.ConduitSection).Rise;
                        span = ((EllipseSection)conduit.ConduitSection).Span;

                    }
                    // The same 1000-step tables and one-percent bottom and top windows are built
                    // as in CalculateNormalDepth, recomputed on every call.
                    double v_range = 0.01;
                    int v_range_length = 1000;
                    double[] v_range_values = ((EllipseSection)conduit.ConduitSection).CalculateCoefficientsWithinRange(rise, span, 0, (int)(v_range_length * v_range), v_range_length);
                    double[] v_heigh_values = ((EllipseSection)conduit.ConduitSection).CalculateCoefficients(rise, span, v_range_length);
                    double[] v_range_values2 = ((EllipseSection)conduit.ConduitSection).CalculateCoefficientsWithinRange(rise, span, (int)(v_range_length * (1 - v_range)), v_range_length, v_range_length);
                    // Span precedes rise in the ellipse solver call, and the caller's slope
                    // replaces the conduit slope.
                    return ((EllipseSection)conduit.ConduitSection).CalculateDepth(conduit.ConduitSection.Roughness,
                        slope, span, rise, dischargeInOneBarrel, conduit.ConduitSection.KinematicViscosity, v_range, v_range_values, v_heigh_values, v_range_values2,
                        conduit.ConduitSection.FrictionMethod);
                case ConduitShapeEnum.GothicConduitType:
                    if (conduitSectionDataValue == null)
                    {
                        rise = ((GothicTableBasedSection)conduit.ConduitSection).Rise;
                    }
                    return ((GothicTableBasedSection)conduit.ConduitSection).CalculateDepth(conduit.ConduitSection.Roughness,
                        slope, rise, dischargeInOneBarrel, conduit.ConduitSection.KinematicViscosity,
                        conduit.ConduitSection.FrictionMethod);
                case ConduitShapeEnum.HorseshoeConduitType:
                    if (conduitSectionDataValue == null)
                    {
                        rise = ((HorseshoeTableBasedSection)conduit.ConduitSection).Rise;
                    }
                    return ((HorseshoeTableBasedSection)conduit.ConduitSection).CalculateDepth(conduit.ConduitSection.Roughness,
                        slope, rise, dischargeInOneBarrel, conduit.ConduitSection.KinematicViscosity,
                        conduit.ConduitSection.FrictionMethod);
                case ConduitShapeEnum.IrregularClosedSectionType:
                    // Widths and elevations again come only from designed data, and a null
                    // DesignedSectionData throws.
                    return ((IrregularClosedSection)conduit.ConduitSection).CalculateDepth(conduit.ConduitSection.Roughness,
                        slope, ((IrregularClosedSectionData)conduitSectionDataValue).Widths, ((IrregularClosedSectionData)conduitSectionDataValue).Elevations, dischargeInOneBarrel, conduit.ConduitSection.KinematicViscosity,
                        conduit.ConduitSection.FrictionMethod);
                case ConduitShapeEnum.ModBasketHandleConduitType:
                    if (conduitSectionDataValue == null)
                    {
                        rise = ((ModifiedBasketHandleSection)conduit.ConduitSection).Rise;
                        span = ((ModifiedBasketHandleSection)conduit.ConduitSection).Span;
                    }
                    // Rise then span after the slope, as in the conduit-slope version.
                    return ((ModifiedBasketHandleSection)conduit.ConduitSection).CalculateDepth(conduit.ConduitSection.Roughness,
                        slope, rise, span, dischargeInOneBarrel, conduit.ConduitSection.KinematicViscosity,
                        conduit.ConduitSection.FrictionMethod);
                case ConduitShapeEnum.PipeArchConduitType:
                    //fill in the incomplete input with the data from the conduit shape: tableBasedSection. 
                    if (conduitSectionDataValue != null)
                    {
                        ((PipeArchSection)conduit.ConduitSection).Span = ((PipeArchSectionData)conduitSectionDataValue).Span;
                        ((PipeArchSection)conduit.ConduitSection).Rise = ((PipeArchSectionData)conduitSectionDataValue).Rise;
                        ((PipeArchSection)conduit.ConduitSection).FullFlowAreaInSqFeet = ((PipeArchSectionData)conduitSectionDataValue).Area;
                        ((PipeArchSection)conduit.ConduitSection).BottomRadiusInFeet = ((PipeArchSectionData)conduitSectionDataValue).BottomRadius;
                        ((PipeArchSection)conduit.ConduitSection).CornerRadiusInFeet = ((PipeArchSectionData)conduitSectionDataValue).CornerRadius;
                        ((PipeArchSection)conduit.ConduitSection).TopRadiusInFeet = ((PipeArchSectionData)conduitSectionDataValue).TopRadius;
                        ((PipeArchSection)conduit.ConduitSection).BottomDistanceInFeet = ((PipeArchSectionData)conduitSectionDataValue).BottomDistance;
                    }                    
                    // The depth is solved from geometry stored on the section, overwritten from
                    // designed data only when that data exists.
                    return ((PipeArchSection)conduit.ConduitSection).CalculateDepth(conduit.ConduitSection.Roughness, slope, dischargeInOneBarrel,
                        conduit.ConduitSection.KinematicViscosity, conduit.ConduitSection.FrictionMethod);
                case ConduitShapeEnum.SemiCircularConduitType:
                    if (conduitSectionDataValue == null)
                    {
                        rise = ((SemiCircularTableBasedSection)conduit.ConduitSection).Rise;
                    }
                    return ((SemiCircularTableBasedSection)conduit.ConduitSection).CalculateDepth(conduit.ConduitSection.Roughness,
                        slope, rise, dischargeInOneBarrel, conduit.ConduitSection.KinematicViscosity,
                        conduit.ConduitSection.FrictionMethod);
                case ConduitShapeEnum.SemiEllipseConduitType:
                    if (conduitSectionDataValue == null)
                    {
                        rise = ((SemiEllipticalTableBasedSection)conduit.ConduitSection).Rise;
                    }
                    return ((SemiEllipticalTableBasedSection)conduit.ConduitSection).CalculateDepth(conduit.ConduitSection.Roughness,
                        slope, rise, dischargeInOneBarrel, conduit.ConduitSection.KinematicViscosity,
                        conduit.ConduitSection.FrictionMethod);
                default:
                    // Unlisted shapes return 0 for any slope.
                    return 0;
            }
        }

        /// <summary>
        /// Velocity of a barrel running full: discharge per barrel over the full cross-section
        /// area, whatever the actual depth. Only CalculateVelocity calls it, for conduits over
        /// capacity or with a slope that is not positive.
        /// </summary>
        private double VelocityFullGivenDischarge(GVFConduit conduit)
        {
            // Discharge is split evenly over the barrels, as in VelocityGivenDischarge.
            double dischargePerBarrel = conduit.Discharge / conduit.NumOfBarres;
            double wettedArea;

            //check if the sectionData is not null, if is null fill it with the section shape.
            if (conduit.DesignedSectionData != null)
            {
                // The designed data's Area takes precedence over the area the section computes
                // from its own dimensions.
                wettedArea = conduit.DesignedSectionData.Area;
            }
          
            else
            {
                // Without designed data, the section's ComputeFullArea supplies the full-flow area
                // from the dimensions it currently holds.
                wettedArea = conduit.ConduitSection.ComputeFullArea();
            }

            // Example: Discharge 30 over 2 barrels with area 7.5 gives 15 / 7.5 = 2.0. Because
            // this is double division, a zero area gives infinity for positive discharge and NaN
            // for zero discharge.
            double velocity = (dischargePerBarrel) / wettedArea;
            return velocity;
        }

        /// <summary>
        /// Free-surface velocity of one barrel: q / A(yn), where yn is the normal depth at the
        /// conduit slope. This is the path CalculateVelocity takes when the discharge is within
        /// capacity.
        /// </summary>
        private double VelocityGivenDischarge(GVFConduit conduit)
        {
           
            // Discharge is split evenly over the barrels before any geometry is evaluated, so
            // depth and area refer to a single barrel.
            double q = conduit.Discharge / conduit.NumOfBarres;
            ConduitSectionData wettedArea = conduit.DesignedSectionData;
           
            // A discharge per barrel below 1E-6, including zero and negative values, is treated as
            // no flow and returns 0 without solving a depth.
            if (q < 1E-6)
            {
                return 0.0;
            }
            else if (q * conduit.ConduitSlope < 0.0)
            {
                // A positive discharge on a negative slope also returns 0 without a depth solve.
                return 0.0;
            }
            else
            {
                // The depth is solved at the conduit's own slope. During this call the ellipse and
                // pipe-arch cases may write designed dimensions onto the section object.
                double depth = CalculateNormalDepth(conduit, q);
                
                // The same depth drives the area lookup, and both methods prefer
                // DesignedSectionData, so depth and area use matching dimensions. Example: q 4.0
                // and area 2.5 at the normal depth give 1.6.
                double flowArea = CalculateFlowArea(conduit, depth);
                return q / flowArea;
            }
        }

        /// <summary>
        /// Wetted area of one barrel at a given depth, dispatched on ConduitShape like the depth
        /// solvers. Most cases cast DesignedSectionData to the shape's own SectionData subtype, so
        /// a record of the wrong type throws InvalidCastException. The circular case reads only the
        /// base Rise.
        /// </summary>
        private double CalculateFlowArea(GVFConduit conduit, double depth)
        {
            double flowArea;
            ConduitSectionData conduitSectionDataValue = conduit.DesignedSectionData;
            switch (conduit.ConduitShape)
            {
                case ConduitShapeEnum.BasketHandleConduitType:
                    // Each case casts ConduitSection to the class for its shape before reading its
                    // dimensions.
                    BasketHandleTableBasedSection basketHandle = (BasketHandleTableBasedSection)conduit.ConduitSection;

                    double riseBasket;
                    if (conduitSectionDataValue != null)
                    {
                        // With designed data present, rise must come from a
                        // BasketHandleSectionData.
                        riseBasket = ((BasketHandleSectionData)conduit.DesignedSectionData).Rise;
                    }
                    else
                    {
                        riseBasket = ((BasketHandleTableBasedSection)conduit.ConduitSection).Rise;
                    }
                    
                    // Table-based sections take (rise, depth) in that order.
                    flowArea = basketHandle.CalculateFlowArea(riseBasket, depth);

                    break;
                case ConduitShapeEnum.BoxConduitType:
                    BoxSection box = (BoxSection)conduit.ConduitSection;

                    double spanBox;
                    double riseBox;
                    if (conduitSectionDataValue != null)
                    {
                        // A BoxSectionData supplies both span and rise when present.
                        spanBox = ((BoxSectionData)conduit.DesignedSectionData).Span;

                        riseBox = ((BoxSectionData)conduit.DesignedSectionData).Rise;
                    }
                    else
                    {
                        riseBox = ((BoxSection)conduit.ConduitSection).Rise;

                        spanBox = ((BoxSection)conduit.ConduitSection).Span;
                    }

                    // The box area call takes (depth, rise, span). The wetted-perimeter call in
                    // CalculateHydraulicRadius takes span before rise.
                    flowArea = box.CalculateFlowAreaGivenDepthGivenBottomWidth(depth, riseBox, spanBox);

                    break;
                case ConduitShapeEnum.CatenaryConduitType:
                    CatenaryArchTableBasedSection catenaryArch = (CatenaryArchTableBasedSection)conduit.ConduitSection;

                    double riseCatenaryArch;
                    if (conduitSectionDataValue != null)
                    {
                        riseCatenaryArch = ((CatenarySectionData)conduit.DesignedSectionData).Rise;
                    }
                    else
                    {
                        riseCatenaryArch = ((CatenaryArchTableBasedSection)conduit.ConduitSection).Rise;
                    }
                    // Catenary area uses (rise, depth), like the other table-based shapes.
                    flowArea = catenaryArch.CalculateFlowArea(riseCatenaryArch, depth);

                    break;
                case ConduitShapeEnum.CircularConduitType:
                    CircularSection circular = (CircularSection)conduit.ConduitSection;

                    double diameterCircular;
                    if (conduitSectionDataValue != null)
                    {
                        // Here the circular diameter is read from Rise on either source.
                        diameterCircular = conduit.DesignedSectionData.Rise;
                    }
                    else
                    {
                        diameterCircular = ((CircularSection)conduit.ConduitSection).Rise;
                    }

                    // Depth is first turned into a central angle theta, and the area is then
                    // computed from diameter and theta.
                    double thetaCircular = circular.CalculateTheta(diameterCircular, depth);
                    flowArea = circular.CalculateFlowArea(diameterCircular, thetaCircular);

                    break;
                case ConduitShapeEnum.EggConduitType:

                    EggTableBasedSection egg = (EggTableBasedSection)conduit.ConduitSection;

                    double riseEgg;
                    if (conduitSectionDataValue != null)
                    {
                        riseEgg = ((EggSectionData)conduit.DesignedSectionData).Rise;
                    }
                    else
                    {
                        riseEgg = ((EggTableBasedSection)conduit.ConduitSection).Rise;
                    }
                    // Egg area from rise and depth.
                    flowArea = egg.CalculateFlowArea(riseEgg, depth);

                    break;
                case ConduitShapeEnum.EllipseConduitType:

                    EllipseSection ellipse = (EllipseSection)conduit.ConduitSection;

                    double riseEllipse, spanEllipse;
                    if (conduitSectionDataValue != null)
                    {
                        // The ellipse uses both designed rise and span when present. Unlike the
                        // depth solvers, this method does not write them back onto the section.
                        riseEllipse = ((EllipticalSectionData)conduit.DesignedSectionData).Rise;
                        spanEllipse = ((EllipticalSectionData)conduit.DesignedSectionData).Span;
                    }
                    else
                    {
                        riseEllipse = ((EllipseSection)conduit.ConduitSection).Rise;
                        spanEllipse = ((EllipseSection)conduit.ConduitSection).Span;
                    }

                    // Ellipse area takes (depth, rise, span) and needs no coefficient tables,
                    // unlike the ellipse depth solve.
                    flowArea = ellipse.CalculateFlowAreaGivenDepth(depth, riseEllipse, spanEllipse);
                    break;
                case ConduitShapeEnum.GothicConduitType:
                    GothicTableBasedSection gothic = (GothicTableBasedSection)conduit.ConduitSection;
                    double riseGothic;
                    if (conduitSectionDataValue != null)
                    {
                        riseGothic = ((GothicArchSectionData)conduit.DesignedSectionData).Rise;
                    }
                    else
                    {
                        riseGothic = ((GothicTableBasedSection)conduit.ConduitSection).Rise;
                    }
                    // Gothic area from rise and depth.
                    flowArea = gothic.CalculateFlowArea(riseGothic, depth);

                    break;
                case ConduitShapeEnum.HorseshoeConduitType:
                    HorseshoeTableBasedSection horseshoe = (HorseshoeTableBasedSection)conduit.ConduitSection;
                    double riseHorseshoe;
                    if (conduitSectionDataValue != null)
                    {
                        riseHorseshoe = ((HorseshoeArchSectionData)conduit.DesignedSectionData).Rise;
                    }
                    else
                    {
                        riseHorseshoe = ((HorseshoeTableBasedSection)conduit.ConduitSection).Rise;
                    }
                    // Horseshoe area from rise and depth.
                    flowArea = horseshoe.CalculateFlowArea(riseHorseshoe, depth);

                    break;
                case ConduitShapeEnum.IrregularClosedSectionType:
                    IrregularClosedSection irregularClosedSection = (IrregularClosedSection)conduit.ConduitSection;

                    // Widths and elevations come only from designed data, so a null
                    // DesignedSectionData throws here as in the depth solvers.
                    double[] widths = ((IrregularClosedSectionData)conduit.DesignedSectionData).Widths;
                    double[] elevations = ((IrregularClosedSectionData)conduit.DesignedSectionData).Elevations;

                    // The irregular area takes the two arrays followed by the depth.
                    flowArea = irregularClosedSection.CalculateFlowArea(widths, elevations, depth);
                   
                    break;
                case ConduitShapeEnum.ModBasketHandleConduitType:
                    ModifiedBasketHandleSection modifiedBasketHandle = (ModifiedBasketHandleSection)conduit.ConduitSection;
                    double riseMBH, spanMBH;
                    if (conduitSectionDataValue != null)
                    {
                        riseMBH = ((ModifiedBasketHandleSectionData)conduit.DesignedSectionData).Rise;
                        spanMBH = ((ModifiedBasketHandleSectionData)conduit.DesignedSectionData).Span;
                    }
                   
                    else
                    {
                        riseMBH = ((ModifiedBasketHandleSection)conduit.ConduitSection).Rise;
                        spanMBH = ((ModifiedBasketHandleSection)conduit.ConduitSection).Span;
                    }
                    // Modified basket handle area takes (depth, rise, span), putting depth first,
                    // unlike the table-based shapes.
                    flowArea = modifiedBasketHandle.CalculateFlowArea(depth, riseMBH, spanMBH);
                    break;
                case ConduitShapeEnum.PipeArchConduitType:
                    PipeArchSection pipeArch = (PipeArchSection)conduit.ConduitSection;
                    if (conduitSectionDataValue != null)
                    {
                        // Designed pipe-arch geometry is copied onto the shared section before the
                        // area call, as in the depth solve, so area and depth use the same
                        // geometry.
                        pipeArch.Span = ((PipeArchSectionData)conduit.DesignedSectionData).Span;
                        pipeArch.Rise = ((PipeArchSectionData)conduit.DesignedSectionData).Rise;
                        pipeArch.FullFlowAreaInSqFeet = ((PipeArchSectionData)conduit.DesignedSectionData).Area;
                        pipeArch.BottomRadiusInFeet = ((PipeArchSectionData)conduit.DesignedSectionData).BottomRadius;
                        pipeArch.CornerRadiusInFeet = ((PipeArchSectionData)conduit.DesignedSectionData).CornerRadius;
                        pipeArch.TopRadiusInFeet = ((PipeArchSectionData)conduit.DesignedSectionData).TopRadius;
                        pipeArch.BottomDistanceInFeet = ((PipeArchSectionData)conduit.DesignedSectionData).BottomDistance;
                    }
                    double areaFull, wpFull;
                    // The call fills three out values, and the second one becomes the returned
                    // flow area.
                    pipeArch.CalculateAREAAndWPGivenDepth(depth, out areaFull , out flowArea, out wpFull);

                    break;
                case ConduitShapeEnum.SemiCircularConduitType:
                    SemiCircularTableBasedSection semiCircular = (SemiCircularTableBasedSection)conduit.ConduitSection;

                    double riseSemiCircular;
                    if (conduitSectionDataValue != null)
                    {
                        riseSemiCircular = ((SemiCircularSectionData)conduit.DesignedSectionData).Rise;
                    }
                    else
                    {
                        riseSemiCircular = ((SemiCircularTableBasedSection)conduit.ConduitSection).Rise;
                    }
                    // Semicircular area from rise and depth.
                    flowArea = semiCircular.CalculateFlowArea(riseSemiCircular, depth);

                    break;
                case ConduitShapeEnum.SemiEllipseConduitType:
                    SemiEllipticalTableBasedSection semiElliptical = (SemiEllipticalTableBasedSection)conduit.ConduitSection;

                    double riseSemiElliptical;
                    if (conduitSectionDataValue != null)
                    {
                        riseSemiElliptical = ((SemiEllipticalSectionData)conduit.DesignedSectionData).Rise;
                    }
                    else
                    {
                       riseSemiElliptical = ((SemiEllipticalTableBasedSection)conduit.ConduitSection).Rise;
                    }
                    // Semi-elliptical area from rise and depth.
                    flowArea = semiElliptical.CalculateFlowArea(riseSemiElliptical, depth);
                    break;
                case ConduitShapeEnum.Undefined:
                    // Undefined gives area 0 explicitly, and the default case does the same for
                    // any other unlisted shape. VelocityGivenDischarge divides by this value.
                    flowArea = 0;
                    break;
                default:
                    flowArea = 0;
                    break;
            }

            return flowArea;
        }

       
        /// <summary>
        /// Hydraulic radius at a given depth, found from the shape's area and wetted perimeter.
        /// Dimensions are sourced exactly as in CalculateFlowArea. In this class only
        /// CalculateTractiveStress calls it. Example: area 4 with wetted perimeter 6 gives R ≈
        /// 0.667.
        /// </summary>
        private double CalculateHydraulicRadius(GVFConduit conduit, double depth)
        {
            double flowArea, wettedPerimeter, hydraulicRadius;

            ConduitSectionData conduitSectionDataValue = conduit.DesignedSectionData;
            switch (conduit.ConduitShape)
            {
                case ConduitShapeEnum.BasketHandleConduitType:
                    BasketHandleTableBasedSection basketHandle = (BasketHandleTableBasedSection)conduit.ConduitSection;

                    double riseBasket;
                    if (conduitSectionDataValue != null)
                    {
                        riseBasket = ((BasketHandleSectionData)conduit.DesignedSectionData).Rise;
                    }
                    else
                    {
                        riseBasket = ((BasketHandleTableBasedSection)conduit.ConduitSection).Rise;
                    }

                    flowArea = basketHandle.CalculateFlowArea(riseBasket, depth);
                    // Area and perimeter use the same rise and depth, so their ratio refers to one
                    // consistent wetted shape.
                    wettedPerimeter = basketHandle.CalculateWettedPerimeter(riseBasket, depth);
                    hydraulicRadius = flowArea / wettedPerimeter;
                    break;
                case ConduitShapeEnum.BoxConduitType:
                    BoxSection box = (BoxSection)conduit.ConduitSection;
                    double spanBox;
                    double riseBox;
                    if (conduitSectionDataValue != null)
                    {
                        spanBox = ((BoxSectionData)conduit.DesignedSectionData).Span;

                        riseBox = ((BoxSectionData)conduit.DesignedSectionData).Rise;
                    }
                    else
                    {
                        riseBox = ((BoxSection)conduit.ConduitSection).Rise;

                        spanBox = ((BoxSection)conduit.ConduitSection).Span;
                    }
                    flowArea = box.CalculateFlowAreaGivenDepthGivenBottomWidth(depth, riseBox, spanBox);
                    // The perimeter call takes (depth, span, rise), the reverse of the (depth,
                    // rise, span) order in the area call above.
                    wettedPerimeter = box.CalculateWettedPerimeterGivenDepthGivenBottomWidth(depth, spanBox, riseBox);
                    hydraulicRadius = flowArea / wettedPerimeter;
                    break;
                case ConduitShapeEnum.CatenaryConduitType:
                    CatenaryArchTableBasedSection catenaryArch = (CatenaryArchTableBasedSection)conduit.ConduitSection;
                    double riseCatenaryArch;
                    if (conduitSectionDataValue != null)
                    {
                        riseCatenaryArch = ((CatenarySectionData)conduit.DesignedSectionData).Rise;
                    }
                    else
                    {
                        riseCatenaryArch = ((CatenaryArchTableBasedSection)conduit.ConduitSection).Rise;
                    }
                    flowArea = catenaryArch.CalculateFlowArea(riseCatenaryArch, depth);
                    wettedPerimeter = catenaryArch.CalculateWettedPerimeter(riseCatenaryArch, depth);
                    hydraulicRadius = flowArea / wettedPerimeter;
                    break;
                case ConduitShapeEnum.CircularConduitType:
                    CircularSection circular = (CircularSection)conduit.ConduitSection;
                    double diameterCircular;
                    if (conduitSectionDataValue != null)
                    {
                        diameterCircular = conduit.DesignedSectionData.Rise;
                    }
                    else
                    {
                        diameterCircular = ((CircularSection)conduit.ConduitSection).Rise;
                    }

                    // Theta is computed once and shared by both calls. The perimeter call takes
                    // (theta, diameter), the reverse of the area call's order.
                    double thetaCircular = circular.CalculateTheta(diameterCircular, depth);
                    flowArea = circular.CalculateFlowArea(diameterCircular, thetaCircular);
                    wettedPerimeter = circular.CalculateWettedPerimeter(thetaCircular, diameterCircular);
                    hydraulicRadius = flowArea / wettedPerimeter;
                    break;
                case ConduitShapeEnum.EggConduitType:
                    EggTableBasedSection egg = (EggTableBasedSection)conduit.ConduitSection;
                    double riseEgg;
                    if (conduitSectionDataValue != null)
                    {
                        riseEgg = ((EggSectionData)conduit.DesignedSectionData).Rise;
                    }
                    else
                    {
                        riseEgg = ((EggTableBasedSection)conduit.ConduitSection).Rise;
                    }
                    flowArea = egg.CalculateFlowArea(riseEgg, depth);
                    wettedPerimeter = egg.CalculateWettedPerimeter(riseEgg, depth);
                    hydraulicRadius = flowArea / wettedPerimeter;
                    break;
                case ConduitShapeEnum.EllipseConduitType:
                    EllipseSection ellipse = (EllipseSection)conduit.ConduitSection;
                    double riseEllipse, spanEllipse;
                    if (conduitSectionDataValue != null)
                    {
                        riseEllipse = ((EllipticalSectionData)conduit.DesignedSectionData).Rise;
                        spanEllipse = ((EllipticalSectionData)conduit.DesignedSectionData).Span;
                    }
                    else
                    {
                        riseEllipse = ((EllipseSection)conduit.ConduitSection).Rise;
                        spanEllipse = ((EllipseSection)conduit.ConduitSection).Span;
                    }
                    flowArea = ellipse.CalculateFlowAreaGivenDepth(depth, riseEllipse, spanEllipse);
                    // Both ellipse calls take (depth, rise, span).
                    wettedPerimeter = ellipse.CalculateWettedPerimeterGivenDepth(depth, riseEllipse, spanEllipse);
                    hydraulicRadius = flowArea / wettedPerimeter;

                    break;
                case ConduitShapeEnum.GothicConduitType:
                    GothicTableBasedSection gothic = (GothicTableBasedSection)conduit.ConduitSection;
                    double riseGothic;
                    if (conduitSectionDataValue != null)
                    {
                        riseGothic = ((GothicArchSectionData)conduit.DesignedSectionData).Rise;
                    }
                    else
                    {
                        riseGothic = ((GothicTableBasedSection)conduit.ConduitSection).Rise;
                    }
                    flowArea = gothic.CalculateFlowArea(riseGothic, depth);
                    wettedPerimeter = gothic.CalculateWettedPerimeter(riseGothic, depth);
                    hydraulicRadius = flowArea / wettedPerimeter;
                    break;
                case ConduitShapeEnum.HorseshoeConduitType:
                    HorseshoeTableBasedSection horseshoe = (HorseshoeTableBasedSection)conduit.ConduitSection;
                    double riseHorseshoe;
                    if (conduitSectionDataValue != null)
                    {
                        riseHorseshoe = ((HorseshoeArchSectionData)conduit.DesignedSectionData).Rise;
                    }
                    else
                    {
                        riseHorseshoe = ((HorseshoeTableBasedSection)conduit.ConduitSection).Rise;
                    }
                    flowArea = horseshoe.CalculateFlowArea(riseHorseshoe, depth);
                    wettedPerimeter = horseshoe.CalculateWettedPerimeter(riseHorseshoe, depth);
                    hydraulicRadius = flowArea / wettedPerimeter;
                    break;
                case ConduitShapeEnum.IrregularClosedSectionType:
                    IrregularClosedSection irregularClosedSection = (IrregularClosedSection)conduit.ConduitSection;

                    double[] widths = ((IrregularClosedSectionData)conduit.DesignedSectionData).Widths;
                    double[] elevations = ((IrregularClosedSectionData)conduit.DesignedSectionData).Elevations;

                    flowArea = irregularClosedSection.CalculateFlowArea(widths, elevations, depth);
                    // Widths and elevations come only from designed data, as in CalculateFlowArea,
                    // so a null DesignedSectionData throws.
                    wettedPerimeter = irregularClosedSection.CalculateWettedPerimeter(widths, elevations, depth);
                    hydraulicRadius = flowArea / wettedPerimeter;
                    break;
                case ConduitShapeEnum.ModBasketHandleConduitType:
                    ModifiedBasketHandleSection modifiedBasketHandle = (ModifiedBasketHandleSection)conduit.ConduitSection;
                    double riseMBH, spanMBH;
                    if (conduitSectionDataValue != null)
                    {
                        riseMBH = ((ModifiedBasketHandleSectionData)conduit.DesignedSectionData).Rise;
                        spanMBH = ((ModifiedBasketHandleSectionData)conduit.DesignedSectionData).Span;
                    }
                    else
                    {
                        riseMBH = ((ModifiedBasketHandleSection)conduit.ConduitSection).Rise;
                        spanMBH = ((ModifiedBasketHandleSection)conduit.ConduitSection).Span;
                    }
                    flowArea = modifiedBasketHandle.CalculateFlowArea(depth, riseMBH, spanMBH);
                    // Both modified basket handle calls put depth first, then rise and span.
                    wettedPerimeter = modifiedBasketHandle.CalculateWettedPerimeter(depth, riseMBH, spanMBH);
                    hydraulicRadius = flowArea / wettedPerimeter;
                    break;
                case ConduitShapeEnum.PipeArchConduitType:
                    PipeArchSection pipeArch = (PipeArchSection)conduit.ConduitSection;
                    if (conduitSectionDataValue != null)
                    {
                        pipeArch.Span = ((PipeArchSectionData)conduit.DesignedSectionData).Span;
                        pipeArch.Rise = ((PipeArchSectionData)conduit.DesignedSectionData).Rise;
                        pipeArch.FullFlowAreaInSqFeet = ((PipeArchSectionData)conduit.DesignedSectionData).Area;
                        pipeArch.BottomRadiusInFeet = ((PipeArchSectionData)conduit.DesignedSectionData).BottomRadius;
                        pipeArch.CornerRadiusInFeet = ((PipeArchSectionData)conduit.DesignedSectionData).CornerRadius;
                        pipeArch.TopRadiusInFeet = ((PipeArchSectionData)conduit.DesignedSectionData).TopRadius;
                        pipeArch.BottomDistanceInFeet = ((PipeArchSectionData)conduit.DesignedSectionData).BottomDistance;
                    }
                    double areaFull, wpFull;
                    // Designed geometry is copied onto the shared PipeArchSection first, and the
                    // radius below is formed from the out values of this single call.
                    pipeArch.CalculateAREAAndWPGivenDepth(depth, out areaFull, out flowArea, out wpFull);
                    hydraulicRadius = flowArea / areaFull;
                    break;
                case ConduitShapeEnum.SemiCircularConduitType:
                    SemiCircularTableBasedSection semiCircular = (SemiCircularTableBasedSection)conduit.ConduitSection;
                    double riseSemiCircular;
                    if (conduitSectionDataValue != null)
                    {
                        riseSemiCircular = ((SemiCircularSectionData)conduit.DesignedSectionData).Rise;
                    }
                    else
                    {
                        riseSemiCircular = ((SemiCircularTableBasedSection)conduit.ConduitSection).Rise;
                    }
                    flowArea = semiCircular.CalculateFlowArea(riseSemiCircular, depth);
                    // Semicircular perimeter uses the same (rise, depth) order as its area.
                    wettedPerimeter = semiCircular.CalculateWettedPerimeter(riseSemiCircular, depth);
                    hydraulicRadius = flowArea / wettedPerimeter;
                    break;
                case ConduitShapeEnum.SemiEllipseConduitType:
                    SemiEllipticalTableBasedSection semiElliptical = (SemiEllipticalTableBasedSection)conduit.ConduitSection;
                    double riseSemiElliptical;
                    if (conduitSectionDataValue != null)
                    {
                        riseSemiElliptical = ((SemiEllipticalSectionData)conduit.DesignedSectionData).Rise;
                    }
                    else
                    {
                        riseSemiElliptical = ((SemiEllipticalTableBasedSection)conduit.ConduitSection).Rise;
                    }
                    flowArea = semiElliptical.CalculateFlowArea(riseSemiElliptical, depth);
                    // Semi-elliptical perimeter and area share rise and depth.
                    wettedPerimeter = semiElliptical.CalculateWettedPerimeter(riseSemiElliptical, depth);
                    hydraulicRadius = flowArea / wettedPerimeter;
                    break;
                case ConduitShapeEnum.Undefined:

                    // Undefined gives R = 0, as does the default case for any other unlisted
                    // shape, so CalculateTractiveStress returns 0 for them.
                    hydraulicRadius = 0;
                    break;
                default:
                    hydraulicRadius = 0;
                    break;
            }
            return hydraulicRadius;
        }
       
        #endregion
    }
}
