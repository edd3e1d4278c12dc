/*
 * Computes uniform-flow results for an elliptical section and, when a reach length is set, a
 * gradually varied flow profile, storing the results in per-element fields held by the manager.
 * Most results are properties that compute on first read, cache the value in a NaN-initialised
 * field and push it to the manager field through their own setter. Reading one such property can
 * therefore cascade into reads of several others. Which of roughness, slope, depth or discharge is
 * solved, and which is read from its field, depends on WorksheetSolveFor. The profile velocities
 * and headloss read the subreach that ProfilePoints builds.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.FlowMaster.Domain.RatingElements;
using Syrofen.Support.Support;
using Syrofen.Hydraulics;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Hydraulics.GraduallyVariedFlowElements;

namespace Syrofen.FlowMaster.Domain
{
	/// <summary>
	/// Every stored value lives in a field of EllipseWorksheetElementManager keyed by Id, so
	/// Manager must be that manager type or each cast below throws.
	/// </summary>
	public class EllipseWorksheetElement : LinkWorksheetElement
	{
		#region Class Members
		#region Solve Helpers
		/// <summary>
		/// Station list copied from the direct-step calculator; it stays null until ProfilePoints
		/// has built the profile.
		/// </summary>
		private ArrayList m_GVFProfileStationCollection;
		/// <summary>
		/// Subreach built by ProfilePoints; headloss and end velocities pass it to the calculator
		/// without building it first.
		/// </summary>
		private EllipseGraduallyVariedFlowSubreach m_SubReach;
		private bool m_IsZone3Profile;
		/// <summary>
		/// Number of samples across the rise used to build the coefficient tables; set to 1000 in
		/// the constructor.
		/// </summary>
		private int m_PrecisionSamples;
		/// <summary>
		/// Coefficient tables are built on first read from the Rise and Span current at that moment
		/// and are kept after that.
		/// </summary>
		private double[] m_LowerCoefficients;
		private double[] m_MiddleCoefficients;
		private double[] m_UpperCoefficients;
		/// <summary>
		/// In this block and the next, NaN means the value has not been computed or looked up yet;
		/// the getters test for NaN before doing any work.
		/// </summary>
		private double m_FlowArea = double.NaN;
		private double m_WettedPerimeter = double.NaN;
		private double m_HydraulicRadius = double.NaN;
		private double m_CriticalDepth = double.NaN;
		private double m_CriticalSlope = double.NaN;
		private double m_Velocity = double.NaN;
		private double m_VelocityHead = double.NaN;
		private double m_SpecificEnergy = double.NaN;
		private double m_FroudeNumber = double.NaN;
		private double m_DischargeFull = double.NaN;
		private double m_PercentFull = double.NaN;
		private double m_SlopeFull = double.NaN;
		private double m_MaxDischarge = double.NaN;
		private double m_TopWidth = double.NaN;
		#endregion

		#region Top
		private double m_Discharge = double.NaN;
		private double m_Depth = double.NaN;
		private double m_RoughnessCoefficient = double.NaN;
		private double m_ChannelSlope = double.NaN;
		private double m_UpstreamDepth = double.NaN;
		private double m_DownstreamDepth = double.NaN;
		private double m_ProfileHeadloss = double.NaN;
		private double m_DownstreamVelocity = double.NaN;
		private double m_UpstreamVelocity = double.NaN;
		private double m_ConjugateNormalDepth = double.NaN;

		/// <summary>
		/// An empty list means the profile has not been calculated, which makes ProfilePoints run
		/// the calculator on its next read.
		/// </summary>
		private ArrayList m_ProfilePoints = new ArrayList();
		private DirectStepProfileCalculator m_DirectStepProfileCalculator = new DirectStepProfileCalculator();
		private double m_FrictionFactor = double.NaN;
		private double m_KinematicViscosity = double.NaN;
		private double m_ReynoldsNumber = double.NaN;
		private double m_UpperLowerThreshold = double.NaN;
		#endregion

		/// <summary>
		/// Holds no per-element data; it only supplies the section formulas that the getters call.
		/// </summary>
		private EllipseSection m_EllipseSection = new EllipseSection();
		/// <summary>
		/// The same list instance is cleared and refilled on each read of
		/// RatingTableSetupCollection.
		/// </summary>
		private ArrayList m_RatingTableSetupCollection = new ArrayList();
		#endregion

		public EllipseWorksheetElement(int id, Syrofen.Domain.IModelingElementManager manager, ISupportElementManagerDataBroker dataBroker) :
			base(id, manager, dataBroker)
		{
			// With 1000 samples and a threshold of 0.01, the lower table covers samples 0 to
			// (int)(1000 * 0.01) = 10 and the upper table covers 990 to 1000.
			m_PrecisionSamples = 1000;
			m_UpperLowerThreshold = 0.01;
		}

		#region Solve Methods
		/// <summary>
		/// Each property read assigned to a local only triggers that property's lazy calculation
		/// and the write-back to its manager field; the local values themselves are discarded.
		/// </summary>
		public override void Solve()
		{
			base.Solve();

			// Read first so an unset method (-1) is stored as Manning's before any roughness or
			// friction value depends on it.
			SelectedFrictionMethod selectedFrictionMethod = SelectedFrictionMethod;
			double topWidth = FlowArea;
			topWidth = WettedPerimeter;
			topWidth = HydraulicRadius;
			topWidth = TopWidth;
			topWidth = CriticalDepth;
			topWidth = PercentFull;
			topWidth = CriticalSlope;
			topWidth = Velocity;
			topWidth = VelocityHead;
			topWidth = SpecificEnergy;
			topWidth = FroudeNumber;
			topWidth = DischargeFull;
			topWidth = SlopeFull;
			topWidth = MaxDischarge;
			topWidth = ConjugateNormalDepth;
			topWidth = FrictionFactor;
			topWidth = ReynoldsNumber;
			string flowType = FlowType;

			// A missing or non-positive length skips the whole profile stage, so the profile
			// fields keep whatever values they already hold.
			if (double.IsNaN(Length) || Length <= 0)
			{
				return;
			}
			// Build the profile first so the subreach and depth ratios exist before they are read.
			ArrayList profilePoints = ProfilePoints;
			topWidth = UpstreamDepth;
			topWidth = DownstreamDepth;
			topWidth = AverageEndDepthOverRise;
			topWidth = NormalDepthOverRise;
			topWidth = DownstreamVelocity;
			topWidth = UpstreamVelocity;
			topWidth = ProfileHeadloss;

			// Reading ProfileDescription last lets it see the GVFProfileType that ProfilePoints
			// stored.
			string profileDescription = ProfileDescription;
		}
		#endregion

		#region Properties
		#region Top
		/// <summary>
		/// Darcy-Weisbach methods keep roughness in the roughness height field and the other
		/// methods in the roughness coefficient field, both for reading and writing.
		/// </summary>
		public double RoughnessCoefficient
		{
			get
			{

				if (double.IsNaN(m_RoughnessCoefficient))
				{
					// When roughness is the unknown, the section inputs are checked in this order
					// and the first failing check throws with its localized message.
					if (WorksheetSolveFor == WorksheetSolveFor.RoughnessCoefficient ||
						WorksheetSolveFor == WorksheetSolveFor.FullFlowRoughness)
					{
						if (Depth > Rise)
						{
							throw new Exception(TextManager.Current["fmDepthMustBeLessThanOrEqualToRise"]);
						}

						if (Rise <= 0)
						{
							throw new Exception(TextManager.Current["fmRiseMustBeGreaterThanZero"]);
						}

						if (Span <= 0)
						{
							throw new Exception(TextManager.Current["fmSpanMustBeGreaterThanZero"]);
						}

						if (Depth <= 0)
						{
							throw new Exception(TextManager.Current["fmDepthCannotBeZero"]);
						}

						if (Discharge <= 0)
						{
							throw new Exception(TextManager.Current["fmDischargeMustBeGreaterThanZero"]);
						}

						if (ChannelSlope <= 0)
						{
							throw new Exception(TextManager.Current["fmSlopeMustBeGreaterThanZero"]);
						}

						// The solved value goes through the setter to whichever roughness field
						// matches the friction method, and is also cached so later reads skip the
						// solve.
						RoughnessCoefficient = m_RoughnessCoefficient = m_EllipseSection.CalculateRoughnessCoefficient(ChannelSlope, Velocity, HydraulicRadius, FrictionMethod, FrictionFactor, KinematicViscosity);
					}
					else if ((SelectedFrictionMethod == SelectedFrictionMethod.DarcyWeisbachColebrookWhite) ||
							 (SelectedFrictionMethod == SelectedFrictionMethod.DarcyWeisbachSwameeJain))
					{
						m_RoughnessCoefficient = (double)((EllipseWorksheetElementManager)Manager).RoughnessHeightField.GetValue(Id);
					}
					else
					{
						m_RoughnessCoefficient = (double)((EllipseWorksheetElementManager)Manager).RoughnessCoefficientField.GetValue(Id);
					}
				}

				// Reads the field for the selected friction method. The cache only marks that the solve or
				// lookup has already happened.
				if ((SelectedFrictionMethod == SelectedFrictionMethod.DarcyWeisbachColebrookWhite) ||
					(SelectedFrictionMethod == SelectedFrictionMethod.DarcyWeisbachSwameeJain))
				{
					return (double)((EllipseWorksheetElementManager)Manager).RoughnessHeightField.GetValue(Id);
				}
				return (double)((EllipseWorksheetElementManager)Manager).RoughnessCoefficientField.GetValue(Id);
			}
			set
			{
				if ((SelectedFrictionMethod == SelectedFrictionMethod.DarcyWeisbachColebrookWhite) ||
					(SelectedFrictionMethod == SelectedFrictionMethod.DarcyWeisbachSwameeJain))
				{
					((EllipseWorksheetElementManager)Manager).RoughnessHeightField.SetValue(Id, value);
				}
				else
				{
					((EllipseWorksheetElementManager)Manager).RoughnessCoefficientField.SetValue(Id, value);
				}
			}
		}

		/// <summary>
		/// Slope is solved from velocity, roughness and hydraulic radius when WorksheetSolveFor is
		/// ChannelSlope or FullFlowSlope; otherwise it is read from the slope field.
		/// </summary>
		public double ChannelSlope
		{
			get
			{

				if (double.IsNaN(m_ChannelSlope))
				{
					if (WorksheetSolveFor == WorksheetSolveFor.ChannelSlope ||
						WorksheetSolveFor == WorksheetSolveFor.FullFlowSlope)
					{
						if (WorksheetSolveFor != WorksheetSolveFor.FullFlowRoughness ||
							WorksheetSolveFor != WorksheetSolveFor.RoughnessCoefficient)
						{
							// Roughness is read here, so in a slope solve it comes from its field,
							// and a value of zero or below stops the solve.
							if (RoughnessCoefficient <= 0)
							{
								throw new Exception(TextManager.Current["fmRoughnessMustBeGreaterThanZero"]);
							}
						}

						if (Depth > Rise)
						{
							throw new Exception(TextManager.Current["fmDepthMustBeLessThanOrEqualToRise"]);
						}

						if (Rise <= 0)
						{
							throw new Exception(TextManager.Current["fmRiseMustBeGreaterThanZero"]);
						}

						if (Span <= 0)
						{
							throw new Exception(TextManager.Current["fmSpanMustBeGreaterThanZero"]);
						}

						if (Discharge <= 0)
						{
							throw new Exception(TextManager.Current["fmDischargeMustBeGreaterThanZero"]);
						}

						if (Depth <= 0)
						{
							throw new Exception(TextManager.Current["fmDepthMustBeGreaterThanZero"]);
						}

						// Velocity here comes from discharge divided by flow area, because this
						// mode is not Discharge or FullFlowCapacity.
						ChannelSlope = m_ChannelSlope = m_EllipseSection.CalculateFrictionSlope(Velocity, RoughnessCoefficient, HydraulicRadius, FrictionMethod, KinematicViscosity);
					}
					else
					{
						m_ChannelSlope = (double)((EllipseWorksheetElementManager)Manager).SlopeField.GetValue(Id);
					}
				}

				// The getter returns the stored field rather than the cache, so a value written
				// through the setter after the first read is what callers see.
				return (double)((EllipseWorksheetElementManager)Manager).SlopeField.GetValue(Id);
			}
			set
			{
				((EllipseWorksheetElementManager)Manager).SlopeField.SetValue(Id, value);
			}
		}

		/// <summary>
		/// Depth is solved for NormalDepth, set equal to Rise for the three full-flow modes, and
		/// read from its field in all other modes.
		/// </summary>
		public double Depth
		{
			get
			{

				if (double.IsNaN(m_Depth))
				{
					if (WorksheetSolveFor == WorksheetSolveFor.NormalDepth)
					{
						if (WorksheetSolveFor != WorksheetSolveFor.FullFlowRoughness ||
							WorksheetSolveFor != WorksheetSolveFor.RoughnessCoefficient)
						{
							if (RoughnessCoefficient <= 0)
							{
								throw new Exception(TextManager.Current["fmRoughnessMustBeGreaterThanZero"]);
							}
						}

						if (Rise <= 0)
						{
							throw new Exception(TextManager.Current["fmRiseMustBeGreaterThanZero"]);
						}

						if (Span <= 0)
						{
							throw new Exception(TextManager.Current["fmSpanMustBeGreaterThanZero"]);
						}

						if (Discharge <= 0)
						{
							throw new Exception(TextManager.Current["fmDischargeMustBeGreaterThanZero"]);
						}

						if (ChannelSlope <= 0)
						{
							throw new Exception(TextManager.Current["fmSlopeMustBeGreaterThanZero"]);
						}

						// The solver takes the three coefficient tables and the threshold, so
						// reading Depth in this mode also builds the coefficient tables.
						Depth = m_Depth = m_EllipseSection.CalculateDepth(RoughnessCoefficient, ChannelSlope, Span, Rise, Discharge, KinematicViscosity, UpperLowerThreshold, LowerCoefficients, MiddleCoefficients, UpperCoefficients, FrictionMethod);
						// Checked after solving because the rise bound can only be tested once the
						// solver returns; a discharge above what the section carries shows up
						// here.
						if (Depth > Rise)
						{
							throw new Exception(TextManager.Current["fmDepthMustBeLessThanOrEqualToHeight"]);
						}
					}
					else if (WorksheetSolveFor == WorksheetSolveFor.FullFlowCapacity ||
							 WorksheetSolveFor == WorksheetSolveFor.FullFlowSlope ||
							 WorksheetSolveFor == WorksheetSolveFor.FullFlowRoughness)
					{
						// In the full-flow modes the pipe is taken as flowing full, so depth
						// equals the rise; for example, a rise of 1.5 gives a depth of 1.5.
						Depth = m_Depth = Rise;
					}
					else
					{
						m_Depth = (double)((EllipseWorksheetElementManager)Manager).DepthField.GetValue(Id);
					}
				}

				// Returns the stored field; the cache only records that the solve or lookup has
				// happened.
				return (double)((EllipseWorksheetElementManager)Manager).DepthField.GetValue(Id);
			}
			set
			{
				((EllipseWorksheetElementManager)Manager).DepthField.SetValue(Id, value);
			}
		}

		/// <summary>
		/// Discharge is computed as velocity times flow area when WorksheetSolveFor is Discharge or
		/// FullFlowCapacity, and is read from its field otherwise.
		/// </summary>
		public double Discharge
		{
			get
			{
				if (double.IsNaN(m_Discharge))
				{
					if (WorksheetSolveFor == WorksheetSolveFor.Discharge ||
						WorksheetSolveFor == WorksheetSolveFor.FullFlowCapacity)
					{
						if (WorksheetSolveFor != WorksheetSolveFor.FullFlowRoughness ||
							WorksheetSolveFor != WorksheetSolveFor.RoughnessCoefficient)
						{
							if (RoughnessCoefficient <= 0)
							{
								throw new Exception(TextManager.Current["fmRoughnessMustBeGreaterThanZero"]);
							}
						}

						if (Depth > Rise)
						{
							throw new Exception(TextManager.Current["fmDepthMustBeLessThanOrEqualToRise"]);
						}

						if (Rise <= 0)
						{
							throw new Exception(TextManager.Current["fmRiseMustBeGreaterThanZero"]);
						}

						if (Span <= 0)
						{
							throw new Exception(TextManager.Current["fmSpanMustBeGreaterThanZero"]);
						}

						if (ChannelSlope <= 0)
						{
							throw new Exception(TextManager.Current["fmSlopeMustBeGreaterThanZero"]);
						}

						// In these modes Velocity is computed from slope, roughness and hydraulic
						// radius, so no discharge value is needed to get here.
						Discharge = m_Discharge = m_EllipseSection.CalculateDischarge(Velocity, FlowArea);
					}
					else
					{
						m_Discharge = (double)((EllipseWorksheetElementManager)Manager).DischargeField.GetValue(Id);
					}
				}

				return (double)((EllipseWorksheetElementManager)Manager).DischargeField.GetValue(Id);
			}
			set
			{
				((EllipseWorksheetElementManager)Manager).DischargeField.SetValue(Id, value);
			}
		}
		/// <summary>
		/// Rise and Span are plain pass-throughs to their fields, with no caching or validation.
		/// </summary>
		public double Rise
		{
			get
			{
				return (double)((EllipseWorksheetElementManager)Manager).RiseField.GetValue(Id);
			}
			set
			{
				((EllipseWorksheetElementManager)Manager).RiseField.SetValue(Id, value);
			}
		}
		public double Span
		{
			get
			{
				return (double)((EllipseWorksheetElementManager)Manager).SpanField.GetValue(Id);
			}
			set
			{
				((EllipseWorksheetElementManager)Manager).SpanField.SetValue(Id, value);
			}
		}
		#endregion

		#region Middle
		/// <summary>
		/// Unlike the input properties, this getter returns the cached value, so a later write
		/// through the setter does not change what it returns.
		/// </summary>
		public double FlowArea
		{
			get
			{
				if (double.IsNaN(m_FlowArea))
				{
					FlowArea = m_FlowArea = m_EllipseSection.CalculateFlowAreaGivenDepth(Depth, Rise, Span);
				}

				return m_FlowArea;
			}
			set
			{
				((EllipseWorksheetElementManager)Manager).FlowAreaField.SetValue(Id, value);
			}
		}
		public double WettedPerimeter
		{
			get
			{
				if (double.IsNaN(m_WettedPerimeter))
				{
					// The wetted perimeter comes from the sampled coefficient tables rather than
					// from a closed-form expression.
					WettedPerimeter = m_WettedPerimeter = m_EllipseSection.CalculateWettedPerimeterGivenCoefficients(Depth, Rise, UpperLowerThreshold, LowerCoefficients, MiddleCoefficients, UpperCoefficients);
				}

				return m_WettedPerimeter;
			}
			set
			{
				((EllipseWorksheetElementManager)Manager).WettedPerimeterField.SetValue(Id, value);
			}
		}
		/// <summary>
		/// Hydraulic radius is area over wetted perimeter, cached on first read.
		/// </summary>
		public double HydraulicRadius
		{
			get
			{

				if (double.IsNaN(m_HydraulicRadius))
				{
					HydraulicRadius = m_HydraulicRadius = FlowArea / WettedPerimeter;
					// An area of zero forces the radius to zero; if the perimeter is also zero,
					// the division above gives NaN and this replaces it.
					if (FlowArea == 0)
					{
						HydraulicRadius = m_HydraulicRadius = 0;
					}
				}

				return m_HydraulicRadius;
			}
			set
			{
				((EllipseWorksheetElementManager)Manager).HydraulicRadiusField.SetValue(Id, value);
			}
		}
		/// <summary>
		/// Top width is recomputed on every read from Depth, Rise and Span and written to its field
		/// each time; the cache field is assigned but never tested.
		/// </summary>
		public double TopWidth
		{
			get
			{
				double value;
				TopWidth = value = m_TopWidth = m_EllipseSection.CalculateTopWidthGivenDepth(Depth, Rise, Span);
				return value;
			}
			set
			{
				((EllipseWorksheetElementManager)Manager).TopWidthField.SetValue(Id, value);
			}
		}
		public double CriticalDepth
		{
			get
			{
				if (double.IsNaN(m_CriticalDepth))
				{
					// Critical depth is computed from the current depth, discharge, top width and
					// section size, then cached.
					CriticalDepth = m_CriticalDepth = m_EllipseSection.CalculateCriticalDepth(Depth, Discharge, TopWidth, Span, Rise);
				}

				return m_CriticalDepth;
			}
			set
			{
				((EllipseWorksheetElementManager)Manager).CriticalDepthField.SetValue(Id, value);
			}
		}
		public double PercentFull
		{
			get
			{
				if (double.IsNaN(m_PercentFull))
				{
					// Percent full is computed from depth and rise, then cached.
					PercentFull = m_PercentFull = m_EllipseSection.CalculatePercentFull(Depth, Rise);
				}

				return m_PercentFull;
			}
			set
			{
				((EllipseWorksheetElementManager)Manager).PercentFullField.SetValue(Id, value);
			}
		}
		/// <summary>
		/// Critical slope needs the area, top width and wetted perimeter at critical depth rather
		/// than at the worksheet depth, so these three are computed locally and not cached.
		/// </summary>
		public double CriticalSlope
		{
			get
			{
				if (double.IsNaN(m_CriticalSlope))
				{
					double criticalArea = m_EllipseSection.CalculateFlowAreaGivenDepth(CriticalDepth, Rise, Span);
					double criticalTopWidth = m_EllipseSection.CalculateTopWidthGivenDepth(CriticalDepth, Rise, Span);
					double criticalWettedPerimeter = m_EllipseSection.CalculateWettedPerimeterGivenCoefficients(CriticalDepth, Rise, UpperLowerThreshold, LowerCoefficients, MiddleCoefficients, UpperCoefficients);

					CriticalSlope = m_CriticalSlope = m_EllipseSection.CalculateCriticalSlope(RoughnessCoefficient, CriticalDepth, Depth, ChannelSlope, FrictionMethod, criticalArea, criticalTopWidth, criticalWettedPerimeter, KinematicViscosity);
				}

				return m_CriticalSlope;
			}
			set
			{
				((EllipseWorksheetElementManager)Manager).CriticalSlopeField.SetValue(Id, value);
			}
		}
		/// <summary>
		/// The branch mirrors Discharge: when discharge is the unknown, velocity comes from the
		/// friction formula; otherwise it is discharge divided by flow area.
		/// </summary>
		public double Velocity
		{
			get
			{

				if (double.IsNaN(m_Velocity))
				{
					if (WorksheetSolveFor == WorksheetSolveFor.Discharge ||
						WorksheetSolveFor == WorksheetSolveFor.FullFlowCapacity)
					{
						Velocity = m_Velocity = m_EllipseSection.CalculateVelocityGivenHydraulicRadius(ChannelSlope, RoughnessCoefficient, HydraulicRadius, KinematicViscosity, FrictionMethod);
					}
					else
					{
						Velocity = m_Velocity = m_EllipseSection.CalculateVelocityGivenDischarge(Discharge, FlowArea);
					}
				}

				return m_Velocity;
			}
			set
			{
				((EllipseWorksheetElementManager)Manager).VelocityField.SetValue(Id, value);
			}
		}
		public double VelocityHead
		{
			get
			{
				if (double.IsNaN(m_VelocityHead))
				{
					// Velocity head is computed from the cached velocity, then cached itself.
					VelocityHead = m_VelocityHead = m_EllipseSection.CalculateVelocityHead(Velocity);
				}

				return m_VelocityHead;
			}
			set
			{
				((EllipseWorksheetElementManager)Manager).VelocityHeadField.SetValue(Id, value);
			}
		}
		public double SpecificEnergy
		{
			get
			{
				if (double.IsNaN(m_SpecificEnergy))
				{
					// Specific energy combines depth and velocity head.
					SpecificEnergy = m_SpecificEnergy = m_EllipseSection.CalculateSpecificEnergy(Depth, VelocityHead);
				}

				return m_SpecificEnergy;
			}
			set
			{
				((EllipseWorksheetElementManager)Manager).SpecificEnergyField.SetValue(Id, value);
			}
		}
		public double FroudeNumber
		{
			get
			{
				if (double.IsNaN(m_FroudeNumber))
				{
					// The Froude number uses depth, discharge, top width and flow area, so reading
					// it also recomputes and stores the top width.
					FroudeNumber = m_FroudeNumber = m_EllipseSection.CalculateFroudeNumberGivenDepth(Depth, Discharge, TopWidth, FlowArea);
				}

				return m_FroudeNumber;
			}
			set
			{
				((EllipseWorksheetElementManager)Manager).FroudeNumberField.SetValue(Id, value);
			}
		}
		/// <summary>
		/// In FullFlowRoughness and FullFlowSlope the depth already equals the rise, so the given
		/// discharge is itself the full-flow discharge and is copied without a calculation.
		/// </summary>
		public double DischargeFull
		{
			get
			{
				if (double.IsNaN(m_DischargeFull))
				{
					if (WorksheetSolveFor == WorksheetSolveFor.FullFlowRoughness ||
						WorksheetSolveFor == WorksheetSolveFor.FullFlowSlope)
					{
						DischargeFull = m_DischargeFull = Discharge;
					}
					else
					{
						// For the other modes the full-flow discharge needs a positive slope; zero
						// or a negative slope throws before any calculation.
						if (ChannelSlope <= 0)
						{
							throw new Exception(TextManager.Current["fmSlopeMustBeGreaterThanZero"]);
						}

						// FullFlowArea is computed from Rise and Span here, not taken from the
						// cached FlowArea at the current depth.
						DischargeFull = m_DischargeFull = m_EllipseSection.CalculateDischargeFullEllipse(FullFlowArea, Depth, Rise, Span, ChannelSlope, RoughnessCoefficient, FrictionFactor, FrictionMethod, KinematicViscosity, UpperLowerThreshold, LowerCoefficients, MiddleCoefficients, UpperCoefficients);
					}
				}

				return m_DischargeFull;
			}
			set
			{
				((EllipseWorksheetElementManager)Manager).DischargeFullField.SetValue(Id, value);
			}
		}
		public double SlopeFull
		{
			get
			{
				if (double.IsNaN(m_SlopeFull))
				{
					// The rise is divided by 12 before it is passed in, while the area, perimeter
					// and discharge are passed unchanged.
					SlopeFull = m_SlopeFull = m_EllipseSection.CalculateSlopeFull((Rise / 12), FlowArea, WettedPerimeter, DischargeFull, RoughnessCoefficient, KinematicViscosity, FrictionMethod);
				}

				return m_SlopeFull;
			}
			set
			{
				((EllipseWorksheetElementManager)Manager).SlopeFullField.SetValue(Id, value);
			}
		}
		public double MaxDischarge
		{
			get
			{
				if (double.IsNaN(m_MaxDischarge))
				{
					// Maximum discharge depends only on the section size, slope, roughness and
					// friction method, not on the current depth.
					MaxDischarge = m_MaxDischarge = m_EllipseSection.CalculateMaxDischarge(Rise, Span, ChannelSlope, RoughnessCoefficient, FrictionMethod, KinematicViscosity);
				}

				return m_MaxDischarge;
			}
			set
			{
				((EllipseWorksheetElementManager)Manager).MaxDischargeField.SetValue(Id, value);
			}
		}
		public string FlowType
		{
			get
			{
				// The enum result is mapped to a localized label and written to the field; a
				// result outside these three cases writes nothing.
				switch (m_EllipseSection.CalculateFlowTypeGivenFroudeNumber(FroudeNumber, Depth, CriticalDepth))
				{
					case Syrofen.Hydraulics.UniformFlowSections.FlowType.SubCritical:
						FlowType = TextManager.Current["fmFlowTypeSubCritical"];
						break;
					case Syrofen.Hydraulics.UniformFlowSections.FlowType.Critical:
						FlowType = TextManager.Current["fmFlowTypeCritical"];
						break;
					case Syrofen.Hydraulics.UniformFlowSections.FlowType.SuperCritical:
						FlowType = TextManager.Current["fmFlowTypeSuperCritical"];
						break;
				}

				// Returns the stored field, so the value can be either the label just written or
				// whatever the field already held.
				return (string)((EllipseWorksheetElementManager)Manager).FlowTypeField.GetValue(Id);
			}
			set
			{
				((EllipseWorksheetElementManager)Manager).FlowTypeField.SetValue(Id, value);
			}
		}
		#endregion

		#region Bottom
		/// <summary>
		/// Computed on every read from Rise and Span and never stored.
		/// </summary>
		public double FullFlowArea
		{
			get
			{
				return m_EllipseSection.CalculateFullArea(Rise, Span);
			}
		}
		/// <summary>
		/// Manning's, Hazen-Williams and Kutter's return shared instances, while each
		/// Darcy-Weisbach read builds a new object; unknown selections fall back to Manning's.
		/// </summary>
		public IFrictionMethod FrictionMethod
		{
			get
			{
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
		/// <summary>
		/// Read from its field once and cached; there is no setter, so later changes to the field
		/// are not seen by this instance.
		/// </summary>
		public double KinematicViscosity
		{
			get
			{
				if (double.IsNaN(m_KinematicViscosity))
				{
					m_KinematicViscosity = (double)((EllipseWorksheetElementManager)Manager).KinematicViscosityField.GetValue(Id);
				}
				return m_KinematicViscosity;
			}
		}
		/// <summary>
		/// Reynolds number only has meaning for Darcy-Weisbach; the other methods get 0, and the
		/// setter ignores writes for them.
		/// </summary>
		public double ReynoldsNumber
		{
			get
			{
				if (FrictionMethod is DarcyWeisbach)
				{
					if (double.IsNaN(m_ReynoldsNumber))
					{
						ReynoldsNumber = m_ReynoldsNumber = ((DarcyWeisbach)FrictionMethod).SolveForReynoldsNumber(Velocity, HydraulicRadius, KinematicViscosity);
					}
					return m_ReynoldsNumber;
				}
				else
				{
					return 0;
				}

			}
			set
			{
				if (FrictionMethod is DarcyWeisbach)
				{
					((EllipseWorksheetElementManager)Manager).ReynoldsNumberField.SetValue(Id, value);
				}
			}
		}
		/// <summary>
		/// The friction factor needs the Reynolds number, so the first read of this property also
		/// computes and stores ReynoldsNumber; other friction methods get 0.
		/// </summary>
		public double FrictionFactor
		{
			get
			{
				if (FrictionMethod is DarcyWeisbach)
				{
					if (double.IsNaN(m_FrictionFactor))
					{
						FrictionFactor = m_FrictionFactor = ((DarcyWeisbach)FrictionMethod).SolveForFrictionFactor(Velocity, HydraulicRadius, ChannelSlope, ReynoldsNumber);
					}
					return m_FrictionFactor;
				}
				else
				{
					return 0;
				}
			}
			set
			{
				if (FrictionMethod is DarcyWeisbach)
				{
					((EllipseWorksheetElementManager)Manager).FrictionFactorField.SetValue(Id, value);
				}
			}
		}
		/// <summary>
		/// A stored value of -1 means no method was chosen; the getter writes Manning's back to the
		/// field and returns the enum value 0.
		/// </summary>
		public override SelectedFrictionMethod SelectedFrictionMethod
		{
			get
			{
				int selectedFrictionMethod = (int)((EllipseWorksheetElementManager)Manager).SelectedFrictionMethodField.GetValue(Id);
				if (selectedFrictionMethod == -1)
				{
					SelectedFrictionMethod = SelectedFrictionMethod.Mannings;
					selectedFrictionMethod = 0;
				}

				return (SelectedFrictionMethod)selectedFrictionMethod;
			}
			set
			{
				((EllipseWorksheetElementManager)Manager).SelectedFrictionMethodField.SetValue(Id, value);
			}
		}
		/// <summary>
		/// Each read clears the shared list and rebuilds it from the stored rows, so earlier
		/// references to the returned list see the new contents; an empty row list gives an empty
		/// list.
		/// </summary>
		public override ArrayList RatingTableSetupCollection
		{
			get
			{
				m_RatingTableSetupCollection.Clear();
				ICollectionFieldListManager flm = (ICollectionFieldListManager)((EllipseWorksheetElementManager)Manager).RatingTableSetupField.GetValue(Id);

				for (int i = 0; i < flm.Count; i++)
				{
					RatingTableSetupElement ratingTableSetupElement = new RatingTableSetupElement();
					// Every column, FieldID included, is stored and read back as a double.
					ratingTableSetupElement.FieldID = (double)flm.Field("FieldID").GetValue(i);
					ratingTableSetupElement.Minimum = (double)flm.Field("Minimum").GetValue(i);
					ratingTableSetupElement.Maximum = (double)flm.Field("Maximum").GetValue(i);
					ratingTableSetupElement.Increment = (double)flm.Field("Increment").GetValue(i);
					m_RatingTableSetupCollection.Add(ratingTableSetupElement);
				}
				
				return m_RatingTableSetupCollection;
			}
			// The assigned list is kept as the new backing list, and the stored rows are replaced
			// with one row per element in list order.
			set
			{
				m_RatingTableSetupCollection = value;
				ICollectionFieldListManager fieldListManager = (ICollectionFieldListManager)((EllipseWorksheetElementManager)Manager).RatingTableSetupField.GetValue(Id);

				// All existing rows are removed from index 0 until none are left, so the rows
				// written below are the only ones stored.
				while (fieldListManager.Count != 0)
				{
					fieldListManager.Delete(0);
				}

				IEditField fidField = (IEditField)fieldListManager.Field("FieldID");
				IEditField minimumField = (IEditField)fieldListManager.Field("Minimum");
				IEditField maximumField = (IEditField)fieldListManager.Field("Maximum");
				IEditField incrementField = (IEditField)fieldListManager.Field("Increment");

				// Add returns the index of the new row, and the four column fields are written at
				// that index.
				for (int i = 0; i < m_RatingTableSetupCollection.Count; i++)
				{
					int index = fieldListManager.Add();
					fidField.SetValue(index, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).FieldID);
					minimumField.SetValue(index, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Minimum);
					maximumField.SetValue(index, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Maximum);
					incrementField.SetValue(index, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Increment);
				}

				((EllipseWorksheetElementManager)Manager).RatingTableSetupField.SetValue(Id, fieldListManager);
			}
		}
		#endregion

		#region Gravity Pipe Profile
		/// <summary>
		/// The backwater choice decides whether the profile starts from the downstream or the
		/// upstream depth.
		/// </summary>
		public GVFBackwater SelectedGVFBackwater
		{
			get
			{
				return (GVFBackwater)((EllipseWorksheetElementManager)Manager).SelectedGVFBackwaterField.GetValue(Id);
			}
			set
			{
				((EllipseWorksheetElementManager)Manager).SelectedGVFBackwaterField.SetValue(Id, value);
			}
		}
		public GVFMethod SelectedGVFMethod
		{
			get
			{
				return (GVFMethod)((EllipseWorksheetElementManager)Manager).SelectedGVFMethodField.GetValue(Id);
			}
			set
			{
				((EllipseWorksheetElementManager)Manager).SelectedGVFMethodField.SetValue(Id, value);
			}
		}
		public double DownstreamDepth
		{
			get
			{
				return (double)((EllipseWorksheetElementManager)Manager).DownstreamDepthField.GetValue(Id);
			}
			set
			{
				((EllipseWorksheetElementManager)Manager).DownstreamDepthField.SetValue(Id, value);
			}
		}
		public double UpstreamDepth
		{
			get
			{
				return (double)((EllipseWorksheetElementManager)Manager).UpstreamDepthField.GetValue(Id);
			}
			set
			{
				((EllipseWorksheetElementManager)Manager).UpstreamDepthField.SetValue(Id, value);
			}
		}
		/// <summary>
		/// The profile is calculated only while the point list is empty; once filled, later reads
		/// return the same list without recalculating.
		/// </summary>
		public ArrayList ProfilePoints
		{
			get
			{
				if (m_ProfilePoints.Count == 0)
				{
					// The subreach takes the solved section values, so building it reads slope,
					// critical slope, critical depth, depth, discharge, roughness and friction
					// factor, computing any that are still unset.
					m_SubReach = new EllipseGraduallyVariedFlowSubreach(Length, ChannelSlope, CriticalSlope, CriticalDepth, Depth, Rise, Span, 0, 0, 0, Discharge, RoughnessCoefficient, FrictionFactor, FrictionMethod, KinematicViscosity, UpperLowerThreshold, LowerCoefficients, MiddleCoefficients, UpperCoefficients);
					string calculationMessages = "";

					if (SelectedGVFBackwater == GVFBackwater.Backwater)
					{
						// For backwater the calculation starts from the known downstream depth at
						// the first station.
						m_SubReach.Station1.Depth = DownstreamDepth;
						m_ProfilePoints = m_DirectStepProfileCalculator.CalculateOnePipePointsGivenDownstream(m_SubReach, NumberOfSteps, out calculationMessages);
					}
					else
					{
						m_SubReach.Station1.Depth = UpstreamDepth;
						// Starting from the upstream depth, the calculator returns the resulting
						// downstream depth through the ref argument, and the next line stores it
						// in the field.
						m_ProfilePoints = m_DirectStepProfileCalculator.CalculateOnePipePointsGivenUpstream(m_SubReach, ref m_DownstreamDepth, NumberOfSteps, out calculationMessages);
						DownstreamDepth = m_DownstreamDepth;
					}

					// These values are taken from the calculator right after it runs, so they
					// describe the profile just computed.
					CalculationMessages = calculationMessages;
					GVFProfileType = m_DirectStepProfileCalculator.ProfileDescription;
					AverageEndDepthOverRise = m_DirectStepProfileCalculator.CalculateAverageEndDepthOverRise(m_SubReach);
					NormalDepthOverRise = m_DirectStepProfileCalculator.CalculateNormalDepthOverRise(m_SubReach);

					m_GVFProfileStationCollection = m_DirectStepProfileCalculator.GVFProfileStationCollection;
					m_IsZone3Profile = m_DirectStepProfileCalculator.IsZone3Profile(m_SubReach);
				}

				return m_ProfilePoints;
			}
		}
		/// <summary>
		/// Reading this builds the profile first if needed, so the flag always matches the current
		/// profile points.
		/// </summary>
		public bool IsZone3Profile
		{
			get
			{
				ArrayList profilePoints = ProfilePoints;
				return m_IsZone3Profile;
			}
		}
		/// <summary>
		/// Unlike IsZone3Profile and SubReach, this does not build the profile and stays null until
		/// ProfilePoints has run.
		/// </summary>
		public ArrayList GVFProfileStationCollection
		{
			get
			{
				return m_GVFProfileStationCollection;
			}
		}
		/// <summary>
		/// A null subreach makes this getter build the profile, which creates the subreach as a
		/// side effect.
		/// </summary>
		public EllipseGraduallyVariedFlowSubreach SubReach
		{
			get
			{
				if (m_SubReach == null)
				{
					IList profilePoints = ProfilePoints;
				}
				return m_SubReach;
			}
		}
		public double Length
		{
			get
			{
				return (double)((EllipseWorksheetElementManager)Manager).LengthField.GetValue(Id);
			}
			set
			{
				((EllipseWorksheetElementManager)Manager).LengthField.SetValue(Id, value);
			}
		}
		public double NumberOfSteps
		{
			get
			{
				return (double)((EllipseWorksheetElementManager)Manager).NumberOfStepsField.GetValue(Id);
			}
			set
			{
				((EllipseWorksheetElementManager)Manager).NumberOfStepsField.SetValue(Id, value);
			}
		}
		/// <summary>
		/// The headloss is recalculated from the subreach and written to its field on every read.
		/// </summary>
		public double ProfileHeadloss
		{
			get
			{
				ProfileHeadloss = m_ProfileHeadloss = m_DirectStepProfileCalculator.CalculateHeadloss(m_SubReach);
				return m_ProfileHeadloss;
			}
			set
			{
				((EllipseWorksheetElementManager)Manager).ProfileHeadlossField.SetValue(Id, value); 

			}
		}
		public double AverageEndDepthOverRise
		{
			get
			{
				return (double)((EllipseWorksheetElementManager)Manager).AverageEndDepthOverRiseField.GetValue(Id);
			}
			set
			{
				((EllipseWorksheetElementManager)Manager).AverageEndDepthOverRiseField.SetValue(Id, value);
			}
		}
		public double NormalDepthOverRise
		{
			get
			{
				return (double)((EllipseWorksheetElementManager)Manager).NormalDepthOverRiseField.GetValue(Id);
			}
			set
			{
				((EllipseWorksheetElementManager)Manager).NormalDepthOverRiseField.SetValue(Id, value);
			}
		}
		/// <summary>
		/// The backwater choice is passed to the calculator as its integer value, together with the
		/// subreach built by ProfilePoints.
		/// </summary>
		public double DownstreamVelocity
		{
			get
			{
				DownstreamVelocity = m_DownstreamVelocity = m_DirectStepProfileCalculator.CalculateDownstreamVelocity(m_SubReach, (int)SelectedGVFBackwater);
				return m_DownstreamVelocity;
			}
			set
			{
				((EllipseWorksheetElementManager)Manager).DownstreamVelocityField.SetValue(Id, value);
			}
		}
		/// <summary>
		/// Like DownstreamVelocity, this is recalculated on every read from the current subreach.
		/// </summary>
		public double UpstreamVelocity
		{
			get
			{
				UpstreamVelocity = m_UpstreamVelocity = m_DirectStepProfileCalculator.CalculateUpstreamVelocity(m_SubReach, (int)SelectedGVFBackwater);
				return m_UpstreamVelocity;
			}
			set
			{
				((EllipseWorksheetElementManager)Manager).UpstreamVelocityField.SetValue(Id, value);
			}
		}
		public double ConjugateNormalDepth
		{
			get
			{
				// The conjugate depth is only calculated when the discharge lies between the
				// full-flow discharge and the maximum discharge, both ends included.
				if (Discharge <= MaxDischarge && Discharge >= DischargeFull)
				{
					m_ConjugateNormalDepth = m_EllipseSection.CalculateEllipseNormalDepthConjugateImpl(Rise, Span, ChannelSlope, RoughnessCoefficient, FrictionMethod, KinematicViscosity, UpperLowerThreshold, LowerCoefficients, MiddleCoefficients, UpperCoefficients, Discharge);
				}
				else
				{
					// Outside that range the result is 0, which is still written to the field
					// below.
					m_ConjugateNormalDepth = 0;
				}

				ConjugateNormalDepth = m_ConjugateNormalDepth;
				return m_ConjugateNormalDepth;

			}
			set
			{
				((EllipseWorksheetElementManager)Manager).NormalDepthConjugateField.SetValue(Id, value);
			}
		}
		#endregion
		#endregion

		#region Calculation
		/// <summary>
		/// Fraction of the rise, 0.01, that separates the lower and upper coefficient ranges from
		/// the middle one.
		/// </summary>
		private double UpperLowerThreshold
		{
			get
			{
				return m_UpperLowerThreshold;
			}
		}
		private double[] LowerCoefficients
		{
			get
			{
				if (m_LowerCoefficients == null)
				{
					// Covers samples 0 to (int)(1000 * 0.01) = 10 out of 1000.
					m_LowerCoefficients = m_EllipseSection.CalculateCoefficientsWithinRange(Rise, Span, 0, (int)(m_PrecisionSamples * UpperLowerThreshold), m_PrecisionSamples);
				}

				return m_LowerCoefficients;
			}
		}
		private double[] MiddleCoefficients
		{
			get
			{
				if (m_MiddleCoefficients == null)
				{
					// The middle table spans the full 1000 samples, not just the range between the
					// two thresholds.
					m_MiddleCoefficients = m_EllipseSection.CalculateCoefficients(Rise, Span, m_PrecisionSamples);
				}

				return m_MiddleCoefficients;
			}
		}
		private double[] UpperCoefficients
		{
			get
			{
				if (m_UpperCoefficients == null)
				{
					// Starts at (int)(1000 * (1 - 0.01)), which is 990, and runs to sample 1000.
					m_UpperCoefficients = m_EllipseSection.CalculateCoefficientsWithinRange(Rise, Span, (int)(m_PrecisionSamples * (1 - UpperLowerThreshold)), m_PrecisionSamples, m_PrecisionSamples);
				}

				return m_UpperCoefficients;
			}
		}
		#endregion
	}
}
