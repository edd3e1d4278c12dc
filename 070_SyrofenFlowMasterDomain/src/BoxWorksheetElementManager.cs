/*
 * Gives typed access to the values a worksheet element manager stores for box worksheet elements,
 * and copies those values from one element id to another. Each field property looks up its edit
 * field by a string key through SupportElementField on first read and caches it, so no field is
 * resolved until something asks for it. Copy, the convenience accessors and any outside caller all
 * go through these cached properties rather than through the keys. NewModelingElement builds
 * BoxWorksheetElement instances tied to this manager and to the same data broker the base class
 * received.
 */
using System.Collections;

using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.FlowMaster.Domain
{
	/// <summary>
	/// Adds one lazily cached IEditField per stored value on top of WorksheetElementManager, plus
	/// per-id copying and dictionary accessors for those fields.
	/// </summary>
	public class BoxWorksheetElementManager : WorksheetElementManager
	{

		#region constructor
		/// <summary>
		/// The base constructor receives the data set and broker before AssignFields runs;
		/// AssignFields has an empty body, so construction resolves no field and every field
		/// property below resolves itself on its first read.
		/// </summary>
		public BoxWorksheetElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker)
			: base (domainDataSet, supportElementManagerDataBroker)
		{
			AssignFields();
		}
		#endregion
		
		#region Copy method implementation
		/// <summary>
		/// Runs the base copy first, then reads each field property's value at sourceID and writes
		/// it at destinationID. For example, Copy(5, 2) makes the depth, discharge, slope and other
		/// values of element 5 equal to those of element 2, and only writes to 5.
		/// </summary>
		public override void Copy(int destinationID, int sourceID)
		{
			// The base part of the copy runs before any field here is written, so values set below
			// are the last writes to the destination for these fields.
			base.Copy(destinationID, sourceID);

			// copy the value for every field
			AverageEndDepthOverRiseField.SetValue(destinationID, AverageEndDepthOverRiseField.GetValue(sourceID));
			BottomWidthField.SetValue(destinationID, BottomWidthField.GetValue(sourceID));
			CriticalDepthField.SetValue(destinationID, CriticalDepthField.GetValue(sourceID));
			CriticalSlopeField.SetValue(destinationID, CriticalSlopeField.GetValue(sourceID));
			DepthField.SetValue(destinationID, DepthField.GetValue(sourceID));
			DischargeField.SetValue(destinationID, DischargeField.GetValue(sourceID));
			DischargeFullField.SetValue(destinationID, DischargeFullField.GetValue(sourceID));
			DownstreamDepthField.SetValue(destinationID, DownstreamDepthField.GetValue(sourceID));
			DownstreamVelocityField.SetValue(destinationID, DownstreamVelocityField.GetValue(sourceID));
			FlowAreaField.SetValue(destinationID, FlowAreaField.GetValue(sourceID));
			FlowTypeField.SetValue(destinationID, FlowTypeField.GetValue(sourceID));
			FrictionFactorField.SetValue(destinationID, FrictionFactorField.GetValue(sourceID));
			FroudeNumberField.SetValue(destinationID, FroudeNumberField.GetValue(sourceID));
			HeightField.SetValue(destinationID, HeightField.GetValue(sourceID));
			KinematicViscosityField.SetValue(destinationID, KinematicViscosityField.GetValue(sourceID));
			LengthField.SetValue(destinationID, LengthField.GetValue(sourceID));
			NormalDepthOverRiseField.SetValue(destinationID, NormalDepthOverRiseField.GetValue(sourceID));
			NumberOfStepsField.SetValue(destinationID, NumberOfStepsField.GetValue(sourceID));
			PercentFullField.SetValue(destinationID, PercentFullField.GetValue(sourceID));
			ProfileDescriptionField.SetValue(destinationID, ProfileDescriptionField.GetValue(sourceID));
			ProfileHeadlossField.SetValue(destinationID, ProfileHeadlossField.GetValue(sourceID));
			ReynoldsNumberField.SetValue(destinationID, ReynoldsNumberField.GetValue(sourceID));
			RoughnessCoefficientField.SetValue(destinationID, RoughnessCoefficientField.GetValue(sourceID));
			RoughnessHeightField.SetValue(destinationID, RoughnessHeightField.GetValue(sourceID));
			SelectedFrictionMethodField.SetValue(destinationID, SelectedFrictionMethodField.GetValue(sourceID));
			SelectedGVFBackwaterField.SetValue(destinationID, SelectedGVFBackwaterField.GetValue(sourceID));
			SelectedGVFMethodField.SetValue(destinationID, SelectedGVFMethodField.GetValue(sourceID));
			SlopeField.SetValue(destinationID, SlopeField.GetValue(sourceID));
			SlopeFullField.SetValue(destinationID, SlopeFullField.GetValue(sourceID));
			SpecificEnergyField.SetValue(destinationID, SpecificEnergyField.GetValue(sourceID));
			TopWidthField.SetValue(destinationID, TopWidthField.GetValue(sourceID));
			UpstreamDepthField.SetValue(destinationID, UpstreamDepthField.GetValue(sourceID));
			UpstreamVelocityField.SetValue(destinationID, UpstreamVelocityField.GetValue(sourceID));
			VelocityField.SetValue(destinationID, VelocityField.GetValue(sourceID));
			VelocityHeadField.SetValue(destinationID, VelocityHeadField.GetValue(sourceID));
			WettedPerimeterField.SetValue(destinationID, WettedPerimeterField.GetValue(sourceID));
			// Each field property of this class has one line in this list; a field property added
			// later reaches copies only if a matching line is added here.
			HydraulicRadiusField.SetValue(destinationID, HydraulicRadiusField.GetValue(sourceID));
		}
		#endregion
		
		#region NewModelingElement implementation
		/// <summary>
		/// Builds the element object for the given id and passes in this manager and the broker, so
		/// the element shares the field cache and broker held here.
		/// </summary>
		protected override IModelingElement NewModelingElement(int aid)
		{
			return new BoxWorksheetElement(aid, this, SupportElementManagerDataBroker);
		}
		#endregion
		
		#region Private methods
		private void AssignFields()
		{
		}
		#endregion
		
		#region Public fields
		/// <summary>
		/// Each field property uses the same lazy pattern: a private backing reference that stays
		/// null until the first read, then holds the field that SupportElementField returned for a
		/// fixed key.
		/// </summary>
		IEditField m_roughnesscoefficient;
		public IEditField RoughnessCoefficientField
		{
			get
			{
				// SupportElementField is called only while the cache is null; if it ever returns
				// null, the reference stays null and the lookup repeats on the next read.
				if (m_roughnesscoefficient== null)
				{
					// A direct cast, so a looked-up field that does not implement IEditField
					// throws InvalidCastException on first read instead of returning null.
					m_roughnesscoefficient = (IEditField)SupportElementField("RoughnessCoefficient");
				}
				return m_roughnesscoefficient;
			}
		}
		
		IEditField m_roughnessheight;
		public IEditField RoughnessHeightField
		{
			get
			{
				if (m_roughnessheight== null)
				{
					m_roughnessheight = (IEditField)SupportElementField("RoughnessHeight");
				}
				return m_roughnessheight;
			}
		}
		
		/// <summary>
		/// The property name and the lookup key differ here: SlopeField is bound to the
		/// "ChannelSlope" key, not a "Slope" key.
		/// </summary>
		IEditField m_slope;
		public IEditField SlopeField
		{
			get
			{
				if (m_slope== null)
				{
					m_slope = (IEditField)SupportElementField("ChannelSlope");
				}
				return m_slope;
			}
		}
		
		/// <summary>
		/// Bound to the "NormalDepth" key, and the only field property here that also sets a
		/// working unit.
		/// </summary>
		IEditField m_depth;
		public IEditField DepthField
		{
			get
			{
				if (m_depth == null)
				{
					// After the lookup, the field is cast to IUnitizedField and its working unit
					// set to feet; this runs only once, when the cache is first filled, and the
					// cast throws if the field is not unitized.
					m_depth = (IEditField)SupportElementField("NormalDepth");
					((IUnitizedField)m_depth).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
				}
				return m_depth;
			}
		}
		
		IEditField m_bottomwidth;
		public IEditField BottomWidthField
		{
			get
			{
				if (m_bottomwidth== null)
				{
					m_bottomwidth = (IEditField)SupportElementField("BottomWidth");
				}
				return m_bottomwidth;
			}
		}
		
		IEditField m_discharge;
		public IEditField DischargeField
		{
			get
			{
				if (m_discharge== null)
				{
					m_discharge = (IEditField)SupportElementField("Discharge");
				}
				return m_discharge;
			}
		}
		
		IEditField m_flowarea;
		public IEditField FlowAreaField
		{
			get
			{
				if (m_flowarea== null)
				{
					m_flowarea = (IEditField)SupportElementField("FlowArea");
				}
				return m_flowarea;
			}
		}
		
		IEditField m_wettedperimeter;
		public IEditField WettedPerimeterField
		{
			get
			{
				if (m_wettedperimeter== null)
				{
					m_wettedperimeter = (IEditField)SupportElementField("WettedPerimeter");
				}
				return m_wettedperimeter;
			}
		}
		
		/// <summary>
		/// Like every other field property, this getter always hands back the cached instance after
		/// the first read, so callers share the same field object.
		/// </summary>
		IEditField m_hydraulicRadius;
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
		
		IEditField m_topwidth;
		public IEditField TopWidthField
		{
			get
			{
				if (m_topwidth== null)
				{
					m_topwidth = (IEditField)SupportElementField("TopWidth");
				}
				return m_topwidth;
			}
		}
		
		IEditField m_criticaldepth;
		public IEditField CriticalDepthField
		{
			get
			{
				if (m_criticaldepth== null)
				{
					m_criticaldepth = (IEditField)SupportElementField("CriticalDepth");
				}
				return m_criticaldepth;
			}
		}
		
		IEditField m_criticalslope;
		public IEditField CriticalSlopeField
		{
			get
			{
				if (m_criticalslope== null)
				{
					m_criticalslope = (IEditField)SupportElementField("CriticalSlope");
				}
				return m_criticalslope;
			}
		}
		
		IEditField m_velocity;
		public IEditField VelocityField
		{
			get
			{
				if (m_velocity== null)
				{
					m_velocity = (IEditField)SupportElementField("Velocity");
				}
				return m_velocity;
			}
		}
		
		IEditField m_velocityhead;
		public IEditField VelocityHeadField
		{
			get
			{
				if (m_velocityhead== null)
				{
					m_velocityhead = (IEditField)SupportElementField("VelocityHead");
				}
				return m_velocityhead;
			}
		}
		
		IEditField m_specificenergy;
		public IEditField SpecificEnergyField
		{
			get
			{
				if (m_specificenergy== null)
				{
					m_specificenergy = (IEditField)SupportElementField("SpecificEnergy");
				}
				return m_specificenergy;
			}
		}
		
		/// <summary>
		/// Same lazy lookup pattern, keyed on "SlopeFull"; Copy and SlopeFull() both read through
		/// this property.
		/// </summary>
		IEditField m_slopeFull;
		public IEditField SlopeFullField
		{
			get
			{
				if (m_slopeFull== null)
				{
					m_slopeFull = (IEditField)SupportElementField("SlopeFull");
				}
				return m_slopeFull;
			}
		}
		
		IEditField m_dischargeFull;
		public IEditField DischargeFullField
		{
			get
			{
				if (m_dischargeFull== null)
				{
					m_dischargeFull = (IEditField)SupportElementField("DischargeFull");
				}
				return m_dischargeFull;
			}
		}
		
		IEditField m_percentFull;
		public IEditField PercentFullField
		{
			get
			{
				if (m_percentFull== null)
				{
					m_percentFull = (IEditField)SupportElementField("PercentFull");
				}
				return m_percentFull;
			}
		}
		
		/// <summary>
		/// Keyed on "Height"; no unit is set here, so this field keeps whatever working unit the
		/// looked-up field already has.
		/// </summary>
		IEditField m_height;
		public IEditField HeightField
		{
			get
			{
				if (m_height== null)
				{
					m_height = (IEditField)SupportElementField("Height");
				}
				return m_height;
			}
		}
		
		IEditField m_froudenumber;
		public IEditField FroudeNumberField
		{
			get
			{
				if (m_froudenumber== null)
				{
					m_froudenumber = (IEditField)SupportElementField("FroudeNumber");
				}
				return m_froudenumber;
			}
		}
		
		IEditField m_flowtype;
		public IEditField FlowTypeField
		{
			get
			{
				if (m_flowtype== null)
				{
					m_flowtype = (IEditField)SupportElementField("FlowType");
				}
				return m_flowtype;
			}
		}
		
		IEditField m_kinematicviscosity;
		public IEditField KinematicViscosityField
		{
			get
			{
				if (m_kinematicviscosity== null)
				{
					m_kinematicviscosity = (IEditField)SupportElementField("KinematicViscosity");
				}
				return m_kinematicviscosity;
			}
		}
		
		IEditField m_frictionfactor;
		public IEditField FrictionFactorField
		{
			get
			{
				if (m_frictionfactor== null)
				{
					m_frictionfactor = (IEditField)SupportElementField("FrictionFactor");
				}
				return m_frictionfactor;
			}
		}
		
		IEditField m_reynoldsnumber;
		public IEditField ReynoldsNumberField
		{
			get
			{
				if (m_reynoldsnumber== null)
				{
					m_reynoldsnumber = (IEditField)SupportElementField("ReynoldsNumber");
				}
				return m_reynoldsnumber;
			}
		}
		
		/// <summary>
		/// Selection-type values such as the chosen friction method are read and copied through the
		/// same IEditField calls as numeric results.
		/// </summary>
		IEditField m_selectedfrictionmethod;
		public IEditField SelectedFrictionMethodField
		{
			get
			{
				if (m_selectedfrictionmethod== null)
				{
					m_selectedfrictionmethod = (IEditField)SupportElementField("SelectedFrictionMethod");
				}
				return m_selectedfrictionmethod;
			}
		}
		
		/// <summary>
		/// The downstream and upstream depth and velocity fields resolve independently; reading one
		/// does not resolve its counterpart.
		/// </summary>
		IEditField m_downstreamdepth;
		public IEditField DownstreamDepthField
		{
			get
			{
				if (m_downstreamdepth== null)
				{
					m_downstreamdepth = (IEditField)SupportElementField("DownstreamDepth");
				}
				return m_downstreamdepth;
			}
		}
		
		IEditField m_upstreamdepth;
		public IEditField UpstreamDepthField
		{
			get
			{
				if (m_upstreamdepth== null)
				{
					m_upstreamdepth = (IEditField)SupportElementField("UpstreamDepth");
				}
				return m_upstreamdepth;
			}
		}
		
		IEditField m_length;
		public IEditField LengthField
		{
			get
			{
				if (m_length== null)
				{
					m_length = (IEditField)SupportElementField("Length");
				}
				return m_length;
			}
		}
		
		IEditField m_numberofsteps;
		public IEditField NumberOfStepsField
		{
			get
			{
				if (m_numberofsteps== null)
				{
					m_numberofsteps = (IEditField)SupportElementField("NumberOfSteps");
				}
				return m_numberofsteps;
			}
		}
		
		IEditField m_profiledescription;
		public IEditField ProfileDescriptionField
		{
			get
			{
				if (m_profiledescription== null)
				{
					m_profiledescription = (IEditField)SupportElementField("ProfileDescription");
				}
				return m_profiledescription;
			}
		}
		
		IEditField m_profileheadloss;
		public IEditField ProfileHeadlossField
		{
			get
			{
				if (m_profileheadloss== null)
				{
					m_profileheadloss = (IEditField)SupportElementField("ProfileHeadloss");
				}
				return m_profileheadloss;
			}
		}
		
		/// <summary>
		/// Keyed on "AverageEndDepthOverRise"; the cached reference is filled on first read like
		/// the others.
		/// </summary>
		IEditField m_averageenddepthoverrise;
		public IEditField AverageEndDepthOverRiseField
		{
			get
			{
				if (m_averageenddepthoverrise== null)
				{
					m_averageenddepthoverrise = (IEditField)SupportElementField("AverageEndDepthOverRise");
				}
				return m_averageenddepthoverrise;
			}
		}
		
		IEditField m_normaldepthoverrise;
		public IEditField NormalDepthOverRiseField
		{
			get
			{
				if (m_normaldepthoverrise== null)
				{
					m_normaldepthoverrise = (IEditField)SupportElementField("NormalDepthOverRise");
				}
				return m_normaldepthoverrise;
			}
		}
		
		IEditField m_downstreamvelocity;
		public IEditField DownstreamVelocityField
		{
			get
			{
				if (m_downstreamvelocity== null)
				{
					m_downstreamvelocity = (IEditField)SupportElementField("DownstreamVelocity");
				}
				return m_downstreamvelocity;
			}
		}
		
		IEditField m_upstreamvelocity;
		public IEditField UpstreamVelocityField
		{
			get
			{
				if (m_upstreamvelocity== null)
				{
					m_upstreamvelocity = (IEditField)SupportElementField("UpstreamVelocity");
				}
				return m_upstreamvelocity;
			}
		}
		
		IEditField m_selectedgvfbackwater;
		public IEditField SelectedGVFBackwaterField
		{
			get
			{
				if (m_selectedgvfbackwater== null)
				{
					m_selectedgvfbackwater = (IEditField)SupportElementField("SelectedGVFBackwater");
				}
				return m_selectedgvfbackwater;
			}
		}
		
		IEditField m_selectedgvfmethod;
		public IEditField SelectedGVFMethodField
		{
			get
			{
				if (m_selectedgvfmethod== null)
				{
					m_selectedgvfmethod = (IEditField)SupportElementField("SelectedGVFMethod");
				}
				return m_selectedgvfmethod;
			}
		}
		#endregion
		
		#region Public convenience accessors
		/// <summary>
		/// Each convenience accessor returns the dictionary from its field's GetValues, so the
		/// first call also triggers that field's lookup. Roughness reads the roughness coefficient
		/// field, not the roughness height field.
		/// </summary>
		public IDictionary Roughness()
		{
			return RoughnessCoefficientField.GetValues();
		}
		
		/// <summary>
		/// Reads through SlopeField, so the values come from the "ChannelSlope" key.
		/// </summary>
		public IDictionary Slope()
		{
			return SlopeField.GetValues();
		}
		
		/// <summary>
		/// Going through DepthField means the feet working unit has already been assigned before
		/// any depth values are read here, even if DepthField was never touched before.
		/// </summary>
		public IDictionary Depth()
		{
			return DepthField.GetValues();
		}
		
		public IDictionary BottomWidth()
		{
			return BottomWidthField.GetValues();
		}
		
		/// <summary>
		/// Calls GetValues on every call; nothing here caches the returned dictionary, only the
		/// field reference.
		/// </summary>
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
		
		public IDictionary SlopeFull()
		{
			return SlopeFullField.GetValues();
		}
		
		public IDictionary DischargeFull()
		{
			return DischargeFullField.GetValues();
		}
		
		public IDictionary PercentFull()
		{
			return PercentFullField.GetValues();
		}
		
		/// <summary>
		/// Reads through HeightField, which sets no unit here, so the values carry the field's
		/// existing working unit.
		/// </summary>
		public IDictionary Height()
		{
			return HeightField.GetValues();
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
		
		/// <summary>
		/// The selected friction method values come back in the same IDictionary form as the
		/// numeric results.
		/// </summary>
		public IDictionary SelectedFrictionMethod()
		{
			return SelectedFrictionMethodField.GetValues();
		}
		
		/// <summary>
		/// From here on the accessors are read-only properties instead of methods, so callers use
		/// them without parentheses; each read still calls GetValues afresh.
		/// </summary>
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
		
		/// <summary>
		/// Reads through LengthField, which resolves the "Length" key on first use.
		/// </summary>
		public IDictionary Length
		{
			get
			{
				return LengthField.GetValues();
			}
		}
		
		/// <summary>
		/// Reads the number-of-steps values through the same GetValues call as the numeric fields
		/// above.
		/// </summary>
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
		
		/// <summary>
		/// Reads the profile headloss values, which Copy also carries from source to destination.
		/// </summary>
		public IDictionary ProfileHeadloss
		{
			get
			{
				return ProfileHeadlossField.GetValues();
			}
		}
		
		public IDictionary AverageEndDepthOverRise
		{
			get
			{
				return AverageEndDepthOverRiseField.GetValues();
			}
		}
		
		public IDictionary NormalDepthOverRise
		{
			get
			{
				return NormalDepthOverRiseField.GetValues();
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
		
		/// <summary>
		/// These last accessors, like the rest, add no logic of their own beyond resolving the
		/// field and returning its values.
		/// </summary>
		public IDictionary SelectedGVFBackwater
		{
			get
			{
				return SelectedGVFBackwaterField.GetValues();
			}
		}
		
		/// <summary>
		/// Reads through SelectedGVFMethodField, the last field property declared in this class.
		/// </summary>
		public IDictionary SelectedGVFMethod
		{
			get
			{
				return SelectedGVFMethodField.GetValues();
			}
		}
		#endregion
		
	}
}
