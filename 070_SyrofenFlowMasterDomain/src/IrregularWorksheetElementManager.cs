  /*
   * Manages irregular worksheet elements by exposing named support-element fields. Each field is
   * looked up through SupportElementField on first use and then kept in a private member. The
   * dictionary accessors near the end call GetValues on those cached handles, so they all go
   * through the same lazy lookup. Copy lets the base manager copy its own data first. It then
   * moves each hydraulic value from the source ID to the destination ID, and carries the section
   * and segment definitions across through the element objects. NewModelingElement creates the
   * elements, each tied to this manager and to the broker passed to the constructor.
   */
  using System.Collections;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.FlowMaster.Domain
{
	/// <summary>
	/// Adds field handles for the section and segment definitions, for hydraulic results and for
	/// method selections on top of the base worksheet manager. It also adds per-field value
	/// dictionaries and a copy that covers all of them.
	/// </summary>
	public class IrregularWorksheetElementManager : WorksheetElementManager
	{
			
		#region Construction

		/// <summary>
		/// Both arguments go straight to the base constructor. The broker later comes back as
		/// SupportElementManagerDataBroker and is handed to each new element in NewModelingElement.
		/// </summary>
		public IrregularWorksheetElementManager( IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker ) : base( domainDataSet, supportElementManagerDataBroker )
		{
			AssignFields();
		}
   
    		
		#endregion

		#region Copy Methods

		/// <summary>
		/// Copies one element's data onto another by ID. Each field listed here is read at sourceID
		/// with GetValue and written at destinationID with SetValue. A field added to this manager
		/// is not copied unless a matching line is added here.
		/// </summary>
		override public void Copy( int destinationID, int sourceID )
		{
			// The base copy runs before any field of this class is written, so the values set
			// below are the last ones written for these fields.
			base.Copy( destinationID, sourceID );

			// Values pass through unchanged: nothing in this method converts, checks or validates
			// them, so the destination ends up holding whatever the source holds, including empty
			// values.
			CriticalDepthField.SetValue( destinationID, CriticalDepthField.GetValue( sourceID ) );
			CriticalSlopeField.SetValue( destinationID, CriticalSlopeField.GetValue( sourceID ) );
			DepthField.SetValue( destinationID, DepthField.GetValue( sourceID ) );

			DischargeField.SetValue( destinationID, DischargeField.GetValue( sourceID ) );
			DownstreamDepthField.SetValue( destinationID, DownstreamDepthField.GetValue( sourceID ) );
			DownstreamVelocityField.SetValue( destinationID, DownstreamVelocityField.GetValue( sourceID ) );
			ElevationField.SetValue( destinationID, ElevationField.GetValue( sourceID ) );
			ElevationRangeField.SetValue( destinationID, ElevationRangeField.GetValue( sourceID ) );
			MinimumElevationField.SetValue( destinationID, MinimumElevationField.GetValue( sourceID ) );
			MaximumElevationField.SetValue( destinationID, MaximumElevationField.GetValue( sourceID ) );
			FlowAreaField.SetValue( destinationID, FlowAreaField.GetValue( sourceID ) );
			      
			// FlowType is copied as a raw value like the numeric results, so the destination shows
			// the same flow type without any recomputation.
			FlowTypeField.SetValue( destinationID, FlowTypeField.GetValue( sourceID ) );

			FrictionFactorField.SetValue( destinationID, FrictionFactorField.GetValue( sourceID ) );
			FroudeNumberField.SetValue( destinationID, FroudeNumberField.GetValue( sourceID ) );

			IsClosedChannelField.SetValue( destinationID, IsClosedChannelField.GetValue( sourceID ) );
			IsOpenChannelField.SetValue( destinationID, IsOpenChannelField.GetValue( sourceID ) );

			KinematicViscosityField.SetValue( destinationID, KinematicViscosityField.GetValue( sourceID ) );
			LengthField.SetValue( destinationID, LengthField.GetValue( sourceID ) );

			// NumberOfSteps and the profile fields are copied with the same GetValue/SetValue pair
			// as the depth and velocity results.
			NumberOfStepsField.SetValue( destinationID, NumberOfStepsField.GetValue( sourceID ) );

			ProfileDescriptionField.SetValue( destinationID, ProfileDescriptionField.GetValue( sourceID ) );
			ProfileHeadlossField.SetValue( destinationID, ProfileHeadlossField.GetValue( sourceID ) );
			ReynoldsNumberField.SetValue( destinationID, ReynoldsNumberField.GetValue( sourceID ) );
			RoughnessCoefficientField.SetValue( destinationID, RoughnessCoefficientField.GetValue( sourceID ) );
			RoughnessHeightField.SetValue( destinationID, RoughnessHeightField.GetValue( sourceID ) );

			// Sections and segments go through the element objects rather than
			// SectionDefinitionsField and SegmentDefinitionsField. The explicit cast throws
			// InvalidCastException if an ID resolves to another element type. If Element returns
			// null, the cast gives null and the assignment below throws NullReferenceException.
			var source = ( IrregularWorksheetElement )Element( sourceID );
			var destination = ( IrregularWorksheetElement )Element( destinationID );
			// The assignments use the element's own property setters, so how the definitions are
			// stored is decided by IrregularWorksheetElement, not by this manager.
			destination.SectionDefinitions = source.SectionDefinitions;
			destination.SegmentDefinitions = source.SegmentDefinitions;

			// The method selections are copied like the hydraulic values. The destination
			// therefore keeps the same friction, weighted-roughness and GVF choices as the source.
			SelectedClosedChannelWeightedRoughnessMethodField.SetValue( destinationID, SelectedClosedChannelWeightedRoughnessMethodField.GetValue( sourceID ) );
			SelectedFrictionMethodField.SetValue( destinationID, SelectedFrictionMethodField.GetValue( sourceID ) );
			SelectedGVFBackwaterField.SetValue( destinationID, SelectedGVFBackwaterField.GetValue( sourceID ) );
			SelectedGVFMethodField.SetValue( destinationID, SelectedGVFMethodField.GetValue( sourceID ) );
			SelectedOpenChannelWeightedRoughnessMethodField.SetValue( destinationID, SelectedOpenChannelWeightedRoughnessMethodField.GetValue( sourceID ) );

			// SlopeField is backed by the support field named ChannelSlope, so this line copies
			// that field's value.
			SlopeField.SetValue( destinationID, SlopeField.GetValue( sourceID ) );
			SpecificEnergyField.SetValue( destinationID, SpecificEnergyField.GetValue( sourceID ) );
			TopWidthField.SetValue( destinationID, TopWidthField.GetValue( sourceID ) );
			UpstreamDepthField.SetValue( destinationID, UpstreamDepthField.GetValue( sourceID ) );
			UpstreamVelocityField.SetValue( destinationID, UpstreamVelocityField.GetValue( sourceID ) );
			VelocityField.SetValue( destinationID, VelocityField.GetValue( sourceID ) );
			VelocityHeadField.SetValue( destinationID, VelocityHeadField.GetValue( sourceID ) );
			WettedPerimeterField.SetValue( destinationID, WettedPerimeterField.GetValue( sourceID ) );
			HydraulicRadiusField.SetValue( destinationID, HydraulicRadiusField.GetValue( sourceID ) );

		}

		#endregion

		/// <summary>
		/// Overrides the base creation hook. Each new IrregularWorksheetElement gets its ID, this
		/// manager and the broker, and it is such an object that Copy expects when it casts the
		/// result of Element.
		/// </summary>
		override protected IModelingElement NewModelingElement( int aid )
			{
			return new IrregularWorksheetElement( aid, this, SupportElementManagerDataBroker );
		}
		
		private void AssignFields()
		{
		}

		/// <summary>
		/// Lazy field handle. The first read looks up the support field named SegmentDefinitions
		/// and keeps it in m_segmentDefinitions, and later reads return the cached handle. If the
		/// lookup yields null, the member stays null and the lookup repeats on the next read. A
		/// non-null result that is not an IEditField makes the cast throw InvalidCastException.
		/// </summary>
		public IEditField SegmentDefinitionsField
		{
			get
			{
				if( m_segmentDefinitions == null )
				{
					m_segmentDefinitions = ( IEditField )SupportElementField( "SegmentDefinitions" );
				}
				return m_segmentDefinitions;
			}
		}

		/// <summary>
		/// Same lazy pattern as SegmentDefinitionsField, keyed by the name SectionDefinitions and
		/// cached in m_sectionDefinitions.
		/// </summary>
		public IEditField SectionDefinitionsField
		{
			get
			{
				if( m_sectionDefinitions == null )
				{
					m_sectionDefinitions = ( IEditField )SupportElementField( "SectionDefinitions" );
				}
				return m_sectionDefinitions;
			}
		}

		/// <summary>
		/// The lookup names in the properties below are passed as string literals. A renamed
		/// support field only shows up at run time, when the lookup or the cast fails.
		/// </summary>
		public IEditField RoughnessCoefficientField
		{
			get
			{
				if( m_roughnesscoefficient == null )
				{
					m_roughnesscoefficient = ( IEditField )SupportElementField( "RoughnessCoefficient" );
				}
				return m_roughnesscoefficient;
			}
		}

		public IEditField RoughnessHeightField
		{
			get
			{
				if( m_roughnessheight == null )
				{
					m_roughnessheight = ( IEditField )SupportElementField( "RoughnessHeight" );
				}
				return m_roughnessheight;
			}
		}

		/// <summary>
		/// The lookup name ChannelSlope differs from the property name, so a search for a support
		/// field named Slope will not find what this handle reads.
		/// </summary>
		public IEditField SlopeField
		{
			get
			{
				if( m_slope == null )
				{
					m_slope = ( IEditField )SupportElementField( "ChannelSlope" );
				}
				return m_slope;
			}
		}

		public IEditField ElevationField
		{
			get
			{
				if( m_elevation == null )
				{
					m_elevation = ( IEditField )SupportElementField( "Elevation" );
				}
				return m_elevation;
			}
		}

		public IEditField DischargeField
		{
			get
			{
				if( m_discharge == null )
				{
					m_discharge = ( IEditField )SupportElementField( "Discharge" );
				}
				return m_discharge;
			}
		}

		public IEditField FlowAreaField
		{
			get
			{
				if( m_flowArea == null )
				{
					m_flowArea = ( IEditField )SupportElementField( "FlowArea" );
				}
				return m_flowArea;
			}
		}

		public IEditField WettedPerimeterField
		{
			get
			{
				if( m_wettedPerimeter == null )
				{
					m_wettedPerimeter = ( IEditField )SupportElementField( "WettedPerimeter" );
				}
				return m_wettedPerimeter;
			}
		}

		public IEditField HydraulicRadiusField
		{
			get
			{
				if( m_hydraulicRadius == null )
				{
					m_hydraulicRadius = ( IEditField )SupportElementField( "HydraulicRadius" );
				}
				return m_hydraulicRadius;
			}
		}

		public IEditField TopWidthField
		{
			get
			{
				if( m_topWidth == null )
				{
					m_topWidth = ( IEditField )SupportElementField( "TopWidth" );
				}
				return m_topWidth;
			}
		}

		/// <summary>
		/// DepthField is backed by the support field NormalDepth. Depth() and Copy both use this
		/// handle, so both read and write that field.
		/// </summary>
		public IEditField DepthField
		{
			get
			{
				if( m_depth == null )
				{
					m_depth = ( IEditField )SupportElementField( "NormalDepth" );
				}
				return m_depth;
			}
		}

		public IEditField CriticalDepthField
		{
			get
			{
				if( m_criticalDepth == null )
				{
					m_criticalDepth = ( IEditField )SupportElementField( "CriticalDepth" );
				}
				return m_criticalDepth;
			}
		}

		public IEditField CriticalSlopeField
		{
			get
			{
				if( m_criticalSlope == null )
				{
					m_criticalSlope = ( IEditField )SupportElementField( "CriticalSlope" );
				}
				return m_criticalSlope;
			}
		}

		public IEditField VelocityField
		{
			get
			{
				if( m_velocity == null )
				{
					m_velocity = ( IEditField )SupportElementField( "Velocity" );
				}
				return m_velocity;
			}
		}

		public IEditField VelocityHeadField
		{
			get
			{
				if( m_velocityHead == null )
				{
					m_velocityHead = ( IEditField )SupportElementField( "VelocityHead" );
				}
				return m_velocityHead;
			}
		}

		public IEditField KinematicViscosityField
		{
			get
			{
				if( m_kinematicViscosity == null )
				{
					m_kinematicViscosity = ( IEditField )SupportElementField( "KinematicViscosity" );
				}
				return m_kinematicViscosity;
			}
		}

		/// <summary>
		/// The computed quantities from here to ReynoldsNumberField follow the identical
		/// cache-on-first-read pattern. They differ only in lookup name and backing member.
		/// </summary>
		public IEditField SpecificEnergyField
		{
			get
			{
				if( m_specificEnergy == null )
				{
					m_specificEnergy = ( IEditField )SupportElementField( "SpecificEnergy" );
				}
				return m_specificEnergy;
			}
		}

		public IEditField FroudeNumberField
		{
			get
			{
				if( m_froudeNumber == null )
				{
					m_froudeNumber = ( IEditField )SupportElementField( "FroudeNumber" );
				}
				return m_froudeNumber;
			}
		}

		public IEditField FlowTypeField
		{
			get
			{
				if( m_flowType == null )
				{
					m_flowType = ( IEditField )SupportElementField( "FlowType" );
				}
				return m_flowType;
			}
		}

		public IEditField FrictionFactorField
		{
			get
			{
				if( m_frictionFactor == null )
				{
					m_frictionFactor = ( IEditField )SupportElementField( "FrictionFactor" );
				}
				return m_frictionFactor;
			}
		}

		public IEditField ReynoldsNumberField
		{
			get
			{
				if( m_reynoldsNumber == null )
				{
					m_reynoldsNumber = ( IEditField )SupportElementField( "ReynoldsNumber" );
				}
				return m_reynoldsNumber;
			}
		}

		/// <summary>
		/// The selection handles are looked up by their full names, for example
		/// SelectedOpenChannelWeightedRoughnessMethod. Their values are read and written like any
		/// other field.
		/// </summary>
		public IEditField SelectedFrictionMethodField
		{
			get
			{
				if( m_selectedfrictionmethod == null )
				{
					m_selectedfrictionmethod = ( IEditField )SupportElementField( "SelectedFrictionMethod" );
				}
				return m_selectedfrictionmethod;
			}
		}

		public IEditField SelectedOpenChannelWeightedRoughnessMethodField
		{
			get
			{
				if( m_selectedOpenChannelWeightedRoughnessMethod == null )
				{
					m_selectedOpenChannelWeightedRoughnessMethod = ( IEditField )SupportElementField( "SelectedOpenChannelWeightedRoughnessMethod" );
				}
				return m_selectedOpenChannelWeightedRoughnessMethod;
			}
		}

		public IEditField SelectedClosedChannelWeightedRoughnessMethodField
		{
			get
			{
				if( m_selectedClosedChannelWeightedRoughnessMethod == null )
				{
					m_selectedClosedChannelWeightedRoughnessMethod = ( IEditField )SupportElementField( "SelectedClosedChannelWeightedRoughnessMethod" );
				}
				return m_selectedClosedChannelWeightedRoughnessMethod;
			}
		}

		/// <summary>
		/// ElevationRange, MinimumElevation and MaximumElevation are three separate support fields
		/// with separate cached handles. Copy transfers each of them on its own line.
		/// </summary>
		public IEditField ElevationRangeField
		{
			get
			{
				if( m_elevationRange == null )
				{
					m_elevationRange = ( IEditField )SupportElementField( "ElevationRange" );
				}
				return m_elevationRange;
			}
		}

		public IEditField MinimumElevationField
		{
			get
			{
				if( m_minimumElevation == null )
				{
					m_minimumElevation = ( IEditField )SupportElementField( "MinimumElevation" );
				}
				return m_minimumElevation;
			}
		}

		public IEditField MaximumElevationField
		{
			get
			{
				if( m_maximumElevation == null )
				{
					m_maximumElevation = ( IEditField )SupportElementField( "MaximumElevation" );
				}
				return m_maximumElevation;
			}
		}

		public IEditField IsOpenChannelField
		{
			get
			{
				if( m_isOpenChannel == null )
				{
					m_isOpenChannel = ( IEditField )SupportElementField( "IsOpenChannel" );
				}
				return m_isOpenChannel;
			}
		}

		public IEditField IsClosedChannelField
		{
			get
			{
				if( m_isOpenChannel == null )
				{
					m_isOpenChannel = ( IEditField )SupportElementField( "IsOpenChannel" );
				}
				return m_isOpenChannel;
			}
		}

		/// <summary>
		/// The upstream and downstream handles below are used both by Copy and by the read-only
		/// dictionary properties at the end of the class.
		/// </summary>
		public IEditField DownstreamDepthField
		{
			get
			{
				if( m_downstreamdepth == null )
				{
					m_downstreamdepth = ( IEditField )SupportElementField( "DownstreamDepth" );
				}
				return m_downstreamdepth;
			}
		}

		public IEditField UpstreamDepthField
		{
			get
			{
				if( m_upstreamdepth == null )
				{
					m_upstreamdepth = ( IEditField )SupportElementField( "UpstreamDepth" );
				}
				return m_upstreamdepth;
			}
		}

		public IEditField LengthField
		{
			get
			{
				if( m_length == null )
				{
					m_length = ( IEditField )SupportElementField( "Length" );
				}
				return m_length;
			}
		}

		/// <summary>
		/// NumberOfStepsField is looked up under the name NumberOfSteps. Copy moves its value
		/// between elements like any other field.
		/// </summary>
		public IEditField NumberOfStepsField
		{
			get
			{
				if( m_numberofsteps == null )
				{
					m_numberofsteps = ( IEditField )SupportElementField( "NumberOfSteps" );
				}
				return m_numberofsteps;
			}
		}

		public IEditField ProfileDescriptionField
		{
			get
			{
				if( m_profiledescription == null )
				{
					m_profiledescription = ( IEditField )SupportElementField( "ProfileDescription" );
				}
				return m_profiledescription;
			}
		}

		public IEditField ProfileHeadlossField
		{
			get
			{
				if( m_profileheadloss == null )
				{
					m_profileheadloss = ( IEditField )SupportElementField( "ProfileHeadloss" );
				}
				return m_profileheadloss;
			}
		}

		public IEditField DownstreamVelocityField
		{
			get
			{
				if( m_downstreamvelocity == null )
				{
					m_downstreamvelocity = ( IEditField )SupportElementField( "DownstreamVelocity" );
				}
				return m_downstreamvelocity;
			}
		}

		public IEditField UpstreamVelocityField
		{
			get
			{
				if( m_upstreamvelocity == null )
				{
					m_upstreamvelocity = ( IEditField )SupportElementField( "UpstreamVelocity" );
				}
				return m_upstreamvelocity;
			}
		}

		/// <summary>
		/// The GVF handles are cached in m_selectedgvfbackwater and m_selectedgvfmethod and looked
		/// up under SelectedGVFBackwater and SelectedGVFMethod.
		/// </summary>
		public IEditField SelectedGVFBackwaterField
		{
			get
			{
				if( m_selectedgvfbackwater == null )
				{
					m_selectedgvfbackwater = ( IEditField )SupportElementField( "SelectedGVFBackwater" );
				}
				return m_selectedgvfbackwater;
			}
		}

		public IEditField SelectedGVFMethodField
		{
			get
			{
				if( m_selectedgvfmethod == null )
				{
					m_selectedgvfmethod = ( IEditField )SupportElementField( "SelectedGVFMethod" );
				}
				return m_selectedgvfmethod;
			}
		}

		/// <summary>
		/// Returns the dictionary that GetValues gives for the segment definitions field. The first
		/// call also triggers the lazy lookup of the field handle.
		/// </summary>
		public IDictionary SegmentDefinitions()
		{
			return SegmentDefinitionsField.GetValues();
		}

		public IDictionary SectionDefinitions()
		{
			return SectionDefinitionsField.GetValues();
		}

		/// <summary>
		/// Each method from here to IsOpenChannel calls GetValues again on every call. Callers that
		/// need a stable snapshot should keep the returned dictionary themselves.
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
		/// Slope() reads the ChannelSlope support field through SlopeField.
		/// </summary>
		public IDictionary Slope()
		{
			return SlopeField.GetValues();
		}

		public IDictionary Elevation()
		{
			return ElevationField.GetValues();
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

		/// <summary>
		/// Depth() reads the NormalDepth support field through DepthField.
		/// </summary>
		public IDictionary Depth()
		{
			return DepthField.GetValues();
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

		public IDictionary Velocityhead()
		{
			return VelocityHeadField.GetValues();
		}

		public IDictionary KinematicViscosity()
		{
			return KinematicViscosityField.GetValues();
		}

		public IDictionary SpecificEnergy()
		{
			return SpecificEnergyField.GetValues();
		}

		public IDictionary FroudeNumber()
		{
			return FroudeNumberField.GetValues();
		}

		public IDictionary FlowTypeEnergy()
		{
			return FlowTypeField.GetValues();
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

		public IDictionary SelectedOpenChannelWeightedRoughnessMethod()
		{
			return SelectedOpenChannelWeightedRoughnessMethodField.GetValues();
		}

		public IDictionary SelectedClosedChannelWeightedRoughnessMethod()
		{
			return SelectedClosedChannelWeightedRoughnessMethodField.GetValues();
		}

		public IDictionary ElevationRange()
		{
			return ElevationRangeField.GetValues();
		}

		public IDictionary MinimumElevation()
		{
			return MinimumElevationField.GetValues();
		}

		public IDictionary MaximumElevation()
		{
			return MaximumElevationField.GetValues();
		}

		public IDictionary IsOpenChannel()
		{
			return IsOpenChannelField.GetValues();
		}

		/// <summary>
		/// From here on the dictionaries are exposed as read-only properties rather than methods,
		/// so callers write DownstreamDepth, not DownstreamDepth(). Each read still calls GetValues
		/// afresh.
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
		/// Length is a property that returns the length field's dictionary, not a count of
		/// anything.
		/// </summary>
		public IDictionary Length
		{
			get
			{
				return LengthField.GetValues();
			}
		}

		/// <summary>
		/// NumberOfSteps returns the dictionary of the NumberOfSteps field, not a single integer.
		/// </summary>
		public IDictionary NumberOfSteps
		{
			get
			{
				return NumberOfStepsField.GetValues();
			}
		}

		/// <summary>
		/// ProfileDescription and ProfileHeadloss expose their fields' dictionaries in the same
		/// way. The profile values are never combined or computed here.
		/// </summary>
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
		/// The GVF selections are read through their cached handles like the other properties. The
		/// dictionary itself is never cached.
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
		/// Backing members for the lazy field handles. Each one starts null and is assigned only
		/// inside its property getter. A null value means the field has not been looked up yet, or
		/// that the last lookup returned null.
		/// </summary>
		IEditField m_segmentDefinitions;
		IEditField m_sectionDefinitions;
		IEditField m_roughnesscoefficient;
		IEditField m_roughnessheight;
		IEditField m_slope;
		IEditField m_elevation;
		IEditField m_discharge;
		IEditField m_flowArea;
		IEditField m_wettedPerimeter;
		IEditField m_hydraulicRadius;
		IEditField m_topWidth;
		IEditField m_depth;
		IEditField m_criticalDepth;
		IEditField m_criticalSlope;
		IEditField m_velocity;
		IEditField m_velocityHead;
		IEditField m_reynoldsNumber;
		IEditField m_selectedfrictionmethod;
		IEditField m_selectedOpenChannelWeightedRoughnessMethod;
		IEditField m_selectedClosedChannelWeightedRoughnessMethod;
		IEditField m_kinematicViscosity;
		IEditField m_specificEnergy;
		IEditField m_froudeNumber;
		IEditField m_flowType;
		IEditField m_frictionFactor;
		IEditField m_elevationRange;
		IEditField m_minimumElevation;
		IEditField m_maximumElevation;
		IEditField m_isOpenChannel;
		IEditField m_downstreamdepth;
		IEditField m_upstreamdepth;
		IEditField m_length;
		IEditField m_numberofsteps;
		IEditField m_profiledescription;
		IEditField m_profileheadloss;
		IEditField m_downstreamvelocity;
		IEditField m_upstreamvelocity;
		IEditField m_selectedgvfbackwater;
		IEditField m_selectedgvfmethod;
  
	}
}
