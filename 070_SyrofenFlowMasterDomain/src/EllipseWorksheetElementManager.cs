/*
 * Manages per-element data for ellipse worksheets through one edit field per stored attribute.
 * Each field is looked up by a string key with the inherited SupportElementField, cast to
 * IEditField, and cached the first time its property is read. The constructor passes the data set
 * and broker to the base class. NewModelingElement builds each EllipseWorksheetElement with this
 * manager and the same broker. Copy lets the base class copy its own part, then moves every
 * ellipse field value from the source ID to the destination ID, and the accessor region returns a
 * field's whole value set through GetValues.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain.DataObjects;
using System.Collections;

namespace Syrofen.FlowMaster.Domain
{
	/// <summary>
	/// Adds the ellipse-specific field keys, the element factory and the extended copy to the
	/// lookup and copy logic inherited from WorksheetElementManager.
	/// </summary>
	public  class EllipseWorksheetElementManager : WorksheetElementManager
	{	
		/// <summary>
		/// Cached handles, one for each property below. Each starts null and is set only by its
		/// property's getter on first read, so code in this class should use the properties rather
		/// than these fields, which may still be null.
		/// </summary>
		private IEditField m_roughnesscoefficient;
		private IEditField m_roughnessheight;
		private IEditField m_slope;
		private IEditField m_depth;
		private IEditField m_rise;
		private IEditField m_discharge;
		private IEditField m_maxDischarge;
		private IEditField m_flowarea;
		private IEditField m_wettedperimeter;
		private IEditField m_hydraulicRadius;
		private IEditField m_topwidth;
		private IEditField m_criticaldepth;
		private IEditField m_criticalslope;
		private IEditField m_velocity;
		private IEditField m_velocityhead;
		private IEditField m_specificenergy;
		private IEditField m_slopeFull;
		private IEditField m_dischargeFull;
		private IEditField m_percentFull;
		private IEditField m_span;
		private IEditField m_froudenumber;
		private IEditField m_flowtype;
		private IEditField m_kinematicviscosity;
		private IEditField m_frictionfactor;
		private IEditField m_reynoldsnumber;
		private IEditField m_selectedfrictionmethod;
		private IEditField m_downstreamdepth;
		private IEditField m_upstreamdepth;
		private IEditField m_length;
		private IEditField m_numberofsteps;
		private IEditField m_profiledescription;
		private IEditField m_profileheadloss;
		private IEditField m_averageenddepthoverrise;
		private IEditField m_normaldepthoverrise;
		private IEditField m_downstreamvelocity;
		private IEditField m_upstreamvelocity;
		private IEditField m_selectedgvfbackwater;
		private IEditField m_selectedgvfmethod;
		private IEditField m_normaldepthconjugate;

		/// <summary>
		/// The base constructor runs first and then AssignFields, which does nothing here. So no
		/// field key is resolved when the manager is built, and a wrong key only shows up when its
		/// property is first read.
		/// </summary>
		public EllipseWorksheetElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker) : base(domainDataSet, supportElementManagerDataBroker) 
		{
			AssignFields();
		}

		/// <summary>
		/// Copies one element's state onto another by integer ID. For Copy(7, 3), the base class
		/// first copies its own values from element 3 to element 7. Each line below then reads the
		/// source value with GetValue(3) and writes it with SetValue(7, ...). All 39 cached field
		/// properties appear once, so a new field property needs a line here too or this method
		/// will not copy it.
		/// </summary>
		public override void Copy(int destinationID, int sourceID)
		{
			// The base class's values are copied before the ellipse-specific ones that follow.
			base.Copy(destinationID,sourceID);
		
			// Each property read here may do the first lookup of its field, so the first Copy on a
			// new manager can also resolve all 39 handles.
			AverageEndDepthOverRiseField.SetValue(destinationID, AverageEndDepthOverRiseField.GetValue(sourceID));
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
			KinematicViscosityField.SetValue(destinationID, KinematicViscosityField.GetValue(sourceID));
			LengthField.SetValue(destinationID, LengthField.GetValue(sourceID));
			MaxDischargeField.SetValue(destinationID, MaxDischargeField.GetValue(sourceID));
			NormalDepthOverRiseField.SetValue(destinationID, NormalDepthOverRiseField.GetValue(sourceID));
			NumberOfStepsField.SetValue(destinationID, NumberOfStepsField.GetValue(sourceID));
			NormalDepthConjugateField.SetValue(destinationID, NormalDepthConjugateField.GetValue(sourceID));
			PercentFullField.SetValue(destinationID, PercentFullField.GetValue(sourceID));
			ProfileDescriptionField.SetValue(destinationID, ProfileDescriptionField.GetValue(sourceID));
			ProfileHeadlossField.SetValue(destinationID, ProfileHeadlossField.GetValue(sourceID));
			ReynoldsNumberField.SetValue(destinationID, ReynoldsNumberField.GetValue(sourceID));
			RiseField.SetValue(destinationID, RiseField.GetValue(sourceID));
			RoughnessCoefficientField.SetValue(destinationID, RoughnessCoefficientField.GetValue(sourceID));
			RoughnessHeightField.SetValue(destinationID, RoughnessHeightField.GetValue(sourceID));
			SelectedFrictionMethodField.SetValue(destinationID, SelectedFrictionMethodField.GetValue(sourceID));
			SelectedGVFBackwaterField.SetValue(destinationID, SelectedGVFBackwaterField.GetValue(sourceID));
			SelectedGVFMethodField.SetValue(destinationID, SelectedGVFMethodField.GetValue(sourceID));
			SlopeField.SetValue(destinationID, SlopeField.GetValue(sourceID));
			SlopeFullField.SetValue(destinationID, SlopeFullField.GetValue(sourceID));
			SpanField.SetValue(destinationID, SpanField.GetValue(sourceID));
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
		/// Override of the base factory hook. It builds the element object for ID aid and gives it
		/// a reference back to this manager and the broker held by the base class.
		/// </summary>
		protected override IModelingElement NewModelingElement(int aid)
		{
            return new EllipseWorksheetElement(aid, this, this.SupportElementManagerDataBroker);
		}

		/// <summary>
		/// Empty, so no handle is created up front. Each property getter below resolves its own
		/// handle on demand, so this call does no lookup and cannot fail on a missing key.
		/// </summary>
		void AssignFields()
		{
		} 


		/// <summary>
		/// All the properties below follow this lazy pattern: if the cached handle is null, look it
		/// up by its key and cast it, otherwise return the cached one. The explicit cast throws
		/// InvalidCastException if the lookup returns another type. If the lookup returns null, the
		/// cache stays null and the lookup runs again on the next read.
		/// </summary>
		public IEditField RoughnessCoefficientField
		{
			get
			{
				if (m_roughnesscoefficient == null)
				{
					m_roughnesscoefficient = (IEditField)(SupportElementField("RoughnessCoefficient")) ;
				}
				return m_roughnesscoefficient;
			}
		}
		public IEditField RoughnessHeightField
		{
			get
			{
				if (m_roughnessheight == null)
				{
					m_roughnessheight = (IEditField)(SupportElementField("RoughnessHeight")) ;
				}
				return m_roughnessheight;
			}
		}
		/// <summary>
		/// The property name and key differ here: SlopeField resolves the key ChannelSlope, so a
		/// search for a Slope key will not find this field.
		/// </summary>
		public IEditField SlopeField
		{
			get
			{
				if (m_slope == null)
				{
					m_slope = (IEditField)(SupportElementField("ChannelSlope")) ;
				}
				return m_slope;
			}
		}
		/// <summary>
		/// DepthField resolves the key NormalDepth, not Depth. Upstream and downstream depths are
		/// kept in their own fields further down.
		/// </summary>
		public IEditField DepthField
		{
			get
			{
				if (m_depth == null)
				{
					m_depth = (IEditField)(SupportElementField("NormalDepth")) ;
				}
				return m_depth;
			}
		}
		/// <summary>
		/// Apart from SlopeField and DepthField, every property's key is its own name without the
		/// Field suffix, as with Rise here.
		/// </summary>
		public IEditField RiseField
		{
			get
			{
				if (m_rise == null)
				{
					m_rise = (IEditField)(SupportElementField("Rise")) ;
				}
				return m_rise;
			}
		}
		public IEditField DischargeField
		{
			get
			{
				if (m_discharge == null)
				{
					m_discharge = (IEditField)(SupportElementField("Discharge")) ;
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
					m_flowarea = (IEditField)(SupportElementField("FlowArea")) ;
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
					m_wettedperimeter = (IEditField)(SupportElementField("WettedPerimeter")) ;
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
					m_hydraulicRadius = (IEditField)(SupportElementField("HydraulicRadius"));
				}
				return m_hydraulicRadius;
			}
		}
		public IEditField TopWidthField
		{
			get
			{
				if (m_topwidth == null)
				{
					m_topwidth = (IEditField)(SupportElementField("TopWidth")) ;
				}
				return m_topwidth;
			}
		}
		public IEditField CriticalDepthField
		{
			get
			{
				if (m_criticaldepth == null)
				{
					m_criticaldepth = (IEditField)(SupportElementField("CriticalDepth")) ;
				}
				return m_criticaldepth;
			}
		}
		public IEditField CriticalSlopeField
		{
			get
			{
				if (m_criticalslope == null)
				{
					m_criticalslope = (IEditField)(SupportElementField("CriticalSlope")) ;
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
					m_velocity = (IEditField)(SupportElementField("Velocity")) ;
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
					m_velocityhead = (IEditField)(SupportElementField("VelocityHead")) ;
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
					m_specificenergy = (IEditField)(SupportElementField("SpecificEnergy")) ;
				}
				return m_specificenergy;
			}
		}
		public IEditField SlopeFullField
		{
			get
			{
				if (m_slopeFull == null)
				{
					m_slopeFull = (IEditField)(SupportElementField("SlopeFull")) ;
				}
				return m_slopeFull;
			}
		}
		/// <summary>
		/// NormalDepthConjugate is declared last among the fields but is placed here among the
		/// properties. Where it sits in the class does not matter, since each getter only touches
		/// its own cache field.
		/// </summary>
		public IEditField NormalDepthConjugateField
		{
			get
			{
				if (m_normaldepthconjugate == null)
				{
					m_normaldepthconjugate = (IEditField)(SupportElementField("NormalDepthConjugate")) ;
				}
				return m_normaldepthconjugate;
			}
		}
		public IEditField DischargeFullField
		{
			get
			{
				if (m_dischargeFull == null)
				{
					m_dischargeFull = (IEditField)(SupportElementField("DischargeFull")) ;
				}
				return m_dischargeFull;
			}
		}
		public IEditField MaxDischargeField
		{
			get
			{
				if (m_maxDischarge == null)
				{
					m_maxDischarge = (IEditField)(SupportElementField("MaxDischarge"));
				}
				return m_maxDischarge;
			}
		}
		public IEditField PercentFullField
		{
			get
			{
				if (m_percentFull == null)
				{
					m_percentFull = (IEditField)(SupportElementField("PercentFull")) ;
				}
				return m_percentFull;
			}
		}
		public IEditField SpanField
		{
			get
			{
				if (m_span == null)
				{
					m_span = (IEditField)(SupportElementField("Span")) ;
				}
				return m_span;
			}
		}
		public IEditField FroudeNumberField
		{
			get
			{
				if (m_froudenumber == null)
				{
					m_froudenumber = (IEditField)(SupportElementField("FroudeNumber")) ;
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
					m_flowtype = (IEditField)(SupportElementField("FlowType")) ;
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
					m_kinematicviscosity = (IEditField)(SupportElementField("KinematicViscosity")) ;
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
					m_frictionfactor = (IEditField)(SupportElementField("FrictionFactor")) ;
				}
				return m_frictionfactor;
			}
		}
		public IEditField ReynoldsNumberField
		{
			get
			{
				if (m_reynoldsnumber == null)
				{
					m_reynoldsnumber = (IEditField)(SupportElementField("ReynoldsNumber")) ;
				}
				return m_reynoldsnumber;
			}
		}
		public IEditField SelectedFrictionMethodField
		{
			get
			{
				if (m_selectedfrictionmethod == null)
				{
					m_selectedfrictionmethod = (IEditField)(SupportElementField("SelectedFrictionMethod"));
				}
				return m_selectedfrictionmethod;
			}
		}
		public IEditField DownstreamDepthField
		{
			get
			{
				if (m_downstreamdepth == null)
				{
					m_downstreamdepth = (IEditField)(SupportElementField("DownstreamDepth")) ;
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
					m_upstreamdepth = (IEditField)(SupportElementField("UpstreamDepth")) ;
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
					m_length = (IEditField)(SupportElementField("Length")) ;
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
					m_numberofsteps = (IEditField)(SupportElementField("NumberOfSteps")) ;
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
					m_profiledescription = (IEditField)(SupportElementField("ProfileDescription")) ;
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
					m_profileheadloss = (IEditField)(SupportElementField("ProfileHeadloss")) ;
				}
				return m_profileheadloss;
			}
		}
		public IEditField AverageEndDepthOverRiseField
		{
			get
			{
				if (m_averageenddepthoverrise == null)
				{
					m_averageenddepthoverrise = (IEditField)(SupportElementField("AverageEndDepthOverRise"));
				}
				return m_averageenddepthoverrise;
			}
		}
		public IEditField NormalDepthOverRiseField
		{
			get
			{
				if (m_normaldepthoverrise == null)
				{
					m_normaldepthoverrise = (IEditField)(SupportElementField("NormalDepthOverRise"));
				}
				return m_normaldepthoverrise;
			}
		}
		public IEditField DownstreamVelocityField
		{
			get
			{
				if (m_downstreamvelocity == null)
				{
					m_downstreamvelocity = (IEditField)(SupportElementField("DownstreamVelocity"));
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
					m_upstreamvelocity = (IEditField)(SupportElementField("UpstreamVelocity"));
				}
				return m_upstreamvelocity;
			}
		}
		/// <summary>
		/// The two Selected GVF fields are resolved and copied exactly like the numeric ones. The
		/// getter only casts the field handle and never looks at the values the field holds.
		/// </summary>
		public IEditField SelectedGVFBackwaterField
		{
			get
			{
				if (m_selectedgvfbackwater == null)
				{
					m_selectedgvfbackwater = (IEditField)(SupportElementField("SelectedGVFBackwater"));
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
					m_selectedgvfmethod = (IEditField)(SupportElementField("SelectedGVFMethod"));
				}
				return m_selectedgvfmethod;
			}
		}
		
		#region Accessors
		/// <summary>
		/// Each member in this region returns GetValues from one field property, which resolves the
		/// field first if needed. Some are properties and some are methods with no parameters, so a
		/// caller must use whichever form is declared, even though both do the same work.
		/// </summary>
		public IDictionary NormalDepthConjugate
		{
			get{return NormalDepthConjugateField.GetValues();}
		}

		/// <summary>
		/// Unlike a GetValue(id) call, this fetches the field's entire value set in a single call.
		/// </summary>
		public IDictionary RoughnessCoefficient()
		{
			return RoughnessCoefficientField.GetValues();
		}

		public IDictionary RoughnessHeight()
		{
			return RoughnessHeightField.GetValues();
		}

		/// <summary>
		/// Returns the values stored under ChannelSlope, the key that SlopeField resolves.
		/// </summary>
		public IDictionary Slope()
		{
			return SlopeField.GetValues();
		}

		/// <summary>
		/// Returns the values stored under NormalDepth, following DepthField, not the upstream or
		/// downstream depths.
		/// </summary>
		public IDictionary Depth()
		{
			return DepthField.GetValues();
		}

		public IDictionary Rise()
		{
			return RiseField.GetValues();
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

		public IDictionary SlopeFull()
		{
			return SlopeFullField.GetValues();
		}

		public IDictionary DischargeFull()
		{
			return DischargeFullField.GetValues();
		}

		public IDictionary MaxDischarge()
		{
			return MaxDischargeField.GetValues();
		}

		public IDictionary PercentFull()
		{
			return PercentFullField.GetValues();
		}

		public IDictionary Span()
		{
			return SpanField.GetValues();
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

		/// <summary>
		/// From here on the accessors are properties rather than methods. DownstreamDepth and
		/// UpstreamDepth read their own keys, separate from the NormalDepth values returned by
		/// Depth().
		/// </summary>
		public IDictionary DownstreamDepth
		{
			get{return DownstreamDepthField.GetValues();}
		}

		public IDictionary UpstreamDepth
		{
			get{return UpstreamDepthField.GetValues();}
		}

		public IDictionary Length
		{
			get{return LengthField.GetValues();}
		}

		public IDictionary NumberOfSteps
		{
			get{return NumberOfStepsField.GetValues();}
		}

		public IDictionary ProfileDescription
		{
			get{return ProfileDescriptionField.GetValues();}
		}

		public IDictionary ProfileHeadloss
		{
			get{return ProfileHeadlossField.GetValues();}
		}

		public IDictionary AverageEndDepthOverRise
		{
			get{return AverageEndDepthOverRiseField.GetValues();}
		}

		public IDictionary NormalDepthOverRise
		{
			get{return NormalDepthOverRiseField.GetValues();}
		}

		public IDictionary DownstreamVelocity
		{
			get{return DownstreamVelocityField.GetValues();}
		}

		public IDictionary UpstreamVelocity
		{
			get{return UpstreamVelocityField.GetValues();}
		}

		public IDictionary SelectedGVFBackwater
		{
			get{return SelectedGVFBackwaterField.GetValues();}
		}

		/// <summary>
		/// Like the others, this accessor keeps no cache of its own, so each read calls GetValues
		/// again on the cached field handle.
		/// </summary>
		public IDictionary SelectedGVFMethod
		{
			get{return SelectedGVFMethodField.GetValues();}
		}

		#endregion
	}
}
