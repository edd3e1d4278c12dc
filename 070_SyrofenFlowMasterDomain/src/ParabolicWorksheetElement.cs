/*
 * Models a parabolic open channel worksheet: each property gets its value either by computing it
 * from other properties or by reading it from a per-Id field of the manager, and keeps the result
 * in a NaN-initialised private field. WorksheetSolveFor picks which of roughness, slope, normal
 * depth or discharge is computed; the other three are read as inputs. Computed values are also
 * written back to their manager fields through the matching setter. Solve reads every result
 * property in turn so that all of them are computed and stored. ProfilePoints runs a direct-step
 * gradually varied flow calculation, and the headloss and velocity properties read the subreach it
 * leaves behind.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.FlowMaster.Domain.RatingElements;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Hydraulics.GraduallyVariedFlowElements;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.Support;
namespace Syrofen.FlowMaster.Domain
{
	/// <summary>
	/// Every accessor casts Manager to ParabolicWorksheetElementManager, so this element only works
	/// with a manager of that type; any other type makes each property throw InvalidCastException.
	/// </summary>
	public class ParabolicWorksheetElement : LinkWorksheetElement
	{
		/// <summary>
		/// Only the ProfilePoints getter sets these three; until it runs, the flag is false and the
		/// collection and subreach are null.
		/// </summary>
		bool m_IsZone3Profile;
		System.Collections.ArrayList m_GVFProfileStationCollection;
		ParabolicGraduallyVariedFlowSubreach m_SubReach;
		/// <summary>
		/// NaN means "not yet obtained": each getter checks double.IsNaN before computing or
		/// reading. No code in this class sets a cache back to NaN, so a value is obtained once per
		/// instance. A stored value that is itself NaN is fetched again on every read.
		/// </summary>
		private double m_Depth = double.NaN;
		private double m_ConstructedDepth = double.NaN;
		private double m_TopWidth = double.NaN;
		private double m_ConstructedTopWidth = double.NaN;
		private double m_Discharge = double.NaN;
		private double m_Roughness = double.NaN;
		private double m_ChannelSlope = double.NaN;
		private double m_KinematicViscosity = double.NaN;
		private double m_FlowArea = double.NaN;
		private double m_WettedPerimeter = double.NaN;
		private double m_HydraulicRadius = double.NaN;
		private double m_CriticalDepth = double.NaN;
		private double m_CriticalSlope = double.NaN;
		private double m_Velocity = double.NaN;
		private double m_VelocityHead = double.NaN;
		private double m_SpecificEnergy = double.NaN;
		private double m_FroudNumber = double.NaN; 
		/// <summary>
		/// Passed by ref to the upstream-start profile calculation, which writes the downstream
		/// depth into it; the DownstreamDepth property reads the manager field, not this field.
		/// </summary>
		private double m_DownstreamDepth =double.NaN;
		private double m_UpstreamDepth =double.NaN;
		/// <summary>
		/// An empty list is the signal to run the profile calculation. A calculation that returns
		/// an empty list is therefore repeated on every read.
		/// </summary>
		private System.Collections.ArrayList m_ProfilePoints = new ArrayList();
		private double m_ProfileHeadloss =double.NaN;
		private double m_DownstreamVelocity =double.NaN;
		private double m_UpstreamVelocity = double.NaN;
		private double m_FrictionFactor = double.NaN;
		private double m_ReynoldsNumber = double.NaN;
		/// <summary>
		/// The getter refills this same list object on each read, so a list a caller obtained
		/// earlier is cleared and rebuilt by the next read.
		/// </summary>
		private System.Collections.ArrayList m_RatingTableSetupCollection = new ArrayList();


		/// <summary>
		/// The section object supplies all geometry and uniform-flow formulas. The calculator also
		/// holds results of its last run (description, station collection) that ProfilePoints
		/// copies out afterwards.
		/// </summary>
		ParabolicSection m_ParabolicSection = new ParabolicSection();
		private DirectStepProfileCalculator m_DirectStepProfileCalculator = new DirectStepProfileCalculator();
		
		public ParabolicWorksheetElement(int id, Syrofen.Domain.IModelingElementManager manager, Syrofen.Domain.DataObjects.ISupportElementManagerDataBroker dataBroker) : base(id, manager, dataBroker) {}

		/// <summary>
		/// Reads each result property only for the side effect of its getter: computing the value,
		/// caching it and storing it in the manager field.
		/// </summary>
		public override void Solve()
		{
			// Use this method solely to calculate all field values.

			// The following trivial methods effectively calculate all field values for Parabolic.
			base.Solve();

			// Read first so that a stored friction method of -1 is replaced with Manning's before
			// any friction-dependent getter runs.
			SelectedFrictionMethod proxy1 = SelectedFrictionMethod;
			double proxy2 = FlowArea;
			double proxy3 = Velocity;
			double proxy4 = VelocityHead;
			double proxy5 = WettedPerimeter;
			double proxy6 = HydraulicRadius;
			double proxy7 = SpecificEnergy;
			double proxy8 = CriticalDepth;
			double proxy9 = CriticalSlope;
			double proxy10 = FroudeNumber;
			string proxy11 = FlowType;
			double proxy12 = ReynoldsNumber;

			// The profile values below are read after UpstreamDepth and DownstreamDepth.
			// ProfileHeadloss and the velocities use m_SubReach, which these reads do not build,
			// so ProfilePoints is read first to build the subreach.
			System.Collections.ArrayList proxy19 = ProfilePoints;
			// Read after ProfilePoints, so for an upstream start DownstreamDepth returns the depth
			// the profile calculation stored.
			double proxy13 = UpstreamDepth;
			double proxy14 = DownstreamDepth;
			double proxy15 = DownstreamVelocity;
			double proxy16 = UpstreamVelocity;
			double proxy17 = ProfileHeadloss;
			string proxy18 = ProfileDescription;

		}
		
		#region Inputs
		
		/// <summary>
		/// Getter has three cases. When solving for roughness it validates Depth, Discharge and
		/// ChannelSlope, then derives roughness from slope, velocity, hydraulic radius and friction
		/// data. Otherwise it reads the input, from the roughness-height field for the two
		/// Darcy-Weisbach methods and from the roughness-coefficient field for the rest. The setter
		/// routes writes the same way, so get and set agree on which field is current.
		/// </summary>
		public double RoughnessCoefficient
		{
			get
			{
				// Calculate Roughness and put it to the answer field.
				if (double.IsNaN(m_Roughness))
				{
					if (WorksheetSolveFor == WorksheetSolveFor.RoughnessCoefficient)
					{
						// Checked in order: Depth (whose own getter first checks the constructed
						// dimensions), then Discharge, then slope. For example, with Depth 0 the
						// normal-depth message is thrown before Discharge is read.
						if (Depth <= 0)
						{
							throw new Exception(Syrofen.Support.Support.TextManager.Current["fmNormalDepthMustBeGreaterThanZero"]);
						}

						if (Discharge <= 0)
						{
							throw new Exception(Syrofen.Support.Support.TextManager.Current["fmDischargeMustBeGreaterThanZero"]);
						}

						if (ChannelSlope <= 0)
						{
							throw new Exception(Syrofen.Support.Support.TextManager.Current["fmSlopeMustBeGreaterThanZero"]);
						}

						// Velocity here comes from Discharge / FlowArea, because WorksheetSolveFor
						// is not Discharge in this branch.
						RoughnessCoefficient = m_Roughness = m_ParabolicSection.CalculateRoughnessCoefficient(ChannelSlope, Velocity, HydraulicRadius, FrictionMethod, FrictionFactor, KinematicViscosity);

					}
					else if (SelectedFrictionMethod == SelectedFrictionMethod.DarcyWeisbachColebrookWhite || SelectedFrictionMethod == SelectedFrictionMethod.DarcyWeisbachSwameeJain)
					{
						m_Roughness = (double)((ParabolicWorksheetElementManager)Manager).RoughnessHeightField.GetValue(Id);
					}
					else
					{
						m_Roughness = (double)((ParabolicWorksheetElementManager)Manager).RoughnessCoefficientField.GetValue(Id);
					}
				}

				return m_Roughness;
			}
			set
			{
				if(SelectedFrictionMethod == SelectedFrictionMethod.DarcyWeisbachColebrookWhite || SelectedFrictionMethod == SelectedFrictionMethod.DarcyWeisbachSwameeJain)
				{
					((ParabolicWorksheetElementManager)Manager).RoughnessHeightField.SetValue(Id, value);
				}
				else
				{
					((ParabolicWorksheetElementManager)Manager).RoughnessCoefficientField.SetValue(Id, value);
				}
			}
		}
		
		/// <summary>
		/// When solving for slope it checks Discharge, then Depth, and stores the friction slope
		/// computed from velocity, roughness and hydraulic radius as the channel slope. Otherwise
		/// it reads the slope field.
		/// </summary>
		public double ChannelSlope
		{
			get
			{
				if (double.IsNaN(m_ChannelSlope))
				{
					if (WorksheetSolveFor == WorksheetSolveFor.ChannelSlope)
					{
						// Check Discharge.
						if (Discharge <= 0)
						{
							throw new Exception(Syrofen.Support.Support.TextManager.Current["fmDischargeMustBeGreaterThanZero"]);

						}

						// Check Depth (not nornalDepth).
						if (Depth <= 0)
						{
							throw new Exception(Syrofen.Support.Support.TextManager.Current["fmNormalDepthMustBeGreaterThanZero"]);
						}

						ChannelSlope = m_ChannelSlope = m_ParabolicSection.CalculateFrictionSlope(Velocity, RoughnessCoefficient, HydraulicRadius, FrictionMethod, KinematicViscosity);

						

					}
					else
					{
						m_ChannelSlope = (double)((ParabolicWorksheetElementManager)Manager).SlopeField.GetValue(Id);
					}
				}

				return m_ChannelSlope;
			}
			set
			{
				((ParabolicWorksheetElementManager)Manager).SlopeField.SetValue(Id, value);
			}
		}
		
		/// <summary>
		/// The constructed depth and top width are validated on the first read even when depth is
		/// just read from storage, so a worksheet with a non-positive constructed dimension fails
		/// here. When solving for normal depth, depth is found from roughness, slope, discharge,
		/// viscosity and the constructed shape.
		/// </summary>
		public double Depth
		{
			get
			{
				if (double.IsNaN(m_Depth))
				{
					// Verify constructed values.
					if (ConstructedDepth <= 0)
					{
						throw new Exception(Syrofen.Support.Support.TextManager.Current["fmConstructedDepthMustBeGreaterThanZero"]);
					}

					if (ConstructedTopWidth <= 0)
					{
						throw new Exception(Syrofen.Support.Support.TextManager.Current["fmConstructedTopWidthMustBeGreaterThanZero"]);

					}

					if (WorksheetSolveFor == WorksheetSolveFor.NormalDepth)
					{

						// Check slope.
						if (ChannelSlope <= 0)
						{
							throw new Exception(Syrofen.Support.Support.TextManager.Current["fmSlopeMustBeGreaterThanZero"]);
						}

						double proxy1 = m_ParabolicSection.CalculateDepth(RoughnessCoefficient, ChannelSlope, Discharge, KinematicViscosity, FrictionMethod, ConstructedDepth, ConstructedTopWidth);
						Depth = m_Depth = proxy1;
					}
					else
					{
						m_Depth = (double)((ParabolicWorksheetElementManager)Manager).DepthField.GetValue(Id);

					}

				}
				return m_Depth;
			}
			set
			{
				((ParabolicWorksheetElementManager)Manager).DepthField.SetValue(Id, value);
			}
		}
		
		public double ConstructedDepth
		{
			get
			{
				if (double.IsNaN(m_ConstructedDepth))
				{
					m_ConstructedDepth = (double)((ParabolicWorksheetElementManager)Manager).ConstructedDepthField.GetValue(Id);
				}
				return m_ConstructedDepth;
			}
			set
			{
				((ParabolicWorksheetElementManager)Manager).ConstructedDepthField.SetValue(Id, value);
			}
		}

		/// <summary>
		/// When solving for discharge it checks depth and slope first. It then computes discharge
		/// from Velocity and FlowArea; Velocity takes its friction-formula branch in this mode, so
		/// no read cycles back to Discharge.
		/// </summary>
		public double Discharge
		{
			get
			{
				if (double.IsNaN(m_Discharge))
				{
					// Determine whether we need to calculate Discharge.
					if (WorksheetSolveFor == WorksheetSolveFor.Discharge)
					{ 
						// Check depth and slope.
						if (Depth <= 0)
						{
							throw new Exception(Syrofen.Support.Support.TextManager.Current["fmNormalDepthMustBeGreaterThanZero"]);
						}

						if (ChannelSlope <= 0)
						{
							throw new Exception(Syrofen.Support.Support.TextManager.Current["fmSlopeMustBeGreaterThanZero"]);
						}

						// Calculate Discharge.
						Discharge = m_Discharge = m_ParabolicSection.CalculateDischarge(Velocity, FlowArea);
					}
					else
					{
						m_Discharge = (double)((ParabolicWorksheetElementManager)Manager).DischargeField.GetValue(Id);
					}
				}

				return m_Discharge;
			}
			set
			{
				((ParabolicWorksheetElementManager)Manager).DischargeField.SetValue(Id, value);
			}
		}
		
		/// <summary>
		/// Always computed from Depth and the constructed shape, never read from storage; the
		/// setter only records the result.
		/// </summary>
		public double FlowArea
		{
			get
			{
				if (double.IsNaN(m_FlowArea))
				{
					FlowArea = m_FlowArea = m_ParabolicSection.CalculateFlowArea(Depth, ConstructedDepth, ConstructedTopWidth);
				}

				return m_FlowArea;
			}
			set
			{
				((ParabolicWorksheetElementManager)Manager).FlowAreaField.SetValue(Id, value);
			}
		}

		public double WettedPerimeter
		{
			get
			{
				if (double.IsNaN(m_WettedPerimeter))
				{
					WettedPerimeter = m_WettedPerimeter = m_ParabolicSection.CalculateWettedPerimeter(Depth, ConstructedDepth, ConstructedTopWidth);
				}

				return m_WettedPerimeter;
			}
			set
			{
				((ParabolicWorksheetElementManager)Manager).WettedPerimeterField.SetValue(Id, value);
			}
		}
		
		/// <summary>
		/// Computed as area divided by wetted perimeter. When the area is zero the result is forced
		/// to 0; for example, if both area and perimeter are 0, the division yields NaN, and the
		/// second assignment replaces it with 0 in both the cache and the field.
		/// </summary>
		public double HydraulicRadius
		{
			get
			{
				if (double.IsNaN(m_HydraulicRadius))
				{
					HydraulicRadius = m_HydraulicRadius =  FlowArea / WettedPerimeter;
					if(FlowArea ==0)
					{
						HydraulicRadius = m_HydraulicRadius = 0;
					}
				}

				return m_HydraulicRadius;
			}
			set
			{
				((ParabolicWorksheetElementManager)Manager).HydraulicRadiusField.SetValue(Id, value);
			}
		}
		/// <summary>
		/// Discharge and slope are validated on every read, before the cache check. The first read
		/// computes top width from Depth and the constructed shape and writes it to the field.
		/// Later reads fetch the field again, so they return the computed number unless the field
		/// has been changed since.
		/// </summary>
		public double TopWidth
		{
			get
			{
				// Check Discharge are positive.
				if (Discharge <= 0)
				{
					throw new Exception(Syrofen.Support.Support.TextManager.Current["fmDischargeMustBeGreaterThanZero"]);

				}

				// Check slope.
				if (ChannelSlope <= 0)
				{
					throw new Exception(Syrofen.Support.Support.TextManager.Current["fmSlopeMustBeGreaterThanZero"]);
				}

				
				if (double.IsNaN(m_TopWidth))
				{
					TopWidth = m_TopWidth =  m_ParabolicSection.CalculateTopWidth(Depth, ConstructedDepth, ConstructedTopWidth);
				}
				else
				{
					// otherwise just get the value straight out of the table (for strictly-input variables).
					m_TopWidth = (double)((ParabolicWorksheetElementManager)Manager).TopWidthField.GetValue(Id);
				}
				return m_TopWidth;
			}

			set
			{
				((ParabolicWorksheetElementManager)Manager).TopWidthField.SetValue(Id, value);
			}
		}

		public double ConstructedTopWidth
		{
			get
			{
				if (double.IsNaN(m_ConstructedTopWidth))
				{
					m_ConstructedTopWidth = (double)((ParabolicWorksheetElementManager)Manager).ConstructedTopWidthField.GetValue(Id);
				}

				return m_ConstructedTopWidth;
			}
			set
			{
				((ParabolicWorksheetElementManager)Manager).ConstructedTopWidthField.SetValue(Id, value);
			}
		}

		/// <summary>
		/// Not cached: each read validates the constructed dimensions and recomputes the constant
		/// from them.
		/// </summary>
		public double AlphaConstant
		{
			get
			{
				// Verify constructed values.
				if (ConstructedDepth <= 0)
				{
					throw new Exception(Syrofen.Support.Support.TextManager.Current["fmConstructedDepthMustBeGreaterThanZero"]);
				}

				if (ConstructedTopWidth <= 0)
				{
					throw new Exception(Syrofen.Support.Support.TextManager.Current["fmConstructedTopWidthMustBeGreaterThanZero"]);

				}
				return m_ParabolicSection.CalculateAlphaConstant(ConstructedDepth, ConstructedTopWidth);
			}
		}
		
		/// <summary>
		/// Reads TopWidth, so getting the critical depth also applies TopWidth's positive discharge
		/// and slope checks.
		/// </summary>
		public double CriticalDepth
		{
			get
			{
				if (double.IsNaN(m_CriticalDepth))
				{
					CriticalDepth = m_CriticalDepth = m_ParabolicSection.CalculateCriticalDepth(Depth, ConstructedDepth, ConstructedTopWidth, TopWidth, Discharge);
				}

				return m_CriticalDepth;
			}
			set
			{
				((ParabolicWorksheetElementManager)Manager).CriticalDepthField.SetValue(Id, value);
			}
		}
		/// <summary>
		/// Area, top width and wetted perimeter are evaluated at the critical depth rather than the
		/// flow depth and passed with roughness, depth, slope and friction method to get the slope
		/// at which that depth is normal.
		/// </summary>
		public double CriticalSlope
		{
			get
			{
				if (double.IsNaN(m_CriticalSlope))
				{
					double criticalFlowArea = m_ParabolicSection.CalculateFlowArea(CriticalDepth, ConstructedDepth, ConstructedTopWidth);
					double criticalTopWidth = m_ParabolicSection.CalculateTopWidth(CriticalDepth, ConstructedDepth, ConstructedTopWidth);
					double criticalWettedPerimeter = m_ParabolicSection.CalculateWettedPerimeter(CriticalDepth, ConstructedDepth, ConstructedTopWidth);

					CriticalSlope = m_CriticalSlope = m_ParabolicSection.CalculateCriticalSlope(RoughnessCoefficient, CriticalDepth, Depth, ChannelSlope, FrictionMethod, criticalFlowArea, criticalTopWidth, criticalWettedPerimeter, KinematicViscosity);
				}

				return m_CriticalSlope;
			}
			set
			{
				((ParabolicWorksheetElementManager)Manager).CriticalSlopeField.SetValue(Id, value);
			}
		}

		public double Velocity
		{
			get
			{
				// Calculate Velocity and put the answer to the field.
				if (double.IsNaN(m_Velocity))
				{
					// In discharge mode Discharge is the unknown, so velocity must come from the
					// friction formula and hydraulic radius. Every other mode divides the known
					// Discharge by FlowArea, which keeps Discharge and Velocity from calling each
					// other.
					if (WorksheetSolveFor == WorksheetSolveFor.Discharge)
					{
						// Calculate using the hydraulic radius.
						Velocity = m_Velocity = m_ParabolicSection.CalculateVelocityGivenHydraulicRadius(ChannelSlope, RoughnessCoefficient, HydraulicRadius, KinematicViscosity, FrictionMethod);
					}
					else
					{	
						// Calculate using the DischargeField value (already instantiated).
						Velocity = m_Velocity = m_ParabolicSection.CalculateVelocityGivenDischarge(Discharge, FlowArea);					
					}
				}

				return m_Velocity;
			}
			set
			{
				((ParabolicWorksheetElementManager)Manager).VelocityField.SetValue(Id, value);
			}
		}
		
		public double VelocityHead
		{
			get
			{
				// Velocity head depends only on Velocity, so its value follows whichever velocity
				// branch applied.
				if (double.IsNaN(m_VelocityHead))
				{
					VelocityHead = m_VelocityHead = m_ParabolicSection.CalculateVelocityHead(Velocity);
				}

				return m_VelocityHead;
			}
			set
			{
				((ParabolicWorksheetElementManager)Manager).VelocityHeadField.SetValue(Id, value);
			}
		}
		
		public double SpecificEnergy
		{
			get
			{
				// Calculate SpecificEnergy and put it to the answer field.
				if (double.IsNaN(m_SpecificEnergy))
				{
					// Specific energy combines the flow depth with the velocity head computed
					// above.
					SpecificEnergy = m_SpecificEnergy = m_ParabolicSection.CalculateSpecificEnergy(Depth, VelocityHead);
				}

				return m_SpecificEnergy;
			}
			set
			{
				((ParabolicWorksheetElementManager)Manager).SpecificEnergyField.SetValue(Id, value);
			}
		}
		
		public double FroudeNumber
		{
			get
			{
				// Calculate FroudeNumber and put it to the answer field.
				if (double.IsNaN(m_FroudNumber))
				{
					// Uses depth, discharge, top width and area; reading it therefore also
					// triggers TopWidth's discharge and slope checks.
					FroudeNumber = m_FroudNumber = m_ParabolicSection.CalculateFroudeNumberGivenDepth(Depth, Discharge, TopWidth, FlowArea);
				}

				return m_FroudNumber;
			}
			set
			{
				((ParabolicWorksheetElementManager)Manager).FroudeNumberField.SetValue(Id, value);
			}
		}
		
		/// <summary>
		/// Not cached: each read classifies the flow from Froude number and depths, writes the
		/// matching localized text through the setter, and then returns the stored field. For a
		/// type outside the three cases nothing is written, and the earlier field content is
		/// returned.
		/// </summary>
		public string FlowType
		{
			get
			{
				// Calculate FlowType and put it to the answer field.
				Syrofen.Hydraulics.UniformFlowSections.FlowType type = m_ParabolicSection.CalculateFlowTypeGivenFroudeNumber(FroudeNumber, Depth, CriticalDepth);

				switch (type)
				{
					case Syrofen.Hydraulics.UniformFlowSections.FlowType.SubCritical:
						FlowType =  TextManager.Current["fmFlowTypeSubCritical"];
						break;

					case Syrofen.Hydraulics.UniformFlowSections.FlowType.Critical:
						FlowType =  TextManager.Current["fmFlowTypeCritical"];
						break;

					case Syrofen.Hydraulics.UniformFlowSections.FlowType.SuperCritical:
						FlowType =  TextManager.Current["fmFlowTypeSuperCritical"];
						break;
				}

				return (string)((ParabolicWorksheetElementManager)Manager).FlowTypeField.GetValue(Id);
			}
			set
			{
				((ParabolicWorksheetElementManager)Manager).FlowTypeField.SetValue(Id, value);
			}
		}

		/// <summary>
		/// Pure input: read once from the field and cached; nothing in this class computes it.
		/// </summary>
		public double KinematicViscosity
		{
			get
			{
				if (double.IsNaN(m_KinematicViscosity))
				{
					m_KinematicViscosity = (double)((ParabolicWorksheetElementManager)Manager).KinematicViscosityField.GetValue(Id);
				}

				return m_KinematicViscosity;
			}
			set
			{
				((ParabolicWorksheetElementManager)Manager).KinematicViscosityField.SetValue(Id, value);
			}
		}

		/// <summary>
		/// Only meaningful for the Darcy-Weisbach methods: it is computed from velocity, hydraulic
		/// radius, slope and Reynolds number. For any other method the getter returns 0 and the
		/// setter ignores writes.
		/// </summary>
		public double FrictionFactor
		{
			get
			{
					if (FrictionMethod is Syrofen.Hydraulics.FrictionMethods.DarcyWeisbach)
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
				if (FrictionMethod is Syrofen.Hydraulics.FrictionMethods.DarcyWeisbach)
				{
					((ParabolicWorksheetElementManager)Manager).FrictionFactorField.SetValue(Id, value);
				}
			}
		}
		
		/// <summary>
		/// Same pattern as FrictionFactor: computed from velocity, hydraulic radius and viscosity
		/// for Darcy-Weisbach, 0 and no write otherwise.
		/// </summary>
		public double ReynoldsNumber
		{
			get
			{
				if (FrictionMethod is Syrofen.Hydraulics.FrictionMethods.DarcyWeisbach)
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
				if (FrictionMethod is Syrofen.Hydraulics.FrictionMethods.DarcyWeisbach)
				{

					((ParabolicWorksheetElementManager)Manager).ReynoldsNumberField.SetValue(Id, value);
				}
			}
		}

		public override ArrayList RatingTableSetupCollection
		{
			// Rebuilds the list from the stored collection field on every read, copying the
			// FieldID, Minimum, Maximum and Increment columns of each row into a new
			// RatingTableSetupElement.
			get
			{
				m_RatingTableSetupCollection.Clear();
				ICollectionFieldListManager fieldMgr = (ICollectionFieldListManager)((ParabolicWorksheetElementManager)Manager).RatingTableSetupField.GetValue(Id);

				for (int i = 0; i < fieldMgr.Count; i++)
				{
					RatingTableSetupElement ratingSetupElement = new RatingTableSetupElement();
					ratingSetupElement.FieldID = (double)fieldMgr.Field("FieldID").GetValue(i);
					ratingSetupElement.Minimum = (double)fieldMgr.Field("Minimum").GetValue(i);
					ratingSetupElement.Maximum = (double)fieldMgr.Field("Maximum").GetValue(i);
					ratingSetupElement.Increment = (double)fieldMgr.Field("Increment").GetValue(i);
					m_RatingTableSetupCollection.Add(ratingSetupElement);
				}

				return m_RatingTableSetupCollection;
			}
			// Keeps the given list as the cache, empties the stored rows, appends one row per
			// element with its four values, then stores the collection manager back. Each list
			// item must be a RatingTableSetupElement or the cast throws. Because the given list
			// becomes the cache, the next read clears and refills that same list object.
			set
			{
				m_RatingTableSetupCollection = value;

				ICollectionFieldListManager fieldMgr = (ICollectionFieldListManager)((ParabolicWorksheetElementManager)Manager).RatingTableSetupField.GetValue(Id);

				// Always deleting index 0 until the count is zero removes every row without index
				// shifting skipping any.
				while(fieldMgr.Count != 0)
				{
					fieldMgr.Delete(0);
				}

				IEditField field1 = (IEditField)fieldMgr.Field("FieldID");
				IEditField field2 = (IEditField)fieldMgr.Field("Minimum");
				IEditField field3 = (IEditField)fieldMgr.Field("Maximum");
				IEditField field4 = (IEditField)fieldMgr.Field("Increment");

				
				for (int i = 0; i < m_RatingTableSetupCollection.Count; i++)
				{
					int fieldMgrIndex = fieldMgr.Add();
					field1.SetValue(fieldMgrIndex, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).FieldID);
					field2.SetValue(fieldMgrIndex, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Minimum);
					field3.SetValue(fieldMgrIndex, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Maximum);
					field4.SetValue(fieldMgrIndex, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Increment);
				}

				((ParabolicWorksheetElementManager)Manager).RatingTableSetupField.SetValue(Id, fieldMgr);
			}
		}
		

		#endregion

		#region Design Properties

		/// <summary>
		/// Maps the stored selection to a friction method. Manning's, Hazen-Williams and Kutter's
		/// return shared instances. The Darcy-Weisbach choices build a new object each call, with
		/// Colebrook-White or Swamee-Jain. Unknown values fall back to Manning's.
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
		/// The field holds an int. A value of -1 is treated as unset: Manning's is written back to
		/// the field and enum value 0 is returned.
		/// </summary>
		public override SelectedFrictionMethod SelectedFrictionMethod
		{
			get
			{
				int tempSection = (int)((ParabolicWorksheetElementManager)Manager).SelectedFrictionMethodField.GetValue(Id);

				// If the stored friction method is -1, default to Manning's.
				if (tempSection == -1)
				{
					SelectedFrictionMethod = Syrofen.FlowMaster.Domain.SelectedFrictionMethod.Mannings;
					tempSection = 0;
				}

				return (SelectedFrictionMethod)tempSection;
			}
			set
			{
				((ParabolicWorksheetElementManager)Manager).SelectedFrictionMethodField.SetValue(Id, value);
			}
		}
		#endregion
	
	
		#region GVF Additions
		
		#region Inputs

		/// <summary>
		/// The result is compared against GVFBackwater.Backwater in ProfilePoints to choose which
		/// end's depth is known.
		/// </summary>
		public GVFBackwater SelectedGVFBackwater
		{
			get
			{
				return (GVFBackwater)((ParabolicWorksheetElementManager)Manager).SelectedGVFBackwaterField.GetValue(Id);
			}
			set
			{
				((ParabolicWorksheetElementManager)Manager).SelectedGVFBackwaterField.SetValue(Id,value);
			}
		}

		public GVFMethod SelectedGVFMethod
		{
			get
			{
				return (GVFMethod)((ParabolicWorksheetElementManager)Manager).SelectedGVFMethodField.GetValue(Id);
			}
			set
			{
				((ParabolicWorksheetElementManager)Manager).SelectedGVFMethodField.SetValue(Id,value);
			}
		}

		/// <summary>
		/// Not cached: each read goes to the field, so it reflects a depth stored by the
		/// upstream-start profile calculation.
		/// </summary>
		public double DownstreamDepth
		{
			get
			{
				return (double)((ParabolicWorksheetElementManager)Manager).DownstreamDepthField.GetValue(Id);
			}
			set
			{
				((ParabolicWorksheetElementManager)Manager).DownstreamDepthField.SetValue(Id,value);
			}
		}
		
		public double UpstreamDepth
		{
			get
			{
				return (double)((ParabolicWorksheetElementManager)Manager).UpstreamDepthField.GetValue(Id);
			}
			set
			{
				((ParabolicWorksheetElementManager)Manager).UpstreamDepthField.SetValue(Id,value);
			}
		}		

		#endregion

		#region

		/// <summary>
		/// Runs once, while the cached list is empty. Building the subreach reads length, slope,
		/// critical slope, critical depth, depth, constructed shape, discharge, roughness, friction
		/// factor and viscosity, so this single read can trigger most of the uniform-flow
		/// calculations above and their validation exceptions.
		/// </summary>
		public ArrayList ProfilePoints
		{
			get
			{
				if (m_ProfilePoints.Count == 0)
				{
					m_SubReach = new ParabolicGraduallyVariedFlowSubreach(Length, ChannelSlope, CriticalSlope, CriticalDepth, Depth, ConstructedDepth, ConstructedTopWidth, Discharge, RoughnessCoefficient, FrictionFactor, FrictionMethod, KinematicViscosity);

					string message="";

					// The known boundary depth is always put on Station1. For a downstream start
					// it is DownstreamDepth; otherwise it is UpstreamDepth, and the calculator
					// returns the downstream depth through m_DownstreamDepth, stored as DownstreamDepth.
					if(SelectedGVFBackwater == (int)GVFBackwater.Backwater)
					{
						m_SubReach.Station1.Depth = DownstreamDepth;
						m_ProfilePoints = m_DirectStepProfileCalculator.CalculateOnePipePointsGivenDownstream(m_SubReach,NumberOfSteps, out message);
					}
					else
					{
						m_SubReach.Station1.Depth = UpstreamDepth;
						m_ProfilePoints	= m_DirectStepProfileCalculator.CalculateOnePipePointsGivenUpstream(m_SubReach, ref m_DownstreamDepth,NumberOfSteps,out message);
						DownstreamDepth = m_DownstreamDepth;
					}

					// The calculator's out message replaces the worksheet's calculation messages
					// after every run, including when it is empty.
					CalculationMessages = message;

					// These results are copied from the calculator only here, so
					// GVFProfileStationCollection and IsZone3Profile are meaningful only after
					// ProfilePoints has run.
					GVFProfileType = m_DirectStepProfileCalculator.ProfileDescription;
					m_GVFProfileStationCollection = m_DirectStepProfileCalculator.GVFProfileStationCollection;
					m_IsZone3Profile = m_DirectStepProfileCalculator.IsZone3Profile(m_SubReach);
				}

				return m_ProfilePoints;
			}
		}

		/// <summary>
		/// Reads ProfilePoints first so the flag has been set by a completed profile calculation.
		/// </summary>
		public bool IsZone3Profile
		{
			get
			{
				System.Collections.ArrayList proxy= ProfilePoints;
				return m_IsZone3Profile;
			}
		}

		/// <summary>
		/// Does not start the profile calculation and returns null until ProfilePoints has been
		/// read.
		/// </summary>
		public System.Collections.ArrayList GVFProfileStationCollection
		{
			get
			{
				return m_GVFProfileStationCollection;
			}
		}

		/// <summary>
		/// Builds the subreach on demand by reading ProfilePoints when it has not yet been created.
		/// </summary>
		public ParabolicGraduallyVariedFlowSubreach SubReach
		{
			get
			{
				if (m_SubReach == null)
				{
					System.Collections.IList points = ProfilePoints;
				}

				return m_SubReach;
			}
		}
		
		public double Length
		{
			get
			{
				return (double)((ParabolicWorksheetElementManager)Manager).LengthField.GetValue(Id);
			}
			set
			{
				((ParabolicWorksheetElementManager)Manager).LengthField.SetValue(Id,value);
			}
		}
		
		/// <summary>
		/// Passed to both calculator entry points as the number of steps used along the reach.
		/// </summary>
		public double NumberOfSteps
		{
			get
			{
				return (double)((ParabolicWorksheetElementManager)Manager).NumberOfStepsField.GetValue(Id);
			}
			set
			{
				((ParabolicWorksheetElementManager)Manager).NumberOfStepsField.SetValue(Id,value);
			}
		}
		
		/// <summary>
		/// Recomputed from m_SubReach on every read and written to the field. Unlike SubReach, it
		/// does not start the profile calculation if none has run.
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
				((ParabolicWorksheetElementManager)Manager).ProfileHeadlossField.SetValue(Id,value);
			}
		}

		public double DownstreamVelocity
		{
			get
			{
				// The backwater selection is passed because it decides which subreach station is
				// downstream: Station1 holds the downstream depth for a backwater run and the
				// upstream depth otherwise.
				DownstreamVelocity = m_DownstreamVelocity = m_DirectStepProfileCalculator.CalculateDownstreamVelocity(m_SubReach,(int)SelectedGVFBackwater);

				return m_DownstreamVelocity;
			}
			set
			{
				((ParabolicWorksheetElementManager)Manager).DownstreamVelocityField.SetValue(Id,value);
			}
		}
		
		public double UpstreamVelocity
		{
			get
			{
				// Uses the same subreach and backwater selection as DownstreamVelocity, and is
				// recomputed and stored on each read.
				UpstreamVelocity = m_UpstreamVelocity = m_DirectStepProfileCalculator.CalculateUpstreamVelocity(m_SubReach, (int)SelectedGVFBackwater);

				return m_UpstreamVelocity;
			}
			set
			{
				((ParabolicWorksheetElementManager)Manager).UpstreamVelocityField.SetValue(Id,value);
			}
		}
		public double ConjugateNormalDepth
		{
			get
			{
				double temp = 0;

				return temp;
			}
		}

		#endregion
		#endregion

	}
}
