using System;
using System.Collections;
using System.Reflection;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.NumericalMethods.RootFinding;
using Syrofen.Support.Support;

namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
	/// <summary>
	/// Members used here but not declared in this class (ProfilePoints,
	/// GVFProfileStationCollection, m_ProfileDescription, IsBeingTested,
	/// IsOpenChannelDepthIncreasing, IsTailwaterSurcharged and the composite-profile test) come
	/// from the base class. The calculate methods append to ProfilePoints and the station
	/// collection rather than replacing them, so successive sub-profiles of one reach build up a
	/// single polyline.
	/// </summary>
	public class DirectStepProfileCalculator : GraduallyVariedFlowProfileCalculatorBase
    {
        #region Private Fields

        /// <summary>
        /// Distance of the first station of the current stepped run, written by
        /// CalculateProfileUsingSteps; ProfileLengthUsingStation measures from it, and
        /// AddProfilePoint adds to it when it records upstream-given points.
        /// </summary>
        private double m_StationStart;
        /// <summary>
        /// Unsigned distance between the start and the goal of the current stepped run; a step
        /// whose length from StationStart reaches this value ends the run. It is separate from the
        /// reach's own LengthGoal, which the other methods read.
        /// </summary>
        private double m_LengthGoal;
        /// <summary>
        /// Step count of the last stepped run, as passed by the caller.
        /// </summary>
        private int m_NumberOfProfileSteps;
        /// <summary>
        /// Depth boundary handed to the last stepped run; the depth list itself ends at the reach
        /// profile's DepthGoal, not at this value.
        /// </summary>
        private double m_DepthGoal;
        /// <summary>
        /// Goal distance of the last stepped run as given, keeping its sign, unlike the unsigned
        /// LengthGoal.
        /// </summary>
        private double m_StationGoal;
        /// <summary>
        /// Boxed doubles: the start depth, the intermediate depths in equal increments, and the
        /// profile's DepthGoal as the last entry; each setup call clears and rebuilds the list.
        /// </summary>
        private System.Collections.ArrayList m_DepthSteps = new System.Collections.ArrayList();
        /// <summary>
        /// Records which entry point ran last, so CalculateHeadloss can tell whether the first
        /// profile point is the upstream end or the downstream end.
        /// </summary>
        private bool m_IsGivenUpstream;

        #endregion Private Fields
        //*************************************
        #region Public Methods

        /// <summary>
		/// Constructor for the DirectStepProfile Class.
		/// </summary>
		public DirectStepProfileCalculator() : this(0)
		{
        }

        /// <summary>
        /// Constructor for the DirectStepProfile Class.
        /// </summary>
        public DirectStepProfileCalculator(int backwaterCalculationType) : base(backwaterCalculationType)
        {
        }

        /// <summary>
        /// Add the type of profile to the test description, accounting for pressure flow.
        /// </summary>
        /// <param name="reach">The backwater subreach.</param>
        /// <param name="depth">The depth associated with the profile type being added.</param>
        /// <param name="fullDepth">The full depth of the channel.</param>
        public void AddProfileToDescription(IGraduallyVariedFlowSubreach reach, double depth, double fullDepth)
        {
            // wasFound is an out-flag for the base helper, which reports through it whether this
            // depth against the full depth makes a composite pressure profile.
            bool wasFound = false;
            // The helper's return value becomes the description when it reports a composite
            // pressure case, or when the reach has no previous profile; in the remaining case only
            // the S1-to-S2 pairings below change the description.
            GraduallyVariedFlowProfileType breakDownProfileDescriptionType = DoesProfileBecomeACompositePressureProfile(reach.Profile.ProfileType, depth, fullDepth, ref wasFound);
            if (wasFound == false)
            {
                // A previous profile exists, so this is a reclassification partway along the
                // reach; only the two listed transitions into S2 are written as composite
                // descriptions.
                if (!(reach.LastProfile is EmptyProfile))
                {
                    switch (reach.LastProfile.ProfileType)
                    {
                        // Example: a backwater run that climbed an S1 curve to critical depth and
                        // is then reclassified as S2 gives COMPOSITE_S1_S2.
                        case GraduallyVariedFlowProfileType.S1:
                            if (reach.Profile.ProfileType == GraduallyVariedFlowProfileType.S2)
                            {
                                m_ProfileDescription = GraduallyVariedFlowProfileType.COMPOSITE_S1_S2;
                                return;
                            }
                            break;

                        // The same pairing for the slug-conjugate S1 curve gives its own composite
                        // value.
                        case GraduallyVariedFlowProfileType.S1SLUGCONJUGATE:
                            if (reach.Profile.ProfileType == GraduallyVariedFlowProfileType.S2)
                            {
                                m_ProfileDescription = GraduallyVariedFlowProfileType.COMPOSITE_S1SLUGCONJUGATE_S2;
                                return;
                            }
                            break;
                    }
                    // Any other pairing with a previous profile keeps whatever description is
                    // already stored, so the first classification of the reach usually stays its
                    // description.
                    return;
                }
                // First classification of the reach (LastProfile is EmptyProfile): the helper's
                // result becomes the description.
                m_ProfileDescription = breakDownProfileDescriptionType;
            }
            else
            {
                // The helper found a composite pressure case; its type overrides any earlier
                // description.
                m_ProfileDescription = breakDownProfileDescriptionType;
            }
        }

        /// <summary>
        /// Test if the reach profile is a Zone 3 profile.
        /// </summary>
        /// <param name="subReach">The backwater subreach.</param>                
        public bool IsZone3Profile(IGraduallyVariedFlowSubreach subReach)
        {
            // True when either the current or the previous profile is an M3 (either type) or an S3
            // curve; C3, H3 and A3 profiles are not among the tested types.
            return subReach.Profile is M3Type1Profile 
                || subReach.Profile is M3Type2Profile
                || subReach.Profile is S3Profile 

                || subReach.LastProfile is M3Type1Profile
                || subReach.LastProfile is M3Type2Profile
                || subReach.LastProfile is S3Profile;
        }

        /// <summary>
        /// Calculate the normal depth ratio for use in the profile determination process for pipes: y/n / rise
        /// </summary>
        /// <param name="aReach">The backwater subreach.</param>
        /// <returns>The computed normal depth over rise</returns>
        public double CalculateNormalDepthOverRise(IGraduallyVariedFlowSubreach aReach)
        {
            // Example: normal depth 0.6 in a conduit of height 1.2 gives 0.5. A Height of zero or
            // below, as for an open channel without a rise, gives NaN, and a NaN normal depth
            // passes through as NaN.
            if (aReach.Height > 0.0)
            {
                return aReach.NormalDepth / aReach.Height;
            }
            return double.NaN;
        }

        
        /// <summary>
        /// Calculate the depth profile for a given reach configuration when the start depth is fixed.
        /// </summary>
        /// <param name="aReach">The backwater subreach.</param>
        /// <param name="numberOfSteps">The number of steps to use in the profile increment section.</param>
        public void CalculateProfileWithoutDepthBoundaryGivenDownstream(IGraduallyVariedFlowSubreach aReach, int numberOfSteps)
        {
            // Runs in two passes. The first pass steps with the increment from
            // CalculateDepthIncrement until a stop condition, only to find the end depth. The
            // adjust section at the bottom then removes that pass's points, sets the increment to
            // (end depth − start depth) / numberOfSteps and steps again, and the second stop
            // condition ends the loop. The caller uses this for profile types whose depth goal is
            // open-ended or not reached by a fixed list of steps.
            double tempDepth1 = aReach.Station1.Depth;
            double increment = this.CalculateDepthIncrement(aReach, numberOfSteps);
            // Station2 starts as a copy of Station1, because each iteration first copies Station2
            // into Station1; the first step therefore begins at the start station.
            aReach.Station2.Copy(aReach.Station1);
            // The list sizes before this call mark exactly what this call adds, so the adjust
            // section can remove the first pass without touching points from earlier sub-profiles.
            int pointsStart = ProfilePoints.Count;
            int stationsStart = this.GVFProfileStationCollection.Count;
            ProfilePoints.Add(new Point(aReach.Station1.Distance, aReach.Station1.Depth));
            this.AddStationToCollection(aReach.Station2, aReach.Station1.Distance, aReach.Station1.Depth);
            IGraduallyVariedFlowStation tempStation1 = null;

            // Makes a snapshot of Station1 of the same runtime type through its public
            // parameterless constructor. GetConstructor returns null when that constructor is
            // missing, and Invoke then throws, so every station type used here needs one. The
            // snapshot restores both working stations before the second pass.
            Type t1 = aReach.Station1.GetType();
            ConstructorInfo ciSlow = t1.GetConstructor(new Type[] { });
            object oSlow = ciSlow.Invoke(new object[] { });
            tempStation1 = (IGraduallyVariedFlowStation)oSlow;
            tempStation1.Copy(aReach.Station1);
            double initialDepth = tempDepth1;
            double depthGoalTemp = double.NaN;
            bool subReachIsFinished = false;
            // Sets the direction of the depth steps. A discharge below the full-pipe discharge
            // reverses the increment; a NaN full discharge makes this comparison false.
            if (aReach.Discharge < aReach.FullDischarge)
            {
                increment *= -1.0;
            }
            // With no full-pipe discharge (NaN or zero), a steep reach without a normal depth also
            // reverses the increment.
            if (double.IsNaN(aReach.FullDischarge) || aReach.FullDischarge == 0)
            {
                if (double.IsNaN(aReach.NormalDepth) && aReach.ChannelSlope > aReach.CriticalSlope)
                {
                    increment *= -1.0;
                }
            }
            // For open channels the direction is decided once more: the sign so far is kept when
            // IsOpenChannelDepthIncreasing reports true and reversed otherwise. Example: a
            // positive increment of 0.02 becomes −0.02 when the depth is not increasing.
            if ((IsOpenChannelDepthIncreasing(aReach)) && aReach.IsOpenChannel)
            {
                increment = 1 * increment;
            }
            else if (aReach.IsOpenChannel)
            {
                increment = -1 * increment;
            }
            // Makes the adjust section run only once: the first stop condition triggers the second
            // pass, and the second one ends the loop.
            bool subReachIsFinishedHasBeenOnce = false;
            while (subReachIsFinished == false)
            {
                // The trial depth advances by the increment alone; the distance of the step then
                // comes from the reach's DeltaX for the updated pair of stations.
                tempDepth1 = tempDepth1 + increment;

                // Shifts the working pair forward: the last computed station becomes Station1, and
                // Station2 takes the new trial depth.
                aReach.Station1.Copy(aReach.Station2);
                aReach.Station2.Depth = tempDepth1;
                aReach.Station2.Distance = aReach.Station1.Distance + aReach.DeltaX;

                // Regular Conditions
                if (aReach.Station2.Distance < 0.0)
                {
                    // A step that lands at a negative distance ends the run with the conduit full:
                    // the depth is set to Height at the reach end.
                    aReach.Station2.Depth = aReach.Height;
                    aReach.Station2.Distance = aReach.LengthGoal;
                    ProfilePoints.Add(new Point(aReach.LengthGoal, aReach.Height));
                    this.AddStationToCollection(aReach.Station2, aReach.LengthGoal, aReach.Height);
                    subReachIsFinished = true;
                }
                else if (aReach.Station2.Distance < aReach.Station1.Distance
                    && aReach.HasConjugateDepth
                    && aReach.Station1.Depth > aReach.CriticalDepth
                    && aReach.Station1.Depth > aReach.NormalDepthConjugate)
                {
                    // The step went backwards (DeltaX negative) while the previous depth lay above
                    // both the critical and the conjugate depths; that depth is held flat to the
                    // reach end.
                    aReach.Station2.Depth = aReach.Station1.Depth;
                    aReach.Station2.Distance = aReach.LengthGoal;
                    ProfilePoints.Add(new Point(aReach.Station2.Distance, aReach.Station2.Depth));
                    this.AddStationToCollection(aReach.Station2, aReach.Station2.Distance, aReach.Station2.Depth);
                    subReachIsFinished = true;
                }
                else if (aReach.Station2.Distance >= aReach.LengthGoal)
                {
                    // by pass section
                    if (aReach.Station2.Distance > (100 * aReach.LengthGoal))
                    {
                        // The step overshot the reach end by more than 100 times its length.
                        // Station2's depth is pulled to 10% above Station1's, which narrows the
                        // bracket the root solver searches. Example: Station1 depth 2.0 gives a
                        // bracket of 2.0 to 2.2.
                        aReach.Station2.Depth = aReach.Station1.Depth + (0.1 * aReach.Station1.Depth);
                        aReach.Station2.Distance = aReach.Station1.Distance + aReach.DeltaX;
                    }
                    else if (aReach.Station2.Distance > (10 * aReach.LengthGoal))
                    {
                        // An overshoot of more than 10 times the length keeps one fifth of the
                        // depth change as the bracket. Example: depths 2.0 and 2.5 give a bracket
                        // of 2.0 to 2.1.
                        aReach.Station2.Depth = (((aReach.Station2.Depth - aReach.Station1.Depth) / 5) + aReach.Station1.Depth);
                        aReach.Station2.Distance = aReach.Station1.Distance + aReach.DeltaX;
                    }
                    // end of by pass section
                    double finalDepth = this.CalculateDepthAtEndStationByConvergenceGivenDownstream(aReach, aReach.LengthGoal);
                    aReach.Station2.Depth = finalDepth;
                    aReach.Station2.Distance = aReach.LengthGoal;
                    ProfilePoints.Add(new Point(aReach.LengthGoal, finalDepth));
                    this.AddStationToCollection(aReach.Station2, aReach.LengthGoal, finalDepth);
                    subReachIsFinished = true;
                }
                else
                {
                    // For A2 and H2 curves, a first step (only the start point recorded so far)
                    // whose distance is below 0.0001 or NaN means critical depth is reached at
                    // once, and the run ends at the reach end with critical depth.
                    if (aReach.Profile.ProfileType == GraduallyVariedFlowProfileType.A2 || aReach.Profile.ProfileType == GraduallyVariedFlowProfileType.H2)
                    {
                        if (ProfilePoints.Count == pointsStart + 1)
                        {
                            if (aReach.Station2.Distance < 0.1 / 1000.0 || Double.IsNaN(aReach.Station2.Distance))
                            {
                                aReach.Station2.Depth = aReach.CriticalDepth;
                                aReach.Station2.Distance = aReach.LengthGoal;
                                ProfilePoints.Add(new Point(aReach.Station2.Distance, aReach.CriticalDepth));
                                this.AddStationToCollection(aReach.Station2, aReach.Station2.Distance, aReach.CriticalDepth);
                                subReachIsFinished = true;
                            }
                        }
                    }
                    if (subReachIsFinished == false)
                    {
                        // An increment not above 0.00001 (which includes every negative increment)
                        // ends the run on the first in-reach step, with the end depth solved at
                        // the reach length between the two current stations.
                        if (increment <= 0.00001)
                        {
                            double finalDepth = this.CalculateDepthAtEndStationByConvergenceGivenDownstream(aReach, aReach.LengthGoal);
                            aReach.Station2.Depth = finalDepth;
                            aReach.Station2.Distance = aReach.LengthGoal;
                            ProfilePoints.Add(new Point(aReach.LengthGoal, finalDepth));
                            this.AddStationToCollection(aReach.Station2, aReach.LengthGoal, finalDepth);
                            subReachIsFinished = true;
                        }
                        else if (aReach.HasConjugateDepth
                            && aReach.NormalDepthConjugate >= aReach.CriticalDepth
                            && tempDepth1 <= aReach.NormalDepthConjugate
                            && aReach.Discharge < Math.Abs(aReach.FullDischarge)
                            && Math.Abs(aReach.FullDischarge) > 0)
                        {
                            // pressure flow profile in outlets with different outlet geometry than the inlet
                            aReach.Station2.Depth = aReach.NormalDepthConjugate;
                            // The depth has fallen to the conjugate normal depth of a part-full
                            // conduit, so the run stops at that depth at this step's distance,
                            // which can be short of the reach end. The caller then reclassifies
                            // the reach from here.
                            aReach.Station2.Distance = aReach.Station1.Distance + aReach.DeltaX;
                            ProfilePoints.Add(new Point(aReach.Station2.Distance, aReach.NormalDepthConjugate));
                            this.AddStationToCollection(aReach.Station2, aReach.Station2.Distance, aReach.NormalDepthConjugate);
                            subReachIsFinished = true;
                        }
                        else if (aReach.HasConjugateDepth
                            && aReach.NormalDepthConjugate < aReach.CriticalDepth
                            && tempDepth1 <= aReach.CriticalDepth
                            && aReach.Discharge < Math.Abs(aReach.FullDischarge)
                            && Math.Abs(aReach.FullDischarge) > 0)
                        {
                            // pressure flow profile in outlets with different outlet geometry than the inlet
                            aReach.Station2.Depth = aReach.CriticalDepth;
                            // As the branch above, but the conjugate depth lies below critical, so
                            // the run stops when the depth reaches critical depth.
                            aReach.Station2.Distance = aReach.Station1.Distance + aReach.DeltaX;
                            ProfilePoints.Add(new Point(aReach.Station2.Distance, aReach.CriticalDepth));
                            this.AddStationToCollection(aReach.Station2, aReach.Station2.Distance, aReach.CriticalDepth);
                            subReachIsFinished = true;
                        }
                        else
                        {
                            // An ordinary in-reach step: the point and its station copy are
                            // recorded, and the loop continues.
                            ProfilePoints.Add(new Point(aReach.Station2.Distance, aReach.Station2.Depth));
                            this.AddStationToCollection(aReach.Station2, aReach.Station2.Distance, aReach.Station2.Depth);
                        }
                    }
                }

                // adjust increment section
                if (subReachIsFinished && !subReachIsFinishedHasBeenOnce)
                {
                    // Reopens the loop for the second pass, using the end depth just found as the
                    // new target.
                    subReachIsFinished = false;
                    depthGoalTemp = aReach.Station2.Depth;
                    subReachIsFinishedHasBeenOnce = true;
                    // Example: start depth 1.0, first-pass end depth 1.8, 10 steps give an
                    // increment of 0.08, so the second pass visits 1.08, 1.16 and so on toward
                    // 1.8.
                    increment = (depthGoalTemp - initialDepth) / numberOfSteps;
                    // Removes the first pass's station copies from the end of the collection, down
                    // to the size recorded at entry.
                    while (this.GVFProfileStationCollection.Count > stationsStart)
                    {
                        this.GVFProfileStationCollection.RemoveAt(this.GVFProfileStationCollection.Count - 1);
                    }
                    this.ProfilePoints.RemoveRange(pointsStart, this.ProfilePoints.Count - pointsStart);
                    // Both working stations go back to the snapshot, so the second pass starts
                    // from exactly the same station state as the first.
                    aReach.Station1.Copy(tempStation1);
                    aReach.Station2.Copy(tempStation1);
                    tempDepth1 = initialDepth;
                    // Re-records the start point that the truncation removed.
                    ProfilePoints.Add(new Point(aReach.Station1.Distance, aReach.Station1.Depth));
                    this.AddStationToCollection(aReach.Station2, aReach.Station1.Distance, aReach.Station1.Depth);
                }
                // end of adjust increment section

            }
        }

        /// <summary>
        /// Calculate the depth profile for a given reach configuration when the end depth is fixed.
        /// </summary>
        /// <param name="aReach">The backwater subreach.</param>
        /// <param name="numberOfSteps">The number of steps to use in the profile increment section.</param>
        public void CalculateProfileWithoutDepthBoundaryGivenUpstream(IGraduallyVariedFlowSubreach aReach, int numberOfSteps)
        {
            // A single pass, with no second pass to even out the increments. Each step subtracts
            // DeltaX from the distance, and the run ends when the distance reaches the reach
            // length or the depth reaches a conjugate or critical limit.
            double tempDepth1 = aReach.Station1.Depth;
            double increment = this.CalculateDepthIncrement(aReach, numberOfSteps);
            // Station2 starts as a copy of Station1, so the first loop iteration steps from the
            // start station.
            aReach.Station2.Copy(aReach.Station1);
            ProfilePoints.Add(new Point(aReach.Station1.Distance, aReach.Station1.Depth));
            this.AddStationToCollection(aReach.Station1, aReach.Station1.Distance, aReach.Station1.Depth);
            bool subReachIsFinished = false;

            // A discharge above the full-pipe capacity reverses the increment.
            if (aReach.Discharge > Math.Abs(aReach.FullDischarge))
            {
                increment = (-1.0) * increment;
            }
            // For open channels the sign is reversed when IsOpenChannelDepthIncreasing reports
            // true and kept otherwise, the opposite rule to the downstream-given version.
            if ((IsOpenChannelDepthIncreasing(aReach)) && aReach.IsOpenChannel)
            {
                increment = (-1.0) * increment;
            }
            else if (aReach.IsOpenChannel)
            {
                increment = 1 * increment;
            }
            // The loop repeats until one of the branches sets subReachIsFinished; no other count
            // limits it.
            do
            {
                tempDepth1 = tempDepth1 + increment;

                aReach.Station1.Copy(aReach.Station2);
                aReach.Station2.Depth = tempDepth1;
                // Distances decrease along this run because each step subtracts DeltaX.
                aReach.Station2.Distance = aReach.Station1.Distance - aReach.DeltaX;
                if (aReach.Station2.Distance >= aReach.LengthGoal)
                {
                    // The solved depth is written only to the recorded point and its station copy;
                    // Station2 keeps the last stepped depth.
                    double finalDepth = this.CalculateDepthAtEndStationByConvergenceGivenUpstream(aReach, aReach.LengthGoal);
                    ProfilePoints.Add(new Point(aReach.LengthGoal, finalDepth));
                    this.AddStationToCollection(aReach.Station2, aReach.LengthGoal, finalDepth);
                    subReachIsFinished = true;
                }
                else if (aReach.HasConjugateDepth
                    && aReach.NormalDepthConjugate >= aReach.CriticalDepth
                    && tempDepth1 <= aReach.NormalDepthConjugate
                    && aReach.Discharge < Math.Abs(aReach.FullDischarge)
                    && Math.Abs(aReach.FullDischarge) > 0)
                {
                    // pressure flow profile in outlets with different outlet geometry than the inlet
                    aReach.Station2.Depth = aReach.NormalDepthConjugate;
                    // The depth has reached the conjugate normal depth of a part-full conduit, so
                    // the run stops with that depth, placed at Station1.Distance + DeltaX.
                    aReach.Station2.Distance = aReach.Station1.Distance + aReach.DeltaX;
                    ProfilePoints.Add(new Point(aReach.Station2.Distance, aReach.NormalDepthConjugate));
                    this.AddStationToCollection(aReach.Station2, aReach.Station2.Distance, aReach.NormalDepthConjugate);
                    subReachIsFinished = true;
                }
                else if (aReach.HasConjugateDepth
                    && aReach.NormalDepthConjugate < aReach.CriticalDepth
                    && tempDepth1 <= aReach.CriticalDepth
                    && aReach.Discharge < Math.Abs(aReach.FullDischarge)
                    && Math.Abs(aReach.FullDischarge) > 0)
                {
                    // pressure flow profile in outlets with different outlet geometry than the inlet
                    aReach.Station2.Depth = aReach.CriticalDepth;
                    // The same stop at critical depth, used when the conjugate depth lies below
                    // critical.
                    aReach.Station2.Distance = aReach.Station1.Distance + aReach.DeltaX;
                    ProfilePoints.Add(new Point(aReach.Station2.Distance, aReach.CriticalDepth));
                    this.AddStationToCollection(aReach.Station2, aReach.Station2.Distance, aReach.CriticalDepth);
                    subReachIsFinished = true;
                }
                else
                {
                    // An ordinary step: the point is recorded, and stepping continues.
                    ProfilePoints.Add(new Point(aReach.Station2.Distance, aReach.Station2.Depth));
                    this.AddStationToCollection(aReach.Station2, aReach.Station2.Distance, aReach.Station2.Depth);
                }
            } while (subReachIsFinished == false);
        }
		
        /// <summary>
        /// Calculate the depth profile for a given reach configuration when the start depth is fixed.
        /// </summary>
        /// <param name="aReach">The backwater subreach.</param>
        /// <param name="numberOfSteps">The number of steps to use in the profile increment section.</param>
        /// <param name="messages">An output string used during automated testing.</param>
        public override ArrayList CalculateOnePipePointsGivenDownstream(IGraduallyVariedFlowSubreach aReach, double numberOfSteps, out string messages)
        {
            // Stays empty unless the classification has to adjust the tailwater, in which case it
            // carries a text key or its localized message.
            messages = "";
            // Tells CalculateHeadloss that the first profile point of this run is the downstream
            // end.
            m_IsGivenUpstream = false;
            bool profileIsFinished = false;
            // Must run before the dry-start test and the classification, because it can raise the
            // start depth and the normal depth slightly.
            PreCalculateOnePipePointsGivenDownstream(ref aReach);
            // A dry start returns a flat two-point line at zero depth without classifying. This
            // test comes before the length and step checks, so a zero depth with a bad length
            // returns instead of throwing.
            if (aReach.Station1.Depth <= 0.0)
            {
                ProfilePoints.Add(new Point(0.0, 0.0));
                ProfilePoints.Add(new Point(aReach.LengthGoal, 0.0));
                return this.ProfilePoints;
            }
            if (aReach.LengthGoal <= 0.0)
            {
                throw new InvalidLengthException("Length must be greater than zero.");
            }
            if (numberOfSteps <= 0)
            {
                throw new InvalidNumberOfStepsException("Number Of Steps must be greater than zero.");
            }

            // The first classification sets Profile, DepthGoal and possibly a corrected
            // Station1.Depth; the loop below reclassifies after each hand-over.
            this.SetProfileGivenDownstream(ref aReach, ref messages);

            // Tailwater Check
            if (this.IsTailwaterSurcharged(aReach))
            {
                // A surcharged tailwater is handled as a straight hydraulic grade line: the depth
                // changes linearly with distance at the rate FrictionSlope − ChannelSlope.
                double vertDepth = 0.0;
                double runLength = 0.0;
                // Example: friction slope 0.01 and channel slope 0.004 give 0.006, so over a
                // 100-unit reach the depth rises from 2.0 to 2.6.
                double tempFrictionSlope = aReach.Station1.FrictionSlope - aReach.ChannelSlope;
                // A positive difference means the depth grows upstream, so the whole reach stays
                // under pressure and one straight segment completes the profile.
                if (tempFrictionSlope > 0.0)
                {
                    vertDepth = aReach.LengthGoal * tempFrictionSlope;
                    aReach.Station2.Depth = aReach.Station1.Depth + vertDepth;
                    aReach.Station2.Distance = aReach.Station1.Distance + aReach.LengthGoal;
                    ProfilePoints.Add(new Point(aReach.Station1.Distance, aReach.Station1.Depth));
                    ProfilePoints.Add(new Point(aReach.Station2.Distance, aReach.Station2.Depth));
                    this.AddStationToCollection(aReach.Station1, aReach.Station1.Distance, aReach.Station1.Depth);
                    this.AddStationToCollection(aReach.Station2, aReach.Station2.Distance, aReach.Station2.Depth);
                    profileIsFinished = true;
                }
                else
                {
                    // Otherwise the depth falls upstream. The crown is reached after vertDepth /
                    // |difference|. Example: depth 2.5, height 2.0, difference −0.003 give 0.5 /
                    // 0.003 ≈ 166.7.
                    vertDepth = aReach.Station1.Depth - aReach.Height;
                    // A zero difference gives an infinite or NaN length here; neither is below the
                    // reach length, so the branch further down keeps the depth unchanged.
                    runLength = Math.Abs(vertDepth / tempFrictionSlope);
                    // The crown is reached inside the reach. The segment ends at the crown,
                    // Station1 moves there, and the loop below continues with open-surface
                    // stepping.
                    if (runLength < aReach.LengthGoal)
                    {
                        aReach.Station2.Depth = aReach.Station1.Depth - vertDepth;
                        aReach.Station2.Distance = aReach.Station1.Distance + runLength;
                        ProfilePoints.Add(new Point(aReach.Station1.Distance, aReach.Station1.Depth));
                        ProfilePoints.Add(new Point(aReach.Station2.Distance, aReach.Station2.Depth));
                        this.AddStationToCollection(aReach.Station1, aReach.Station1.Distance, aReach.Station1.Depth);
                        this.AddStationToCollection(aReach.Station2, aReach.Station2.Distance, aReach.Station2.Depth);
                        aReach.Station1.Copy(aReach.Station2);
                        profileIsFinished = false;
                    }
                    else
                    {
                        // The crown is not reached. The depth drops linearly to the reach end.
                        // Example: 2.5 + 100 × (−0.003) = 2.2.
                        vertDepth = aReach.LengthGoal * tempFrictionSlope;
                        aReach.Station2.Depth = aReach.Station1.Depth + vertDepth;
                        aReach.Station2.Distance = aReach.Station1.Distance + aReach.LengthGoal;
                        ProfilePoints.Add(new Point(aReach.Station1.Distance, aReach.Station1.Depth));
                        ProfilePoints.Add(new Point(aReach.Station2.Distance, aReach.Station2.Depth));
                        this.AddStationToCollection(aReach.Station1, aReach.Station1.Distance, aReach.Station1.Depth);
                        this.AddStationToCollection(aReach.Station2, aReach.Station2.Distance, aReach.Station2.Depth);
                        profileIsFinished = true;
                    }
                }
            }
            // Normal
            // Calc dn for later adjusting

            double normalDepth = 0.0;

            // A NaN distance would make the loop comparison false and skip all stepping, so it is
            // reset to the start.
            if (double.IsNaN(aReach.Station2.Distance))
            {
                aReach.Station2.Distance = 0.0;
            }
            // Each pass runs one profile type from the current Station1 and either finishes the
            // reach or hands over at a critical, conjugate or full depth; the reach is then
            // reclassified, and the loop continues.
            while (aReach.Station2.Distance < aReach.LengthGoal && profileIsFinished == false)
            {
                // Picks the depth boundary from the profile's downstream boundary type. Later
                // tests override earlier ones, and a value from an earlier pass stays when none
                // match. The chosen value reaches CalculateProfileUsingSteps as
                // depthBoundaryOrGoal, which only stores it in DepthGoal.
                if (aReach.Profile.BoundaryTypeGivenDownstream == GraduallyVariedFlowDepthBoundaryType.CriticalDepth)
                {
                    normalDepth = aReach.CriticalDepth;
                }
                if (aReach.Profile.BoundaryTypeGivenDownstream == GraduallyVariedFlowDepthBoundaryType.Empty)
                {
                    normalDepth = 0.0;
                }
                if (aReach.Profile.BoundaryTypeGivenDownstream == GraduallyVariedFlowDepthBoundaryType.NormalDepth)
                {
                    normalDepth = aReach.NormalDepth;
                }
                if (aReach.Profile.BoundaryTypeGivenDownstream == GraduallyVariedFlowDepthBoundaryType.NormalDepthConjugate)
                {
                    normalDepth = aReach.NormalDepthConjugate;
                }
                // Full-depth boundaries take the channel height only for open channels with a
                // positive Height.
                if (aReach.Profile.BoundaryTypeGivenDownstream == GraduallyVariedFlowDepthBoundaryType.Full 
                    && aReach.IsOpenChannel 
                    && aReach.Height > 0)
                {
                    normalDepth = aReach.Height;
                }
                // A closed conduit whose profile goal equals its positive height takes that height
                // as the boundary, whatever the boundary type.
                if (aReach.Profile.DepthGoal == aReach.Height
                    && aReach.Height > 0
                    && aReach.IsOpenChannel == false
                    && aReach.Profile.DepthGoal == aReach.Height)
                {
                    normalDepth = aReach.Height;
                }

                // These types go through the two-pass routine, which does not change
                // profileIsFinished. The loop therefore ends only when that routine leaves
                // Station2 at or beyond the reach length; otherwise the reach is reclassified
                // below.
                if (aReach.Profile.ProfileType == GraduallyVariedFlowProfileType.M1CONJUGATE_TYPE1a
                    || aReach.Profile.ProfileType == GraduallyVariedFlowProfileType.M2_TYPE2
                    || aReach.Profile.ProfileType == GraduallyVariedFlowProfileType.S1CONJUGATE
                    || aReach.Profile.ProfileType == GraduallyVariedFlowProfileType.A2
                    || aReach.Profile.ProfileType == GraduallyVariedFlowProfileType.H2
                    || aReach.Profile.ProfileType == GraduallyVariedFlowProfileType.PRESSURE)
                {
                    this.CalculateProfileWithoutDepthBoundaryGivenDownstream(aReach, (int)numberOfSteps);
                }
                else if (aReach.Profile.ProfileType == GraduallyVariedFlowProfileType.S2)
                {
                    // On the first classification (no previous profile), the S2 boundary is the
                    // start depth itself.
                    if (aReach.LastProfile.ProfileType == GraduallyVariedFlowProfileType.EMPTY)
                    {
                        normalDepth = aReach.Station1.Depth;
                    }
                    // S2 is stepped with start and goal distances swapped: from the reach length
                    // back toward Station2's current distance.
                    profileIsFinished = this.CalculateProfileUsingStepsGivenDownstream((int)numberOfSteps, aReach, aReach.Station1.Depth, aReach.LengthGoal, normalDepth, aReach.Station2.Distance);
                }
                else
                {
                    // The general case steps from Station1's depth, starting at Station2's
                    // distance, toward the reach length.
                    profileIsFinished = this.CalculateProfileUsingStepsGivenDownstream((int)numberOfSteps, aReach, aReach.Station1.Depth, aReach.Station2.Distance, normalDepth, aReach.LengthGoal);
                }
                // A false result means the run stopped at a hand-over depth with Station1 moved
                // there, so the reach is classified again from that station.
                if (profileIsFinished == false)
                {
                    this.SetProfileGivenDownstream(ref aReach, ref messages);
                }
            }
            // After all passes, the profile description is overridden when every point is under
            // pressure or at normal depth.
            this.TestProfileDescriptionIsPressureOrUniformFlow(aReach);
            return this.ProfilePoints;
		}

        /// <summary>
        /// Convert a GVF profile type to a string description.
        /// </summary>
        /// <param name="profileType">The GVF profile type.</param>
        /// <returns>The string description of the GVF profile.</returns>
        public static string ProfileTypeToDescriptionString(GraduallyVariedFlowProfileType profileType)
        {
            // Looks up localized text under the enum name plus "_description"; for example, S2
            // uses the key "S2_description".
            return TextManager.Current[profileType.ToString() + "_description"];
        }

        /// <summary>
        /// The profile description type from string description of profile.
        /// </summary>
        /// <param name="profileDescriptionString">The profile description string.</param>
        /// <returns></returns>
        public static GraduallyVariedFlowProfileType ProfileDescriptionToProfileType(string profileDescriptionString)
        {
            // Reverse lookup by linear scan over every enum value, comparing the localized texts;
            // if two types share a text, the earlier enum value wins.
            foreach (GraduallyVariedFlowProfileType profileType in Enum.GetValues(typeof(GraduallyVariedFlowProfileType)))
            {
                if (TextManager.Current[profileType.ToString() + "_description"] == profileDescriptionString)
                {
                    return profileType;
                }
            }
            // A text that matches no type maps to EMPTY.
            return GraduallyVariedFlowProfileType.EMPTY;
        }


        /// <summary>
        /// Steps the depth from startDepth toward the profile's depth goal in numberOfSteps equal
        /// increments (see SetupDepthsUsingStepsGivenDownstream); each step's length comes from the
        /// reach's DeltaX. Returns true when the profile is finished: it reached
        /// distanceBoundaryOrGoal (the end depth is then solved exactly at that distance), or it
        /// reached a depth goal that it keeps to the end. Returns false when it reached a critical,
        /// conjugate or full depth inside the reach, where the next profile type takes over.
        /// </summary>
        /// <param name="numberOfSteps">The number of steps to use in the profile increment section.</param>
        /// <param name="aReach">The backwater subreach.</param>
        /// <param name="startDepth">The depth at the first station.</param>
        /// <param name="startDistance">The distance of the first station.</param>
        /// <param name="depthBoundaryOrGoal">The depth at which this profile type ends.</param>
        /// <param name="distanceBoundaryOrGoal">The distance at which the profile ends.</param>
        public override bool CalculateProfileUsingStepsGivenDownstream(int numberOfSteps,
                                                          IGraduallyVariedFlowSubreach aReach,
                                                          double startDepth, double startDistance,
                                                          double depthBoundaryOrGoal, double distanceBoundaryOrGoal)
        {
            // Being an override, this implementation also serves any base-class code that calls
            // the method; it only fixes the direction flag to downstream.
            return this.CalculateProfileUsingSteps(false, numberOfSteps, aReach, startDepth, startDistance,
                                                   depthBoundaryOrGoal, distanceBoundaryOrGoal);
        }

        /// <summary>
        /// Calculate the depth profile when the upstream depth is known (frontwater). Distances are
        /// measured downstream from the upstream end, and the depth found at the downstream end is
        /// passed back through downstreamDepth.
        /// </summary>
        /// <param name="aReach">The backwater subreach, with Station1.Depth the upstream depth.</param>
        /// <param name="downstreamDepth">Receives the depth at the downstream end.</param>
        /// <param name="numberOfSteps">The number of steps to use in the profile increment section.</param>
        /// <param name="messages">An output string used during automated testing.</param>
        public ArrayList CalculateOnePipePointsGivenUpstream(IGraduallyVariedFlowSubreach aReach, ref double downstreamDepth, double numberOfSteps, out string messages)
        {
            // Set to the adjustment message if the frontwater classification moves the start
            // depth.
            messages = "";
            m_IsGivenUpstream = true;
            // A dry upstream end gives a flat zero profile and a zero downstream depth, without
            // classification or validation.
            if (aReach.Station1.Depth <= 0.0)
            {
                ProfilePoints.Add(new Point(0.0, 0.0));
                ProfilePoints.Add(new Point(aReach.LengthGoal, 0.0));
                downstreamDepth = 0.0;
                return this.ProfilePoints;
            }
            if (aReach.LengthGoal <= 0.0)
            {
                throw new InvalidLengthException("Length must be greater than zero.");
            }
            if (numberOfSteps <= 0)
            {
                throw new InvalidNumberOfStepsException("Number Of Steps must be greater than zero.");
            }

            // The frontwater classification fixes one profile type and its depth goal for the
            // whole reach; a goal reached early is held to the downstream end.
            this.SetProfileGivenUpstream(ref aReach, ref messages);
            // A NaN start distance would make the goal distance NaN, so it is reset to zero first.
            if (double.IsNaN(aReach.Station1.Distance))
            {
                aReach.Station1.Distance = 0.0;
            }
            // One stepped run covers the whole reach, from the upstream depth toward the
            // classified DepthGoal; its boolean result is not needed because the frontwater run
            // always ends at the reach end.
            this.CalculateProfileUsingSteps(true, (int)numberOfSteps, aReach, aReach.Station1.Depth, aReach.Station1.Distance,
                                            aReach.Profile.DepthGoal, aReach.Station1.Distance + aReach.LengthGoal);
            this.TestProfileDescriptionIsPressureOrUniformFlow(aReach);
            // The downstream depth is read from the point farthest from the start. Example: points
            // at 0, 25 and 50 give the depth at 50.
            downstreamDepth = this.EndDepth(false);
            return this.ProfilePoints;
        }

        /// <summary>
        /// The mean of the two end depths over the rise; NaN without a positive Height or a profile.
        /// </summary>
        /// <param name="aReach">The backwater subreach.</param>
        public double CalculateAverageEndDepthOverRise(IGraduallyVariedFlowSubreach aReach)
        {
            // Example: end depths 1.0 and 1.4 in a conduit of height 2.0 give (1.0 + 1.4) / 2 /
            // 2.0 = 0.6; with no profile points both end depths are NaN, and so is the result.
            if (aReach.Height > 0.0)
            {
                return ((this.EndDepth(true) + this.EndDepth(false)) / 2.0) / aReach.Height;
            }
            return double.NaN;
        }

        /// <summary>
        /// The fall of the hydraulic grade over the reach: upstream invert (slope times length)
        /// plus upstream depth, less the downstream depth. The result is also stored on the reach.
        /// </summary>
        /// <param name="aReach">The backwater subreach.</param>
        public double CalculateHeadloss(IGraduallyVariedFlowSubreach aReach)
        {
            if (aReach == null) return double.NaN; // no profile computed yet (the worksheet's Solve reads this before ProfilePoints)
            // Given downstream, the first profile point is the downstream end and the farthest one
            // is the upstream end; given upstream, the roles swap. The flag reflects the last
            // calculate call, not this reach argument.
            double upstreamDepth = m_IsGivenUpstream ? this.EndDepth(true) : this.EndDepth(false);
            double downstreamDepth = m_IsGivenUpstream ? this.EndDepth(false) : this.EndDepth(true);
            GraduallyVariedFlowCalculator calculator = new GraduallyVariedFlowCalculator();
            // The downstream invert is the datum, so the upstream grade is ChannelSlope ×
            // LengthGoal + upstream depth. Example: slope 0.01, length 100 and depths 2.0 and 1.5
            // give grades 3.0 and 1.5, whose fall is 1.5.
            aReach.Headloss = calculator.CalculateHeadloss(
                calculator.CalculateHydraulicGrade(aReach.ChannelSlope * aReach.LengthGoal, upstreamDepth),
                calculator.CalculateHydraulicGrade(0.0, downstreamDepth));
            return aReach.Headloss;
        }

        /// <summary>
        /// Velocity at the downstream end of the profile. backwaterType 0 means the profile was
        /// computed from the downstream end (backwater), any other value from the upstream end.
        /// </summary>
        public double CalculateDownstreamVelocity(IGraduallyVariedFlowSubreach aReach, int backwaterType)
        {
            // With backwaterType 0 the downstream end is the first profile point (EndDepth(true));
            // otherwise it is the farthest point.
            return this.CalculateVelocityAtDepth(aReach, this.EndDepth(backwaterType == 0));
        }

        /// <summary>
        /// Velocity at the upstream end of the profile; backwaterType as for CalculateDownstreamVelocity.
        /// </summary>
        public double CalculateUpstreamVelocity(IGraduallyVariedFlowSubreach aReach, int backwaterType)
        {
            // The inverse choice: with backwaterType 0 the upstream end is the farthest point.
            return this.CalculateVelocityAtDepth(aReach, this.EndDepth(backwaterType != 0));
        }
        #endregion Public Methods
        //*************************************
        #region Protected Methods
		
		protected void AddStationToCollection(IGraduallyVariedFlowStation aStation, double distance, double depth)
		{
			// Each record is a new GraduallyVariedFlowStationBase object, distinct from the
			// reach's working stations that the stepping keeps overwriting; the given distance and
			// depth replace the copied ones, and the stored type is the base station type whatever
			// the source's runtime type.
			GraduallyVariedFlowStationBase anotherNewStation = new GraduallyVariedFlowStationBase();
			anotherNewStation.Copy(aStation);
			anotherNewStation.Distance = distance;
			anotherNewStation.Depth = depth;
            GVFProfileStationCollection.Add(anotherNewStation);
		}

        /// <summary>
        /// Calculate the depth increment for a given profile configuration.
        /// </summary>
        /// <param name="reach">The backwater subreach.</param>
        /// <param name="numberProfileSteps">The number of steps to use in the profile increment section.</param>
        /// <returns></returns>
        private double CalculateDepthIncrement(IGraduallyVariedFlowSubreach reach, int numberProfileSteps)
        {
            // The default increment is (goal − start) / steps, which can be negative. Example:
            // start 1.0, goal 2.0, 10 steps give 0.1. A NaN goal gives NaN.
            double tempDepth1 = reach.Station1.Depth;

            // Length times the start friction slope is the depth scale used when the goal is
            // infinite.
            double increment = reach.LengthGoal * reach.Station1.FrictionSlope;
            double retArg = 0.0;

            // For an infinite goal, the value set here and by the next test is replaced by the
            // block that follows.
            retArg = (reach.Profile.DepthGoal - reach.Station1.Depth) / numberProfileSteps;
            if (double.IsPositiveInfinity(reach.Profile.DepthGoal) && tempDepth1 < reach.Height)
            {
                retArg = (reach.Height - reach.Station1.Depth) / numberProfileSteps;
            }
            // For an infinite goal: L × Sf / steps. Example: 100 × 0.001 / 10 = 0.01.
            if (double.IsPositiveInfinity(reach.Profile.DepthGoal))
            {
                retArg = increment / numberProfileSteps;
                // A lower bound of 0.25% of whichever is larger, the depth or its distance from
                // Height. Example: depth 1.5 and height 2.0 give a bound of 0.00375. An increment
                // of 0.01 passes, while 0.0001 would be replaced by 1.5 / 10 = 0.15.
                if (reach.Station1.Depth > Math.Abs(reach.Height - reach.Station1.Depth))
                {
                    if (retArg < (0.0025 * reach.Station1.Depth))
                    {
                        retArg = reach.Station1.Depth / numberProfileSteps;
                    }
                }
                else if (retArg < (0.0025 * (Math.Abs(reach.Height - reach.Station1.Depth))))
                {
                    retArg = (Math.Abs(reach.Height - reach.Station1.Depth)) / numberProfileSteps;
                }
                // A2 and H2 curves take a tenfold increment, unless that reaches Station1's
                // Height, in which case the unscaled absolute value is used. Example: 0.01 becomes
                // 0.1, but with Height 0.08 it stays 0.01.
                if (reach.Profile is H2Profile || reach.Profile is A2Profile)
                {
                    retArg = Math.Abs(retArg) * 10;
                    if (retArg >= reach.Station1.Height)
                    {
                        retArg = retArg / 10;
                    }
                }
            }
            return retArg;
        }

        /// <summary>
        /// Set the profile as given a downstream condition.
        /// </summary>
        /// <param name="aReach">The backwater subreach.</param>
        /// <param name="messages">A message output.</param>
        protected virtual void SetProfileGivenDownstream(ref IGraduallyVariedFlowSubreach aReach, ref string messages)
        {
            // Virtual, so derived calculators can change the classification; this version keeps
            // the S2 goal rule that uses the start depth.
            this.SetProfileGivenDownstreamImpl(ref aReach, ref messages, false);
        }

        /// <summary>
        /// Set the profile as given a downstream condition.
        /// </summary>
        /// <param name="aReach">The backwater subreach.</param>
        /// <param name="messages">A message output.</param>
        /// <param name="depthGoalIsAlwaysNormalForS2Profile"></param>
        protected void SetProfileGivenDownstreamImpl(ref IGraduallyVariedFlowSubreach aReach, ref string messages, bool depthGoalIsAlwaysNormalForS2Profile)
        {
            // The start depth is captured before any branch moves Station1.Depth, and this
            // original value is what AddProfileToDescription receives at the end.
            double tempDepth = aReach.Station1.Depth;
            // The outgoing profile is kept as LastProfile, which the composite description test
            // and the S2 special case in CalculateOnePipePointsGivenDownstream read.
            aReach.LastProfile = aReach.Profile;

            // Steep slope: S1, S2 and S3 curves, with conjugate-depth variants for conduits that
            // have one.
            if (aReach.ChannelSlope > aReach.CriticalSlope)
            {
                //S1
                //S2
                //S3

                if (aReach.HasConjugateDepth)
                {
                    // Above a positive conjugate depth, or exactly at it with a discharge over the
                    // maximum: an S1 conjugate curve with an open-ended goal, run by the two-pass
                    // routine.
                    if ((tempDepth > aReach.NormalDepthConjugate && aReach.NormalDepthConjugate > 0)
                        || (tempDepth == aReach.NormalDepthConjugate && aReach.Discharge > aReach.MaximumDischarge))
                    {
                        aReach.Profile = new S1ConjugateProfile();
                        aReach.Profile.DepthGoal = double.PositiveInfinity;
                    }
                    else if (tempDepth > aReach.CriticalDepth && aReach.NormalDepth > 0)
                    {
                        // Above critical but not above the conjugate depth: the slug-conjugate S1
                        // curve climbs to critical depth.
                        aReach.Profile = new S1SlugConjugateProfile();
                        aReach.Profile.DepthGoal = aReach.CriticalDepth;
                    }
                    else if (tempDepth >= aReach.NormalDepth && aReach.NormalDepth > 0)
                    {
                        aReach.Profile = new S2Profile();
                        // The S2 goal is normal depth when the start is exactly critical or the
                        // flag is set; otherwise the original start depth is the goal. Example:
                        // critical 1.2, normal 0.8, start 1.0 give an S2 run from 1.2 down to 1.0.
                        if (tempDepth == aReach.CriticalDepth || depthGoalIsAlwaysNormalForS2Profile)
                        {
                            aReach.Profile.DepthGoal = aReach.NormalDepth;
                        }
                        else
                        {
                            aReach.Profile.DepthGoal = tempDepth;
                        }
                        // S2 runs begin at critical depth, so the start depth is moved there
                        // whatever the tailwater was.
                        aReach.Station1.Depth = aReach.CriticalDepth;
                    }
                    else
                    {
                        // A start below normal depth (S3 range) is replaced by an S2 run from
                        // critical down to normal, and the caller is told through messages.
                        aReach.Profile = new S2Profile();
                        aReach.Profile.DepthGoal = aReach.NormalDepth;
                        aReach.Station1.Depth = aReach.CriticalDepth;
                        // Tests receive the raw text key instead of localized text, so the
                        // expected strings do not depend on the language.
                        if (!this.IsBeingTested)
                        {
                            messages = TextManager.Current["fmBackwaterS3ConditionsAdjustedToS2NowTWEqualsDn"];
                        }
                        else
                        {
                            messages = "fmBackwaterS3ConditionsAdjustedToS2NowTWEqualsDn";
                        }
                    }
                }
                else
                {
                    // Without a conjugate depth, an S1 curve is chosen above critical, or at
                    // critical when the discharge reaches full capacity or the open-channel depth
                    // is increasing. A reach already in S1 skips this test and, with a depth at or
                    // above a positive normal depth, becomes S2, so an S1 hand-over continues as
                    // S2.
                    if (!(aReach.Profile is S1Profile)
                        && ((tempDepth > aReach.CriticalDepth && aReach.CriticalDepth > 0)
                            || (tempDepth == aReach.CriticalDepth && aReach.Discharge >= Math.Abs(aReach.FullDischarge) && Math.Abs(aReach.FullDischarge) > 0)
                            || (tempDepth == aReach.CriticalDepth && this.IsOpenChannelDepthIncreasing(aReach) && aReach.IsOpenChannel)))
                    {
                        // With no normal depth the curve is pressure flow up to the conduit
                        // height; otherwise an S1 curve rises to critical depth.
                        if (double.IsNaN(aReach.NormalDepth))
                        {
                            aReach.Profile = new PressureProfile();
                            aReach.Profile.DepthGoal = aReach.Height;
                        }
                        else
                        {
                            aReach.Profile = new S1Profile();
                            aReach.Profile.DepthGoal = aReach.CriticalDepth;
                        }
                    }
                    else if (tempDepth >= aReach.NormalDepth && aReach.NormalDepth > 0)
                    {
                        aReach.Profile = new S2Profile();
                        if (tempDepth == aReach.CriticalDepth || depthGoalIsAlwaysNormalForS2Profile)
                        {
                            aReach.Profile.DepthGoal = aReach.NormalDepth;
                        }
                        else
                        {
                            aReach.Profile.DepthGoal = tempDepth;
                        }
                        aReach.Station1.Depth = aReach.CriticalDepth;
                    }
                    else
                    {
                        aReach.Profile = new S2Profile();
                        aReach.Profile.DepthGoal = aReach.NormalDepth;
                        aReach.Station1.Depth = aReach.CriticalDepth;
                        if (!this.IsBeingTested)
                        {
                            messages = TextManager.Current["fmBackwaterS3ConditionsAdjustedToS2NowTWEqualsDn"];
                        }
                        else
                        {
                            messages = "fmBackwaterS3ConditionsAdjustedToS2NowTWEqualsDn";
                        }
                    }
                }
            }
            else if (aReach.ChannelSlope == aReach.CriticalSlope && Math.Abs(aReach.ChannelSlope) > 0)
            {
                //C1
                //C3
                if (tempDepth > aReach.CriticalDepth && aReach.Discharge >= Math.Abs(aReach.FullDischarge) && Math.Abs(aReach.FullDischarge) > 0)
                {
                    // Critical slope, start above critical, discharge at or above full capacity: a
                    // pressure profile with an open-ended goal.
                    aReach.Profile = new PressureProfile();
                    aReach.Profile.DepthGoal = double.PositiveInfinity;
                }
                else if (tempDepth > aReach.NormalDepth && tempDepth > aReach.CriticalDepth)
                {
                    // Above both normal and critical: a C1 curve toward critical depth.
                    aReach.Profile = new C1Profile();
                    aReach.Profile.DepthGoal = aReach.CriticalDepth;
                }
                else
                {
                    // Any lower start is treated as C1 from just above critical, with a message.
                    aReach.Profile = new C1Profile();
                    aReach.Profile.DepthGoal = aReach.CriticalDepth;
                    // The 0.00001 offset keeps the start just above the goal, so the increment
                    // (goal − start) / steps is a small negative value instead of zero.
                    aReach.Station1.Depth = aReach.CriticalDepth + 0.00001;
                    if (!this.IsBeingTested)
                    {
                        messages = TextManager.Current["fmBackwaterC3ConditionsAdjustedToC2NowTWEqualsDc"];
                    }
                    else
                    {
                        messages = "fmBackwaterC3ConditionsAdjustedToC2NowTWEqualsDc";
                    }
                }
            }
            else if (aReach.ChannelSlope < aReach.CriticalSlope && aReach.ChannelSlope > 0)
            {
                //M1Type1
                //M2Type1
                //M3Type1
                //M1Type2
                //M2Type2
                //M3Type2
                if (double.IsNaN(aReach.NormalDepth) ||
                    (aReach.NormalDepth == 0 && aReach.Discharge > aReach.MaximumDischarge && !aReach.IsOpenChannel && aReach.Height > 0))
                {
                    // regular condition
                    if (aReach.Station2.Depth >= aReach.Height)
                    {
                        // Mild slope with no usable normal depth: the Station2 depth (not the
                        // start depth) decides whether the conduit runs full under pressure.
                        aReach.Profile = new PressureProfile();
                        aReach.Profile.DepthGoal = double.PositiveInfinity;
                    }
                    else if (tempDepth < aReach.CriticalDepth && double.IsNaN(aReach.NormalDepth))
                    {
                        // A start below critical is lifted just above critical, and an M2 curve
                        // runs toward the conduit height.
                        aReach.Station1.Depth = aReach.CriticalDepth + 0.00001;
                        aReach.Profile = new M2Type1Profile();
                        aReach.Profile.DepthGoal = aReach.Height;
                    }
                    else
                    {
                        aReach.Profile = new M2Type1Profile();
                        aReach.Profile.DepthGoal = aReach.Height;
                    }
                }
                else if (aReach.NormalDepth > aReach.CriticalDepth)
                {
                    // Normal depth above critical: the common mild case, split by whether the
                    // conduit has a conjugate depth.
                    if (aReach.HasConjugateDepth)
                    {
                        if (tempDepth > aReach.NormalDepthConjugate && aReach.NormalDepthConjugate > 0
                            || (tempDepth == aReach.CriticalDepth && (aReach.NormalDepthConjugate >= Math.Abs(aReach.FullDischarge) && Math.Abs(aReach.FullDischarge) > 0)))
                        {
                            // Above a positive conjugate depth: an M1 conjugate 1a curve with an
                            // open-ended goal, run by the two-pass routine.
                            aReach.Profile = new M1ConjugateType1aProfile();
                            aReach.Profile.DepthGoal = double.PositiveInfinity;
                        }
                        else if (tempDepth > aReach.NormalDepth && aReach.NormalDepth > 0)
                        {
                            // Between normal and conjugate: an M1 conjugate 1b curve decays toward
                            // normal depth.
                            aReach.Profile = new M1ConjugateType1bProfile();
                            aReach.Profile.DepthGoal = aReach.NormalDepth;
                        }
                        else if (tempDepth >= aReach.CriticalDepth && aReach.CriticalDepth > 0)
                        {
                            // Between critical and normal: an M2 curve toward normal depth.
                            aReach.Profile = new M2Type1Profile();
                            aReach.Profile.DepthGoal = aReach.NormalDepth;
                        }
                        else
                        {
                            // Below critical (M3 range): replaced by M2 from critical toward
                            // normal, with a message.
                            aReach.Profile = new M2Type1Profile();
                            aReach.Profile.DepthGoal = aReach.NormalDepth;
                            aReach.Station1.Depth = aReach.CriticalDepth;
                            if (!this.IsBeingTested)
                            {
                                messages = TextManager.Current["fmBackwaterM3ConditionsAdjustedToM2NowTWEqualsDc"];
                            }
                            else
                            {
                                messages = "fmBackwaterM3ConditionsAdjustedToM2NowTWEqualsDc";
                            }
                        }
                    }
                    else
                    {
                        // Above normal depth, or one of the listed equality cases: an M1 curve
                        // decays toward normal depth.
                        if ((tempDepth > aReach.NormalDepth && aReach.NormalDepth > 0)
                            || (tempDepth == aReach.NormalDepthConjugate && (aReach.Discharge >= Math.Abs(aReach.FullDischarge) && Math.Abs(aReach.FullDischarge) > 0))
                            || (tempDepth == aReach.CriticalDepth && !this.IsOpenChannelDepthIncreasing(aReach) && aReach.IsOpenChannel))
                        {
                            // Example: normal 1.5, critical 0.9, tailwater 2.0 give an M1 run from
                            // 2.0 down to 1.5.
                            aReach.Profile = new M1Type1Profile();
                            aReach.Profile.DepthGoal = aReach.NormalDepth;
                        }
                        else if (tempDepth >= aReach.CriticalDepth && aReach.CriticalDepth > 0)
                        {
                            aReach.Profile = new M2Type1Profile();
                            aReach.Profile.DepthGoal = aReach.NormalDepth;
                        }
                        else
                        {
                            aReach.Profile = new M2Type1Profile();
                            aReach.Profile.DepthGoal = aReach.NormalDepth;
                            aReach.Station1.Depth = aReach.CriticalDepth;
                            if (!this.IsBeingTested)
                            {
                                messages = TextManager.Current["fmBackwaterM3ConditionsAdjustedToM2NowTWEqualsDc"];
                            }
                            else
                            {
                                messages = "fmBackwaterM3ConditionsAdjustedToM2NowTWEqualsDc";
                            }
                        }
                    }
                }
                else
                {
                    // Normal depth not above critical on a mild slope: the Type 2 family of
                    // curves.
                    if (aReach.HasConjugateDepth)
                    {
                        if ((tempDepth > aReach.CriticalDepth && aReach.CriticalDepth > 0) 
                            || (tempDepth == aReach.CriticalDepth && (aReach.Discharge >= Math.Abs(aReach.FullDischarge) && Math.Abs(aReach.FullDischarge) > 0)))
                        {
                            // At or above critical: an M2 Type 2 curve with an open-ended goal,
                            // run by the two-pass routine.
                            aReach.Profile = new M2Type2Profile();
                            aReach.Profile.DepthGoal = double.PositiveInfinity;
                        }
                        else if (tempDepth > aReach.NormalDepthConjugate && aReach.NormalDepthConjugate > 0)
                        {
                            // Above the conjugate depth: an M1 conjugate 2a curve toward the
                            // conjugate depth.
                            aReach.Profile = new M1ConjugateType2aProfile();
                            aReach.Profile.DepthGoal = aReach.NormalDepthConjugate;
                        }
                        else if (tempDepth >= aReach.NormalDepth && aReach.NormalDepth > 0)
                        {
                            aReach.Profile = new M1ConjugateType2bProfile();
                            aReach.Profile.DepthGoal = aReach.NormalDepthConjugate;
                        }
                        else
                        {
                            // Lower starts get an M3 Type 2 curve with a goal of zero depth.
                            aReach.Profile = new M3Type2Profile();
                            aReach.Profile.DepthGoal = 0.0;
                        }
                    }
                    else
                    {
                        // Without a conjugate depth, a start at or above critical splits on the
                        // open-channel direction: an M2 Type 2 curve when the depth is increasing,
                        // otherwise M1 toward normal depth.
                        if ((tempDepth > aReach.CriticalDepth && aReach.CriticalDepth > 0) 
                            || (tempDepth == aReach.CriticalDepth && (aReach.Discharge >= Math.Abs(aReach.FullDischarge) && Math.Abs(aReach.FullDischarge) > 0)))
                        {
                            if (IsOpenChannelDepthIncreasing(aReach))
                            {
                                aReach.Profile = new M2Type2Profile();
                                aReach.Profile.DepthGoal = double.PositiveInfinity;
                            }
                            else
                            {
                                aReach.Profile = new M1Type1Profile();
                                aReach.Profile.DepthGoal = aReach.NormalDepth;
                            }
                        }
                        else if (tempDepth > aReach.NormalDepth && aReach.NormalDepth > 0)
                        {
                            // Between normal and critical: an M1 Type 2 curve toward normal depth.
                            aReach.Profile = new M1Type2Profile();
                            aReach.Profile.DepthGoal = aReach.NormalDepth;
                        }
                        else
                        {
                            aReach.Profile = new M3Type2Profile();
                            aReach.Profile.DepthGoal = 0.0;
                        }
                    }
                }
            }
            else if (Math.Abs(aReach.ChannelSlope) <= Double.Epsilon)
            {
                //H2
                //H3
                if ((tempDepth > aReach.CriticalDepth && aReach.CriticalDepth > 0) 
                    || (tempDepth == aReach.CriticalDepth && (aReach.Discharge >= Math.Abs(aReach.FullDischarge) && Math.Abs(aReach.FullDischarge) > 0))
                    || (tempDepth == aReach.CriticalDepth && IsOpenChannelDepthIncreasing(aReach) && aReach.IsOpenChannel))
                {
                    // Horizontal bed (slope within Double.Epsilon of zero): H2 with an open-ended
                    // goal at or above critical depth, otherwise H3 toward zero.
                    aReach.Profile = new H2Profile();
                    aReach.Profile.DepthGoal = double.PositiveInfinity;
                }
                else
                {
                    aReach.Profile = new H3Profile();
                    aReach.Profile.DepthGoal = 0.0;
                }
            }
            else if ((tempDepth > aReach.CriticalDepth && aReach.CriticalDepth > 0) 
                || (tempDepth == aReach.CriticalDepth && (aReach.Discharge >= Math.Abs(aReach.FullDischarge) && Math.Abs(aReach.FullDischarge) > 0))
                || (tempDepth == aReach.CriticalDepth && IsOpenChannelDepthIncreasing(aReach) && aReach.IsOpenChannel))
            {
                //A2
                //A3
                aReach.Profile = new A2Profile();
                // Any slope left over, that is an adverse (negative) slope: A2 with an open-ended
                // goal, or A3 toward zero.
                aReach.Profile.DepthGoal = double.PositiveInfinity;
            }
            else
            {
                aReach.Profile = new A3Profile();
                aReach.Profile.DepthGoal = 0.0;
            }
            // The original start depth, not any adjusted Station1.Depth, decides the composite
            // description.
            AddProfileToDescription(aReach, tempDepth, aReach.Height);
        }

        /// <summary>
        /// Set the profile as given a upstream condition.
        /// </summary>
        /// <param name="aReach">The backwater subreach.</param>
        /// <param name="messages">A message output.</param>
        private void SetProfileGivenUpstream(ref IGraduallyVariedFlowSubreach aReach, ref string messages)
        {
            // The frontwater counterpart of the downstream classification. None of the goals
            // assigned here is the PositiveInfinity used downstream; each comes from the reach's
            // normal, critical or conjugate depth, or from the start depth, so
            // CalculateDepthIncrement takes its plain (goal − start) / steps path.
            double tempDepth = aReach.Station1.Depth;
            // The outgoing profile is kept so the EMPTY tests below can tell a first
            // classification from a later one.
            aReach.LastProfile = aReach.Profile;
            // Steep slope with a known upstream depth: starts at or above critical are forced onto
            // an S2 curve that begins at critical depth.
            if (aReach.ChannelSlope > aReach.CriticalSlope)
            {
                //S1
                //S2
                //S3
                if (aReach.HasConjugateDepth)
                {
                    // Above a positive conjugate depth, or at it with a discharge below the
                    // maximum: S2 toward normal depth, with a message.
                    if ((tempDepth > aReach.NormalDepthConjugate && aReach.NormalDepthConjugate > 0)
                        || (tempDepth == aReach.NormalDepthConjugate && aReach.Discharge < aReach.MaximumDischarge))
                    {
                        aReach.Profile = new S2Profile();
                        aReach.Profile.DepthGoal = aReach.NormalDepth;
                        // On a first classification with a nonzero, non-NaN start, the depth is
                        // only capped at critical; later classifications always restart at
                        // critical. Example: critical 1.2 and a first start of 1.5 give 1.2.
                        if (aReach.LastProfile.ProfileType == GraduallyVariedFlowProfileType.EMPTY && aReach.Station1.Depth != 0 && !Double.IsNaN(aReach.Station1.Depth))
                        {
                            if (aReach.Station1.Depth > aReach.CriticalDepth)
                            {
                                aReach.Station1.Depth = aReach.CriticalDepth;
                            }
                        }
                        else
                        {
                            aReach.Station1.Depth = aReach.CriticalDepth;
                        }
                        if (!this.IsBeingTested)
                        {
                            messages = TextManager.Current["fmFrontwaterS1ConditionsAdjustedToS2NowHWEqualsDc"];
                        }
                        else
                        {
                            messages = "fmFrontwaterS1ConditionsAdjustedToS2NowHWEqualsDc";
                        }
                    }
                    else if (tempDepth >= aReach.CriticalDepth && aReach.NormalDepth > 0)
                    {
                        // At or above critical: the same S2 treatment toward normal depth.
                        aReach.Profile = new S2Profile();
                        aReach.Profile.DepthGoal = aReach.NormalDepth;
                        if (aReach.LastProfile.ProfileType == GraduallyVariedFlowProfileType.EMPTY && aReach.Station1.Depth != 0 && !Double.IsNaN(aReach.Station1.Depth))
                        {
                            if (aReach.Station1.Depth > aReach.CriticalDepth)
                            {
                                aReach.Station1.Depth = aReach.CriticalDepth;
                            }
                        }
                        else
                        {
                            aReach.Station1.Depth = aReach.CriticalDepth;
                        }
                        if (!this.IsBeingTested)
                        {
                            messages = TextManager.Current["fmFrontwaterS1ConditionsAdjustedToS2NowHWEqualsDc"];
                        }
                        else
                        {
                            messages = "fmFrontwaterS1ConditionsAdjustedToS2NowHWEqualsDc";
                        }
                    }
                    else if (tempDepth > aReach.NormalDepth && aReach.NormalDepth > 0)
                    {
                        // Between normal and critical: S2 with the start depth as its goal; on a
                        // first classification the start stays, so the goal equals the start and
                        // the increment is zero.
                        aReach.Profile = new S2Profile();
                        aReach.Profile.DepthGoal = tempDepth;
                        if (aReach.LastProfile.ProfileType == GraduallyVariedFlowProfileType.EMPTY && aReach.Station1.Depth != 0 && !Double.IsNaN(aReach.Station1.Depth))
                        {
                            if (aReach.Station1.Depth > aReach.CriticalDepth)
                            {
                                aReach.Station1.Depth = aReach.CriticalDepth;
                            }
                        }
                        else
                        {
                            aReach.Station1.Depth = aReach.CriticalDepth;
                        }
                    }
                    else
                    {
                        // At or below normal depth: an S3 curve toward normal depth, with the
                        // start kept.
                        aReach.Profile = new S3Profile();
                        aReach.Profile.DepthGoal = aReach.NormalDepth;
                    }
                }
                else
                {
                    // Without a conjugate depth, the same rules apply: S2 from critical at or
                    // above critical, or with rising open-channel depth.
                    if ((tempDepth > aReach.CriticalDepth && aReach.CriticalDepth > 0) 
                        || (tempDepth == aReach.CriticalDepth && (aReach.Discharge >= Math.Abs(aReach.FullDischarge) && Math.Abs(aReach.FullDischarge) > 0))
                        || (tempDepth == aReach.CriticalDepth && IsOpenChannelDepthIncreasing(aReach) && aReach.IsOpenChannel))
                    {
                        aReach.Profile = new S2Profile();
                        aReach.Profile.DepthGoal = aReach.NormalDepth;
                        if (aReach.LastProfile.ProfileType == GraduallyVariedFlowProfileType.EMPTY && aReach.Station1.Depth != 0 && !Double.IsNaN(aReach.Station1.Depth))
                        {
                            if (aReach.Station1.Depth > aReach.CriticalDepth)
                            {
                                aReach.Station1.Depth = aReach.CriticalDepth;
                            }
                        }
                        else
                        {
                            aReach.Station1.Depth = aReach.CriticalDepth;
                        }
                        if (!this.IsBeingTested)
                        {
                            messages = TextManager.Current["fmFrontwaterS1ConditionsAdjustedToS2NowHWEqualsDc"];
                        }
                        else
                        {
                            messages = "fmFrontwaterS1ConditionsAdjustedToS2NowHWEqualsDc";
                        }
                    }
                    else if (tempDepth > aReach.NormalDepth && aReach.NormalDepth > 0)
                    {
                        aReach.Profile = new S2Profile();
                        aReach.Profile.DepthGoal = aReach.NormalDepth;
                        if (aReach.LastProfile.ProfileType == GraduallyVariedFlowProfileType.EMPTY && aReach.Station1.Depth != 0 && !Double.IsNaN(aReach.Station1.Depth))
                        {
                            if (aReach.Station1.Depth > aReach.CriticalDepth)
                            {
                                aReach.Station1.Depth = aReach.CriticalDepth;
                            }
                        }
                        else
                        {
                            aReach.Station1.Depth = aReach.CriticalDepth;
                        }
                    }
                    else
                    {
                        // At or below normal depth: S3 toward normal.
                        aReach.Profile = new S3Profile();
                        aReach.Profile.DepthGoal = aReach.NormalDepth;
                    }
                }
            }
            else if (aReach.ChannelSlope == aReach.CriticalSlope)
            {
                // C1
                // C3
                if ((tempDepth >= aReach.CriticalDepth && (aReach.Discharge >= Math.Abs(aReach.FullDischarge) && Math.Abs(aReach.FullDischarge) > 0))
                    || (tempDepth == aReach.CriticalDepth && IsOpenChannelDepthIncreasing(aReach) && aReach.IsOpenChannel))
                {
                    // Critical slope, and unlike the downstream version a zero slope equal to a
                    // zero critical slope also lands here. The start is set 0.000001 below
                    // critical, so the C3 run has a small nonzero depth span.
                    aReach.Profile = new C3Profile();
                    aReach.Profile.DepthGoal = aReach.CriticalDepth;
                    // Example: critical 1.0 gives a start of 0.999999 and an increment of 0.000001
                    // / steps toward 1.0.
                    aReach.Station1.Depth = aReach.CriticalDepth - 0.000001;
                    if (!this.IsBeingTested)
                    {
                        messages = TextManager.Current["fmFrontwaterC1ConditionsAdjustedToC2NowTWEqualsDc"];
                    }
                    else
                    {
                        messages = "fmFrontwaterC1ConditionsAdjustedToC2NowTWEqualsDc";
                    }
                }
                else if (tempDepth >= aReach.NormalDepth && tempDepth >= aReach.CriticalDepth)
                {
                    aReach.Profile = new C3Profile();
                    aReach.Profile.DepthGoal = aReach.CriticalDepth;
                    aReach.Station1.Depth = aReach.CriticalDepth - 0.000001;
                    if (!this.IsBeingTested)
                    {
                        messages = TextManager.Current["fmFrontwaterC1ConditionsAdjustedToC2NowTWEqualsDc"];
                    }
                    else
                    {
                        messages = "fmFrontwaterC1ConditionsAdjustedToC2NowTWEqualsDc";
                    }
                }
                else
                {
                    // Below both normal and critical: C3 toward normal, with the start kept.
                    aReach.Profile = new C3Profile();
                    aReach.Profile.DepthGoal = aReach.NormalDepth;
                }
            }

            else if (aReach.ChannelSlope < aReach.CriticalSlope && aReach.ChannelSlope > 0)
            {
                //M1Type1
                //M2Type1
                //M3Type1
                //M1Type2
                //M2Type2
                //M3Type2
                if (aReach.NormalDepth > aReach.CriticalDepth)
                {
                    // Mild slope with normal depth above critical: every start at or above
                    // critical becomes M2 from critical toward normal, with a message.
                    if (aReach.HasConjugateDepth)
                    {
                        if ((tempDepth > aReach.NormalDepthConjugate && aReach.NormalDepthConjugate > 0)
                            || (tempDepth == aReach.CriticalDepth && (aReach.NormalDepthConjugate >= Math.Abs(aReach.FullDischarge) && Math.Abs(aReach.FullDischarge) > 0)))
                        {
                            // Example: critical 0.9, normal 1.5, headwater 2.0 give an M2 run from
                            // 0.9 up toward 1.5.
                            aReach.Profile = new M2Type1Profile();
                            aReach.Profile.DepthGoal = aReach.NormalDepth;
                            aReach.Station1.Depth = aReach.CriticalDepth;
                            if (!this.IsBeingTested)
                            {
                                messages = TextManager.Current["fmFrontwaterM1Type1ProfileConditionsAdjustedToM2NowTWEqualsDc"];
                            }
                            else
                            {
                                messages = "fmFrontwaterM1Type1ProfileConditionsAdjustedToM2NowTWEqualsDc";
                            }
                        }
                        else if (tempDepth > aReach.NormalDepth && aReach.NormalDepth > 0)
                        {
                            aReach.Profile = new M2Type1Profile();
                            aReach.Profile.DepthGoal = aReach.NormalDepth;
                            aReach.Station1.Depth = aReach.CriticalDepth;
                            if (!this.IsBeingTested)
                            {
                                messages = TextManager.Current["fmFrontwaterM1Type1ProfileConditionsAdjustedToM2NowTWEqualsDc"];
                            }
                            else
                            {
                                messages = "fmFrontwaterM1Type1ProfileConditionsAdjustedToM2NowTWEqualsDc";
                            }
                        }
                        else if (tempDepth >= aReach.CriticalDepth && aReach.CriticalDepth > 0)
                        {
                            aReach.Profile = new M2Type1Profile();
                            aReach.Profile.DepthGoal = aReach.NormalDepth;
                            aReach.Station1.Depth = aReach.CriticalDepth;
                            if (!this.IsBeingTested)
                            {
                                messages = TextManager.Current["fmFrontwaterM1Type1ProfileConditionsAdjustedToM2NowTWEqualsDc"];
                            }
                            else
                            {
                                messages = "fmFrontwaterM1Type1ProfileConditionsAdjustedToM2NowTWEqualsDc";
                            }
                        }
                        else
                        {
                            // A start below critical keeps its depth and runs an M3 curve up to
                            // critical.
                            aReach.Profile = new M3Type1Profile();
                            aReach.Profile.DepthGoal = aReach.CriticalDepth;
                        }
                    }
                    else
                    {
                        // The same mapping without a conjugate depth: starts above normal or at
                        // critical become M2 from critical.
                        if ((tempDepth > aReach.NormalDepth && aReach.NormalDepth > 0)
                            || (tempDepth == aReach.NormalDepthConjugate && (aReach.Discharge >= Math.Abs(aReach.FullDischarge) && Math.Abs(aReach.FullDischarge) > 0))
                            || (tempDepth == aReach.CriticalDepth && !this.IsOpenChannelDepthIncreasing(aReach) && aReach.IsOpenChannel))
                        {
                            aReach.Profile = new M2Type1Profile();
                            aReach.Profile.DepthGoal = aReach.NormalDepth;
                            aReach.Station1.Depth = aReach.CriticalDepth;
                            if (!this.IsBeingTested)
                            {
                                messages = TextManager.Current["fmFrontwaterM1Type1ProfileConditionsAdjustedToM2NowTWEqualsDc"];
                            }
                            else
                            {
                                messages = "fmFrontwaterM1Type1ProfileConditionsAdjustedToM2NowTWEqualsDc";
                            }
                        }
                        else if (tempDepth >= aReach.CriticalDepth && aReach.CriticalDepth > 0)
                        {
                            aReach.Profile = new M2Type1Profile();
                            aReach.Profile.DepthGoal = aReach.NormalDepth;
                            aReach.Station1.Depth = aReach.CriticalDepth;
                            if (!this.IsBeingTested)
                            {
                                messages = TextManager.Current["fmFrontwaterM1Type1ProfileConditionsAdjustedToM2NowTWEqualsDc"];
                            }
                            else
                            {
                                messages = "fmFrontwaterM1Type1ProfileConditionsAdjustedToM2NowTWEqualsDc";
                            }
                        }
                        else
                        {
                            aReach.Profile = new M3Type1Profile();
                            aReach.Profile.DepthGoal = aReach.CriticalDepth;
                        }
                    }
                }
                else
                {
                    if (aReach.HasConjugateDepth)
                    {
                        if ((tempDepth > aReach.CriticalDepth && aReach.CriticalDepth > 0)
                            || (tempDepth == aReach.CriticalDepth && (aReach.Discharge >= Math.Abs(aReach.FullDischarge) && Math.Abs(aReach.FullDischarge) > 0)))
                        {
                            // Normal depth not above critical: above critical, an M2 Type 2 curve
                            // runs to critical.
                            aReach.Profile = new M2Type2Profile();
                            aReach.Profile.DepthGoal = aReach.CriticalDepth;
                        }
                        else if (tempDepth > aReach.NormalDepthConjugate && aReach.NormalDepthConjugate > 0)
                        {
                            // Above the conjugate depth: M1 conjugate 2a toward critical.
                            aReach.Profile = new M1ConjugateType2aProfile();
                            aReach.Profile.DepthGoal = aReach.CriticalDepth;
                        }
                        else if (tempDepth > aReach.NormalDepth && aReach.NormalDepth > 0)
                        {
                            aReach.Profile = new M1ConjugateType2bProfile();
                            aReach.Profile.DepthGoal = aReach.NormalDepth;
                        }
                        else
                        {
                            // Lower starts get M3 Type 2 toward normal depth.
                            aReach.Profile = new M3Type2Profile();
                            aReach.Profile.DepthGoal = aReach.NormalDepth;
                        }
                    }
                    else
                    {
                        if ((tempDepth > aReach.CriticalDepth && aReach.CriticalDepth > 0) 
                            || (tempDepth == aReach.CriticalDepth && (aReach.Discharge >= Math.Abs(aReach.FullDischarge) && Math.Abs(aReach.FullDischarge) > 0))
                            || (tempDepth == aReach.CriticalDepth && IsOpenChannelDepthIncreasing(aReach) && aReach.IsOpenChannel))
                        {
                            aReach.Profile = new M2Type2Profile();
                            aReach.Profile.DepthGoal = aReach.CriticalDepth;
                        }
                        else if (tempDepth > aReach.NormalDepth && aReach.NormalDepth > 0)
                        {
                            aReach.Profile = new M1Type2Profile();
                            aReach.Profile.DepthGoal = aReach.CriticalDepth;
                        }
                        else
                        {
                            aReach.Profile = new M3Type2Profile();
                            aReach.Profile.DepthGoal = aReach.NormalDepth;
                        }
                    }
                }
            }
            else if (Math.Abs(aReach.ChannelSlope) <= double.Epsilon)
            {
                //H2
                //H3
                if ((tempDepth > aReach.CriticalDepth && aReach.CriticalDepth > 0) 
                    || (tempDepth == aReach.CriticalDepth && (aReach.Discharge >= Math.Abs(aReach.FullDischarge) && Math.Abs(aReach.FullDischarge) > 0))
                    || (tempDepth == aReach.CriticalDepth && IsOpenChannelDepthIncreasing(aReach) && aReach.IsOpenChannel))
                {
                    // Horizontal bed: both H2 and H3 run toward critical depth from the given
                    // start.
                    aReach.Profile = new H2Profile();
                    aReach.Profile.DepthGoal = aReach.CriticalDepth;
                }
                else
                {
                    aReach.Profile = new H3Profile();
                    aReach.Profile.DepthGoal = aReach.CriticalDepth;
                }
            }
            else if ((tempDepth > aReach.CriticalDepth && aReach.CriticalDepth > 0) 
                || (tempDepth == aReach.CriticalDepth && (aReach.Discharge >= Math.Abs(aReach.FullDischarge) && Math.Abs(aReach.FullDischarge) > 0))
                || (tempDepth == aReach.CriticalDepth && IsOpenChannelDepthIncreasing(aReach) && aReach.IsOpenChannel))
            {
                //A2
                //A3
                aReach.Profile = new A2Profile();
                // Adverse slope: A2 or A3, both toward critical depth.
                aReach.Profile.DepthGoal = aReach.CriticalDepth;
            }
            else
            {
                aReach.Profile = new A3Profile();
                aReach.Profile.DepthGoal = aReach.CriticalDepth;
            }
            // The description update again uses the start depth as it was before any clamping.
            AddProfileToDescription(aReach, tempDepth, aReach.Height);
        }

        /// <summary>
        /// Calculate the end depth of a hydraulically short frontwater profile.
        /// </summary>
        /// <param name="reach">The backwater subreach.</param>
        /// <param name="distanceBoundaryOrGoal">The measured surface distance exactly at the end of the backwater subreach.</param>
        /// <returns>The depth in ft/m computed.</returns>
        protected virtual double CalculateEndDepthOfHydraulicallyShortFrontwaterProfileGivenDownstreamImpl(IGraduallyVariedFlowSubreach reach, double distanceBoundaryOrGoal)
        {
            // m-curves = e.g. difference between normal depth and actual depth at the start of the reach
            // s-curves = e.g. difference between normal depth and actual depth at the end of the reach

            // All frontwater hydraulically short subreaches are s-curve profiles
            return reach.Profile.DepthGoal;
        }

        
        /// <summary>
        /// Setup and calculate the current depths used in the depth profile increment section calculator.  Depths are increasing in the 
        /// upstream backwater subreach direction only.
        /// </summary>
        /// <param name="reach">The backwater subreach.</param>
        /// <param name="numberOfSteps">The number of steps to use in the profile increment section.</param>
        public void SetupDepthsUsingStepsGivenDownstream(IGraduallyVariedFlowSubreach reach, int numberOfSteps)
        {
            // The list holds numberOfSteps + 1 depths: the start, the start plus k increments for
            // k < numberOfSteps, then the goal. Example: 1.0 to 2.0 in 4 steps gives 1.0, 1.25,
            // 1.5, 1.75, 2.0.
            double increment;
            double tempDepth1 = reach.Station1.Depth;
            DepthSteps.Clear();
            // One step skips the increment calculation and goes straight from the start to the
            // goal.
            if (numberOfSteps == 1)
            {
                DepthSteps.Add(reach.Station1.Depth);
                DepthSteps.Add(reach.Profile.DepthGoal);
            }
            else
            {
                increment = this.CalculateDepthIncrement(reach, numberOfSteps);
                // With zero or negative steps this loop adds nothing, and the list holds only the
                // goal.
                for (int i = 0; i < numberOfSteps; i++)
                {
                    DepthSteps.Add(tempDepth1);
                    tempDepth1 = tempDepth1 + increment;
                }
                // The last entry is the goal itself, so an open-ended goal puts +Infinity last,
                // and a stepped run then only ends by passing the reach length.
                DepthSteps.Add(reach.Profile.DepthGoal);
            }
        }

        /// <summary>
        /// Setup and calculate the current depths used in the depth profile increment section calculator. Depths are decreasing in the 
        /// backwater subreach direction only.
        /// </summary>
        /// <param name="reach">The backwater subreach.</param>
        /// <param name="numberOfSteps">The number of steps to use in the profile increment section.</param>
        public void SetupDepthsUsingStepsGivenUpstream(IGraduallyVariedFlowSubreach reach, int numberOfSteps)
        {
            // Builds the same list as the downstream version; the direction of travel is decided
            // by the caller, which subtracts DeltaX instead of adding it.
            double increment;
            double tempDepth1 = reach.Station1.Depth;
            DepthSteps.Clear();
            if (numberOfSteps == 1)
            {
                DepthSteps.Add(reach.Station1.Depth);
                DepthSteps.Add(reach.Profile.DepthGoal);
            }
            // Calculate Depth Steps
            else
            {
                increment = this.CalculateDepthIncrement(reach, numberOfSteps);
                for (int i = 0; i < numberOfSteps; i++)
                {
                    DepthSteps.Add(tempDepth1);
                    tempDepth1 = tempDepth1 + increment;
                }
                // As downstream, the goal is appended after the equal steps, so rounding in the
                // increments never leaves the last depth short of it.
                DepthSteps.Add(reach.Profile.DepthGoal);
            }
        }

        /// <summary>
        /// Calculate the profile length using the subreach start and end stations.
        /// </summary>
        /// <param name="aStation">The ending station of the backwater subreach.</param>
        /// <returns>The length profile computed.</returns>
        private double ProfileLengthUsingStation(double aStation)
        {
            // We Need Our Absolute Value Here Because The Length of the Subreach is Wrong
            return Math.Abs(aStation - this.StationStart);
        }

        /// <summary>
        /// Calculate the depth at the end station by convergence when the downstream depth is known.
        /// </summary>
        /// <param name="aReach">The backwater subreach.</param>
        /// <param name="distanceBoundaryOrGoal">The measured surface distance exactly at the end of the backwater subreach.</param>
        /// <returns>The depth in ft/m computed.</returns>
        public double CalculateDepthAtEndStationByConvergenceGivenDownstream(IGraduallyVariedFlowSubreach aReach, double distanceBoundaryOrGoal)
        {
            // The function object ties the trial end depth to the goal distance. Brent's method
            // needs the zero to lie between the two current station depths, so the end depth found
            // is always between them.
            DirectStepDepthAtEndStationGivenDownstreamFunction hydraulicCalculations = new DirectStepDepthAtEndStationGivenDownstreamFunction(aReach, distanceBoundaryOrGoal);
            ZeroBracket bracket = new ZeroBracket(hydraulicCalculations);

            // The bracket is given its lower depth first, whichever station holds it.
            if (aReach.Station1.Depth < aReach.Station2.Depth)
            {
                bracket.AssignMinMax(aReach.Station1.Depth, aReach.Station2.Depth);
            }
            else
            {
                bracket.AssignMinMax(aReach.Station2.Depth, aReach.Station1.Depth);
            }
            // 1e-11 is the convergence tolerance handed to the Brent solver.
            return RootFindBrent.Instance.Solve(bracket, 1e-11);

        }

        /// <summary>
        /// Calculate the depth at the end station by convergence when the upstream depth is known.
        /// </summary>
        /// <param name="aReach">The backwater subreach.</param>
        /// <param name="distanceBoundaryOrGoal">The measured surface distance exactly at the end of the backwater subreach.</param>
        /// <returns>The depth in ft/m computed.</returns>
        public double CalculateDepthAtEndStationByConvergenceGivenUpstream(IGraduallyVariedFlowSubreach aReach, double distanceBoundaryOrGoal)
        {
            // The upstream-given counterpart, bracketed between the two current station depths in
            // the same way.
            DirectStepDepthAtEndStationGivenUpstreamFunction hydraulicCalculations = new DirectStepDepthAtEndStationGivenUpstreamFunction(aReach, distanceBoundaryOrGoal);
            ZeroBracket bracket = new ZeroBracket(hydraulicCalculations);

            if (aReach.Station1.Depth < aReach.Station2.Depth)
            {
                bracket.AssignMinMax(aReach.Station1.Depth, aReach.Station2.Depth);
            }
            else
            {
                bracket.AssignMinMax(aReach.Station2.Depth, aReach.Station1.Depth);
            }
            return RootFindBrent.Instance.Solve(bracket, 1e-11);
        }

        /// <summary>
        /// Calculate the depth at the end station for an Mixed/S2 profile when the upstream depth is known.
        /// </summary>
        /// <param name="aReach">The backwater subreach.</param>
        /// <param name="distanceBoundaryOrGoal">The measured surface distance exactly at the end of the backwater subreach.</param>
        /// <returns>The depth in ft/m computed.</returns>
        public double CalculateDepthAtEndStationByConvergenceS2GivenUpstream(IGraduallyVariedFlowSubreach aReach, double distanceBoundaryOrGoal)
        {
            // The S2 form of the upstream solve, using its own function object with the same
            // bracketing and tolerance.
            DirectStepDepthAtEndStationGivenUpstreamS2Function hydraulicCalculations = new DirectStepDepthAtEndStationGivenUpstreamS2Function(aReach, distanceBoundaryOrGoal);
            ZeroBracket bracket = new ZeroBracket(hydraulicCalculations);

            if (aReach.Station1.Depth < aReach.Station2.Depth)
            {
                bracket.AssignMinMax(aReach.Station1.Depth, aReach.Station2.Depth);
            }
            else
            {
                bracket.AssignMinMax(aReach.Station2.Depth, aReach.Station1.Depth);
            }
            return RootFindBrent.Instance.Solve(bracket, 1e-11);
        }

        /// <summary>
        /// Calculate the depth at the end station by standard step when the upstream depth is known.
        /// </summary>
        /// <param name="aReach">The backwater subreach.</param>
        /// <param name="aStationStart">The measured surface distance exactly at the end of the backwater subreach.</param>
        /// <returns>The depth in ft/m computed.</returns>
        private double CalculateDepthAtEndStationByStandardStep(IGraduallyVariedFlowSubreach aReach, double aStationStart)
        {
            return 0.0;
        }

        /// <summary>
        /// Calculate the profile length using the subreach start and end stations.
        /// </summary>
        /// <param name="aStation">The ending station of the backwater subreach.</param>
        /// <returns>The length profile computed.</returns>
        private double ProfileLengthUsingStation(IGraduallyVariedFlowStation aStation)
        {
            // The absolute value gives a positive length when distances decrease, as on
            // upstream-given runs. Example: StationStart 0 and Station2 at −35 give 35.
            return Math.Abs(aStation.Distance - this.StationStart);
        }

        /// <summary>
        /// Pre-calculate the profile as needed given a downstream condition.
        /// </summary>
        /// <param name="aReach">The backwater subreach.</param>
        private void PreCalculateOnePipePointsGivenDownstream(ref IGraduallyVariedFlowSubreach aReach)
        {
            // On a mild slope (with 0.000001 margins) that has a normal depth, where critical is
            // at most 1% above normal, a start at or below critical is lifted just above it.
            if (aReach.ChannelSlope > .000001
                && aReach.ChannelSlope < aReach.CriticalSlope - .000001
                && !double.IsNaN(aReach.NormalDepth)
                && !(aReach.CriticalDepth > aReach.NormalDepth * 1.01)
                && aReach.Station1.Depth < aReach.CriticalDepth + .000001)
            {
                // Example: critical 1.0, normal 1.005, start 0.9 give a start of 1.000001, and the
                // normal depth is kept.
                aReach.Station1.Depth = aReach.CriticalDepth + .000001;
                // If critical is within 0.000001 of normal or above it, normal is pushed above the
                // new start. Example: normal 1.0000005 becomes 1.000002, giving start > critical
                // and normal > start.
                if (aReach.CriticalDepth > aReach.NormalDepth - .000001)
                {
                    aReach.NormalDepth = aReach.Station1.Depth + .000001;
                }
            }
        }

        /// <summary>
        /// Marks the finished profile as pressure flow when every station of a closed conduit is at
        /// or above the crown, and as no varied profile (EMPTY) when every station sits at normal
        /// depth, i.e. uniform flow.
        /// </summary>
        /// <param name="aReach">The backwater subreach.</param>
        protected void TestProfileDescriptionIsPressureOrUniformFlow(IGraduallyVariedFlowSubreach aReach)
        {
            // With no points the stored description stays as it is.
            if (ProfilePoints.Count == 0)
            {
                return;
            }
            // Only a closed conduit with a positive height can be pressure flow, and only a
            // positive, non-NaN normal depth can be uniform flow.
            bool isPressure = !aReach.IsOpenChannel && aReach.Height > 0;
            bool isUniform = !double.IsNaN(aReach.NormalDepth) && aReach.NormalDepth > 0;
            foreach (Point point in ProfilePoints)
            {
                isPressure = isPressure && point.Y >= aReach.Height;
                // The tolerance is relative: for normal depth 2.0, each point must lie within
                // 0.000002 of it.
                isUniform = isUniform && Math.Abs(point.Y - aReach.NormalDepth) <= 0.000001 * aReach.NormalDepth;
            }
            // Pressure takes precedence when both tests hold.
            if (isPressure)
            {
                m_ProfileDescription = GraduallyVariedFlowProfileType.PRESSURE;
            }
            else if (isUniform)
            {
                m_ProfileDescription = GraduallyVariedFlowProfileType.EMPTY;
            }
        }

        /// <summary>
        /// Shared stepping of CalculateProfileUsingStepsGivenDownstream and the frontwater
        /// calculation. Given downstream, each step adds DeltaX to the distance; given upstream it
        /// subtracts it, and the distances recorded are lengths from the start station.
        /// </summary>
        private bool CalculateProfileUsingSteps(bool givenUpstream, int numberOfSteps, IGraduallyVariedFlowSubreach aReach,
                                                double startDepth, double startDistance,
                                                double depthBoundaryOrGoal, double distanceBoundaryOrGoal)
        {
            // Records the run's state first; ProfileLengthUsingStation and AddProfilePoint read
            // StationStart and LengthGoal throughout the run.
            this.NumberOfProfileSteps = numberOfSteps;
            this.StationStart = startDistance;
            this.StationGoal = distanceBoundaryOrGoal;
            // Unsigned, so the same end test works when the goal distance lies below the start.
            this.LengthGoal = Math.Abs(distanceBoundaryOrGoal - startDistance);
            // Stored only; the depth list below ends at the reach profile's DepthGoal instead.
            this.DepthGoal = depthBoundaryOrGoal;

            // Both working stations start at the given point, and that point is recorded first; a
            // duplicate of the previous run's last point is skipped.
            aReach.Station1.Depth = startDepth;
            aReach.Station1.Distance = startDistance;
            aReach.Station2.Copy(aReach.Station1);
            this.AddProfilePoint(aReach, givenUpstream);

            if (givenUpstream)
            {
                this.SetupDepthsUsingStepsGivenUpstream(aReach, numberOfSteps);
            }
            else
            {
                this.SetupDepthsUsingStepsGivenDownstream(aReach, numberOfSteps);
            }

            // Index 0 is the start depth already recorded, so stepping begins at index 1.
            for (int i = 1; i < DepthSteps.Count; i++)
            {
                // The pair moves forward, and the new depth's distance is then one DeltaX away,
                // downstream-given runs adding and upstream-given runs subtracting.
                aReach.Station1.Copy(aReach.Station2);
                aReach.Station2.Depth = (double)DepthSteps[i];
                aReach.Station2.Distance = givenUpstream ? aReach.Station1.Distance - aReach.DeltaX
                                                         : aReach.Station1.Distance + aReach.DeltaX;

                // Example: start 10, LengthGoal 50, and a step landing at 63 pass the end, so the
                // depth is solved at 60 instead of recording 63.
                if (this.ProfileLengthUsingStation(aReach.Station2) >= this.LengthGoal)
                {
                    // The step passed the end of the reach. The end depth is solved at the goal,
                    // on the side of the start toward which the steps run.
                    double endDistance = (aReach.Station2.Distance >= startDistance) ? startDistance + this.LengthGoal
                                                                                     : startDistance - this.LengthGoal;
                    double endDepth;
                    // A frontwater profile met while stepping from downstream takes its goal depth
                    // at the end, without solving.
                    if (!givenUpstream && aReach.Profile.IsFrontWater)
                    {
                        endDepth = this.CalculateEndDepthOfHydraulicallyShortFrontwaterProfileGivenDownstreamImpl(aReach, endDistance);
                    }
                    else if (givenUpstream)
                    {
                        endDepth = this.CalculateDepthAtEndStationByConvergenceGivenUpstream(aReach, endDistance);
                    }
                    else
                    {
                        endDepth = this.CalculateDepthAtEndStationByConvergenceGivenDownstream(aReach, endDistance);
                    }
                    // The end station replaces the overshooting step, so the last point lies
                    // exactly at the reach end.
                    aReach.Station2.Depth = endDepth;
                    aReach.Station2.Distance = endDistance;
                    this.AddProfilePoint(aReach, givenUpstream);
                    return true;
                }
                // An in-reach step is recorded as it is.
                this.AddProfilePoint(aReach, givenUpstream);
            }

            // The depth goal was reached inside the reach. A critical, conjugate or full depth
            // hands over to the next profile type from this station on; any other goal (normal
            // depth above all) is held to the end of the reach.
            GraduallyVariedFlowDepthBoundaryType boundary = givenUpstream ? aReach.Profile.BoundaryTypeGivenUpstream
                                                                          : aReach.Profile.BoundaryTypeGivenDownstream;
            // A run that never left its start does not hand over, which keeps the caller's loop
            // from reclassifying at the same station.
            bool hasMoved = this.ProfileLengthUsingStation(aReach.Station2) > 0.0;
            // Only downstream-given runs hand over. Station1 moves to the last station so the next
            // classification starts there, and false tells the caller to continue.
            if (!givenUpstream && hasMoved
                && (boundary == GraduallyVariedFlowDepthBoundaryType.CriticalDepth
                    || boundary == GraduallyVariedFlowDepthBoundaryType.NormalDepthConjugate
                    || boundary == GraduallyVariedFlowDepthBoundaryType.Full))
            {
                aReach.Station1.Copy(aReach.Station2);
                return false;
            }
            // Any other goal is held flat to the reach end. Example: normal depth reached at 30 of
            // a 50-unit reach adds a point at 50 with that same depth.
            aReach.Station2.Distance = (distanceBoundaryOrGoal >= startDistance) ? startDistance + this.LengthGoal
                                                                                 : startDistance - this.LengthGoal;
            this.AddProfilePoint(aReach, givenUpstream);
            return true;
        }

        /// <summary>
        /// Records Station2 as a profile point unless it repeats the last point.
        /// </summary>
        private void AddProfilePoint(IGraduallyVariedFlowSubreach aReach, bool givenUpstream)
        {
            // Upstream-given points are stored as StationStart plus the length travelled, so their
            // distances increase even though the stepping distances fall.
            double distance = givenUpstream ? this.StationStart + this.ProfileLengthUsingStation(aReach.Station2)
                                            : aReach.Station2.Distance;
            double depth = aReach.Station2.Depth;
            if (ProfilePoints.Count > 0)
            {
                Point last = (Point)ProfilePoints[ProfilePoints.Count - 1];
                // Exact equality with the last point skips both the point and its station copy,
                // which keeps the two lists the same length, for example when a handed-over run
                // starts at the previous run's last point.
                if (last.X == distance && last.Y == depth)
                {
                    return;
                }
            }
            ProfilePoints.Add(new Point(distance, depth));
            this.AddStationToCollection(aReach.Station2, distance, depth);
        }

        /// <summary>
        /// Depth of the profile point nearest the start (distance 0) or farthest from it; NaN
        /// before a profile is calculated.
        /// </summary>
        private double EndDepth(bool atStart)
        {
            // Starts as NaN, so an empty profile gives NaN depth.
            double depth = double.NaN;
            double distance = double.NaN;
            foreach (Point point in ProfilePoints)
            {
                // Strict comparisons keep the first of equally distant points. Example: points (0,
                // 1.2), (25, 1.5), (50, 1.8) give 1.2 at the start and 1.8 otherwise.
                if (double.IsNaN(distance) || (atStart ? point.X < distance : point.X > distance))
                {
                    distance = point.X;
                    depth = point.Y;
                }
            }
            return depth;
        }

        private double CalculateVelocityAtDepth(IGraduallyVariedFlowSubreach aReach, double depth)
        {
            if (aReach == null) return double.NaN; // no profile computed yet
            // Velocity is read from Station2 with its depth temporarily set to the requested
            // depth, and the saved depth is written back afterwards.
            double savedDepth = aReach.Station2.Depth;
            aReach.Station2.Depth = depth;
            double velocity = aReach.Station2.Velocity;
            aReach.Station2.Depth = savedDepth;
            return velocity;
        }

        #endregion Protected Methods
        //*************************************
        #region Public Properties

        public System.Collections.ArrayList DepthSteps
        {
            get
            {
                return this.m_DepthSteps;
            }
            // Replacing the list hands it to the setup methods, which clear it before filling it.
            set
            {
                this.m_DepthSteps = value;
            }
        }
        /// <summary>
        /// Written by each stepped run from its depthBoundaryOrGoal argument.
        /// </summary>
        public double DepthGoal
        {
            get
            {
                return this.m_DepthGoal;
            }
            set
            {
                this.m_DepthGoal = value;
            }
        }
        /// <summary>
        /// The run's goal distance with its sign kept, as passed to the stepping.
        /// </summary>
        public double StationGoal
        {
            get
            {
                return this.m_StationGoal;
            }
            set
            {
                this.m_StationGoal = value;
            }
        }

        /// <summary>
        /// Fixed values; no code in this class changes them.
        /// </summary>
        public double DefaultMinimumStepFactor
        {
            get
            {
                return 0.5;
            }
        }
        public int DefaultMinimumSteps
        {
            get
            {
                return 3;
            }
        }
        public int DefaultMaximumSteps
        {
            get
            {
                return 100;
            }
        }
        /// <summary>
        /// Written at the start of each stepped run.
        /// </summary>
        public int NumberOfProfileSteps
        {
            get
            {
                return this.m_NumberOfProfileSteps;
            }
            set
            {
                this.m_NumberOfProfileSteps = value;
            }
        }
        /// <summary>
        /// Written by each stepped run as |goal − start|; it is not the reach's LengthGoal, which
        /// the other methods use.
        /// </summary>
        public double LengthGoal
        {
            get
            {
                return this.m_LengthGoal;
            }
            set
            {
                this.m_LengthGoal = value;
            }
        }
        /// <summary>
        /// The origin for lengths in ProfileLengthUsingStation and for the recorded distances of
        /// upstream-given points.
        /// </summary>
        public double StationStart
        {
            get
            {
                return this.m_StationStart;
            }
            set
            {
                this.m_StationStart = value;
            }
        }

        #endregion Public Properties
    }
}
