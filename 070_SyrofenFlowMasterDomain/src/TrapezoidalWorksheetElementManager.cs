#region Using Directives

using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DataObjects;

#endregion

namespace Syrofen.FlowMaster.Domain
{
	/// <summary>
	/// Trapezoidal workbook element collection.
	/// </summary>
	public class TrapezoidalWorksheetElementManager : WorksheetElementManager
	{
		#region Constructors

		public TrapezoidalWorksheetElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker)
			: base(domainDataSet, supportElementManagerDataBroker)
		{
			AssignFields();
		}

		#endregion

		#region CopyAll
		public override void Copy(int destinationID, int sourceID)
		{
			base.Copy(destinationID, sourceID);
			BottomWidthField.SetValue(destinationID, BottomWidthField.GetValue(sourceID));
			CriticalDepthField.SetValue(destinationID, CriticalDepthField.GetValue(sourceID));
			CriticalSlopeField.SetValue(destinationID, CriticalSlopeField.GetValue(sourceID));
			DepthField.SetValue(destinationID, DepthField.GetValue(sourceID));
			DischargeField.SetValue(destinationID, DischargeField.GetValue(sourceID));
			DownstreamDepthField.SetValue(destinationID, DownstreamDepthField.GetValue(sourceID));
			DownstreamVelocityField.SetValue(destinationID, DownstreamVelocityField.GetValue(sourceID));
			FlowAreaField.SetValue(destinationID, FlowAreaField.GetValue(sourceID));
			FlowTypeField.SetValue(destinationID, FlowTypeField.GetValue(sourceID));
			FrictionFactorField.SetValue(destinationID, FrictionFactorField.GetValue(sourceID));
			FroudeNumberField.SetValue(destinationID, FroudeNumberField.GetValue(sourceID));
			KinematicViscosityField.SetValue(destinationID, KinematicViscosityField.GetValue(sourceID));
			LeftSideSlopeField.SetValue(destinationID, LeftSideSlopeField.GetValue(sourceID));
			LengthField.SetValue(destinationID, LengthField.GetValue(sourceID));
			NumberOfStepsField.SetValue(destinationID, NumberOfStepsField.GetValue(sourceID));
			ProfileDescriptionField.SetValue(destinationID, ProfileDescriptionField.GetValue(sourceID));
			ProfileHeadlossField.SetValue(destinationID, ProfileHeadlossField.GetValue(sourceID));
			ReynoldsNumberField.SetValue(destinationID, ReynoldsNumberField.GetValue(sourceID));
			RightSideSlopeField.SetValue(destinationID, RightSideSlopeField.GetValue(sourceID));
			RoughnessCoefficientField.SetValue(destinationID, RoughnessCoefficientField.GetValue(sourceID));
			RoughnessHeightField.SetValue(destinationID, RoughnessHeightField.GetValue(sourceID));
			SelectedFrictionMethodField.SetValue(destinationID, SelectedFrictionMethodField.GetValue(sourceID));
			SelectedGVFBackwaterField.SetValue(destinationID, SelectedGVFBackwaterField.GetValue(sourceID));
			SelectedGVFMethodField.SetValue(destinationID, SelectedGVFMethodField.GetValue(sourceID));
			SlopeField.SetValue(destinationID, SlopeField.GetValue(sourceID));
			SpecificEnergyField.SetValue(destinationID, SpecificEnergyField.GetValue(sourceID));
			TopWidthField.SetValue(destinationID, TopWidthField.GetValue(sourceID));
			UpstreamDepthField.SetValue(destinationID, UpstreamDepthField.GetValue(sourceID));
			UpstreamVelocityField.SetValue(destinationID, UpstreamVelocityField.GetValue(sourceID));
			VelocityField.SetValue(destinationID, VelocityField.GetValue(sourceID));
			VelocityHeadField.SetValue(destinationID, VelocityHeadField.GetValue(sourceID));
			WettedPerimeterField.SetValue(destinationID, WettedPerimeterField.GetValue(sourceID));
			HydraulicRadiusField.SetValue(destinationID, HydraulicRadiusField.GetValue(sourceID));
		}
		#endregion
		
		#region Fields

		private IEditField m_roughnesscoefficient;
		public IEditField SlopeField
		{
			get
			{
				if (m_slope == null)
				{
					m_slope = (IEditField)SupportElementField("ChannelSlope");
				}
				return m_slope;
			}
		}


		private IEditField m_roughnessheight;
		private IEditField m_slope;
		private IEditField m_depth;
		public IEditField DepthField
		{
			get
			{
				if (m_depth == null)
				{
					m_depth = (IEditField)SupportElementField("NormalDepth");
				}
				return m_depth;
			}
		}


		private IEditField m_leftSideSlope;
		public IEditField LeftSideSlopeField
		{
			get
			{
				if (m_leftSideSlope == null)
				{
					m_leftSideSlope = (IEditField)SupportElementField("LeftSideSlope");
				}
				return m_leftSideSlope;
			}
		}


		private IEditField m_rightSideSlope;
		public IEditField RightSideSlopeField
		{
			get
			{
				if (m_rightSideSlope == null)
				{
					m_rightSideSlope = (IEditField)SupportElementField("RightSideSlope");
				}
				return m_rightSideSlope;
			}
		}

		public IEditField BottomWidthField
		{
			get
			{
				if (m_bottomwidth == null)
				{
					m_bottomwidth = (IEditField)SupportElementField("BottomWidth");
				}
				return m_bottomwidth;
			}
		}


		private IEditField m_bottomwidth;
		private IEditField m_discharge;
		public IEditField DischargeField
		{
			get
			{
				if (m_discharge == null)
				{
					m_discharge = (IEditField)SupportElementField("Discharge");
				}
				return m_discharge;
			}
		}

		public IEditField FlowAreaField
		{
			get
			{
				if (m_flowarea == null)
				{
					m_flowarea = (IEditField)SupportElementField("FlowArea");
				}
				return m_flowarea;
			}
		}
		
		public IEditField WettedPerimeterField
		{
			get
			{
				if (m_wettedperimeter == null)
				{
					m_wettedperimeter = (IEditField)SupportElementField("WettedPerimeter");
				}
				return m_wettedperimeter;
			}
		}

		public IEditField HydraulicRadiusField
		{
			get
			{
				if (m_hydraulicRadius == null)
				{
					m_hydraulicRadius = (IEditField)SupportElementField("HydraulicRadius");
				}
				return m_hydraulicRadius;
			}
		}


		private IEditField m_flowarea;
		private IEditField m_wettedperimeter;
		private IEditField m_hydraulicRadius;
		private IEditField m_topwidth;
		public IEditField TopWidthField
		{
			get
			{
				if (m_topwidth == null)
				{
					m_topwidth = (IEditField)SupportElementField("TopWidth");
				}
				return m_topwidth;
			}
		}


		private IEditField m_criticaldepth;
		public IEditField CriticalDepthField
		{
			get
			{
				if (m_criticaldepth == null)
				{
					m_criticaldepth = (IEditField)SupportElementField("CriticalDepth");
				}
				return m_criticaldepth;
			}
		}


		private IEditField m_criticalslope;
		public IEditField CriticalSlopeField
		{
			get
			{
				if (m_criticalslope == null)
				{
					m_criticalslope = (IEditField)SupportElementField("CriticalSlope");
				}
				return m_criticalslope;
			}
		}

		public IEditField VelocityField
		{
			get
			{
				if (m_velocity == null)
				{
					m_velocity = (IEditField)SupportElementField("Velocity");
				}
				return m_velocity;
			}
		}

		public IEditField VelocityHeadField
		{
			get
			{
				if (m_velocityhead == null)
				{
					m_velocityhead = (IEditField)SupportElementField("VelocityHead");
				}
				return m_velocityhead;
			}
		}
		
		public IEditField SpecificEnergyField
		{
			get
			{
				if (m_specificenergy == null)
				{
					m_specificenergy = (IEditField)SupportElementField("SpecificEnergy");
				}
				return m_specificenergy;
			}
		}

		public IEditField FroudeNumberField
		{
			get
			{
				if (m_froudenumber == null)
				{
					m_froudenumber = (IEditField)SupportElementField("FroudeNumber");
				}
				return m_froudenumber;
			}
		}

		public IEditField FlowTypeField
		{
			get
			{
				if (m_flowtype == null)
				{
					m_flowtype = (IEditField)SupportElementField("FlowType");
				}
				return m_flowtype;
			}
		}

		public IEditField KinematicViscosityField
		{
			get
			{
				if (m_kinematicviscosity == null)
				{
					m_kinematicviscosity = (IEditField)SupportElementField("KinematicViscosity");
				}
				return m_kinematicviscosity;
			}
		}

		public IEditField FrictionFactorField
		{
			get
			{
				if (m_frictionfactor == null)
				{
					m_frictionfactor = (IEditField)SupportElementField("FrictionFactor");
				}
				return m_frictionfactor;
			}
		}


		private IEditField m_reynoldsnumber;
		public IEditField ReynoldsNumberField
		{
			get
			{
				if (m_reynoldsnumber == null)
				{
					m_reynoldsnumber = (IEditField)SupportElementField("ReynoldsNumber");
				}
				return m_reynoldsnumber;
			}
		}


		private IEditField m_velocity;
		private IEditField m_velocityhead;
		private IEditField m_specificenergy;
		private IEditField m_froudenumber;
		private IEditField m_flowtype;
		private IEditField m_kinematicviscosity;
		private IEditField m_selectedfrictionmethod;
		public IEditField SelectedFrictionMethodField
		{
			get
			{
				if (m_selectedfrictionmethod == null)
				{
					m_selectedfrictionmethod = (IEditField)SupportElementField("SelectedFrictionMethod");
				}
				return m_selectedfrictionmethod;
			}
		}


		private IEditField m_downstreamdepth;

		private IEditField m_upstreamdepth;

		private IEditField m_length;

		private IEditField m_numberofsteps;

		private IEditField m_profiledescription;

		private IEditField m_profileheadloss;

		private IEditField m_downstreamvelocity;

		private IEditField m_upstreamvelocity;

		private IEditField m_selectedgvfbackwater;

		private IEditField m_selectedgvfmethod;
		private Syrofen.Support.Support.IEditField m_frictionfactor;
		#endregion

		#region public SETS and GETS methods
		public IDictionary RoughnessCoefficient()
		{
			return RoughnessCoefficientField.GetValues();
		}

		public IEditField RoughnessCoefficientField
		{
			get
			{
				if (m_roughnesscoefficient == null)
				{
					m_roughnesscoefficient = (IEditField)SupportElementField("RoughnessCoefficient");
				}
				return m_roughnesscoefficient;
			}
		}
		
		public IDictionary RoughnessHeight()
		{
			return RoughnessHeightField.GetValues();
		}

		public IEditField RoughnessHeightField
		{
			get
			{
				if (m_roughnessheight == null)
				{
					m_roughnessheight = (IEditField)SupportElementField("RoughnessHeight");
				}
				return m_roughnessheight;
			}
		}


		public IDictionary Slope()
		{
			return SlopeField.GetValues();
		}
		
		public IDictionary Depth()
		{
			return DepthField.GetValues();
		}

		public IDictionary LeftSideSlope()
		{
			return LeftSideSlopeField.GetValues();
		}
		
		public IDictionary RightSideSlope()
		{
			return RightSideSlopeField.GetValues();
		}

		public IDictionary BottomWidth()
		{
			return BottomWidthField.GetValues();
		}

		public IDictionary Discharge()
		{
			return DischargeField.GetValues();
		}
		
		public IDictionary FlowArea()
		{
			return FlowAreaField.GetValues();
		}
		
		public IDictionary WettedPerimeter()
		{
			return WettedPerimeterField.GetValues();
		}

		public IDictionary TopWidth()
		{
			return TopWidthField.GetValues();
		}

		public IDictionary CriticalDepth()
		{
			return CriticalDepthField.GetValues();
		}

		public IDictionary CriticalSlope()
		{
			return CriticalSlopeField.GetValues();
		}

		public IDictionary Velocity()
		{
			return VelocityField.GetValues();
		}

		public IDictionary SpecificEnergy()
		{
			return SpecificEnergyField.GetValues();
		}
		
		public IDictionary FroudeNumber()
		{
			return FroudeNumberField.GetValues();
		}

		public IDictionary FlowType()
		{
			return FlowTypeField.GetValues();
		}

		public IDictionary KinematicViscosity()
		{
			return KinematicViscosityField.GetValues();
		}

		public IDictionary FrictionFactor()
		{
			return FrictionFactorField.GetValues();
		}

		public IDictionary ReynoldsNumber()
		{
			return ReynoldsNumberField.GetValues();
		}

		public IDictionary SelectedFrictionMethod()
		{
			return SelectedFrictionMethodField.GetValues();
		}

		public IDictionary DownstreamDepth
		{
			get
			{
				return DownstreamDepthField.GetValues();
			}
		}

		public IDictionary UpstreamDepth
		{
			get
			{
				return UpstreamDepthField.GetValues();
			}
		}

		public IDictionary Length
		{
			get
			{
				return LengthField.GetValues();
			}
		}

		public IDictionary NumberOfSteps
		{
			get
			{
				return NumberOfStepsField.GetValues();
			}
		}

		public IDictionary ProfileDescription
		{
			get
			{
				return ProfileDescriptionField.GetValues();
			}
		}

		public IDictionary ProfileHeadloss
		{
			get
			{
				return ProfileHeadlossField.GetValues();
			}
		}

		public IDictionary DownstreamVelocity
		{
			get
			{
				return DownstreamVelocityField.GetValues();
			}
		}

		public IDictionary UpstreamVelocity
		{
			get
			{
				return UpstreamVelocityField.GetValues();
			}
		}

		public IDictionary SelectedGVFBackwater
		{
			get
			{
				return SelectedGVFBackwaterField.GetValues();
			}
		}

		public IDictionary SelectedGVFMethod
		{
			get
			{
				return SelectedGVFMethodField.GetValues();
			}
		}
		#endregion

		#region Field Accessors
		public IEditField DownstreamDepthField
		{
			get
			{
				if (m_downstreamdepth == null)
				{
					m_downstreamdepth = (IEditField)SupportElementField("DownstreamDepth");
				}
				return m_downstreamdepth;
			}
		}

		public IEditField UpstreamDepthField
		{
			get
			{
				if (m_upstreamdepth == null)
				{
					m_upstreamdepth = (IEditField)SupportElementField("UpstreamDepth");
				}
				return m_upstreamdepth;
			}
		}

		public IEditField LengthField
		{
			get
			{
				if (m_length == null)
				{
					m_length = (IEditField)SupportElementField("Length");
				}
				return m_length;
			}
		}

		public IEditField NumberOfStepsField
		{
			get
			{
				if (m_numberofsteps == null)
				{
					m_numberofsteps = (IEditField)SupportElementField("NumberOfSteps");
				}
				return m_numberofsteps;
			}
		}

		public IEditField ProfileDescriptionField
		{
			get
			{
				if (m_profiledescription == null)
				{
					m_profiledescription = (IEditField)SupportElementField("ProfileDescription");
				}
				return m_profiledescription;
			}
		}

		public IEditField ProfileHeadlossField
		{
			get
			{
				if (m_profileheadloss == null)
				{
					m_profileheadloss = (IEditField)SupportElementField("ProfileHeadloss");
				}
				return m_profileheadloss;
			}
		}

		public IEditField DownstreamVelocityField
		{
			get
			{
				if (m_downstreamvelocity == null)
				{
					m_downstreamvelocity = (IEditField)SupportElementField("DownstreamVelocity");
				}
				return m_downstreamvelocity;
			}
		}

		public IEditField UpstreamVelocityField
		{
			get
			{
				if (m_upstreamvelocity == null)
				{
					m_upstreamvelocity = (IEditField)SupportElementField("UpstreamVelocity");
				}
				return m_upstreamvelocity;
			}
		}

		public IEditField SelectedGVFBackwaterField
		{
			get
			{
				if (m_selectedgvfbackwater == null)
				{
					m_selectedgvfbackwater = (IEditField)SupportElementField("SelectedGVFBackwater");
				}
				return m_selectedgvfbackwater;
			}
		}

		public IEditField SelectedGVFMethodField
		{
			get
			{
				if (m_selectedgvfmethod == null)
				{
					m_selectedgvfmethod = (IEditField)SupportElementField("SelectedGVFMethod");
				}
				return m_selectedgvfmethod;
			}
		}
		#endregion

		#region Overrides

		protected override IModelingElement NewModelingElement(int aid)
		{
			return new TrapezoidalWorksheetElement(aid, this, SupportElementManagerDataBroker);
		}

		#endregion
		#region Private methods
	
		private void AssignFields()
		{
		}
		#endregion
	}
}
