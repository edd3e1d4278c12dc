/*
 * Common state and checks for profile calculators that step along a subreach. It keeps the current
 * profile type, a list of computed points, a list of stations and the backwater calculation mode
 * chosen at construction; derived classes supply the stepping through the two abstract methods.
 * The protected helpers inspect a subreach in three ways. One probes whether depth grows along an
 * open channel by changing Station2 for a moment. One decides whether Station1 is surcharged. One
 * maps a profile type to its composite pressure form once depth exceeds the full depth.
 */
using System.Collections;


namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
    public abstract class GraduallyVariedFlowProfileCalculatorBase :
        IGraduallyVariedFlowProfileCalculator
    {
        protected GraduallyVariedFlowProfileType m_ProfileDescription = 0;
        /// <summary>
        /// Replaceable through ProfilePoints, so callers may swap in a list of their own; the
        /// station list has no setter.
        /// </summary>
        protected System.Collections.ArrayList m_ProfilePoints =
            new System.Collections.ArrayList();
        protected System.Collections.ArrayList m_GVFProfileStationCollection =
            new System.Collections.ArrayList();

        protected int m_BackwaterCalculationType = 0;
        protected bool m_IsBeingTested = false;
        
        /// <summary>
        /// Sets the profile type to EMPTY and gives the station list a fresh ArrayList. The points
        /// list keeps the one from its field initializer.
        /// </summary>
        public GraduallyVariedFlowProfileCalculatorBase(int backwaterCalculationType)
        {
            m_ProfileDescription = GraduallyVariedFlowProfileType.EMPTY;
            m_GVFProfileStationCollection = new ArrayList();
            m_BackwaterCalculationType = backwaterCalculationType;
        }

        public GraduallyVariedFlowProfileType ProfileDescription
        {
            get
            { return m_ProfileDescription; }
            set
            { m_ProfileDescription = value; }
        }
        public System.Collections.ArrayList ProfilePoints
        {
            get
            {
                return m_ProfilePoints;
            }
            set
            {
                m_ProfilePoints = value;
            }
        }
        public System.Collections.ArrayList GVFProfileStationCollection
        {
            get { return m_GVFProfileStationCollection; }
        }
        public bool IsBeingTested
        {
            get { return m_IsBeingTested; }
            set { m_IsBeingTested = value; }
        }

        public abstract System.Collections.ArrayList CalculateOnePipePointsGivenDownstream(IGraduallyVariedFlowSubreach aReach,
                                                           double numberOfSteps, out string messages);
        public abstract bool CalculateProfileUsingStepsGivenDownstream(int numberOfSteps,
                                                          IGraduallyVariedFlowSubreach aReach,
                                                          double startDepth, double startDistance,
                                                          double depthBoundaryOrGoal, double distanceBoundaryOrGoal);

        protected bool IsOpenChannelDepthIncreasing(IGraduallyVariedFlowSubreach aReach)
        {
            // A zero Station2 depth is replaced by Station1's depth before the probe. This
            // replacement stays after the method returns, unlike the depth and distance restored
            // below.
            if (aReach.Station2.Depth == 0)
            {
                aReach.Station2.Depth = aReach.Station1.Depth;
            }
            double savedDepth = aReach.Station2.Depth;
            double savedDistance = aReach.Station2.Distance;
            // This is the same object as aReach, not a copy. The probe writes the depth and
            // distance straight into aReach.Station2 and puts the saved values back afterwards.
            IGraduallyVariedFlowSubreach pseudoReach = aReach;
            if (aReach.IsOpenChannel)
            {
                //modify depth
                pseudoReach.Station2.Depth = savedDepth * 1.10;
                pseudoReach.Station2.Distance = pseudoReach.Station1.Distance + pseudoReach.DeltaX;
                bool isIncreasing = true;
                if (pseudoReach.Station2.Distance < savedDistance)
                    {
                        isIncreasing = false;
                    }
                pseudoReach.Station2.Depth = savedDepth;
                pseudoReach.Station2.Distance = savedDistance;
                return isIncreasing;
            }
            // Closed conduits return false without the probe, though a zero Station2 depth has
            // already been replaced above.
            return false;
        }

        protected bool IsTailwaterSurcharged(IGraduallyVariedFlowSubreach aReach)
        {
            if (aReach.IsOpenChannel)
            {
                return false;
            }
            // check depth
            if (aReach.Station1.Depth > aReach.Height && aReach.Height > 0)
            {
                return true;
            }
            // At exactly full depth the section counts as surcharged only when discharge exceeds a
            // positive full discharge, e.g. depth 3.0 equal to height 3.0 with Q 12 above Qfull
            // 10.
            if (aReach.Station1.Depth == aReach.Height && aReach.Discharge > aReach.FullDischarge && aReach.FullDischarge > 0)
            {
                return true;
            }
            return false;
        }

        protected GraduallyVariedFlowProfileType DoesProfileBecomeACompositePressureProfile
            (GraduallyVariedFlowProfileType profileType,
            double depth, double fullDepth, ref bool isCompositePressureTypeNow)
        {
            // Only seven profile types have composite forms, and only when depth is strictly above
            // a positive full depth. For example, M2_TYPE1 at depth 3.2 with full depth 3.0
            // becomes COMPOSITE_M2_PRESSURE, while M3_TYPE1, or any type with fullDepth 0, stays
            // unchanged.
            GraduallyVariedFlowProfileType composite = profileType;
            if (depth > fullDepth && fullDepth > 0)
            {
                if (profileType == GraduallyVariedFlowProfileType.M1_TYPE1)
                    composite = GraduallyVariedFlowProfileType.COMPOSITE_M1_TYPE1_PRESSURE;
                if (profileType == GraduallyVariedFlowProfileType.M1CONJUGATE_TYPE1a)
                    composite = GraduallyVariedFlowProfileType.COMPOSITE_M1CONJUGATE_TYPE1a_PRESSURE;
                if (profileType == GraduallyVariedFlowProfileType.M2_TYPE1)
                    composite = GraduallyVariedFlowProfileType.COMPOSITE_M2_PRESSURE;
                if (profileType == GraduallyVariedFlowProfileType.M2_TYPE2)
                    composite = GraduallyVariedFlowProfileType.COMPOSITE_M2_TYPE2_PRESSURE;
                if (profileType == GraduallyVariedFlowProfileType.S1CONJUGATE)
                    composite = GraduallyVariedFlowProfileType.COMPOSITE_S1CONJUGATE_PRESSURE;
                if (profileType == GraduallyVariedFlowProfileType.H2)
                    composite = GraduallyVariedFlowProfileType.COMPOSITE_H2_PRESSURE;
                if (profileType == GraduallyVariedFlowProfileType.A2)
                    composite = GraduallyVariedFlowProfileType.COMPOSITE_A2_PRESSURE;
            }
            // The ref flag is always overwritten: it is true exactly when the returned type
            // differs from the input.
            isCompositePressureTypeNow = (profileType == composite) ? false : true;
            return composite;
        }
    }
}
