/*
 * Models uniform flow in a triangular channel, described by depth and two side slopes, with
 * WorksheetSolveFor picking the one unknown. Each value getter is guarded by a Calculated flag.
 * The first read sets the flag and either solves through TriangularSection or returns the stored
 * field; later reads return that field without recomputing. Before calling the section, each solve
 * checks that discharge or depth rounds above zero and that the values it needs are not NaN. Any
 * exception becomes NaN, so failures appear as NaN results rather than throws. This class only
 * ever sets the flags to true, so set the mode and inputs before the first read.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.User;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Hydraulics;

namespace Syrofen.FlowMaster.Domain.RatingElements.Channels
{
    public class TriangularRatingElement : RatingElementBase
    {
        #region Private Members

        #region Fields
        /// <summary>
        /// Input fields hold the user's value, or the solved value when WorksheetSolveFor names
        /// that input.
        /// </summary>
        private double m_Roughness;
		private double m_ChannelSlope;
		private double m_Depth ;
		
		private double m_LeftSideSlope;
        private double m_RightSideSlope;
        private double m_Discharge;
        private double m_KinematicViscosity;
        /// <summary>
        /// Storage for derived results, filled by their getters on first read and returned from
        /// then on.
        /// </summary>
        private double m_Velocity;
        private double m_FlowArea;
        private double m_WettedPerimeter;
        private double m_TopWidth;
        private double m_HydraulicRadius;

        private SelectedFrictionMethod m_SelectedFrictionMethod;

		private WorksheetSolveFor m_WorksheetSolveFor;

        private TriangularSection m_TriangularSection;
        
        //recalculation flags for caching
        private bool m_RoughnessCalculated;
        /// <summary>
        /// Each flag pairs with the field of the same name. RoughnessCoefficient, ChannelSlope and
        /// NormalDepth set their flag only inside their own solve mode. Every other getter sets its
        /// flag on any first read.
        /// </summary>
        private bool m_ChannelSlopeCalculated;
        private bool m_DepthCalculated;
        private bool m_LeftSideSlopeCalculated;
        private bool m_RightSideSlopeCalculated;
        private bool m_DischargeCalculated;
        private bool m_VelocityCalculated;
        private bool m_FlowAreaCalculated;
        private bool m_WettedPerimeterCalculated;
        private bool m_HydraulicRadiusCalculated;
        private bool m_TopWidthCalculated;
        #endregion

        #endregion

        #region Constructors

        public TriangularRatingElement()
            : base()
        {
			// Section calls receive all their inputs as arguments; this element keeps the values
			// and the caches.
			m_TriangularSection = new TriangularSection();
        }

        #endregion

        #region Public Properties

        public double RoughnessCoefficient
        {
            get
            {
                if (!m_RoughnessCalculated)
                {
                    try
                    {
                        if (WorksheetSolveFor == WorksheetSolveFor.RoughnessCoefficient)
                        {
                            // The flag is set before any dependency is read. A nested read of
                            // RoughnessCoefficient during this solve therefore returns the stored
                            // field instead of recursing, and the flag stays true even when NaN is
                            // returned below.
                            m_RoughnessCalculated = true;

                            // Depth is checked before discharge here. Both use nine-place
                            // rounding, so 3e-10 counts as zero. NaN passes these tests because
                            // NaN <= 0 is false, which is why the IsNaN checks follow.
                            if (Math.Round(NormalDepth, 9) <= 0.0d)
                            {
                                return m_Roughness = Double.NaN;
                            }

                            if (Math.Round(Discharge, 9) <= 0.0d)
                            {
                                return m_Roughness = Double.NaN;
                            }
                            if (Double.IsNaN(ChannelSlope) || Double.IsNaN(Velocity) || Double.IsNaN(HydraulicRadius))
                            {
                                return m_Roughness = Double.NaN;
                            }
                            // FrictionFactor is 0 unless the friction method is Darcy-Weisbach.
                            m_Roughness = m_TriangularSection.CalculateRoughnessCoefficient(ChannelSlope, Velocity, HydraulicRadius, FrictionMethod, FrictionFactor, KinematicViscosity);
                        }
                    }
                    catch
                    {
                        // Any exception from a section call or a dependent getter stores NaN. The
                        // flag is already set, so later reads return NaN without retrying.
                        m_Roughness = Double.NaN;
                    }
                }
                return m_Roughness;
            }
            set
            {
                m_Roughness = value;
            }
        }

        public double ChannelSlope
        {
            get
            {
                if (!m_ChannelSlopeCalculated)
                {
                    try
                    {
                        if (WorksheetSolveFor == WorksheetSolveFor.ChannelSlope)
                        {
                            m_ChannelSlopeCalculated = true;
                            if (Math.Round(Discharge, 9) <= 0.0d)
                            {
                                return m_ChannelSlope = Double.NaN;
                            }

                            if (Math.Round(NormalDepth, 9) <= 0.0d)
                            {
                                return m_ChannelSlope = Double.NaN;
                            }

                            // Velocity takes the Discharge / FlowArea branch in this mode.
                            // FlowArea skips its slope guard when the slope is the unknown, so
                            // ChannelSlope is not read back while its flag is already set.
                            if (Double.IsNaN(Velocity) || Double.IsNaN(RoughnessCoefficient) || Double.IsNaN(HydraulicRadius))
                            {
                                return m_ChannelSlope = Double.NaN;
                            }
                            m_ChannelSlope = m_TriangularSection.CalculateFrictionSlope(Velocity, RoughnessCoefficient, HydraulicRadius, FrictionMethod, KinematicViscosity);
                        }
                    }
                    catch
                    {
                        m_ChannelSlope = Double.NaN;
                    }
                }
				return m_ChannelSlope;
            }
            set
            {
                m_ChannelSlope = value;
            }
        }

        public double NormalDepth
		{
			get
			{
                if (!m_DepthCalculated)
                {
                    try
                    {
                        if (WorksheetSolveFor == WorksheetSolveFor.NormalDepth)
                        {
                            m_DepthCalculated = true;

                            if (Math.Round(Discharge, 9) <= 0.0d)
                            {
                                return m_Depth = Double.NaN;
                            }

                            // Discharge is checked again for NaN because the rounding test above
                            // lets NaN through.
                            if (Double.IsNaN(RoughnessCoefficient) ||
                                Double.IsNaN(ChannelSlope) ||
                                Double.IsNaN(LeftSideSlope) ||
                                Double.IsNaN(RightSideSlope) ||
                                Double.IsNaN(Discharge))
                            {
                                return m_Depth = Double.NaN;
                            }
							m_Depth = m_TriangularSection.CalculateDepth(RoughnessCoefficient, ChannelSlope, LeftSideSlope, RightSideSlope,Discharge,KinematicViscosity,FrictionMethod);
                        }
                    }
                    catch
                    {
                        m_Depth = Double.NaN;
                    }
                }
				return m_Depth;
			}
			set
			{
				m_Depth = value;
			}
		}
		
		public double LeftSideSlope
		{
			get
			{
                if (!m_LeftSideSlopeCalculated)
                {
                    try
                    {
                        // Because the flag is set before the mode test, a first read outside the
                        // two slope-solving modes just marks the flag and returns the field.
                        m_LeftSideSlopeCalculated = true;
                        if (WorksheetSolveFor == WorksheetSolveFor.LeftSideSlope)
                        {
                            if (Math.Round(Discharge, 9) <= 0.0d)
                            {
                                return m_LeftSideSlope = Double.NaN;
                            }
                            if (Double.IsNaN(Discharge) ||
                                Double.IsNaN(NormalDepth) ||
                                Double.IsNaN(RightSideSlope) ||
                                Double.IsNaN(ChannelSlope) ||
                                Double.IsNaN(RoughnessCoefficient))
                            {
                                return m_LeftSideSlope = Double.NaN;
                            }
                            // The right slope is the known side here; RightSideSlope swaps the
                            // roles.
                            m_LeftSideSlope = m_TriangularSection.CalculateSideSlope(Discharge, NormalDepth, RightSideSlope, ChannelSlope, RoughnessCoefficient, KinematicViscosity, FrictionMethod);
                        }
                        else if (WorksheetSolveFor == WorksheetSolveFor.EqualSideSlopes)
                        {
                            if (Math.Round(Discharge, 9) <= 0.0d)
                            {
                                return m_LeftSideSlope = Double.NaN;
                            }
                            if (Double.IsNaN(Discharge) ||
                                Double.IsNaN(NormalDepth) ||
                                Double.IsNaN(ChannelSlope) ||
                                Double.IsNaN(RoughnessCoefficient))
                            {
                                return m_LeftSideSlope = Double.NaN;
                            }
                            // RightSideSlope makes the same call. In EqualSideSlopes mode, each
                            // side therefore runs its own solve and caches its own copy.
                            m_LeftSideSlope = m_TriangularSection.CalculateEqualSideSlopes(Discharge, NormalDepth, ChannelSlope, RoughnessCoefficient, KinematicViscosity, FrictionMethod);
                        }
                    }
                    catch
                    {
                        m_LeftSideSlope = Double.NaN;
                    }
                }
				return m_LeftSideSlope;
			}
			set
			{
				m_LeftSideSlope = value;
			}
		}
		public double RightSideSlope
		{
			get
			{
                if (!m_RightSideSlopeCalculated)
                {
                    try
                    {
                        m_RightSideSlopeCalculated = true;
                        if (WorksheetSolveFor == WorksheetSolveFor.RightSideSlope)
                        {
                            if (Math.Round(Discharge, 9) <= 0.0d)
                            {
                                return m_RightSideSlope = Double.NaN;
                            }
                            if (Double.IsNaN(Discharge) ||
                                Double.IsNaN(NormalDepth) ||
                                Double.IsNaN(LeftSideSlope) ||
                                Double.IsNaN(ChannelSlope) ||
                                Double.IsNaN(RoughnessCoefficient))
                            {
                                return m_RightSideSlope = Double.NaN;
                            }
                            // Mirror of LeftSideSlope, with the left slope as the known side.
                            m_RightSideSlope = m_TriangularSection.CalculateSideSlope(Discharge, NormalDepth, LeftSideSlope, ChannelSlope, RoughnessCoefficient, KinematicViscosity, FrictionMethod);
                        }
                        else if (WorksheetSolveFor == WorksheetSolveFor.EqualSideSlopes)
                        {
                            if (Math.Round(Discharge, 9) <= 0.0d)
                            {
                                return m_RightSideSlope = Double.NaN;
                            }
                            if (Double.IsNaN(Discharge) ||
                                Double.IsNaN(NormalDepth) ||
                                Double.IsNaN(ChannelSlope) ||
                                Double.IsNaN(RoughnessCoefficient))
                            {
                                return m_RightSideSlope = Double.NaN;
                            }
                            m_RightSideSlope = m_TriangularSection.CalculateEqualSideSlopes(Discharge, NormalDepth, ChannelSlope, RoughnessCoefficient, KinematicViscosity, FrictionMethod);
                        }
                    }
                    catch
                    {
                        m_RightSideSlope = Double.NaN;
                    }
                }
				return m_RightSideSlope;
			}
			set
			{
				m_RightSideSlope = value;
			}
		}

        public double Discharge
        {
            get
            {
                if (!m_DischargeCalculated)
                {
                    try
                    {
                        m_DischargeCalculated = true;
                        // Outside Discharge mode, this only marks the flag and returns the stored
                        // input.
                        if (WorksheetSolveFor == WorksheetSolveFor.Discharge)
                        {
                            if (Math.Round(NormalDepth, 9) <= 0.0d)
                            {
                                return m_Discharge = Double.NaN;
                            }
                            // In this mode Velocity comes from slope, roughness and hydraulic
                            // radius, so it does not read Discharge back.
                            if (Double.IsNaN(Velocity) || Double.IsNaN(FlowArea))
                            {
                                return m_Discharge = Double.NaN;
                            }

                            m_Discharge = m_TriangularSection.CalculateDischarge(Velocity, FlowArea);
                        }
                    }
                    catch
                    {
                        m_Discharge = Double.NaN;
                    }
                }
                return m_Discharge;
            }
            set
            {
                m_Discharge = value;
            }
        }

        public double KinematicViscosity
        {
            get { return m_KinematicViscosity; }
            set { m_KinematicViscosity = value; }
        }
        public double Velocity
        {
            get
            {
                if (!m_VelocityCalculated)
                {
                    try
                    {
                        m_VelocityCalculated = true;
                        // The branch keeps Velocity and Discharge from reading each other. When
                        // discharge is the unknown, velocity comes from the friction formula;
                        // otherwise it is discharge over flow area.
                        if (WorksheetSolveFor == WorksheetSolveFor.Discharge)
                        {
                            if (Double.IsNaN(ChannelSlope) ||
                                Double.IsNaN(RoughnessCoefficient) ||
                                Double.IsNaN(HydraulicRadius))
                            {
                                return m_Velocity = Double.NaN;
                            }
                            m_Velocity = m_TriangularSection.CalculateVelocityGivenHydraulicRadius(ChannelSlope, RoughnessCoefficient, HydraulicRadius, KinematicViscosity, FrictionMethod);
                        }
                        else
                        {
                            if (Double.IsNaN(Discharge) ||
                                Double.IsNaN(FlowArea))
                            {
                                return m_Velocity = Double.NaN;
                            }
                            m_Velocity = m_TriangularSection.CalculateVelocityGivenDischarge(Discharge, FlowArea);
                        }
                    }
                    catch
                    {
                        m_Velocity = Double.NaN;
                    }
                }
                return m_Velocity;
            }
            set { }
        }

        public double FlowArea
        {
            get
            {
                if (!m_FlowAreaCalculated)
                {
                    try
                    {
                        m_FlowAreaCalculated = true;
                        // Geometry results are also NaN when the rounded input channel slope is zero
                        // or negative, even though area does not use the slope. With an input slope
                        // of 0, area, perimeter and top width are all NaN.
                        if (WorksheetSolveFor != WorksheetSolveFor.ChannelSlope && Math.Round(ChannelSlope, 9) <= 0.0d)
                        {
                            return m_FlowArea = Double.NaN;
                        }

                        if (Double.IsNaN(NormalDepth) ||
                            Double.IsNaN(LeftSideSlope) ||
                            Double.IsNaN(RightSideSlope))
                        {
                            return m_FlowArea = Double.NaN;
                        }
                        // Area uses only depth and the two side slopes; the triangular section
                        // takes no bottom width.
                        m_FlowArea = m_TriangularSection.CalculateFlowArea(NormalDepth, LeftSideSlope, RightSideSlope);
                    }
                    catch
                    {
                        m_FlowArea = Double.NaN;
                    }
                }
                return m_FlowArea;
            }
            set { }
        }

        public double WettedPerimeter
        {
            get
            {
                if (!m_WettedPerimeterCalculated)
                {
                    try
                    {
                        m_WettedPerimeterCalculated = true;
                        // As in FlowArea, the mode is tested first so that && skips reading
                        // ChannelSlope while the slope is the unknown. A read there would return
                        // the field as it stood before the solve, since the slope's flag is
                        // already set.
                        if (WorksheetSolveFor != WorksheetSolveFor.ChannelSlope && Math.Round(ChannelSlope, 9) <= 0.0d)
                        {
                            return m_WettedPerimeter = Double.NaN;
                        }
                        if (Double.IsNaN(NormalDepth) ||
                            Double.IsNaN(LeftSideSlope) ||
                            Double.IsNaN(RightSideSlope))
                        {
                            return m_WettedPerimeter = Double.NaN;
                        }
                        // Each geometry value has its own flag. HydraulicRadius reading FlowArea
                        // and WettedPerimeter therefore triggers at most one calculation of each.
                        m_WettedPerimeter = m_TriangularSection.CalculateWettedPerimeter(NormalDepth, LeftSideSlope, RightSideSlope);
                    }
                    catch
                    {
                        m_WettedPerimeter = Double.NaN;
                    }
                }
                return m_WettedPerimeter;
            }
            set { }
        }

        public double TopWidth
        {
            get
            {
                if (!m_TopWidthCalculated)
                {
                    try
                    {
                        m_TopWidthCalculated = true;
                        // No other getter in this class reads TopWidth. It follows the same slope
                        // and NaN guards as FlowArea.
                        if (WorksheetSolveFor != WorksheetSolveFor.ChannelSlope && Math.Round(ChannelSlope, 9) <= 0.0d)
                        {
                            return m_TopWidth = Double.NaN;
                        }
                        if (Double.IsNaN(NormalDepth) ||
                            Double.IsNaN(LeftSideSlope) ||
                            Double.IsNaN(RightSideSlope))
                        {
                            return m_TopWidth = Double.NaN;
                        }
                        m_TopWidth = m_TriangularSection.CalculateTopWidth(NormalDepth, LeftSideSlope, RightSideSlope);
                    }
                    catch
                    {
                        m_TopWidth = Double.NaN;
                    }
                }
                return m_TopWidth;
            }
            set { }
        }

        public double FrictionFactor
        {
            get
            {
                // Not cached, so each read re-runs the Darcy-Weisbach solve, though its Velocity
                // and HydraulicRadius inputs are cached. Other methods give 0.
                if (FrictionMethod is DarcyWeisbach)
                {
                    return ((DarcyWeisbach)FrictionMethod).SolveForFrictionFactor(Velocity, HydraulicRadius, ChannelSlope, ReynoldsNumber);
                }
                return 0.0;
            }
        }

        public double ReynoldsNumber
        {
            get
            {
                if (FrictionMethod is DarcyWeisbach)
                {
                    // Not cached; it is 0 for any method other than Darcy-Weisbach.
                    return ((DarcyWeisbach)FrictionMethod).SolveForReynoldsNumber(Velocity, HydraulicRadius, KinematicViscosity);
                }
                return 0.0;
            }
        }

        public double HydraulicRadius
        {
            get
            {
                if (!m_HydraulicRadiusCalculated)
                {
                    try
                    {
                        m_HydraulicRadiusCalculated = true;
                        // If the slope guard made FlowArea NaN, say with an input slope of 0
                        // outside ChannelSlope mode, the radius becomes NaN here. So does Velocity
                        // in Discharge mode, along with the roughness and slope solves, which all
                        // test the radius for NaN.
                        if (Double.IsNaN(FlowArea) ||
                            Double.IsNaN(WettedPerimeter))
                        {
                            return m_HydraulicRadius = Double.NaN;
                        }
                        m_HydraulicRadius = m_TriangularSection.CalculateHydraulicRadiusGivenFlowArea(FlowArea, WettedPerimeter);
                    }
                    catch
                    {
                        m_HydraulicRadius = Double.NaN;
                    }
                }
                return m_HydraulicRadius;
            }
        }

        /// <summary>
        /// Changing the mode leaves the Calculated flags as they are, so values already cached keep
        /// being returned.
        /// </summary>
        public WorksheetSolveFor WorksheetSolveFor
        {
            get
            {
                return m_WorksheetSolveFor;
            }
            set
            {
                m_WorksheetSolveFor = value;
            }
        }

        public IFrictionMethod FrictionMethod
        {
            get
            {
                // Not cached. The Darcy-Weisbach choices build a new object on each read, the
                // others return a shared Instance, and any other value falls back to Manning's.
                switch (SelectedFrictionMethod)
                {
                    case SelectedFrictionMethod.Mannings:
                        return Mannings.Instance;
                    case SelectedFrictionMethod.HazenWilliams:
                        return HazenWilliams.Instance;
                    case SelectedFrictionMethod.Kutters:
                        return Kutters.Instance;
                    case SelectedFrictionMethod.DarcyWeisbachColebrookWhite:
                        return new DarcyWeisbach(new ColeBrookWhite(false));
                    case SelectedFrictionMethod.DarcyWeisbachSwameeJain:
                        return new DarcyWeisbach(new SwameeJain(false));
                    default:
                        return Mannings.Instance;
                }
            }
        }

        public SelectedFrictionMethod SelectedFrictionMethod
        {
            get
            {
                return m_SelectedFrictionMethod;
            }
            set
            {
                m_SelectedFrictionMethod = value;
            }
        }
        #endregion
    }
}
