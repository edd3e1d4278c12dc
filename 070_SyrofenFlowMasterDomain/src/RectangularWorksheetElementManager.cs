/*
 * Manages the rectangular-channel worksheet elements: it builds each element object and gives
 * typed access to every value such an element stores. The values fall into three groups:
 * normal-depth inputs, hydraulic results, and standard-step profile values. Each value is an
 * IEditField, looked up by its name through SupportElementField the first time its property is
 * read and cached in a private field after that. The dictionary accessors simply return the
 * field's GetValues result. Copy relies on those same properties to copy all 31 cached fields from
 * one element id to another after the base copy runs.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Framework;
using Syrofen.Support.Support;

namespace Syrofen.FlowMaster.Domain
{
	public class RectangularWorksheetElementManager : WorksheetElementManager
	{
		
		/// <summary>
		/// The data set and broker go straight to the base manager, which must hold them before any
		/// field lookup or element creation can use them.
		/// </summary>
		public RectangularWorksheetElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker) : base(domainDataSet, supportElementManagerDataBroker)
		{
			// AssignFields has no statements, so every cached field starts as null and is resolved
			// only when its property is first read.
			AssignFields();
		}
		
		/// <summary>
		/// The base manager calls this factory for each element id. The new element receives this
		/// manager and the same broker, so it reads and writes its values through the fields
		/// declared here rather than through its own storage.
		/// </summary>
		protected override IModelingElement NewModelingElement(int aid)
		{
			// The aid argument is passed through unchanged as the element's identifier.
			return new RectangularWorksheetElement(aid, this, SupportElementManagerDataBroker);
		}
		
		private void AssignFields()
		{
		}
		
		/// <summary>
		/// These five hold the normal-depth input fields. Null means the lookup has not yet
		/// succeeded.
		/// </summary>
		private IEditField m_roughnesscoefficient, m_roughnessheight, m_slope, m_depth, m_bottomwidth;

		/// <summary>
		/// The discharge is kept on its own line but is cached and resolved the same way as the
		/// other inputs.
		/// </summary>
		private IEditField m_discharge;
		
		//Hydraulic
        private IEditField m_flowarea;

        /// <summary>
        /// The wetted perimeter, hydraulic radius and top width fields are resolved lazily like the
        /// rest; the hydraulic radius field has no dictionary accessor further down.
        /// </summary>
        private IEditField m_wettedperimeter;
        private IEditField m_hydraulicRadius;
        private IEditField m_topwidth;

        private IEditField m_criticaldepth;

        private IEditField m_criticalslope;

        private IEditField m_velocity;

        private IEditField m_velocityhead;

        private IEditField m_specificenergy;
        private IEditField m_froudenumber;

        private IEditField m_flowtype;

        /// <summary>
        /// The kinematic viscosity field is stored with the results group but is copied with all
        /// the others in Copy.
        /// </summary>
        private IEditField m_kinematicviscosity;

        private IEditField m_frictionfactor;

        private IEditField m_reynoldsnumber;
	
        /// <summary>
        /// This field holds the friction method choice, copied like the numeric fields in Copy.
        /// </summary>
        private IEditField m_selectedfrictionmethod;

		/// <summary>
		/// The same lazy lookup is used by every field property in this class. The first read
		/// resolves the field by name and casts it to IEditField, and later reads return the cached
		/// reference. If SupportElementField returns null, the cache stays null and the lookup runs
		/// again on the next read. If it returns an object that is not an IEditField, the cast
		/// throws InvalidCastException.
		/// </summary>
		public IEditField RoughnessCoefficientField
        {
			get
			{
				if ((m_roughnesscoefficient == null)) {
                    m_roughnesscoefficient = (IEditField)(SupportElementField("RoughnessCoefficient"));
                }
				return m_roughnesscoefficient;
			}
		}
		
		/// <summary>
		/// RoughnessHeight is reachable only through this property, since no dictionary accessor is
		/// declared for it.
		/// </summary>
		public IEditField RoughnessHeightField
        {
			get
			{
				if ((m_roughnessheight == null)) {
                    m_roughnessheight = (IEditField)(SupportElementField("RoughnessHeight"));
                }
				return m_roughnessheight;
			}
		}
		
		/// <summary>
		/// The property name differs from the stored name: SlopeField resolves "ChannelSlope", so
		/// searching for "Slope" will not find the underlying field.
		/// </summary>
		public IEditField SlopeField
        {
			get
			{
				if ((m_slope == null)) {
                    m_slope = (IEditField)(SupportElementField("ChannelSlope"));
                }
				return m_slope;
			}
		}

		/// <summary>
		/// DepthField resolves "NormalDepth", not "Depth". The property and the Depth() accessor
		/// therefore refer to the normal depth.
		/// </summary>
		public IEditField DepthField
        {
			get
			{
				if ((m_depth == null)) {
                    m_depth = (IEditField)(SupportElementField("NormalDepth"));
                }
				return m_depth;
			}
		}
		
		public IEditField BottomWidthField
        {
			get
			{
				if ((m_bottomwidth == null)) {
                    m_bottomwidth = (IEditField)(SupportElementField("BottomWidth"));
                }
				return m_bottomwidth;
			}
		}

        /// <summary>
        /// The cast here has no extra parentheses but behaves the same as in the other properties.
        /// </summary>
        public IEditField DischargeField
        {
			get
			{
				if ((m_discharge == null)) {
                    m_discharge = (IEditField)SupportElementField("Discharge");
                }
				return m_discharge;
			}
		}
		
		
		//Hydraulic Results
		
		public IEditField FlowAreaField
        {
			get
			{
				// The result fields below use the same resolve-once pattern. Each string must
				// match the stored field name exactly, or the lookup produces nothing usable.
				if ((m_flowarea == null)) {
                    m_flowarea = (IEditField)(SupportElementField("FlowArea"));
                }
				return m_flowarea;
			}
		}
		
 
		public IEditField WettedPerimeterField
        {
			get
			{
				if ((m_wettedperimeter == null)) {
                    m_wettedperimeter = (IEditField)(SupportElementField("WettedPerimeter"));
                }
				return m_wettedperimeter;
			}
		}
		
		public IEditField HydraulicRadiusField
        {
			get
			{
				if ((m_hydraulicRadius == null)) {
                    // The hydraulic radius field is used directly and in Copy; no dictionary
                    // accessor reads it.
                    m_hydraulicRadius = (IEditField)(SupportElementField("HydraulicRadius"));
                }
				return m_hydraulicRadius;
			}
		}
		
 
		public IEditField TopWidthField
        {
			get
			{
				if ((m_topwidth == null)) {
                    m_topwidth = (IEditField)(SupportElementField("TopWidth"));
                }
				return m_topwidth;
			}
		}
		
        
 
		public IEditField CriticalDepthField
        {
			get
			{
				if ((m_criticaldepth == null)) {
                    m_criticaldepth = (IEditField)(SupportElementField("CriticalDepth"));
                }
				return m_criticaldepth;
			}
		}
		
        
 
		public IEditField CriticalSlopeField
        {
			get
			{
				if ((m_criticalslope == null)) {
                    m_criticalslope = (IEditField)(SupportElementField("CriticalSlope"));
                }
				return m_criticalslope;
			}
		}
		
        
 
		public IEditField VelocityField
        {
			get
			{
				if ((m_velocity == null)) {
                    m_velocity = (IEditField)(SupportElementField("Velocity"));
                }
				return m_velocity;
			}
		}
		
        
 
		public IEditField VelocityHeadField
        {
			get
			{
				if ((m_velocityhead == null)) {
                    // VelocityHead, like RoughnessHeight and HydraulicRadius, is reached only
                    // through its Field property.
                    m_velocityhead = (IEditField)(SupportElementField("VelocityHead"));
                }
				return m_velocityhead;
			}
		}
		
        
 
		public IEditField SpecificEnergyField
        {
			get
			{
				if ((m_specificenergy == null)) {
                    m_specificenergy = (IEditField)(SupportElementField("SpecificEnergy"));
                }
				return m_specificenergy;
			}
		}
		
       
 
		public IEditField FroudeNumberField
        {
			get
			{
				if ((m_froudenumber == null)) {
                    m_froudenumber = (IEditField)(SupportElementField("FroudeNumber"));
                }
				return m_froudenumber;
			}
		}
		
        
 
		public IEditField FlowTypeField
        {
			get
			{
				if ((m_flowtype == null)) {
                    // The flow type is stored as a field value like the numeric results.
                    m_flowtype = (IEditField)(SupportElementField("FlowType"));
                }
				return m_flowtype;
			}
		}
		
        
 
		public IEditField KinematicViscosityField
        {
			get
			{
				if ((m_kinematicviscosity == null)) {
                    m_kinematicviscosity = (IEditField)(SupportElementField("KinematicViscosity"));
                }

				return m_kinematicviscosity;
			}
		}
		
        
 
		public IEditField FrictionFactorField
        {
			get
			{
				if ((m_frictionfactor == null)) {
                    m_frictionfactor = (IEditField)(SupportElementField("FrictionFactor"));
                }
				return m_frictionfactor;
			}
		}
		
       
 
		public IEditField ReynoldsNumberField
        {
			get
			{
				if ((m_reynoldsnumber == null)) {
                    m_reynoldsnumber = (IEditField)(SupportElementField("ReynoldsNumber"));
                }
				return m_reynoldsnumber;
			}
		}
		 
 
		public IEditField SelectedFrictionMethodField
        {
			get
			{
				if ((m_selectedfrictionmethod == null)) {
                    // The friction method selection is read and copied through the same IEditField
                    // interface as the numeric values.
                    m_selectedfrictionmethod = (IEditField)(SupportElementField("SelectedFrictionMethod"));
                }
				return m_selectedfrictionmethod;
			}
		}

        
		//NORMAL DEPTH
		public IDictionary Roughness()
        {
			// Only the roughness coefficient is returned here, never the roughness height. Each
			// call goes through the property, so it triggers the lookup on first use and calls
			// GetValues again every time.
			return RoughnessCoefficientField.GetValues();
        }
		
		public IDictionary Slope()
        {
            return SlopeField.GetValues();
        }

		public IDictionary Depth()
        {
            // This returns the values of the "NormalDepth" field, which DepthField resolves.
            return DepthField.GetValues();
        }

        public IDictionary BottomWidth()
        {
            return BottomWidthField.GetValues();
        }

        public IDictionary Discharge()
        {
            return DischargeField.GetValues();
        }

        //Hydraulics Results
        public IDictionary FlowArea()
        {
            // Each result accessor makes a new GetValues call on every invocation. The returned
            // dictionary holds whatever the field reports at that moment.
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
            // This accessor ends the method-style group. The standard-step values below are
            // exposed as properties instead.
            return SelectedFrictionMethodField.GetValues();
        }

		//standard step

		private IEditField m_downstreamdepth;

		/// <summary>
		/// These standard-step cache fields follow the same null-until-resolved rule as the fields
		/// above.
		/// </summary>
		private IEditField m_upstreamdepth;
		
		private IEditField m_length;

		private IEditField m_numberofsteps;
		
        private IEditField m_profiledescription;

		private IEditField m_profileheadloss;
		
		private IEditField m_downstreamvelocity;

		private IEditField m_upstreamvelocity;
		
		
		
		
		
		/// <summary>
		/// The GVF selection fields are declared beside their properties but are cached the same
		/// way.
		/// </summary>
		private IEditField m_selectedgvfbackwater;
		
		public IEditField SelectedGVFBackwaterField
        {
			get
			{
				if ((m_selectedgvfbackwater == null)) {
                    m_selectedgvfbackwater = (IEditField)(SupportElementField("SelectedGVFBackwater"));
                }
				return m_selectedgvfbackwater;
			}
		}
		
		private IEditField m_selectedgvfmethod;
		
		public IEditField SelectedGVFMethodField
        {
			get
			{
				if ((m_selectedgvfmethod == null)) {
                    m_selectedgvfmethod = (IEditField)(SupportElementField("SelectedGVFMethod"));
                }
				return m_selectedgvfmethod;
			}
		}
		
        /// <summary>
        /// Reading this property calls GetValues each time, so two reads may return different
        /// dictionaries if values change in between.
        /// </summary>
        public IDictionary DownstreamDepth
        {
            get { return DownstreamDepthField.GetValues(); }
        }

		/// <summary>
		/// The downstream depth is resolved under the name "DownstreamDepth" on first read.
		/// </summary>
		public IEditField DownstreamDepthField
        {
			get
			{
				if ((m_downstreamdepth == null)) {
                    m_downstreamdepth = (IEditField)(SupportElementField("DownstreamDepth"));
                }
				return m_downstreamdepth;
			}
		}
		
        public IDictionary UpstreamDepth
        {
            get { return UpstreamDepthField.GetValues(); }
        }

		public IEditField UpstreamDepthField
        {
			get
			{
				if ((m_upstreamdepth == null)) {
                    m_upstreamdepth = (IEditField)(SupportElementField("UpstreamDepth"));
                }
				return m_upstreamdepth;
			}
		}
		
        /// <summary>
        /// Length is a property that returns the field's dictionary, not a numeric length.
        /// </summary>
        public IDictionary Length
        {
            get { return LengthField.GetValues(); }
        }

		public IEditField LengthField
        {
			get
			{
				if ((m_length == null)) {
                    m_length = (IEditField)(SupportElementField("Length"));
                }
				return m_length;
			}
		}
		
        /// <summary>
        /// NumberOfSteps likewise returns the field's dictionary, not a count.
        /// </summary>
        public IDictionary NumberOfSteps
        {
            get { return NumberOfStepsField.GetValues(); }
        }

		public IEditField NumberOfStepsField
        {
			get
			{
				if ((m_numberofsteps == null)) {
                    m_numberofsteps = (IEditField)(SupportElementField("NumberOfSteps"));
                }
				return m_numberofsteps;
			}
		}

		/// <summary>
		/// Profile description values come back in the same dictionary form as the numeric fields.
		/// </summary>
		public IDictionary ProfileDescription
        {
			get {
                return ProfileDescriptionField.GetValues();
            }
		}

        public IEditField ProfileDescriptionField
        {
			get
			{
				if ((m_profiledescription == null)) {
                    m_profiledescription = (IEditField)(SupportElementField("ProfileDescription"));
                }
				return m_profiledescription;
			}
		}
		
        public IDictionary ProfileHeadloss
        {
            get { return ProfileHeadlossField.GetValues(); }
        }
		/// <summary>
		/// The profile headloss field is resolved under "ProfileHeadloss" and copied in Copy like
		/// the others.
		/// </summary>
		public IEditField ProfileHeadlossField
        {
			get
			{
				if ((m_profileheadloss == null)) {
                    m_profileheadloss = (IEditField)(SupportElementField("ProfileHeadloss"));
                }
				return m_profileheadloss;
			}
		}
		
        public IDictionary DownstreamVelocity
        {
            get { return DownstreamVelocityField.GetValues(); }
        }

		public IEditField DownstreamVelocityField
        {
			get
			{
				if ((m_downstreamvelocity == null)) {
                    m_downstreamvelocity = (IEditField)(SupportElementField("DownstreamVelocity"));
                }
				return m_downstreamvelocity;
			}
		}
        /// <summary>
        /// This property mirrors DownstreamVelocity for the upstream side.
        /// </summary>
        public IDictionary UpstreamVelocity
        {
            get { return UpstreamVelocityField.GetValues(); }
        }
		public IEditField UpstreamVelocityField
        {
			get
			{
				if ((m_upstreamvelocity == null)) {
                    m_upstreamvelocity = (IEditField)(SupportElementField("UpstreamVelocity"));
                }
				return m_upstreamvelocity;
			}
		}
		
        /// <summary>
        /// These two selection properties end the accessors. Each one re-reads its field's values
        /// on every access.
        /// </summary>
        public IDictionary SelectedGVFBackwater
        {
            get { return SelectedGVFBackwaterField.GetValues(); }
        }
        public IDictionary SelectedGVFMethod
        {
            get {return SelectedGVFMethodField.GetValues(); }
        }

        /// <summary>
        /// Copy reads each value at sourceID and writes it to destinationID. It moves input values
        /// and computed results alike, so the destination holds the same results as the source
        /// without any recalculation.
        /// </summary>
        public override void Copy(int destinationID, int sourceID)
        {
            // The base copy runs first. Any value it sets for one of these same fields is then
            // overwritten by the lines below.
            base.Copy(destinationID, sourceID);

            // Reading each property here resolves its field if it is still uncached. Each line
            // reads from the source before writing the destination, so the order of the lines does
            // not change the outcome when the two ids differ.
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
            // HydraulicRadius falls outside the alphabetical order of the lines above but is still
            // copied, so all 31 cached fields are carried over.
            HydraulicRadiusField.SetValue(destinationID, HydraulicRadiusField.GetValue(sourceID));
        }
    }
}
