/*
 * Solves a triangular open channel at uniform flow for one worksheet element, then computes a
 * gradually varied flow profile along it; inputs and results live in fields of a
 * TriangularWorksheetElementManager keyed by Id. Most values are lazy properties backed by a
 * private field that starts as NaN. The first read either solves the value, when WorksheetSolveFor
 * names it, or loads it from the manager; solved and derived values are also cached and written
 * back through the setter. Getters call one another, so reading one result pulls in every input it
 * needs. Solve drives the whole chain, reading the uniform-flow results before the profile results
 * that share m_SubReach.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.Support;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.FlowMaster.Domain.RatingElements;
using Syrofen.Hydraulics.GraduallyVariedFlowElements;

namespace Syrofen.FlowMaster.Domain
{
	/// <summary>
	/// The WorksheetElement represents a triangular non-pressure conduit.
	/// </summary>
	public class TriangularWorksheetElement : LinkWorksheetElement
	{	
		#region Fields

		/// <summary>
		/// Each of these input caches starts as NaN, which the getters treat as not yet loaded or
		/// solved. After the first read, a getter returns the cached value without going back to
		/// the manager.
		/// </summary>
		private double m_Depth = System.Double.NaN;
		private double m_Discharge = System.Double.NaN;
		private double m_Roughness = System.Double.NaN;
		private double m_ChannelSlope = System.Double.NaN;
		private double m_LeftSideSlope = System.Double.NaN;
		private double m_RightSideSlope = System.Double.NaN;

		/// <summary>
		/// Derived section values, each computed once from the depth, side slopes and discharge and
		/// then kept.
		/// </summary>
		private double m_FlowArea = System.Double.NaN;
		private double m_WettedPerimeter = System.Double.NaN;
		private double m_HydraulicRadius = System.Double.NaN;
		private double m_TopWidth = System.Double.NaN;
		private double m_CriticalDepth = System.Double.NaN;
		private double m_CriticalSlope = System.Double.NaN;
		private double m_Velocity = System.Double.NaN;
		private double m_VelocityHead = System.Double.NaN;
		private double m_SpecificEnergy = System.Double.NaN;
		private double m_FroudNumber = System.Double.NaN;

		/// <summary>
		/// m_DownstreamDepth receives the solved downstream depth by ref when the profile is
		/// computed from a known upstream depth.
		/// </summary>
		private double m_DownstreamDepth = System.Double.NaN;
		private double m_UpstreamDepth = System.Double.NaN;
		/// <summary>
		/// An empty list means the profile has not been computed yet.
		/// </summary>
		private ArrayList m_ProfilePoints = new ArrayList();
		private double m_ProfileHeadloss = System.Double.NaN;
		private double m_DownstreamVelocity = System.Double.NaN;
		private double m_UpstreamVelocity = System.Double.NaN;

		/// <summary>
		/// Filled only when the friction method is Darcy-Weisbach; for other methods the getters
		/// return 0 and these stay NaN.
		/// </summary>
		private double m_FrictionFactor = System.Double.NaN;
		private double m_ReynoldsNumber = System.Double.NaN;

		/// <summary>
		/// The RatingTableSetupCollection getter reuses this list, clearing and refilling it from
		/// the stored field on every read.
		/// </summary>
		private ArrayList m_RatingTableSetupCollection = new ArrayList();

		/// <summary>
		/// Supplies the section formulas used by the getters. The profile calculator below works on
		/// m_SubReach once ProfilePoints has built it.
		/// </summary>
		TriangularSection m_TriangularSection = new TriangularSection();
		DirectStepProfileCalculator m_DirectStepProfileCalculator = new DirectStepProfileCalculator();

		/// <summary>
		/// These three are set only by the ProfilePoints getter, so they hold nothing until the
		/// profile has been computed.
		/// </summary>
		bool m_IsZone3Profile;
		ArrayList m_GVFProfileStationCollection;
		TriangularGraduallyVariedFlowSubreach m_SubReach;

		#endregion

		#region Constructors

		/// <summary>
		/// Constructs a new worksheet element.
		/// </summary>
		/// <param name="id">Unique ID.</param>
		/// <param name="manager">Manager to which this element belongs.</param>
		/// <param name="dataBroker"></param>
		public TriangularWorksheetElement(int id, IModelingElementManager manager, ISupportElementManagerDataBroker dataBroker) 
			: base(id, manager, dataBroker)
		{
		}	
		
		#endregion

		/// <summary>
		/// Places entire profile calculation sequence into solve
		/// method of worksheet element.
		/// </summary>
		public override void Solve()
		{
			base.Solve ();

			// Reading the method here stores the Mannings default when the field still holds -1.
			SelectedFrictionMethod frictionMethod = SelectedFrictionMethod;

			// Each read runs a lazy getter, which solves or loads the value and writes solved or
			// derived values into the manager's field. The locals exist only to force these reads.
			// Inputs are loaded on demand along the way.
			double flowArea = FlowArea;
			double velocity = Velocity;
			double velocityHead = VelocityHead;
			double wettedPerimeter = WettedPerimeter;
			double topWidth = TopWidth;
			double hydraulicRadius = HydraulicRadius;
			double specificEnergy = SpecificEnergy;
			double criticalDepth = CriticalDepth;
			double criticalSlope = CriticalSlope;
			double froudeNumber = FroudeNumber;
			string flowType = FlowType;
			// Reads 0 unless a Darcy-Weisbach method is selected.
			double reynoldsNumber = ReynoldsNumber;

			// The profile values come after the uniform-flow values because ProfileHeadloss and
			// the velocities use m_SubReach. That is built only when ProfilePoints is first read,
			// so it is read here before the other profile values.
			ArrayList profilePoints = ProfilePoints;
			double upstreamDepth = UpstreamDepth;
			double downstreamDepth = DownstreamDepth;
			double downstreamVelocity = DownstreamVelocity;
			double upstreamVelocity = UpstreamVelocity;
			double profileHeadloss = ProfileHeadloss;
			string profileDescription = ProfileDescription;
		}

		#region Default Worksheet Element Fields

		/// <summary>
		/// Roughness coefficient of the channel, or roughness height for Darcy-Weisbach.
		/// </summary>
		public double RoughnessCoefficient
		{
			get
			{
				// NaN means roughness has not been resolved yet for this element.
				if (Double.IsNaN(m_Roughness) )
				{
					// When roughness is the unknown, every other input is checked first. Each
					// check may itself load that input from its field, since none of them is the
					// solved value in this mode.
					if (WorksheetSolveFor == WorksheetSolveFor.RoughnessCoefficient)
					{
						if (Depth <= 0)
						{
							throw new Exception(Support.Support.TextManager.Current["fmNormalDepthMustBeGreaterThanZero"]);
						}

						// Throws only when both side slopes are zero or negative, so one vertical
						// side is accepted; e.g. left 0 and right 2 pass this check.
						if (LeftSideSlope <= 0 && RightSideSlope <= 0)
						{
							throw new Exception("A side slope must be greater than zero.");
						}
						if (Discharge <= 0)
						{
							throw new Exception(Support.Support.TextManager.Current["fmDischargeMustBeGreaterThanZero"]);
						}

						if (Discharge <= 0)
						{
							throw new Exception(Support.Support.TextManager.Current["fmDischargeMustBeGreaterThanZero"]);
						}
						if (ChannelSlope <= 0)
						{
							throw new Exception(Support.Support.TextManager.Current["fmSlopeMustBeGreaterThanZero"]);
						}

                        // In this mode Velocity comes from Discharge and FlowArea, and
                        // FrictionFactor is 0 unless a Darcy-Weisbach method is selected. None of
                        // these reads leads back to RoughnessCoefficient. The assignment caches
                        // the result and also stores it through the setter.
                        RoughnessCoefficient = m_Roughness = m_TriangularSection.CalculateRoughnessCoefficient(ChannelSlope, Velocity, HydraulicRadius, FrictionMethod, FrictionFactor, KinematicViscosity);

					}
                    else if (this.SelectedFrictionMethod == SelectedFrictionMethod.DarcyWeisbachColebrookWhite
                        || this.SelectedFrictionMethod == SelectedFrictionMethod.DarcyWeisbachSwameeJain)
                    {
                        // Both Darcy-Weisbach options use a roughness height, which is kept in a
                        // separate field from the coefficient used by the other methods.
                        m_Roughness = (double)((TriangularWorksheetElementManager)Manager).RoughnessHeightField.GetValue(Id);
                    }
                    else
                    {
                        m_Roughness = (double)((TriangularWorksheetElementManager)Manager).RoughnessCoefficientField.GetValue(Id);
                    }


				}
				return m_Roughness;
			}
			set
			{
                // Routes the value the same way the getter does, so the field matching the
                // selected method receives it.
                if (this.SelectedFrictionMethod == SelectedFrictionMethod.DarcyWeisbachColebrookWhite
                    || this.SelectedFrictionMethod == SelectedFrictionMethod.DarcyWeisbachSwameeJain)
                {
                    ((TriangularWorksheetElementManager)Manager).RoughnessHeightField.SetValue(Id, value);
                }
                else
                {
                    ((TriangularWorksheetElementManager)Manager).RoughnessCoefficientField.SetValue(Id, value);
                }
			}
		}

		/// <summary>
		/// Energy head lost per cross-section to the longitudinal friction.
		/// </summary>
		public double ChannelSlope
		{
			get
			{
				if (Double.IsNaN(m_ChannelSlope) )
				{
					// Solving for slope: the checks below run in this order, and the first failing
					// input throws.
					if (WorksheetSolveFor == WorksheetSolveFor.ChannelSlope)
					{
						if (RoughnessCoefficient <= 0)
						{
							throw new Exception("Roughness must be greater than zero.");
						}
						if (Depth <= 0)
						{
							throw new Exception(Support.Support.TextManager.Current["fmNormalDepthMustBeGreaterThanZero"]);
						}

						if (LeftSideSlope <= 0 && RightSideSlope <= 0)
						{
							throw new Exception("A side slope must be greater than zero.");
						}
						if (Discharge <= 0)
						{
							throw new Exception(Support.Support.TextManager.Current["fmDischargeMustBeGreaterThanZero"]);
						}

						// Velocity here is derived from Discharge and FlowArea, since
						// WorksheetSolveFor is not Discharge, so the slope comes from inputs that
						// never read ChannelSlope.
						ChannelSlope = m_ChannelSlope = m_TriangularSection.CalculateFrictionSlope(Velocity, RoughnessCoefficient, HydraulicRadius, FrictionMethod, KinematicViscosity);

					}
					else
					{
						m_ChannelSlope = (double)((TriangularWorksheetElementManager)Manager).SlopeField.GetValue(Id);
					}
				}
				return m_ChannelSlope;
			}
			set
			{
				((TriangularWorksheetElementManager)Manager).SlopeField.SetValue(Id, value);
			}
		}

		/// <summary>
		/// Depth of flow for this element that is along the rating table.
		/// </summary>
		public double Depth
		{
			get
			{
				if (Double.IsNaN(m_Depth) )
				{
					// Normal depth is the unknown. The section solves it from roughness, slope,
					// both side slopes and discharge, all of which are loaded from their fields in
					// this mode.
					if (WorksheetSolveFor == WorksheetSolveFor.NormalDepth)
					{
						if (RoughnessCoefficient <= 0)
						{
							throw new Exception("Roughness must be greater than zero.");
						}
						if (ChannelSlope <= 0)
						{
							throw new Exception("Channel Slope muse be greater than zero.");
						}
						if (LeftSideSlope <= 0 && RightSideSlope <= 0)
						{
							throw new Exception("A side slope must be greater than zero.");
						}
						if (Discharge <= 0)
						{
							throw new Exception(Support.Support.TextManager.Current["fmDischargeMustBeGreaterThanZero"]);
						}

						// Writes through the setter as well as caching, so the solved depth ends
						// up in DepthField.
						Depth = m_Depth = m_TriangularSection.CalculateDepth(RoughnessCoefficient, ChannelSlope, LeftSideSlope, RightSideSlope, Discharge, KinematicViscosity, FrictionMethod);

					}
					else
					{
						m_Depth = (double)((TriangularWorksheetElementManager)Manager).DepthField.GetValue(Id);
					}

				}
				return m_Depth;
			}
			set
			{
				((TriangularWorksheetElementManager)Manager).DepthField.SetValue(Id, value);
			}
		}

		/// <summary>
		/// Horizontal length that defines the left slope.
		/// </summary>
		public double LeftSideSlope
		{
			get
			{
				if (Double.IsNaN(m_LeftSideSlope) )
				{
					// EqualSideSlopes is handled in both side-slope getters. Each calls
					// CalculateEqualSideSlopes with the same inputs, so left and right get the
					// same value without either one reading the other.
					switch(WorksheetSolveFor)
					{
						case WorksheetSolveFor.LeftSideSlope:
						{
							if (RoughnessCoefficient <= 0)
							{
								throw new Exception("Roughness must be greater than zero.");
							}
							if (ChannelSlope <= 0)
							{
								throw new Exception("Channel Slope muse be greater than zero.");
							}
							if (Depth <= 0)
							{
								throw new Exception(Support.Support.TextManager.Current["fmNormalDepthMustBeGreaterThanZero"]);
							}
							if (Discharge <= 0)
							{
								throw new Exception(Support.Support.TextManager.Current["fmDischargeMustBeGreaterThanZero"]);
							}
						
							// The right slope is the known side here and is loaded from its field
							// by the RightSideSlope getter's default case.
							LeftSideSlope = m_LeftSideSlope = m_TriangularSection.CalculateSideSlope(Discharge, Depth, RightSideSlope, ChannelSlope, RoughnessCoefficient, KinematicViscosity, FrictionMethod);

						}break;

						case WorksheetSolveFor.EqualSideSlopes:
						{
							if (RoughnessCoefficient <= 0)
							{
								throw new Exception("Roughness must be greater than zero.");
							}
							if (ChannelSlope <= 0)
							{
								throw new Exception("Channel Slope muse be greater than zero.");
							}
							if (Depth <= 0)
							{
								throw new Exception(Support.Support.TextManager.Current["fmNormalDepthMustBeGreaterThanZero"]);
							}
							if (Discharge <= 0)
							{
								throw new Exception(Support.Support.TextManager.Current["fmDischargeMustBeGreaterThanZero"]);
							}

							LeftSideSlope = m_LeftSideSlope = m_TriangularSection.CalculateEqualSideSlopes(Discharge, Depth, ChannelSlope, RoughnessCoefficient, KinematicViscosity, FrictionMethod);
						}break;
						// Any other solve target loads the stored left slope.
						default:
						{
							m_LeftSideSlope = (double)((TriangularWorksheetElementManager)Manager).LeftSideSlopeField.GetValue(Id);

						}break;
					}
				}
				return m_LeftSideSlope;
			}
			set
			{
				((TriangularWorksheetElementManager)Manager).LeftSideSlopeField.SetValue(Id, value);
			}
		}

		/// <summary>
		/// Horizontal length that defines the right slope.
		/// </summary>
		public double RightSideSlope
		{
			get
			{
				if (Double.IsNaN(m_RightSideSlope) )
				{
					switch(WorksheetSolveFor)
					{
						case WorksheetSolveFor.RightSideSlope:
						{
							if (RoughnessCoefficient <= 0)
							{
								throw new Exception("Roughness must be greater than zero.");
							}
							if (ChannelSlope <= 0)
							{
								throw new Exception("Channel Slope muse be greater than zero.");
							}
							if (Depth <= 0)
							{
								throw new Exception(Support.Support.TextManager.Current["fmNormalDepthMustBeGreaterThanZero"]);
							}
							if (Discharge <= 0)
							{
								throw new Exception(Support.Support.TextManager.Current["fmDischargeMustBeGreaterThanZero"]);
							}

							// Mirrors the left case: LeftSideSlope is loaded from its field as the
							// known side.
							RightSideSlope = m_RightSideSlope = m_TriangularSection.CalculateSideSlope(Discharge, Depth, LeftSideSlope, ChannelSlope, RoughnessCoefficient, KinematicViscosity, FrictionMethod);

						}break;

						case WorksheetSolveFor.EqualSideSlopes:
						{
							if (RoughnessCoefficient <= 0)
							{
								throw new Exception("Roughness must be greater than zero.");
							}
							if (ChannelSlope <= 0)
							{
								throw new Exception("Channel Slope muse be greater than zero.");
							}
							if (Depth <= 0)
							{
								throw new Exception(Support.Support.TextManager.Current["fmNormalDepthMustBeGreaterThanZero"]);
							}
							if (Discharge <= 0)
							{
								throw new Exception(Support.Support.TextManager.Current["fmDischargeMustBeGreaterThanZero"]);
							}

							RightSideSlope = m_RightSideSlope = m_TriangularSection.CalculateEqualSideSlopes(Discharge, Depth, ChannelSlope, RoughnessCoefficient, KinematicViscosity, FrictionMethod);
						}break;
						default:
						{
							m_RightSideSlope = (double)((TriangularWorksheetElementManager)Manager).RightSideSlopeField.GetValue(Id);

						}break;
					}

				}
				return m_RightSideSlope;
			}
			set
			{
				((TriangularWorksheetElementManager)Manager).RightSideSlopeField.SetValue(Id, value);
			}
		}

		/// <summary>
		/// The volume of flow per second at a given point.
		/// </summary>
		public double Discharge
		{
			get
			{
				if (Double.IsNaN(m_Discharge) )
				{
					// When discharge is the unknown, the Velocity getter switches to its
					// hydraulic-radius form, so solving from Velocity and FlowArea below never
					// reads Discharge back.
					if (WorksheetSolveFor == WorksheetSolveFor.Discharge)
					{
						if (RoughnessCoefficient <= 0)
						{
							throw new Exception("Roughness must be greater than zero.");
						}
						if (ChannelSlope <= 0)
						{
							throw new Exception("Channel Slope muse be greater than zero.");
						}
						if (Depth <= 0)
						{
							throw new Exception(Support.Support.TextManager.Current["fmNormalDepthMustBeGreaterThanZero"]);
						}
						if (LeftSideSlope <= 0 && RightSideSlope <= 0)
						{
							throw new Exception("A side slope must be greater than zero.");
						}
			
                        Discharge = m_Discharge = m_TriangularSection.CalculateDischarge(Velocity, FlowArea);
					}
					else
					{
						m_Discharge = (double)((TriangularWorksheetElementManager)Manager).DischargeField.GetValue(Id);
					}
				}
				return m_Discharge;
			}
			set
			{
				((TriangularWorksheetElementManager)Manager).DischargeField.SetValue(Id, value);
			}
		}


		/// <summary>
		/// An area enclosed by the wetted perimeter, an imaginary surface, 
		/// and the bottom of the channel for a reporting point.
		/// </summary>
		public double FlowArea
		{
			get
			{
				if (Double.IsNaN(m_FlowArea) )
				{
					FlowArea = m_FlowArea = m_TriangularSection.CalculateFlowArea(Depth, LeftSideSlope, RightSideSlope);
				}
				return m_FlowArea;
			}
			set
			{
				((TriangularWorksheetElementManager)Manager).FlowAreaField.SetValue(Id, value);
			}
		}

		/// <summary>
		/// Boundary that defines both the shape of a channel or conduit and 
		/// its outer limits.
		/// </summary>
		public double WettedPerimeter
		{
			get
			{
				if (Double.IsNaN(m_WettedPerimeter) )
				{
					WettedPerimeter = m_WettedPerimeter = m_TriangularSection.CalculateWettedPerimeter(Depth, LeftSideSlope, RightSideSlope);
				}
				return m_WettedPerimeter;
			}
			set
			{
				((TriangularWorksheetElementManager)Manager).WettedPerimeterField.SetValue(Id, value);
			}
		}

		/// <summary>
		/// An area to wetted perimeter ratio.
		/// </summary>
		public double HydraulicRadius
		{
			get
			{
				if (Double.IsNaN(m_HydraulicRadius) )
				{
					// Area over wetted perimeter; e.g. FlowArea 2 and WettedPerimeter 4 give 0.5.
					HydraulicRadius = m_HydraulicRadius = FlowArea / WettedPerimeter;
					// A zero area gives 0 / 0, which is NaN in floating point. Replacing it with 0
					// keeps a dry section from looking unsolved to the NaN checks.
					if (FlowArea == 0)
					{
						HydraulicRadius = m_HydraulicRadius = 0;
					}
				}
				return m_HydraulicRadius;
			}
			set
			{
				((TriangularWorksheetElementManager)Manager).HydraulicRadiusField.SetValue(Id, value);
			}
		}

		/// <summary>
		/// The top surface width of a channel or conduit at the depth represented
		/// by this element.
		/// </summary>
		public double TopWidth
		{
			get
			{
				if (Double.IsNaN(m_TopWidth))
				{
					TopWidth = m_TopWidth = m_TriangularSection.CalculateTopWidth(Depth, LeftSideSlope, RightSideSlope);
				}
				return m_TopWidth;
			}
			set
			{
				((TriangularWorksheetElementManager)Manager).TopWidthField.SetValue(Id, value);
			}
		}

		/// <summary>
		/// The depth at which the minimum specific energy of a section occurs for 
		/// the discharge represented by this element.
		/// </summary>
		public double CriticalDepth
		{
			get
			{
				if (Double.IsNaN(m_CriticalDepth) )
				{
					// Normal Depth and TopWidth are passed along with the discharge and both side
					// slopes.
					CriticalDepth = m_CriticalDepth = m_TriangularSection.CalculateCriticalDepth(Depth, Discharge, TopWidth, LeftSideSlope, RightSideSlope);
				}
				return m_CriticalDepth;
			}
			set
			{
				((TriangularWorksheetElementManager)Manager).CriticalDepthField.SetValue(Id, value);
			}
		}

		/// <summary>
		/// The slope at which a uniform discharge would occuring that particular cross-section
		/// with the given discharge.
		/// </summary>
		public double CriticalSlope
		{
			get
			{
				if(Double.IsNaN(m_CriticalSlope) )
				{
					// Area, top width and perimeter are recomputed at critical depth rather than
					// taken from the cached properties, which hold them at normal depth.
					double flowArea = m_TriangularSection.CalculateFlowArea(CriticalDepth, LeftSideSlope, RightSideSlope);
					double topWidth = m_TriangularSection.CalculateTopWidth(CriticalDepth, LeftSideSlope, RightSideSlope);
					double wettedPerimeter = m_TriangularSection.CalculateWettedPerimeter(CriticalDepth, LeftSideSlope, RightSideSlope);

					// Also uses the normal depth and channel slope, and passes viscosity for the
					// Darcy-Weisbach case.
					CriticalSlope = m_CriticalSlope = m_TriangularSection.CalculateCriticalSlope(RoughnessCoefficient, CriticalDepth, Depth, ChannelSlope, FrictionMethod, flowArea, topWidth, wettedPerimeter, KinematicViscosity);
				}
				return m_CriticalSlope;
			}
			set
			{
				((TriangularWorksheetElementManager)Manager).CriticalSlopeField.SetValue(Id, value);
			}
		}

		/// <summary>
		/// Calculates velocity in a uniform channel.
		/// </summary>
		public double Velocity
		{
			get
			{
				if (Double.IsNaN(m_Velocity) )
				{
					// When discharge is the unknown, velocity must come from slope, roughness and
					// hydraulic radius. The Discharge and FlowArea form would re-enter the
					// Discharge getter while m_Discharge is still NaN and recurse without end.
					if (WorksheetSolveFor == WorksheetSolveFor.Discharge)
					{
						Velocity = m_Velocity = m_TriangularSection.CalculateVelocityGivenHydraulicRadius(ChannelSlope, RoughnessCoefficient, HydraulicRadius, KinematicViscosity, FrictionMethod);
					}
					else
					{
						// In every other mode, velocity is derived from the known or already
						// solved Discharge and the FlowArea at normal depth.
						Velocity = m_Velocity = m_TriangularSection.CalculateVelocityGivenDischarge(Discharge, FlowArea);
					}
				}
				return m_Velocity;
			}
			set
			{
				((TriangularWorksheetElementManager)Manager).VelocityField.SetValue(Id, value);
			}
		}

		/// <summary>
		/// Calculates the distance of the average velocity above an arbitrary datum.
		/// </summary>
		public double VelocityHead
		{
			get
			{
				if (Double.IsNaN(m_VelocityHead) )
				{
					// Derived from Velocity alone, so it follows whichever velocity form the
					// current mode uses.
					VelocityHead = m_VelocityHead = m_TriangularSection.CalculateVelocityHead(Velocity);
				}
				return m_VelocityHead;
			}
			set
			{
				((TriangularWorksheetElementManager)Manager).VelocityHeadField.SetValue(Id, value);
			}
		}

		/// <summary>
		/// The energy of the flow measured from the channel bottom, depth plus velocity head.
		/// </summary>
		public double SpecificEnergy
		{
			get
			{
				if (Double.IsNaN(m_SpecificEnergy) )
				{
					// On the first read the value is cached and stored through the setter, and the
					// stored field is what is returned; later reads return the cached value.
					SpecificEnergy = m_SpecificEnergy = m_TriangularSection.CalculateSpecificEnergy(Depth, VelocityHead);
					return (double)((TriangularWorksheetElementManager)Manager).SpecificEnergyField.GetValue(Id);
				}
				return m_SpecificEnergy;
			}
			set
			{
				((TriangularWorksheetElementManager)Manager).SpecificEnergyField.SetValue(Id, value);
			}
		}


		/// <summary>
		/// Determines how much the influence of gravity is on a liquid.
		/// </summary>
		public double FroudeNumber
		{
			get
			{
				if (Double.IsNaN(m_FroudNumber) )
				{
					// Uses Depth, Discharge, TopWidth and FlowArea, all at normal depth.
					FroudeNumber = m_FroudNumber = m_TriangularSection.CalculateFroudeNumberGivenDepth(Depth, Discharge, TopWidth, FlowArea);
				}
				return m_FroudNumber;
			}
			set
			{
				((TriangularWorksheetElementManager)Manager).FroudeNumberField.SetValue(Id, value);
			}
		}

		/// <summary>
		/// Describes how the flow regime relates to a particular open channel flow, 
		/// but is not related to the laminar or turbulence description of flow.
		/// </summary>
		public string FlowType
		{
			get
			{
				// Not cached: each read classifies the flow again from FroudeNumber, Depth and
				// CriticalDepth, stores the localized label through the setter, and returns the
				// stored field.
				FlowType flowType = m_TriangularSection.CalculateFlowTypeGivenFroudeNumber(FroudeNumber, Depth, CriticalDepth);
				// A value outside the three cases leaves the stored field unchanged, and that
				// stored text is returned.
				switch (flowType)
				{
					case Syrofen.Hydraulics.UniformFlowSections.FlowType.SubCritical:
					{
						FlowType = Support.Support.TextManager.Current["fmFlowTypeSubCritical"];	
					}break;
					case Syrofen.Hydraulics.UniformFlowSections.FlowType.Critical:
					{
						FlowType = Support.Support.TextManager.Current["fmFlowTypeCritical"];;
					}break;
					case Syrofen.Hydraulics.UniformFlowSections.FlowType.SuperCritical:
					{
						FlowType = Support.Support.TextManager.Current["fmFlowTypeSuperCritical"];
					}break;
				}

				return (string)((TriangularWorksheetElementManager)Manager).FlowTypeField.GetValue(Id);
			}
			set
			{
				((TriangularWorksheetElementManager)Manager).FlowTypeField.SetValue(Id, value);
			}
		}

		/// <summary>
		/// Temperature dependent property that controls liquid's laminar/turbulence viscous properties.
		/// </summary>
		public double KinematicViscosity
		{
			get
			{
				// Read from the field on every access; viscosity has no cache.
				return (double)((TriangularWorksheetElementManager)Manager).KinematicViscosityField.GetValue(Id);
			}
			set
			{
				((TriangularWorksheetElementManager)Manager).KinematicViscosityField.SetValue(Id, value);
			}
		}

		/// <summary>
		/// Darcy-Weisbach friction factor of the conduit; zero for the other friction methods.
		/// </summary>
		public double FrictionFactor
		{
			get
			{
				// A type test is used because the FrictionMethod getter builds a new DarcyWeisbach
				// object on each read for the Darcy options.
				if (FrictionMethod is DarcyWeisbach)
				{
					if(Double.IsNaN(m_FrictionFactor))
					{
                        // Derived from velocity, hydraulic radius, slope and Reynolds number, none
                        // of which reads the friction factor.
                        FrictionFactor = m_FrictionFactor = ((DarcyWeisbach)FrictionMethod).SolveForFrictionFactor(Velocity, HydraulicRadius, ChannelSlope, ReynoldsNumber);
					}

					return m_FrictionFactor;
				}
				return 0;
			}

			set
			{
				// For other methods the value is dropped, which matches the getter's 0.
				if (FrictionMethod is DarcyWeisbach)
				{
					((TriangularWorksheetElementManager)Manager).FrictionFactorField.SetValue(Id, value);
				}
			}
		}

		/// <summary>
		/// Reynolds number of the conduit at the given depth.
		/// </summary>
		public double ReynoldsNumber
		{
			get
			{
                // The cache is filled only for Darcy-Weisbach. For other methods it stays NaN and
                // 0 is returned.
                if (FrictionMethod is DarcyWeisbach && Double.IsNaN(m_ReynoldsNumber))
				{
					ReynoldsNumber = m_ReynoldsNumber = ((DarcyWeisbach)FrictionMethod).SolveForReynoldsNumber(Velocity, HydraulicRadius, KinematicViscosity);
				}
				return (FrictionMethod is DarcyWeisbach) ? m_ReynoldsNumber : 0;
			}

			set
			{
                if (FrictionMethod is DarcyWeisbach)
				{
					((TriangularWorksheetElementManager)Manager).ReynoldsNumberField.SetValue(Id, value);
				}
			}
		}


		/// <summary>
		/// Gets/sets the element's rating table setup collection, which is
		/// kept in the rating table setup field.
		/// </summary>
		public override ArrayList RatingTableSetupCollection
		{
			get
			{
				// Rebuilt from the stored collection on every read, so a reference returned
				// earlier is cleared and refilled. Because the setter keeps the caller's list in
				// this field, a later read also clears and refills that list.
				m_RatingTableSetupCollection.Clear();

				ICollectionFieldListManager ratingTableSetupFNM = 
					(ICollectionFieldListManager)((TriangularWorksheetElementManager)Manager).RatingTableSetupField.GetValue(Id);

				// Each stored record becomes one RatingTableSetupElement, with its four columns
				// read by record index and unboxed as doubles.
				for (int i=0; i<ratingTableSetupFNM.Count; i++)
				{
					RatingTableSetupElement ratingSetupElement = new RatingTableSetupElement();
					ratingSetupElement.FieldID = 
						(double)ratingTableSetupFNM.Field("FieldID").GetValue(i);
					ratingSetupElement.Minimum = 
						(double)ratingTableSetupFNM.Field("Minimum").GetValue(i);
					ratingSetupElement.Maximum = 
						(double)ratingTableSetupFNM.Field("Maximum").GetValue(i);
					ratingSetupElement.Increment = 
						(double)ratingTableSetupFNM.Field("Increment").GetValue(i);

					m_RatingTableSetupCollection.Add(ratingSetupElement);
				}
				return m_RatingTableSetupCollection;
			}
			set
			{
				m_RatingTableSetupCollection = value;

				ICollectionFieldListManager ratingTableSetupFNM = 
					(ICollectionFieldListManager)((TriangularWorksheetElementManager)Manager).RatingTableSetupField.GetValue(Id);

				// Deleting index 0 until none remain empties the stored collection, so it ends up
				// holding exactly the new entries, in list order.
				while (ratingTableSetupFNM.Count != 0)
				{
					ratingTableSetupFNM.Delete(0);
				}

				IEditField fieldID = (IEditField)ratingTableSetupFNM.Field("FieldID");
				IEditField minimum = (IEditField)ratingTableSetupFNM.Field("Minimum");
				IEditField maximum = (IEditField)ratingTableSetupFNM.Field("Maximum");
				IEditField increment = (IEditField)ratingTableSetupFNM.Field("Increment");
			
				// Each entry is cast to RatingTableSetupElement before its four values are written
				// to a newly added record.
				for(int i=0;i<m_RatingTableSetupCollection.Count;i++)
				{
					int newRecordIndex = ratingTableSetupFNM.Add();	
					fieldID.SetValue(newRecordIndex, 
						((RatingTableSetupElement)m_RatingTableSetupCollection[i]).FieldID);
					minimum.SetValue(newRecordIndex, 
						((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Minimum);
					maximum.SetValue(newRecordIndex, 
						((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Maximum);
					increment.SetValue(newRecordIndex, 
						((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Increment);
				}

				((TriangularWorksheetElementManager)Manager).RatingTableSetupField.SetValue(Id, ratingTableSetupFNM);
			}
		}

		#endregion

		/// <summary>
		/// Gets the friction method that matches the selected friction method option.
		/// </summary>
		public IFrictionMethod FrictionMethod
		{
			get
			{
				// Mannings, HazenWilliams and Kutters return shared instances. Each Darcy-Weisbach
				// option builds a new object with its friction-factor equation on every read. Any
				// unrecognized value falls back to Mannings.
				switch( SelectedFrictionMethod )
				{
					case SelectedFrictionMethod.Mannings:
					{
						return Mannings.Instance;
					}
					case SelectedFrictionMethod.HazenWilliams:
					{
						return HazenWilliams.Instance;
					}
					case SelectedFrictionMethod.Kutters:
					{
						return Kutters.Instance;
					}
					case SelectedFrictionMethod.DarcyWeisbachColebrookWhite:
					{
						return new DarcyWeisbach(new ColeBrookWhite(false));
					}
					case SelectedFrictionMethod.DarcyWeisbachSwameeJain:
					{
						return new DarcyWeisbach(new SwameeJain(false));
					}
					default:
					{
						return Mannings.Instance;
					}
				}
			}
		}

		/// <summary>
		/// Get/Set SelectedFrictionMethod.
		/// </summary>
		public override SelectedFrictionMethod SelectedFrictionMethod
		{
			get
			{
				int method = (int)((TriangularWorksheetElementManager)Manager).SelectedFrictionMethodField.GetValue(Id);

				// -1 in the stored field means no method has been chosen. The getter stores
				// Mannings and returns enum value 0 in its place.
				if (method == -1)
				{
					SelectedFrictionMethod = FlowMaster.Domain.SelectedFrictionMethod.Mannings;
					method = 0;
				}

				return (SelectedFrictionMethod)method;
			}

			set
			{
				((TriangularWorksheetElementManager)Manager).SelectedFrictionMethodField.SetValue(Id, value);
			}
		}


		/// <summary>
		/// SelectedGVFBackwaterField
		/// </summary>
		public GVFBackwater SelectedGVFBackwater
		{
			get
			{
				return (GVFBackwater)((TriangularWorksheetElementManager)Manager).SelectedGVFBackwaterField.GetValue(Id);
			}
			set
			{
				((TriangularWorksheetElementManager)Manager).SelectedGVFBackwaterField.SetValue(Id, value);
			}
		}

		/// <summary>
		/// SelectedGVFMethodField
		/// </summary>
		public GVFMethod SelectedGVFMethod 
		{
			get
			{
				return (GVFMethod)((TriangularWorksheetElementManager)Manager).SelectedGVFMethodField.GetValue(Id);
			}
			set
			{
				((TriangularWorksheetElementManager)Manager).SelectedGVFMethodField.SetValue(Id, value);
			}
		}

		/// <summary>
		/// Read straight from the stored field, not from m_DownstreamDepth. ProfilePoints writes
		/// the solved value there when the upstream depth is the known one.
		/// </summary>
		public double DownstreamDepth
		{
			get
			{
				return (double)((TriangularWorksheetElementManager)Manager).DownstreamDepthField.GetValue(Id);
			}
			set
			{
				((TriangularWorksheetElementManager)Manager).DownstreamDepthField.SetValue(Id, value);
			}
		}

		public double UpstreamDepth
		{
			get
			{
				return (double)((TriangularWorksheetElementManager)Manager).UpstreamDepthField.GetValue(Id);
			}
			set
			{
				((TriangularWorksheetElementManager)Manager).UpstreamDepthField.SetValue(Id, value);
			}
		}

		public ArrayList ProfilePoints
		{
			get
			{
				// The profile is computed only while the cached list is empty. An empty result
				// leaves it empty, so the next read builds the subreach and runs the calculator
				// again.
				if (m_ProfilePoints.Count == 0)
				{
					// Building the subreach reads the uniform-flow properties, so this can trigger
					// the whole lazy solve chain if Solve has not already done it.
					m_SubReach = new TriangularGraduallyVariedFlowSubreach(Length, ChannelSlope, CriticalSlope, 
						CriticalDepth, Depth, LeftSideSlope, RightSideSlope, Discharge, RoughnessCoefficient, FrictionFactor, 
						FrictionMethod, KinematicViscosity);

					string calculationMessage;

					// Value 0 means the known depth is at the downstream end. Otherwise the
					// upstream depth is given and the calculator solves the downstream depth into
					// m_DownstreamDepth by ref, which is then written to the stored field read by
					// the public DownstreamDepth.
					if (SelectedGVFBackwater == 0)
					{
						m_SubReach.Station1.Depth = DownstreamDepth;

						m_ProfilePoints = m_DirectStepProfileCalculator.CalculateOnePipePointsGivenDownstream(m_SubReach, NumberOfSteps, out calculationMessage);
					}
					else
					{
						m_SubReach.Station1.Depth = UpstreamDepth;

						m_ProfilePoints = m_DirectStepProfileCalculator.CalculateOnePipePointsGivenUpstream(m_SubReach, ref m_DownstreamDepth, NumberOfSteps, out calculationMessage);
						DownstreamDepth = m_DownstreamDepth;
					}

					// The message, profile description, station collection and zone-3 flag all
					// come from the calculator run just above, and are set only here.
					CalculationMessages = calculationMessage;

					GVFProfileType = m_DirectStepProfileCalculator.ProfileDescription;
					m_GVFProfileStationCollection = m_DirectStepProfileCalculator.GVFProfileStationCollection;
					m_IsZone3Profile = m_DirectStepProfileCalculator.IsZone3Profile(m_SubReach);
				}
				return m_ProfilePoints;
			}
		}

		public bool IsZone3Profile
		{
			get
			{
				// Read only to make sure the profile has been computed, since m_IsZone3Profile is
				// set during that computation.
				ArrayList profilePoints = ProfilePoints;
				return m_IsZone3Profile;
			}
		}

		public ArrayList GVFProfileStationCollection
		{
			get
			{
				// Does not trigger the profile computation; it is null until ProfilePoints has
				// run.
				return m_GVFProfileStationCollection;
			}
		}

		public TriangularGraduallyVariedFlowSubreach SubReach
		{
			get
			{
				// Reading ProfilePoints creates m_SubReach as a side effect.
				if (m_SubReach == null)
				{
					IList profilePoints = ProfilePoints;
				}

				return m_SubReach;
			}
		}
		
		/// <summary>
		/// Reach length, passed to the subreach when the profile is built.
		/// </summary>
		public double Length
		{
			get
			{
				return (double)((TriangularWorksheetElementManager)Manager).LengthField.GetValue(Id);
			}
			set
			{
				((TriangularWorksheetElementManager)Manager).LengthField.SetValue(Id, value);
			}
		}

		public double NumberOfSteps
		{
			get
			{
				// Stored as a double and passed to the profile calculator as the step count.
				return (double)((TriangularWorksheetElementManager)Manager).NumberOfStepsField.GetValue(Id);
			}
			set
			{
				((TriangularWorksheetElementManager)Manager).NumberOfStepsField.SetValue(Id, value);
			}
		}

		/// <summary>
		/// Get/Set for triangular channel's ProfileHeadloss.
		/// </summary>
		public double ProfileHeadloss
		{
			get
			{
				// Not cached: each read recomputes the headloss from m_SubReach and stores it
				// through the setter, so ProfilePoints must have been read first.
				ProfileHeadloss = m_ProfileHeadloss = m_DirectStepProfileCalculator.CalculateHeadloss(m_SubReach);
				return m_ProfileHeadloss;
			}
			set
			{
				((TriangularWorksheetElementManager)Manager).ProfileHeadlossField.SetValue(Id, value);
			}
		}

		/// <summary>
		/// Get/Set for triangular channel's DownstreamVelocity.
		/// </summary>
		public double DownstreamVelocity
		{
			get
			{
				// The backwater choice is passed as the same integer value that ProfilePoints used
				// to pick which end held the known depth. The result is stored through the setter
				// on every read.
				DownstreamVelocity = m_DownstreamVelocity = m_DirectStepProfileCalculator.CalculateDownstreamVelocity(m_SubReach, (int)this.SelectedGVFBackwater);
				return m_DownstreamVelocity;
			}
			set
			{
				((TriangularWorksheetElementManager)Manager).DownstreamVelocityField.SetValue(Id, value);
			}
		}


		/// <summary>
		/// Get/Set for triangular channel's UpstreamVelocity.
		/// </summary>
		public double UpstreamVelocity
		{
			get
			{
				// Recomputed from m_SubReach and stored on every read, like DownstreamVelocity.
				UpstreamVelocity = m_UpstreamVelocity = m_DirectStepProfileCalculator.CalculateUpstreamVelocity(m_SubReach, (int)this.SelectedGVFBackwater);
				return m_UpstreamVelocity;
			}
			set
			{
				((TriangularWorksheetElementManager)Manager).UpstreamVelocityField.SetValue(Id, value);
			}
		}

		/// <summary>
		/// The fluid's ConjugateNormalDepth.
		/// </summary>
		public double ConjugateNormalDepth
		{
			get
			{
				// Always 0; no stored field or calculation is consulted.
				return 0;
			}
		}
	}
}
