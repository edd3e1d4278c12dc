/*
 * Adjusts the elevations at one end of a storm-sewer conduit until it meets its design
 * constraints: matching the pipe that leaves the downstream node or outfall, minimum and maximum
 * slope, minimum velocity, minimum tractive stress and minimum cover. The abstract base holds the
 * adjustment logic and reduces most changes to an invert offset passed to LowerConduitByOffset.
 * Subclasses decide which end is read and written, what elevation it must match, and whether a
 * MinimumInvert floor applies. Downstream constrainers write the stop end and pass reach offsets
 * to the upstream constrainer, while fixed-end constrainers ignore write requests. Limits come
 * from the conduit's local constraint, the global constraint or the network's ConstraintReader.
 */
using System;
using System.Collections;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.GVFSolver.Design {
    /// <summary>
    /// Subclasses supply the end-specific reads and writes through the abstract members at the
    /// bottom. The base writes a conduit's elevation directly only in the callIndex 3 search of
    /// adjustForMinimumSlope; everywhere else it goes through the subclass setters.
    /// </summary>
    public abstract class ConduitDesignConstrainer {
        private GVFNetwork m_network;
        private double m_minimumInvert;
        /// <summary>
        /// These back MinimumInvert and HasMinimumInvert and default to 0 and false, so the
        /// downstream setters apply no floor until a caller turns it on.
        /// </summary>
        private bool m_hasMinimumInvert;
        
        /// <summary>
        /// Keeps the network for constraint lookups, for the node, outfall and pipe lists, and for
        /// the calculators the adjustments create.
        /// </summary>
        public ConduitDesignConstrainer(GVFNetwork network) {
            m_network = network;
        }
        
        /// <summary>
        /// Moves the invert so that this end's current elevation equals the subclass's target. The
        /// offset is current minus target, and lowering by that amount leaves current equal to
        /// target. Example with soffit matching: a current crown of 97.0 and a target of 96.5 give
        /// an offset of 0.5, so a stop invert of 96.0 becomes 95.5.
        /// </summary>
        public void adjustForMatching(GVFConduit apipe) {
            double offset = computeOffsetInFeetToMatch(apipe);
            LowerConduitByOffset(apipe, offset);
        }
        
        /// <summary>
        /// Empty body, so calling it leaves the conduit unchanged.
        /// </summary>
        public void adjustForMaximumCover(GVFConduit apipe)
        {
        }

        /// <summary>
        /// Acts only when the slope is above the maximum; equal passes, because the check is
        /// inclusive. It then sets this end's invert so that the slope equals the maximum exactly.
        /// </summary>
        public void adjustForMaximumSlope( GVFConduit apipe )
        {
            if ( !ConduitMeetsMaximumSlope( apipe ) )
            {
                RegradeConduitForSlopeInVtoH( apipe, GetConduitMaximumSlope( apipe ) );
            }
        }
        
        public void adjustForMaximumVelocity(GVFConduit adesignReach) {
            //it does nothing
        }
        
        /// <summary>
        /// Empty body, so calling it leaves the conduit unchanged.
        /// </summary>
        public void adjustForMinimumCover(GVFConduit apipe)
        {
        }

        /// <summary>
        /// Works in two stages. If the slope is below the minimum, it regrades to the minimum and
        /// stops. Otherwise, only on callIndex 3 and when the minimum slope is at least 0.001, it
        /// tries a higher placement: this end goes to minimum cover, no higher than the
        /// minimum-slope invert. It then steps back down toward the original invert until capacity
        /// and velocity, and optionally cover along the profile, are satisfied.
        /// </summary>
        public void adjustForMinimumSlope( GravityReachDesigner gravityReachDesigner, GVFConduit apipe, int callIndex )
        {
            if ( !ConduitMeetsMinimumSlope( apipe ) )
            {
                RegradeConduitForSlopeInVtoH( apipe, GetConduitMinimumSlope( apipe ) );
                return;
            }

            if ( callIndex == 3 )
            {
                if ( GetConduitMinimumSlope( apipe ) < 0.001 )
                {
                    return;
                }

                // Baseline for the variant-cover test below: a candidate position is accepted only
                // if the smallest cover along the reach reaches this value.
                double originalMinCover = GetConduitMinimumCover( apipe );
                // Holds the stop invert as it stands before any move. It is the lower bound of the
                // search and the value put back when no higher placement exists.
                double invertOfMinimumCover = apipe.StopInvertElevation;
                // Invert that would give exactly the minimum slope. A higher stop invert means a
                // flatter pipe, so the search must not start above this value.
                double invertOfMinimumSlope = ComputeConduitInvertForSlope( apipe, GetConduitMinimumSlope( apipe ) );

                // Places this end's crown at minimum cover through the subclass. The stop invert
                // is then read back as the search's starting point.
                setToMinimumCover( apipe );

                // A start above the minimum-slope invert would break the minimum slope, so the
                // start is clamped down to it.
                if ( apipe.StopInvertElevation > invertOfMinimumSlope )
                {
                    apipe.StopInvertElevation = invertOfMinimumSlope;
                }
                // If the cover-based start is not above the original invert, there is nothing to
                // search, so the original is restored. Example: original 90.0 and start 89.5
                // restore 90.0.
                if ( invertOfMinimumCover >= apipe.StopInvertElevation )
                {
                    apipe.StopInvertElevation = invertOfMinimumCover;
                    return;
                }

                // Splits the gap into 100 equal steps. Example: a start of 95.0 and an original of
                // 90.0 give a step of 0.05. Each pass tests the current position and then lowers
                // it by one step, so the highest acceptable position wins. After 100 failed tests
                // the invert ends at the original value, within rounding.
                int incrementStepCount = 100;
                double deltaInvert = ( apipe.StopInvertElevation - invertOfMinimumCover ) / incrementStepCount;
                for ( int i = 0; i < incrementStepCount; i++ )
                {
                    // A new calculator is built on each pass and evaluated at the conduit's
                    // current, just-lowered invert.
                    ConduitCapacityCalculator capacityCalculator = new ConduitCapacityCalculator( this.Network );
                    double capacity = capacityCalculator.DesignedConduitCapacity( apipe, apipe.DesignedSectionData, true );
                    // Capacity counts as matching the discharge within a tolerance of 0.00001, so
                    // a capacity a hair below the discharge still passes.
                    bool dischargeIsMatched = capacity > apipe.Discharge - 0.00001;
                    if ( dischargeIsMatched )
                    {
                        double minVelocity = (double) Network.Designer.ConstraintReader.GetConduitConstraintValue( apipe, apipe.DesignedSectionData, ConduitConstraints.MinVelocity );
                        ConduitVelocityCalculator velocityCalculator = new ConduitVelocityCalculator( this.Network );
                        double velocity = velocityCalculator.CalculateVelocity( apipe );
                        bool velocityIsAboveMinimum = velocity > minVelocity;
                        if ( dischargeIsMatched && velocityIsAboveMinimum )
                        {
                            // Without a DTM surface reader, or with UseVariantCover off, capacity
                            // and velocity alone accept the position.
                            if ( Network.DTMSurfaceReader == null ||
                                 !(bool) Network.Designer.ConstraintReader.GetConduitConstraintValue( apipe, null, ConduitConstraints.UseVariantCover ) )
                            {
                                break;
                            }

                            int pointIndex;
                            // With variant cover, the smallest cover the reach designer finds
                            // along the reach must also reach the original minimum cover,
                            // otherwise the search goes lower. The returned point index is not
                            // used here.
                            double minCoverForJustification = gravityReachDesigner.GetSmallestCoverDepthAndPointIndex( apipe, out pointIndex );
                            if ( minCoverForJustification >= originalMinCover )
                            {
                                break;
                            }
                        }
                    }
                    // Written straight to StopInvertElevation, so neither the MinimumInvert floor
                    // nor a fixed-end no-op applies to these steps.
                    apipe.StopInvertElevation -= deltaInvert;
                }
            }
        }

        /// <summary>
        /// Regrades only when the computed velocity is strictly below the designed section's
        /// minimum velocity. RegradeConduitAchievingVelocity may still decline to change anything.
        /// </summary>
        public void adjustForMinimumVelocity( GVFConduit conduit )
        {
            double minVelocity = (double) Network.Designer.ConstraintReader.GetConduitConstraintValue( conduit, conduit.DesignedSectionData, ConduitConstraints.MinVelocity );
            ConduitVelocityCalculator velocityCalculator =  new ConduitVelocityCalculator( this.Network );

            if ( velocityCalculator.CalculateVelocity( conduit ) < minVelocity )
            {
                RegradeConduitAchievingVelocity( conduit, minVelocity );
            }
        }

        /// <summary>
        /// Tractive stress is checked only when the minimum constraint exceeds 0.00001; otherwise
        /// the flag stays true and the conduit is left alone.
        /// </summary>
        public void adjustForMinTractiveStress( GVFConduit conduit )
        {
            double conduitTractiveStress = 0.0;
            bool tractiveStressYieldsFlag = true;

                double minTractiveStress = (double) Network.Designer.ConstraintReader.GetConduitConstraintValue( conduit, conduit.DesignedSectionData, ConduitConstraints.MinTractiveStress );
                if ( minTractiveStress > 0.00001 )
                {
                    ConduitVelocityCalculator velocityCalculator = new ConduitVelocityCalculator( this.Network );

                    // Flow per barrel: the discharge is split evenly over NumOfBarres, so 30 over
                    // 3 barrels gives 10.
                    double adjustedFlow = conduit.Discharge / conduit.NumOfBarres;

                    bool dischargeCapacityExceeded =  velocityCalculator.IsDischargeExceedCapacity( conduit );
                    // When the discharge exceeds capacity the pipe is treated as running full, and
                    // its rise is used as the flow depth.
                    double normalDepth = conduit.DesignedSectionData.Rise;
                    if ( !dischargeCapacityExceeded )
                    {
                        normalDepth = velocityCalculator.CalculateNormalDepth( conduit, adjustedFlow );
                    }

                    conduitTractiveStress = velocityCalculator.CalculateTractiveStress( conduit, normalDepth, conduit.ConduitSlope );
                    if ( conduitTractiveStress < minTractiveStress )
                    {
                        tractiveStressYieldsFlag = false;
                    }

                }

            if ( !tractiveStressYieldsFlag )
            {
                // Passes the stress already computed, so the regrade loop starts from the current
                // slope without working it out again.
                RegradeConduitAchievingTractiveStress( conduit, minTractiveStress, conduitTractiveStress );
            }
        }
        
        /// <summary>
        /// Lowers the reach only when the cover at this end falls short of the minimum. Cover is
        /// ground minus crown, less the wall thickness unless cover is measured at the soffit.
        /// </summary>
        public void adjustReachForMinimumCover(GVFConduit apipe)
        {
            if ( !MeetsMinimumCoverConstraint( apipe ) )
            {
                OffsetReachForMinimumCover( apipe );
            }
        }

        public void adjustSizeMatching(GVFConduit areach) {
        }

        public void adjustSizeMatchingBoth(GVFConduit areach) {
        }

        /// <summary>
        /// Skips conduits carrying less than 0.0001 of discharge. The slope solved for the minimum
        /// velocity is applied only if it is a real, non-negative number within the min and max
        /// slope constraints; otherwise the conduit is left as it is.
        /// </summary>
        private void RegradeConduitAchievingVelocity( GVFConduit conduit, double minVelocity )
        {
            if ( conduit.Discharge < 0.0001 )
            {
                return;
            }

            ConduitSlopeCalculator slopeCalculator = new ConduitSlopeCalculator();
            double solverSlope = slopeCalculator.CalculateSlopeForVelocity( conduit, minVelocity );
            double minSlope = (double) Network.Designer.ConstraintReader.GetConduitConstraintValue( conduit, conduit.DesignedSectionData, ConduitConstraints.MinSlope );
            double maxSlope = (double) Network.Designer.ConstraintReader.GetConduitConstraintValue( conduit, conduit.DesignedSectionData, ConduitConstraints.MaxSlope );
            if ( ( solverSlope < 0 ) || Double.IsNaN( solverSlope ) || ( solverSlope < minSlope ) || ( solverSlope > maxSlope ))
            {
                return;
            }

            RegradeConduitForSlopeInVtoH( conduit, solverSlope );
        }

        /// <summary>
        /// Raises the slope from its current value in steps of 0.0005 until the tractive stress
        /// reaches the minimum or the slope reaches the maximum. It then converts that slope into
        /// this end's invert, limited by maximum cover.
        /// </summary>
        private void RegradeConduitAchievingTractiveStress( GVFConduit conduit, double minTractiveStress, double tractiveStress )
        {
            if ( conduit.Discharge < 0.0001 )
            {
                return;
            }

            double minSlope = (double) Network.Designer.ConstraintReader.GetConduitConstraintValue( conduit, null, ConduitConstraints.MinSlope );
            double maxSlope = (double) Network.Designer.ConstraintReader.GetConduitConstraintValue( conduit, null, ConduitConstraints.MaxSlope );
            double maxCover = (double) Network.Designer.ConstraintReader.GetConduitConstraintValue( conduit, null, ConduitConstraints.MaxCover );

            ConduitVelocityCalculator velocityCalculator = new ConduitVelocityCalculator( this.Network );            

            double tmpSlope = conduit.ConduitSlope;  
            double tmpTractiveStress = tractiveStress;
            // Example: a current slope of 0.004 with a maximum of 0.010 tries 0.0045, 0.0050 and
            // so on. The loop stops at the first slope whose stress reaches the minimum, or breaks
            // as soon as the slope reaches the maximum, before computing stress there.
            while ( tmpTractiveStress < minTractiveStress )
            {
                tmpSlope += 0.0005;

                if ( tmpSlope >= maxSlope )
                {
                    break;
                }

                double adjustedFlow = conduit.Discharge / conduit.NumOfBarres;
                // Capacity is checked on the conduit as it stands; only the normal depth uses the
                // trial slope.
                bool dischargeCapacityExceeded =  velocityCalculator.IsDischargeExceedCapacity( conduit);
                double normalDepth = conduit.DesignedSectionData.Rise;
                if ( !dischargeCapacityExceeded )
                {
                    normalDepth = velocityCalculator.CalculateNormalDepthGivenSlope( conduit, adjustedFlow, tmpSlope );
                }

                tmpTractiveStress = velocityCalculator.CalculateTractiveStress( conduit, normalDepth, tmpSlope );
            }
            // Rejects a slope that is negative, NaN, below the minimum or above the maximum. A
            // loop that broke past the maximum therefore leaves the conduit unchanged.
            if ( ( tmpSlope < 0.0 ) || Double.IsNaN( tmpSlope ) || ( tmpSlope < minSlope ) || ( tmpSlope > maxSlope ))
            {
                return;
            }

            // Cover at the downstream ground is ground minus invert minus rise. Example with both
            // start elevations at 100 and a length of 100: ground 97, rise 1 and max cover 2 allow
            // an invert no lower than 94. A slope of 0.07 would give 93, so the invert is raised
            // to 94 and the slope becomes (100 - 94) / 100 = 0.06.
            double adjustedStart = ComputeConduitInvertForSlope(conduit, tmpSlope);
            double adjustedCover = Network.Designer.GetDownstreamGroundElev(conduit) - adjustedStart - conduit.DesignedSectionData.Rise;

            if ( adjustedCover > maxCover )
            {
                adjustedStart = Network.Designer.GetDownstreamGroundElev(conduit) - maxCover - conduit.DesignedSectionData.Rise;
                tmpSlope = ( conduit.DesignedStartElevation - adjustedStart ) / conduit.Length;
            }

            // Only the slope recomputed for maximum cover can reach this clamp, because the
            // earlier check already rejected anything above the maximum.
            if ( tmpSlope > maxSlope )
            {
                tmpSlope = maxSlope;
            }

            RegradeConduitForSlopeInVtoH( conduit, tmpSlope );
        }

        /// <summary>
        /// Sets this end's invert to the one that gives the slope, expressed as vertical over
        /// horizontal. The offset is the current invert minus the target, and lowering by it lands
        /// on the target. Downstream example: start invert 100, length 200 and slope 0.01 give a
        /// stop invert of 98, so a current stop of 99 means an offset of 1.
        /// </summary>
        private void RegradeConduitForSlopeInVtoH( GVFConduit conduit, double slope )
        {
            double adjustment = ComputeConduitOffsetForSlope( conduit, slope );
            LowerConduitByOffset( conduit, adjustment );
        }

        private double ComputeConduitOffsetForSlope( GVFConduit conduit, double slope ) {
            // Changing the slope means the invert changes.
            // Changing invert requires offsetting both ends.
            return InvertElevation( conduit ) - ComputeConduitInvertForSlope( conduit, slope );
        }
        
        /// <summary>
        /// A positive result means this end sits above its target and is lowered by that amount; a
        /// negative one raises it. Both values come from the subclass, so they must describe the
        /// same level of the pipe, invert with invert or crown with crown.
        /// </summary>
        public double computeOffsetInFeetToMatch(GVFConduit apipe) {
            double currentElevation = currentElevationInFeetOf(apipe);
            double targetElevation = targetElevationInFeetOf(apipe);
            return currentElevation - targetElevation;
        }
        
        /// <summary>
        /// With PipeSoffit, cover is ground minus crown. Otherwise the wall thickness is subtracted
        /// as well.
        /// </summary>
        public double depthOfCoverInFeet(GVFConduit areach) {
            // The measure type is resolved per conduit through the constraint reader.
            MeasureCoverType measureCoverType = (MeasureCoverType) Network.Designer.ConstraintReader.GetConduitConstraintValue( areach, null, ConduitConstraints.MeasureCoverType );
            if ( measureCoverType == MeasureCoverType.PipeSoffit ) {
                return ( GroundElevation(areach) - CrownElevationInFeetOf(areach) );
            } else {
                return ( GroundElevation(areach) - CrownElevationInFeetOf(areach) - areach.ConduitThickness );
            }
        }
        
        /// <summary>
        /// Returns true regardless of the HasMinimumInvert property.
        /// </summary>
        public bool hasInvertMinimum() {
            return true;
        }
        
        public void hydraulicGradeToleranceInFeet() {
            // Does nothing. (Purpose unknown)
        }
        
        /// <summary>
        /// Returns 0 regardless of the MinimumInvert property.
        /// </summary>
        public double invertElevationInFeetMinimum() {
            return 0.0;
        }
        
        /// <summary>
        /// Offsets from matching, regrading and reach shifting all pass through here. The
        /// subclass's SetPipeInvertElevationInFeet then decides whether the value is floored at
        /// MinimumInvert or ignored. A negative offset raises the end.
        /// </summary>
        public void LowerConduitByOffset(GVFConduit apipe, double offset) {
            double currentInvertElevation = InvertElevation(apipe);
            double newInvertElevation = currentInvertElevation - offset;
            SetPipeInvertElevationInFeet(apipe, newInvertElevation);
        }

        /// <summary>
        /// Uses the same cover measure as depthOfCoverInFeet and compares it inclusively, so cover
        /// exactly at the minimum passes.
        /// </summary>
        private bool MeetsMinimumCoverConstraint( GVFConduit conduit )
        {
            MeasureCoverType measureCoverType = (MeasureCoverType) Network.Designer.ConstraintReader.GetConduitConstraintValue( conduit, null, ConduitConstraints.MeasureCoverType );
            if ( measureCoverType == MeasureCoverType.PipeSoffit )
            {
                return ( GroundElevation( conduit ) - CrownElevationInFeetOf( conduit ) ) >= GetConduitMinimumCover( conduit );
            }
            else
            {
                return ( GroundElevation( conduit ) - CrownElevationInFeetOf( conduit ) - conduit.ConduitThickness ) >= GetConduitMinimumCover( conduit );
            }
        }

        /// <summary>
        /// Highest crown allowed at this end: ground minus minimum cover. Example: ground 100 and
        /// minimum cover 3 give 97.
        /// </summary>
        public double minimumCoverElevationFor(GVFConduit apipe) {
            return ( GroundElevation(apipe) - GetConduitMinimumCover( apipe ) );
        }
        
        /// <summary>
        /// Lowers this end by the offset, then asks the other end's constrainer, if there is one,
        /// to lower the conduit by the same amount. Fixed-end constrainers return null there, so no
        /// second move is made.
        /// </summary>
        public void OffsetConduitByChange(GVFConduit conduit, double offset ) {
            LowerConduitByOffset(conduit, offset );
            ConduitDesignConstrainer otherConstrainer = OtherEndConstrainer(conduit);
            if (otherConstrainer != null) {
                otherConstrainer.LowerConduitByOffset(conduit, offset);
            }
        }
        
        /// <summary>
        /// The offset is the current crown minus the allowed crown, and lowering by it puts the
        /// crown at ground minus minimum cover. Under PipeTop the wall thickness is added so the
        /// outer top lands there instead. Example: ground 100, minimum cover 3 and crown 98.5 give
        /// 1.5, or 1.75 with a 0.25 wall.
        /// </summary>
        private void OffsetReachForMinimumCover(GVFConduit conduit) {
            double set = CrownElevationInFeetOf(conduit);
            double bel = minimumCoverElevationFor(conduit);
            double offset = set - bel;

            MeasureCoverType measureCoverType = (MeasureCoverType) Network.Designer.ConstraintReader.GetConduitConstraintValue( conduit, null, ConduitConstraints.MeasureCoverType );
            if ( measureCoverType == MeasureCoverType.PipeTop )
            {
                offset = offset + conduit.ConduitThickness;
            }

            OffsetConduitByChange( conduit, offset );
        }

        /// <summary>
        /// Places the crown at ground minus minimum cover, or one wall thickness lower under
        /// PipeTop. It goes through the subclass's crown setter, which may floor the crown at
        /// MinimumInvert plus rise or ignore it.
        /// </summary>
        public void setToMinimumCover(GVFConduit apipe)
        {
            double crownElevation = minimumCoverElevationFor( apipe );

            MeasureCoverType measureCoverType = (MeasureCoverType) Network.Designer.ConstraintReader.GetConduitConstraintValue( apipe, null, ConduitConstraints.MeasureCoverType );
            if ( measureCoverType == MeasureCoverType.PipeTop )
            {
                crownElevation = crownElevation - apipe.ConduitThickness;
            }

            SetPipeCrownElevationInFeet( apipe, crownElevation );
        }
        
        /// <summary>
        /// Resolution order: the conduit's local value when SpecifyLocalConstraints is set, else
        /// the global single value when cover constraints are Simple, else a lookup in the global
        /// rise-to-minimum-cover curve keyed by rise in feet. A pipe-arch rise is divided by 12
        /// first, so 36 gives 3.
        /// </summary>
        public double GetConduitMinimumCover( GVFConduit conduit )
        {
            double minCover;
            ConduitLocalConstraint localConstraint = conduit.LocalConstraint;
            if ( localConstraint.SpecifyLocalConstraints )
            {
                minCover = localConstraint.MinCover;
            }
            else
            {
                ConduitGlobalConstraint globalConstraint = Network.Designer.GlobalConstraint.ConduitGlobalConstraint;
                if ( globalConstraint.CoverConstraintsType == ConstraintType.Simple )
                {
                    minCover = globalConstraint.MinCover;
                }
                else
                {
                    double riseInFeet;
                    if ( conduit.ConduitShape == ConduitShapeEnum.PipeArchConduitType )
                    {
                        riseInFeet = conduit.ConduitSection.Rise / 12; //Convert to imperial;
                    }
                    else
                    {
                        riseInFeet = conduit.ConduitSection.Rise; //Section is already imperial;
                    }
                    minCover = GVFTools.getCurveValue( globalConstraint.RiseMinCoverList, riseInFeet, 0 );
                }
            }
            return minCover;
        }

        /// <summary>
        /// Same resolution order as the minimum cover, using the slope constraint type and the
        /// rise-to-minimum-slope curve.
        /// </summary>
        public double GetConduitMinimumSlope(GVFConduit conduit)
        {
            double minSlope;
            ConduitLocalConstraint localConstraint = conduit.LocalConstraint;
            if ( localConstraint.SpecifyLocalConstraints )
            {
                minSlope = localConstraint.MinSlope;
            }
            else
            {
                ConduitGlobalConstraint globalConstraint = Network.Designer.GlobalConstraint.ConduitGlobalConstraint;
                if ( globalConstraint.SlopeConstraintsType == ConstraintType.Simple )
                {
                    minSlope = globalConstraint.MinSlope;
                }
                else
                {
                    double riseInFeet;
                    if ( conduit.ConduitShape == ConduitShapeEnum.PipeArchConduitType )
                    {
                        riseInFeet = conduit.ConduitSection.Rise / 12; //Convert to imperial;
                    }
                    else
                    {
                        riseInFeet = conduit.ConduitSection.Rise; //Section is already imperial;
                    }
                    minSlope = GVFTools.getCurveValue( globalConstraint.RiseMinSlopeList, riseInFeet, 0 );
                }
            }
            return minSlope;
        }

        /// <summary>
        /// Same resolution order, using the rise-to-maximum-slope curve. Minimum and maximum slope
        /// share SlopeConstraintsType, so globally both are single values or both come from curves.
        /// </summary>
        public double GetConduitMaximumSlope(GVFConduit conduit)
        {
            double maxSlope;
            ConduitLocalConstraint localConstraint = conduit.LocalConstraint;
            if ( localConstraint.SpecifyLocalConstraints )
            {
                maxSlope = localConstraint.MaxSlope;
            }
            else
            {
                ConduitGlobalConstraint globalConstraint = Network.Designer.GlobalConstraint.ConduitGlobalConstraint;
                if ( globalConstraint.SlopeConstraintsType == ConstraintType.Simple )
                {
                    maxSlope = globalConstraint.MaxSlope;
                }
                else
                {
                    double riseInFeet;
                    if ( conduit.ConduitShape == ConduitShapeEnum.PipeArchConduitType )
                    {
                        riseInFeet = conduit.ConduitSection.Rise / 12; //Convert to imperial;
                    }
                    else
                    {
                        riseInFeet = conduit.ConduitSection.Rise; //Section is already imperial;
                    }
                    maxSlope = GVFTools.getCurveValue( globalConstraint.RiseMaxSlopeList, riseInFeet, 0 );
                }
            }
            return maxSlope;
        }

        /// <summary>
        /// Inclusive, so a slope equal to the minimum passes.
        /// </summary>
        public bool ConduitMeetsMinimumSlope(GVFConduit conduit)
        {
            return conduit.ConduitSlope >= GetConduitMinimumSlope( conduit );
        }

        /// <summary>
        /// Inclusive, so a slope equal to the maximum passes.
        /// </summary>
        public bool ConduitMeetsMaximumSlope(GVFConduit conduit)
        {
            return conduit.ConduitSlope <= GetConduitMaximumSlope( conduit );
        }

        /// <summary>
        /// Returns the lowest stop invert among the manhole's joined conduits, skipping laterals;
        /// the first non-lateral seeds the minimum. When the list is empty or every conduit is a
        /// lateral, it returns the caller's fallback invert. Example: non-laterals at 92.4 and 91.8
        /// give 91.8.
        /// </summary>
        public double GetNodeUpstreamConduitMinimumInvert(GVFManhole manhole, double conduitUpstreamInvert)
        {
            IList aListOfJoinedBranches = manhole.JoinPipeIndex;
            double minimumInvertElevation = 0;
            bool StartSetMinVal = false;
            int aConunt = aListOfJoinedBranches.Count;
            for (int i = 0; i < aConunt; i++)
            {
                // JoinPipeIndex holds indexes into Network.PipeList, stored as objects and unboxed
                // to int.
                int conduitIndex = (int)aListOfJoinedBranches[i];
                GVFConduit upConduit = (GVFConduit)Network.PipeList[conduitIndex];
                if (upConduit.IsLateral == true)
                {
                }
                else
                {
                    double upInvert = upConduit.StopInvertElevation;
                    if (StartSetMinVal == false)
                    {
                        minimumInvertElevation = upInvert;
                    }
                    else
                    {
                        if (minimumInvertElevation > upInvert )
                        {
                            minimumInvertElevation = upInvert ;
                        }
                    }
                    StartSetMinVal = true;
                }                
            }
            if(StartSetMinVal == true)
            {
                return minimumInvertElevation;
            }
            else
            {
                return conduitUpstreamInvert;
            }
        }

        /// <summary>
        /// Scans every conduit for those draining to this outfall, meaning Dsfall is set and
        /// DownNodeIndex equals the index, and returns their lowest stop invert. Unlike the manhole
        /// version there is no fallback: it returns 0 when none match.
        /// </summary>
        public double GetOutfallUpstreamConduitMinimumInvert(int outfallIndex)
        {
            bool StartSetMinVal = false;
            double minimumInvertElevation = 0;
            for ( int i = 0; i < Network.PipeList.Count; i++ )
            {
                GVFConduit upConduit = (GVFConduit)Network.PipeList[i];
                if ( upConduit.Dsfall && upConduit.DownNodeIndex == outfallIndex )
                {
                    double upInvert = upConduit.StopInvertElevation;
                    if ( StartSetMinVal == false )
                    {
                        minimumInvertElevation = upInvert;
                        StartSetMinVal = true;
                    }
                    else
                    {
                        if ( upInvert < minimumInvertElevation )
                        {
                            minimumInvertElevation = upInvert;
                        }
                    }
                }
            }
            return minimumInvertElevation;
        }

        /// <summary>
        /// Returns the lowest crown, stop invert plus rise, among all the manhole's joined
        /// conduits, laterals included. Index 0 seeds the minimum, and an empty list yields 0.
        /// </summary>
        public double GetNodeUpstreamConduitMinimumCrown(GVFManhole manhole)
        {
            IList aListOfJoinedBranches = manhole.JoinPipeIndex;
            double minimumCrownElevation = 0;
            int aConunt = aListOfJoinedBranches.Count;
            for(int i = 0; i < aConunt; i++)
            {
                int conduitIndex = (int)aListOfJoinedBranches[i];
                GVFConduit upConduit = (GVFConduit)Network.PipeList[conduitIndex];

                double conduitRise;
                if ( upConduit.ConduitShape == ConduitShapeEnum.PipeArchConduitType )
                {
                    conduitRise = upConduit.ConduitSection.Rise / 12; //Convert to imperial;
                }
                else
                {
                    conduitRise = upConduit.ConduitSection.Rise; //Section is already imperial;
                }
                double upCrown = upConduit.StopInvertElevation + conduitRise;
                if ( i == 0 )
                {
                    minimumCrownElevation = upCrown;
                }
                else
                {
                    if ( minimumCrownElevation > upCrown )
                    {
                        minimumCrownElevation = upCrown;
                    }
                }

            }
            return minimumCrownElevation;
        }

        /// <summary>
        /// Crown counterpart of the outfall invert scan, using the same Dsfall and DownNodeIndex
        /// filter. It returns 0 when no conduit drains to the outfall.
        /// </summary>
        public double GetOutfallUpstreamConduitMinimumCrown(int outfallIndex)
        {
            bool StartSetMinVal = false;
            double minimumCrownElevation = 0;
            for ( int i = 0; i < Network.PipeList.Count; i++ )
            {
                GVFConduit upConduit = (GVFConduit)Network.PipeList[i];
                if ( upConduit.Dsfall && upConduit.DownNodeIndex == outfallIndex )
                {
                    double upCrown;
                    double conduitRise;
                    if ( upConduit.ConduitShape == ConduitShapeEnum.PipeArchConduitType )
                    {
                        conduitRise = upConduit.ConduitSection.Rise / 12; //Convert to imperial;
                    }
                    else
                    {
                        conduitRise = upConduit.ConduitSection.Rise; //Section is already imperial;
                    }
                    upCrown = upConduit.StopInvertElevation + conduitRise;
                    if ( StartSetMinVal == false )
                    {
                        minimumCrownElevation = upCrown;
                        StartSetMinVal = true;
                    }
                    else
                    {
                        if ( upCrown < minimumCrownElevation )
                        {
                            minimumCrownElevation = upCrown;
                        }
                    }
                }
            }
            return minimumCrownElevation;
        }

        /// <summary>
        /// Gives subclasses the node, outfall and pipe lists and the designer's constraint sources.
        /// </summary>
        protected GVFNetwork Network {
            get { return m_network; }
        }
        
        /// <summary>
        /// Some downstream constrainers provides a minimum value for their invert elevation.
        /// Others provide none. 
        /// </summary>
        public bool HasMinimumInvert {
            get { return m_hasMinimumInvert; }
            set { m_hasMinimumInvert = value; }
        }
        
        /// <summary>
        /// Read only when HasMinimumInvert is true. The downstream setters then floor the invert at
        /// this value and the crown at this value plus the rise.
        /// </summary>
        public double MinimumInvert {
            get { return m_minimumInvert; }
            set { m_minimumInvert = value; }
        }
        
        /// <summary>
        /// Crown at this constrainer's end, used by the cover checks and by the reach offset for
        /// minimum cover.
        /// </summary>
        public abstract double CrownElevationInFeetOf(GVFConduit apipe);
        /// <summary>
        /// Paired with targetElevationInFeetOf in computeOffsetInFeetToMatch, so both must measure
        /// the same level of the pipe.
        /// </summary>
        public abstract double currentElevationInFeetOf(GVFConduit apipe);
        public abstract double GroundElevation( GVFConduit conduit );
        public abstract void SetPipeCrownElevationInFeet(GVFConduit apipe, double crownElev);
        /// <summary>
        /// Invert elevation is typically different for the upstream and downstream ends
        /// of a pipe since pipes are not always horizontal.
        /// </summary>
        protected abstract double InvertElevation( GVFConduit apipe );
        /// <summary>
        /// Invert at this end that yields the given slope with the other end held.
        /// RegradeConduitForSlopeInVtoH moves the end exactly onto this value.
        /// </summary>
        protected abstract double ComputeConduitInvertForSlope( GVFConduit conduit, double slope );
        public abstract void SetPipeInvertElevationInFeet(GVFConduit apipe, double invertElev );
        protected abstract double targetElevationInFeetOf(GVFConduit apipe);
        /// <summary>
        /// Constrainer for the opposite end, or null when OffsetConduitByChange should move only
        /// this end.
        /// </summary>
        protected abstract ConduitDesignConstrainer OtherEndConstrainer( GVFConduit conduit );
    }
    
    /// <summary>
    /// Works on the stop (downstream) end and hands reach offsets to the upstream constrainer.
    /// Crown readings, current elevation and matching targets are left to subclasses.
    /// </summary>
    public abstract class ConduitDownstreamDesignConstrainer : ConduitDesignConstrainer {
        public ConduitDownstreamDesignConstrainer(GVFNetwork network) : base( network ) {
            
        }
        
        /// <summary>
        /// Ground comes from the outfall list when the conduit drains to an outfall (Dsfall),
        /// otherwise from the node list. DownNodeIndex indexes whichever list applies.
        /// </summary>
        public override double GroundElevation( GVFConduit conduit ) {

            int index = conduit.DownNodeIndex;

            if ( conduit.Dsfall ) 
            {
                GVFBoundary apipedsfall = (GVFBoundary)Network.OutfallList[index];
                return apipedsfall.GroundElevation;      
            }
            else
            {
                GVFManhole apipenode = (GVFManhole)Network.NodeList[index];

                return apipenode.GroundElevation;
            }
        }

        protected override double InvertElevation( GVFConduit conduit )
        {
            return conduit.StopInvertElevation;
        }
        
        /// <summary>
        /// Example with the floor on: MinimumInvert 90, rise 2 and a requested crown of 91 give 92,
        /// which keeps the invert at or above 90.
        /// </summary>
        public override void SetPipeCrownElevationInFeet(GVFConduit apipe, double crownElev) {
            
            double conduitRise;
            if ( apipe.ConduitShape == ConduitShapeEnum.PipeArchConduitType )
            {
                conduitRise = apipe.ConduitSection.Rise / 12; //Convert to imperial;
            }
            else
            {
                conduitRise = apipe.ConduitSection.Rise; //Section is already imperial;
            }

            double newValue;
            if ( HasMinimumInvert )
            {
                // If the constrainer requires a minimum invert, new crown must be above it.
                newValue = Math.Max(crownElev, this.MinimumInvert + conduitRise);
            }
            else
            {
                newValue = crownElev;
            }
            apipe.SetDownstreamCrownElevation(newValue);
        }

        /// <summary>
        /// Floors the requested stop invert at MinimumInvert when the floor is enabled; 88.5 with a
        /// minimum of 89 becomes 89.
        /// </summary>
        public override void SetPipeInvertElevationInFeet(GVFConduit apipe, double invertElev) {
            double minVal;
            if ( HasMinimumInvert )
            {
            minVal = Math.Max(invertElev, MinimumInvert);
            } else {
                minVal = invertElev;
            }
            
            apipe.SetDownstreamInvertElevation( minVal );
        }

        protected override double ComputeConduitInvertForSlope( GVFConduit conduit, double slope )
        {
            // Slope = (start-stop)/length so...
            // stop = start - slope*length
            return conduit.StartInvertElevation - ( slope * conduit.Length );
        }

        /// <summary>
        /// Lets OffsetConduitByChange move the upstream end through the reach designer's upstream
        /// constrainer.
        /// </summary>
        protected override ConduitDesignConstrainer OtherEndConstrainer( GVFConduit conduit )
        {
            return conduit.GravityReachDesigner.ConstrainerUp;
        }
    }
    
    /// <summary>
    /// Base for ends that must not move. Both setters ignore requests, so offsets and regrades
    /// routed through them leave elevations unchanged, and there is no other end to pass offsets
    /// to.
    /// </summary>
    public abstract class ConduitFixedEndDesignConstrainer : ConduitDesignConstrainer {
        public ConduitFixedEndDesignConstrainer(GVFNetwork network) : base( network ) {
        }
        
        /// <summary>
        /// does nothing
        /// </summary>
        public override void SetPipeCrownElevationInFeet(GVFConduit apipe, double crownElev) {
        }
        
        /// <summary>
        /// does nothing
        /// </summary>
        public override void SetPipeInvertElevationInFeet(GVFConduit apipe, double invertElev) {
        }

        /// <summary>
        /// Returns 0. A slope regrade computes an offset from it, but the setter ignores the
        /// request, so nothing moves.
        /// </summary>
        protected override double ComputeConduitInvertForSlope( GVFConduit conduit, double slope )
        {
            return 0;
        }

        protected override ConduitDesignConstrainer OtherEndConstrainer( GVFConduit conduit )
        {
            return null;
        }
    }
    
    /// <summary>
    /// Used when the downstream end of the pipe is fixed.
    /// </summary>
    public class ConduitDownstreamFixedConstrainer : ConduitFixedEndDesignConstrainer {
        public ConduitDownstreamFixedConstrainer(GVFNetwork network) : base( network ) {
        }
        
        /// <summary>
        /// Crown is the stop invert plus the rise in feet.
        /// </summary>
        public override double CrownElevationInFeetOf(GVFConduit apipe)
        {
            double conduitRise;
            if ( apipe.ConduitShape == ConduitShapeEnum.PipeArchConduitType )
            {
                conduitRise = apipe.ConduitSection.Rise / 12; //Convert to imperial;
            }
            else
            {
                conduitRise = apipe.ConduitSection.Rise; //Section is already imperial;
            }
            return apipe.StopInvertElevation + conduitRise;
        }
        
        /// <summary>
        /// Reports the crown as the current elevation while the target is 0, so
        /// computeOffsetInFeetToMatch returns the crown itself. The ignored setter keeps matching
        /// from moving anything.
        /// </summary>
        public override double currentElevationInFeetOf(GVFConduit apipe) {
            double conduitRise;
            if ( apipe.ConduitShape == ConduitShapeEnum.PipeArchConduitType )
            {
                conduitRise = apipe.ConduitSection.Rise / 12; //Convert to imperial;
            }
            else
            {
                conduitRise = apipe.ConduitSection.Rise; //Section is already imperial;
            }
            return apipe.StopInvertElevation + conduitRise;
        }

        /// <summary>
        /// Same outfall-or-manhole ground lookup as the downstream constrainers.
        /// </summary>
        public override double GroundElevation( GVFConduit conduit )
        {
            int index = conduit.DownNodeIndex;

            if ( conduit.Dsfall ) 
            {
                GVFBoundary apipedsfall = (GVFBoundary)Network.OutfallList[index];
                return apipedsfall.GroundElevation;      
            }
            else
            {
                GVFManhole apipenode = (GVFManhole)Network.NodeList[index];

                return apipenode.GroundElevation;
            }
        }

        protected override double InvertElevation( GVFConduit conduit )
        {
            return conduit.StopInvertElevation;
        }

        protected override double targetElevationInFeetOf( GVFConduit apipe )
        {
            return 0;
        }
    }
    
    /// <summary>
    /// Then downstream END OF THE PIPE MATCHES an invert elevation that
    /// depends on the design.
    /// </summary>
    public class ConduitDownstreamInvertMatchingConstrainer : ConduitDownstreamDesignConstrainer {
        public ConduitDownstreamInvertMatchingConstrainer(GVFNetwork network) : base( network ) {
        }
        
        /// <summary>
        /// Same crown floor as the downstream base: MinimumInvert plus the rise, when the floor is
        /// enabled.
        /// </summary>
        public override void SetPipeCrownElevationInFeet(GVFConduit apipe, double crownElev) {
            double conduitRise;
            if ( apipe.ConduitShape == ConduitShapeEnum.PipeArchConduitType )
            {
                conduitRise = apipe.ConduitSection.Rise / 12; //Convert to imperial;
            }
            else
            {
                conduitRise = apipe.ConduitSection.Rise; //Section is already imperial;
            }

            double newValue;
            if ( HasMinimumInvert )
            {
                // If the constrainer requires a minimum invert, new crown must be above it.
                newValue = Math.Max(crownElev, this.MinimumInvert + conduitRise);
            }
            else
            {
                newValue = crownElev;
            }
            apipe.SetDownstreamCrownElevation(newValue);
        }
        
        public override double CrownElevationInFeetOf(GVFConduit apipe) {
            double conduitRise;
            if ( apipe.ConduitShape == ConduitShapeEnum.PipeArchConduitType )
            {
                conduitRise = apipe.ConduitSection.Rise / 12; //Convert to imperial;
            }
            else
            {
                conduitRise = apipe.ConduitSection.Rise; //Section is already imperial;
            }
            return ( apipe.StopInvertElevation + conduitRise );
        }
        
        /// <summary>
        /// Matches on the invert, so adjustForMatching sets the stop invert equal to the target.
        /// </summary>
        public override double currentElevationInFeetOf(GVFConduit apipe) {
            return apipe.StopInvertElevation;
        }

        /// <summary>
        /// At an outfall the target is the lowest stop invert of the conduits draining to it. At a
        /// manhole it is the start invert of the manhole's outgoing conduit plus the node's
        /// MatchlineOffset. Example: an outgoing start invert of 95.00 and an offset of 0.10 give
        /// 95.10.
        /// </summary>
        protected override double targetElevationInFeetOf(GVFConduit apipe) {
            int index = apipe.DownNodeIndex;

            if ( apipe.Dsfall ) 
            {
                GVFBoundary outfallDownstreamBoundary = (GVFBoundary)Network.OutfallList[index];
                return GetOutfallUpstreamConduitMinimumInvert( index );
            }
            else
            {
                GVFManhole tailManhole = (GVFManhole)Network.NodeList[index];

                int outPipeIndexValue = tailManhole.OutConduitIndex;
                GVFConduit outPipe = (GVFConduit)Network.PipeList[outPipeIndexValue];
                double outfallInvert = outPipe.StartInvertElevation;
                double invertOffset = (double) Network.Designer.ConstraintReader.GetNodeConstraintValue( tailManhole, NodeConstraints.MatchlineOffset );

                return outfallInvert + invertOffset;
            }
        }
    }






    /// <summary>
    /// Then the downstream END of the pipe MATCHES a soffit elevation that
    /// depends on the design (intermediate iterations or even the final solution).
    /// </summary>
    public class ConduitDownstreamSoffitMatchingConstrainer : ConduitDownstreamDesignConstrainer {
        public ConduitDownstreamSoffitMatchingConstrainer(GVFNetwork network) : base( network ) {
        }
        
        public override double CrownElevationInFeetOf(GVFConduit apipe) {
            double apipeHeight;
            if ( apipe.ConduitShape == ConduitShapeEnum.PipeArchConduitType )
            {
                apipeHeight = apipe.ConduitSection.Rise / 12; //Convert to imperial;
            }
            else
            {
                apipeHeight = apipe.ConduitSection.Rise; //Section is already imperial;
            }
            return ( apipe.StopInvertElevation + apipeHeight );
        }

        /// <summary>
        /// The target is a crown. At an outfall it is the lowest crown among the conduits draining
        /// to it; at a manhole it is the outgoing conduit's start invert plus its rise plus
        /// MatchlineOffset. Example: outgoing invert 95.0, rise 1.5 and offset 0 give 96.5. A
        /// conduit with stop invert 96.0 and rise 1.0 has crown 97.0, so matching lowers its invert
        /// to 95.5.
        /// </summary>
        protected override double targetElevationInFeetOf(GVFConduit apipe) {
            int index = apipe.DownNodeIndex;

            if ( apipe.Dsfall ) 
            {
                GVFBoundary outfallDownstreamBoundary = (GVFBoundary)Network.OutfallList[index];
                return GetOutfallUpstreamConduitMinimumCrown( index );
            }
            else
            {
                GVFManhole tailManhole = (GVFManhole)Network.NodeList[ index ];
                int outPipeIndexValue = tailManhole.OutConduitIndex;
                GVFConduit outPipe = (GVFConduit)Network.PipeList[ outPipeIndexValue ];

                double outMovableHeight;
                if ( outPipe.ConduitShape == ConduitShapeEnum.PipeArchConduitType )
                {
                    outMovableHeight = outPipe.ConduitSection.Rise / 12; //Convert to imperial;
                }
                else
                {
                    outMovableHeight = outPipe.ConduitSection.Rise; //Section is already imperial;
                }
                double outfallInvert = outPipe.StartInvertElevation;
                double outfallCrown = outfallInvert + outMovableHeight;
                double soffitOffset = (double) Network.Designer.ConstraintReader.GetNodeConstraintValue( tailManhole, NodeConstraints.MatchlineOffset );

                return outfallCrown + soffitOffset;
            }
        }

        /// <summary>
        /// Current elevation is the crown, so matching lines up soffits rather than inverts.
        /// </summary>
        public override double currentElevationInFeetOf( GVFConduit apipe )
        {
            double apipeHeight;
            if ( apipe.ConduitShape == ConduitShapeEnum.PipeArchConduitType )
            {
                apipeHeight = apipe.ConduitSection.Rise / 12; //Convert to imperial;
            }
            else
            {
                apipeHeight = apipe.ConduitSection.Rise; //Section is already imperial;
            }
            return ( apipe.StopInvertElevation + apipeHeight );
        }
    }
}
