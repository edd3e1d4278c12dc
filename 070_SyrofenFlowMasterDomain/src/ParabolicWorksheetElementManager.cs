/*
 * Gives worksheet code typed access to the stored values of parabolic worksheet elements, on top
 * of the general worksheet element manager. Each value is reached through an IEditField that is
 * looked up by a string key through SupportElementField on first use and then cached in a private
 * field. Copy first runs the base copy and then moves each of these fields from the source ID to
 * the destination ID. The dictionary accessors further down wrap GetValues on the same cached
 * fields, and NewModelingElement builds ParabolicWorksheetElement objects that share this manager
 * and the data broker it was given.
 */
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;


namespace Syrofen.FlowMaster.Domain
{
	/// <summary>
	/// Adds 32 lazily resolved edit fields to the base manager, plus dictionary accessors for most
	/// of them; it keeps no state beyond those cached field references.
	/// </summary>
	public class ParabolicWorksheetElementManager : WorksheetElementManager
	{
		/// <summary>
		/// Both arguments go straight to the base constructor, which must accept them before any
		/// field lookup can work, because every getter here resolves through the inherited
		/// SupportElementField.
		/// </summary>
		public ParabolicWorksheetElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker)
			: base(domainDataSet, supportElementManagerDataBroker)
		{
			// Runs after the base constructor has finished; the method body is empty, so fields
			// are still resolved only when their getter is first read.
			AssignFields();
		}

		/// <summary>
		/// Copies one element's values onto another element held by this manager, with each field
		/// transferred by SetValue on the destination ID using GetValue from the source ID.
		/// </summary>
		public override void Copy(int destinationID, int sourceID)
		{
			// The base copy runs before any field below, so these assignments run last; if the
			// base copy also writes one of these fields, the value taken from the source here is
			// the one that remains.
			base.Copy(destinationID, sourceID);
			// Each line reads the source value and writes it at once, one field at a time, so no
			// field depends on another being copied first; a new field added to this class must
			// also get a line here or it will not be copied.
			ConstructedDepthField.SetValue(destinationID, ConstructedDepthField.GetValue(sourceID));
			ConstructedTopWidthField.SetValue(destinationID, ConstructedTopWidthField.GetValue(sourceID));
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
			LengthField.SetValue(destinationID, LengthField.GetValue(sourceID));
			NumberOfStepsField.SetValue(destinationID, NumberOfStepsField.GetValue(sourceID));
			ProfileDescriptionField.SetValue(destinationID, ProfileDescriptionField.GetValue(sourceID));
			ProfileHeadlossField.SetValue(destinationID, ProfileHeadlossField.GetValue(sourceID));
			ReynoldsNumberField.SetValue(destinationID, ReynoldsNumberField.GetValue(sourceID));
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


		/// <summary>
		/// Null until RoughnessCoefficientField is first read; every field declared below follows
		/// the same cache pattern.
		/// </summary>
		IEditField m_roughnesscoefficient = null;
		/// <summary>
		/// Resolves the field by key on first read and returns the cached reference after that.
		/// </summary>
		public IEditField RoughnessCoefficientField
		{
			get
			{
				if (m_roughnesscoefficient == null)
				{
					// The explicit cast throws InvalidCastException if the lookup returns an
					// object that does not implement IEditField; a null result passes the cast,
					// stays cached as null, and the lookup is repeated on the next read.
					m_roughnesscoefficient = (IEditField)SupportElementField("RoughnessCoefficient");
				}
				return m_roughnesscoefficient;
			}
		}

		IEditField m_roughnessheight = null;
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

		IEditField m_slope = null;
		/// <summary>
		/// The lookup key "ChannelSlope" differs from the property name, so a search by key will
		/// not find this property under "Slope".
		/// </summary>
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

		IEditField m_depth = null;
		/// <summary>
		/// Looked up under the key "NormalDepth", not "Depth"; the Depth() accessor and Copy both
		/// go through this property.
		/// </summary>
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

		IEditField m_constructedDepth = null;
		public IEditField ConstructedDepthField
		{
			get
			{
				if (m_constructedDepth == null)
				{
					m_constructedDepth = (IEditField)SupportElementField("ConstructedDepth");
				}
				return m_constructedDepth;
			}
		}

		IEditField m_discharge = null;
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

		IEditField m_flowarea = null;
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

		IEditField m_wettedperimeter = null;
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

		IEditField m_hydraulicRadius = null;
		/// <summary>
		/// Resolved like the other fields and copied in Copy, but no dictionary accessor for it is
		/// declared in this class, so callers use GetValues on the field itself.
		/// </summary>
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

		IEditField m_topwidth = null;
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

		IEditField m_constructedTopwidth = null;
		public IEditField ConstructedTopWidthField
		{
			get
			{
				if (m_constructedTopwidth == null)
				{
					m_constructedTopwidth = (IEditField)SupportElementField("ConstructedTopWidth");
				}
				return m_constructedTopwidth;
			}
		}

		IEditField m_criticaldepth = null;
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

		IEditField m_criticalslope = null;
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

		IEditField m_velocity = null;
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

		IEditField m_velocityhead = null;
		/// <summary>
		/// As with HydraulicRadiusField, there is no dictionary wrapper here; VelocityHeadField is
		/// the only way to reach these values through this class.
		/// </summary>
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

		IEditField m_specificenergy = null;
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

		IEditField m_froudenumber = null;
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

		IEditField m_flowtype = null;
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

		IEditField m_kinematicviscosity = null;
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

		IEditField m_frictionfactor = null;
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

		IEditField m_reynoldsnumber = null;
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

		IEditField m_selectedfrictionmethod = null;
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

		IEditField m_downstreamdepth = null;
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

		IEditField m_upstreamdepth = null;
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

		IEditField m_length = null;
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

		IEditField m_numberofsteps = null;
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

		IEditField m_profiledescription = null;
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

		IEditField m_profileheadloss = null;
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

		IEditField m_downstreamvelocity = null;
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

		IEditField m_upstreamvelocity = null;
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

		IEditField m_selectedgvfbackwater = null;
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

		IEditField m_selectedgvfmethod = null;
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


		/// <summary>
		/// These accessors are methods; each call resolves the field if needed and then calls
		/// GetValues again, so callers get the dictionary in whatever form the field returns and
		/// not a copy made here.
		/// </summary>
		public IDictionary RoughnessCoefficient()
		{
			return RoughnessCoefficientField.GetValues();
		}

		public IDictionary RoughnessHeight()
		{
			return RoughnessHeightField.GetValues();
		}

		public IDictionary Slope()
		{
			return SlopeField.GetValues();
		}

		public IDictionary Depth()
		{
			return DepthField.GetValues();
		}

		public IDictionary ConstructedDepth()
		{
			return ConstructedDepthField.GetValues();
		}

		/// <summary>
		/// Goes through DischargeField, so the first call also triggers the key lookup for
		/// "Discharge".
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

		public IDictionary ConstructedTopWidth()
		{
			return ConstructedTopWidthField.GetValues();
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

		/// <summary>
		/// Returns the raw values behind FlowTypeField; any interpretation of them is left to the
		/// caller.
		/// </summary>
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
		/// Returns what is stored for the selected friction method; this class does not check those
		/// values against the friction factor or roughness fields.
		/// </summary>
		public IDictionary SelectedFrictionMethod()
		{
			return SelectedFrictionMethodField.GetValues();
		}

		/// <summary>
		/// From here on the accessors are read-only properties rather than methods, so callers read
		/// them without parentheses; each read still calls GetValues on the field again.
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

		public IDictionary Length
		{
			get
			{
				return LengthField.GetValues();
			}
		}

		/// <summary>
		/// Same pattern: the first read resolves the "NumberOfSteps" field, and later reads reuse
		/// the cached reference.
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

		/// <summary>
		/// Together with SelectedGVFMethod below, exposes the stored GVF selections through the
		/// same lazy field lookup as the other properties.
		/// </summary>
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

		/// <summary>
		/// Called by the base manager to create the element object for an ID; the new element gets
		/// this manager and the inherited data broker, so it reads its values through the same
		/// fields declared here.
		/// </summary>
		protected override IModelingElement NewModelingElement(int aid)
		{
			return new ParabolicWorksheetElement(aid, this, SupportElementManagerDataBroker);
		}

		/// <summary>
		/// Called once from the constructor and does nothing; fields are resolved only through
		/// their getters.
		/// </summary>
		private void AssignFields()
		{
		}
	}
}
