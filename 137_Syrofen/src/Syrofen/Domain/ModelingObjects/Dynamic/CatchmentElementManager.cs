/*
 * Manages catchment elements by exposing one lazily resolved field handle per catchment attribute,
 * and by building the element and cross-element list objects that the base manager asks for. Each
 * field property calls DomainElementField with a field name and a category the first time it is
 * read, then keeps the result in its private backing field. Later reads reuse that handle until a
 * setter replaces it. The plural accessor methods read those same properties and return each
 * field's GetValues dictionary, so calling one also triggers the lookup. NewModelingElement
 * produces CatchmentElement instances bound to this manager. NewCrossElementFieldListManager gives
 * the InflowList field type its own list manager and hands every other type to the base class.
 */
using System.Collections;

using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	/// <summary>
	/// Derives from DomainElementManagerBase and adds no state beyond the cached field handles
	/// declared below, all of which start out null.
	/// </summary>
	public  class CatchmentElementManager : DomainElementManagerBase
	{
		/// <summary>
		/// Passes all three arguments unchanged to the base constructor, which finishes before
		/// AssignFields runs.
		/// </summary>
		public CatchmentElementManager( IDomainDataSet domainDataSet, int domainElementTypeID, IDomainElementManagerDataBroker domainElementManagerDataBroker ) : 
			base( domainDataSet, domainElementTypeID, domainElementManagerDataBroker )
		{
			#region SyrofenMethodBody.CatchmentElementManagerAssignFields.Associative.cs
			// AssignFields has an empty body, so construction resolves no field handles; each
			// field property looks itself up on its first read instead.
			AssignFields();
			#endregion SyrofenMethodBody.CatchmentElementManagerAssignFields.Associative.cs
		}

        #region SyrofenMethodBody.Associative.cs

        /// <summary>
        /// Each bulk reader goes through the matching field property rather than its backing field,
        /// so a field never read before is looked up here first. The IDictionary returned is
        /// whatever that field's GetValues produces. Only some fields have a reader of this kind:
        /// InflowListField, TcDataListField and UnitHydrographMethodTypeField, for example, are
        /// reached only through their properties.
        /// </summary>
        public IDictionary HMIActiveTopologyIsActives()
		{
			return HMIActiveTopologyIsActiveField.GetValues();
		}

		/// <summary>
		/// Reads through GeometryField, which is typed as IGeometryPolygonField, so the values come
		/// from the HMIGeometry field in the HmiDataSetGeometry category.
		/// </summary>
		public IDictionary Geometrys()
		{
			return GeometryField.GetValues();
		}

		/// <summary>
		/// Scaled areas come from the HmiDataSetGeometry category, the same one the geometry uses,
		/// not from Hydrologic.
		/// </summary>
		public IDictionary HMIGeometryScaledAreas()
		{
			return HMIGeometryScaledAreaField.GetValues();
		}

		public IDictionary Hydrologic_ApplyGroundWaters()
		{
			return Hydrologic_ApplyGroundWaterField.GetValues();
		}

		public IDictionary Hydrologic_AquiferNames()
		{
			return Hydrologic_AquiferNameField.GetValues();
		}

		public IDictionary Hydrologic_Areas()
		{
			return Hydrologic_AreaField.GetValues();
		}

		public IDictionary Hydrologic_FixedSurfWaterDepths()
		{
			return Hydrologic_FixedSurfWaterDepthField.GetValues();
		}

		public IDictionary Hydrologic_GroundwaterFlowCoefficients()
		{
			return Hydrologic_GroundwaterFlowCoefficientField.GetValues();
		}

		public IDictionary Hydrologic_GroundwaterFlowExponents()
		{
			return Hydrologic_GroundwaterFlowExponentField.GetValues();
		}

		public IDictionary Hydrologic_OutflowNodes()
		{
			return Hydrologic_OutflowNodeField.GetValues();
		}

		public IDictionary Hydrologic_ReceivingNodes()
		{
			return Hydrologic_ReceivingNodeField.GetValues();
		}

		public IDictionary Hydrologic_SurfaceElevations()
		{
			return Hydrologic_SurfaceElevationField.GetValues();
		}

		public IDictionary Hydrologic_SurfGwInteractionCoeffs()
		{
			return Hydrologic_SurfGwInteractionCoeffField.GetValues();
		}

		public IDictionary Hydrologic_SurfWaterFlowCoefficients()
		{
			return Hydrologic_SurfWaterFlowCoefficientField.GetValues();
		}

		public IDictionary Hydrologic_SurfWaterFlowExponents()
		{
			return Hydrologic_SurfWaterFlowExponentField.GetValues();
		}

		public IDictionary LossMethodTypes()
		{
			return LossMethodTypeField.GetValues();
		}

		public IDictionary RainfallRunoff_StormEventIDs()
		{
			return RainfallRunoff_StormEventIDField.GetValues();
		}

		public IDictionary RainfallRunoff_UseLocalRainfalls()
		{
			return RainfallRunoff_UseLocalRainfallField.GetValues();
		}

		public IDictionary RunoffMethodTypes()
		{
			return RunoffMethodTypeField.GetValues();
		}

		public IDictionary WaterQuality_CurbLengths()
		{
			return WaterQuality_CurbLengthField.GetValues();
		}

		public IDictionary Hydrologic_TimeOfConcentrations()
		{
			return Hydrologic_TimeOfConcentrationField.GetValues();
		}

		#region public Fields

		/// <summary>
		/// Lazy handle pattern shared by every property in this region. When the backing field is
		/// null, the getter calls DomainElementField with the field name and category, casts the
		/// result and caches it. The explicit cast throws InvalidCastException if the returned
		/// object does not implement IEditField. If the lookup yields null, the cache stays null
		/// and the next read tries again. The setter replaces the cached handle, and assigning null
		/// forces a fresh lookup on the next read.
		/// </summary>
		public IEditField GenericUnitHydrographCurveField
		{
			get
			{
				if( genericunithydrographcurvefield == null ) genericunithydrographcurvefield = (IEditField)DomainElementField( "GenericUnitHydrographCurve", "Hydrologic" );
				return genericunithydrographcurvefield;
			}
			set
			{
				genericunithydrographcurvefield = value;
			}
		}
		private IEditField genericunithydrographcurvefield;

		/// <summary>
		/// Has no setter, so this handle can only come from the lookup. The cast requires the
		/// HMIGeometry field to implement IGeometryPolygonField, or the first read throws
		/// InvalidCastException.
		/// </summary>
		public IGeometryPolygonField GeometryField
		{
			get
			{
				if( geometryfield == null ) geometryfield = (IGeometryPolygonField)DomainElementField( "HMIGeometry", "HmiDataSetGeometry" );
				return geometryfield;
			}
		}
		private IGeometryPolygonField geometryfield;

		public IEditField HMIActiveTopologyIsActiveField
		{
			get
			{
				if( hmiactivetopologyisactivefield == null ) hmiactivetopologyisactivefield = (IEditField)DomainElementField( "HMIActiveTopologyIsActive", "HMIActiveTopology" );
				return hmiactivetopologyisactivefield;
			}
			set
			{
				hmiactivetopologyisactivefield = value;
			}
		}
		private IEditField hmiactivetopologyisactivefield;

		/// <summary>
		/// Has no cast to IEditField and no setter, so this property exposes the scaled area field
		/// only as IField.
		/// </summary>
		public IField HMIGeometryScaledAreaField
		{
			get
			{
				if( hmigeometryscaledareafield == null ) hmigeometryscaledareafield = DomainElementField( "HMIGeometryScaledArea", "HmiDataSetGeometry" );
				return hmigeometryscaledareafield;
			}
		}
		private IField hmigeometryscaledareafield;

		public IEditField Hydrologic_ApplyGroundWaterField
		{
			get
			{
				if( hydrologic_applygroundwaterfield == null ) hydrologic_applygroundwaterfield = (IEditField)DomainElementField( "Hydrologic_ApplyGroundWater", "Hydrologic" );
				return hydrologic_applygroundwaterfield;
			}
			set
			{
				hydrologic_applygroundwaterfield = value;
			}
		}
		private IEditField hydrologic_applygroundwaterfield;

		public IEditField Hydrologic_AquiferNameField
		{
			get
			{
				if( hydrologic_aquifernamefield == null ) hydrologic_aquifernamefield = (IEditField)DomainElementField( "Hydrologic_AquiferName", "Hydrologic" );
				return hydrologic_aquifernamefield;
			}
			set
			{
				hydrologic_aquifernamefield = value;
			}
		}
		private IEditField hydrologic_aquifernamefield;

		public IEditField Hydrologic_AreaField
		{
			get
			{
				if( hydrologic_areafield == null ) hydrologic_areafield = (IEditField)DomainElementField( "Hydrologic_Area", "Hydrologic" );
				return hydrologic_areafield;
			}
			set
			{
				hydrologic_areafield = value;
			}
		}
		private IEditField hydrologic_areafield;

		public IEditField Hydrologic_FixedSurfWaterDepthField
		{
			get
			{
				if( hydrologic_fixedsurfwaterdepthfield == null ) hydrologic_fixedsurfwaterdepthfield = (IEditField)DomainElementField( "Hydrologic_FixedSurfWaterDepth", "Hydrologic" );
				return hydrologic_fixedsurfwaterdepthfield;
			}
			set
			{
				hydrologic_fixedsurfwaterdepthfield = value;
			}
		}
		private IEditField hydrologic_fixedsurfwaterdepthfield;

		public IEditField Hydrologic_GroundwaterFlowCoefficientField
		{
			get
			{
				if( hydrologic_groundwaterflowcoefficientfield == null ) hydrologic_groundwaterflowcoefficientfield = (IEditField)DomainElementField( "Hydrologic_GroundwaterFlowCoefficient", "Hydrologic" );
				return hydrologic_groundwaterflowcoefficientfield;
			}
			set
			{
				hydrologic_groundwaterflowcoefficientfield = value;
			}
		}
		private IEditField hydrologic_groundwaterflowcoefficientfield;

		public IEditField Hydrologic_GroundwaterFlowExponentField
		{
			get
			{
				if( hydrologic_groundwaterflowexponentfield == null ) hydrologic_groundwaterflowexponentfield = (IEditField)DomainElementField( "Hydrologic_GroundwaterFlowExponent", "Hydrologic" );
				return hydrologic_groundwaterflowexponentfield;
			}
			set
			{
				hydrologic_groundwaterflowexponentfield = value;
			}
		}
		private IEditField hydrologic_groundwaterflowexponentfield;

		public IEditField Hydrologic_OutflowNodeField
		{
			get
			{
				if( hydrologic_outflownodefield == null ) hydrologic_outflownodefield = (IEditField)DomainElementField( "Hydrologic_OutflowNode", "Hydrologic" );
				return hydrologic_outflownodefield;
			}
			set
			{
				hydrologic_outflownodefield = value;
			}
		}
		private IEditField hydrologic_outflownodefield;

		public IEditField Hydrologic_ReceivingNodeField
		{
			get
			{
				if( hydrologic_receivingnodefield == null ) hydrologic_receivingnodefield = (IEditField)DomainElementField( "Hydrologic_ReceivingNode", "Hydrologic" );
				return hydrologic_receivingnodefield;
			}
			set
			{
				hydrologic_receivingnodefield = value;
			}
		}
		private IEditField hydrologic_receivingnodefield;

		public IEditField Hydrologic_SurfaceElevationField
		{
			get
			{
				if( hydrologic_surfaceelevationfield == null ) hydrologic_surfaceelevationfield = (IEditField)DomainElementField( "Hydrologic_SurfaceElevation", "Hydrologic" );
				return hydrologic_surfaceelevationfield;
			}
			set
			{
				hydrologic_surfaceelevationfield = value;
			}
		}
		private IEditField hydrologic_surfaceelevationfield;

		public IEditField Hydrologic_SurfGwInteractionCoeffField
		{
			get
			{
				if( hydrologic_surfgwinteractioncoefffield == null ) hydrologic_surfgwinteractioncoefffield = (IEditField)DomainElementField( "Hydrologic_SurfGwInteractionCoeff", "Hydrologic" );
				return hydrologic_surfgwinteractioncoefffield;
			}
			set
			{
				hydrologic_surfgwinteractioncoefffield = value;
			}
		}
		private IEditField hydrologic_surfgwinteractioncoefffield;

		public IEditField Hydrologic_SurfWaterFlowCoefficientField
		{
			get
			{
				if( hydrologic_surfwaterflowcoefficientfield == null ) hydrologic_surfwaterflowcoefficientfield = (IEditField)DomainElementField( "Hydrologic_SurfWaterFlowCoefficient", "Hydrologic" );
				return hydrologic_surfwaterflowcoefficientfield;
			}
			set
			{
				hydrologic_surfwaterflowcoefficientfield = value;
			}
		}
		private IEditField hydrologic_surfwaterflowcoefficientfield;

		public IEditField Hydrologic_SurfWaterFlowExponentField
		{
			get
			{
				if( hydrologic_surfwaterflowexponentfield == null ) hydrologic_surfwaterflowexponentfield = (IEditField)DomainElementField( "Hydrologic_SurfWaterFlowExponent", "Hydrologic" );
				return hydrologic_surfwaterflowexponentfield;
			}
			set
			{
				hydrologic_surfwaterflowexponentfield = value;
			}
		}
		private IEditField hydrologic_surfwaterflowexponentfield;

		/// <summary>
		/// Looked up in the InfiltrationAndInflow category. InflowList is also the name that
		/// NewCrossElementFieldListManager matches on when it chooses a list manager.
		/// </summary>
		public IEditField InflowListField
		{
			get
			{
				if( inflowlistfield == null ) inflowlistfield = (IEditField)DomainElementField( "InflowList", "InfiltrationAndInflow" );
				return inflowlistfield;
			}
			set
			{
				inflowlistfield = value;
			}
		}
		private IEditField inflowlistfield;

		public IEditField LandUsesCollectionField
		{
			get
			{
				// Belongs to the WaterQuality category, like the curb length field; most other
				// handles here use Hydrologic or RainfallRunoff.
				if( landusescollectionfield == null ) landusescollectionfield = (IEditField)DomainElementField( "LandUsesCollection", "WaterQuality" );
				return landusescollectionfield;
			}
			set
			{
				landusescollectionfield = value;
			}
		}
		private IEditField landusescollectionfield;

		public IEditField LossMethodTypeField
		{
			get
			{
				if( lossmethodtypefield == null ) lossmethodtypefield = (IEditField)DomainElementField( "LossMethodType", "Hydrologic" );
				return lossmethodtypefield;
			}
			set
			{
				lossmethodtypefield = value;
			}
		}
		private IEditField lossmethodtypefield;

		public IEditField RainfallHydrographField
		{
			get
			{
				if( rainfallhydrographfield == null ) rainfallhydrographfield = (IEditField)DomainElementField( "RainfallHydrograph", "RainfallRunoff" );
				return rainfallhydrographfield;
			}
			set
			{
				rainfallhydrographfield = value;
			}
		}
		private IEditField rainfallhydrographfield;

		public IEditField RainfallRunoff_StormEventIDField
		{
			get
			{
				if( rainfallrunoff_stormeventidfield == null ) rainfallrunoff_stormeventidfield = (IEditField)DomainElementField( "RainfallRunoff_StormEventID", "RainfallRunoff" );
				return rainfallrunoff_stormeventidfield;
			}
			set
			{
				rainfallrunoff_stormeventidfield = value;
			}
		}
		private IEditField rainfallrunoff_stormeventidfield;

		public IEditField RainfallRunoff_UseLocalRainfallField
		{
			get
			{
				if( rainfallrunoff_uselocalrainfallfield == null ) rainfallrunoff_uselocalrainfallfield = (IEditField)DomainElementField( "RainfallRunoff_UseLocalRainfall", "RainfallRunoff" );
				return rainfallrunoff_uselocalrainfallfield;
			}
			set
			{
				rainfallrunoff_uselocalrainfallfield = value;
			}
		}
		private IEditField rainfallrunoff_uselocalrainfallfield;

		public IEditField RunoffMethodTypeField
		{
			get
			{
				if( runoffmethodtypefield == null ) runoffmethodtypefield = (IEditField)DomainElementField( "RunoffMethodType", "Hydrologic" );
				return runoffmethodtypefield;
			}
			set
			{
				runoffmethodtypefield = value;
			}
		}
		private IEditField runoffmethodtypefield;

		/// <summary>
		/// Resolves the field named ScsUnitHydrographMethodType, so the property name and the
		/// looked-up field name differ. Code that searches by field name must use the lookup
		/// string.
		/// </summary>
		public IEditField ScsDimensionlessUnitHydrographField
		{
			get
			{
				if( scsdimensionlessunithydrographfield == null ) scsdimensionlessunithydrographfield = (IEditField)DomainElementField( "ScsUnitHydrographMethodType", "Hydrologic" );
				return scsdimensionlessunithydrographfield;
			}
			set
			{
				scsdimensionlessunithydrographfield = value;
			}
		}
		private IEditField scsdimensionlessunithydrographfield;

		public IEditField SubareaRoutingField
		{
			get
			{
				if( subarearoutingfield == null ) subarearoutingfield = (IEditField)DomainElementField( "SubareaRouting", "Hydrologic" );
				return subarearoutingfield;
			}
			set
			{
				subarearoutingfield = value;
			}
		}
		private IEditField subarearoutingfield;

		public IEditField TcDataListField
		{
			get
			{
				if( tcdatalistfield == null ) tcdatalistfield = (IEditField)DomainElementField( "TcDataList", "Hydrologic" );
				return tcdatalistfield;
			}
			set
			{
				tcdatalistfield = value;
			}
		}
		private IEditField tcdatalistfield;

		public IEditField UnitHydrographMethodTypeField
		{
			get
			{
				if( unithydrographmethodtypefield == null ) unithydrographmethodtypefield = (IEditField)DomainElementField( "UnitHydrographMethodType", "Hydrologic" );
				return unithydrographmethodtypefield;
			}
			set
			{
				unithydrographmethodtypefield = value;
			}
		}
		private IEditField unithydrographmethodtypefield;

		public IEditField WaterQuality_CurbLengthField
		{
			get
			{
				if( waterquality_curblengthfield == null ) waterquality_curblengthfield = (IEditField)DomainElementField( "WaterQuality_CurbLength", "WaterQuality" );
				return waterquality_curblengthfield;
			}
			set
			{
				waterquality_curblengthfield = value;
			}
		}
		private IEditField waterquality_curblengthfield;

		public IEditField RTKUnitHydrographType_RTKSetIDField
		{
			get
			{
				// The lookup uses the full RTKUnitHydrographType_RTKSetID string, although the
				// backing field's name leaves out the Type part.
				if( rtkunithydrograph_rtksetidfield == null ) rtkunithydrograph_rtksetidfield = (IEditField)DomainElementField( "RTKUnitHydrographType_RTKSetID", "Hydrologic" );
				return rtkunithydrograph_rtksetidfield;
			}
			set
			{
				rtkunithydrograph_rtksetidfield = value;
			}
		}
		private IEditField rtkunithydrograph_rtksetidfield;

		public IEditField Hydrologic_TimeOfConcentrationField
		{
			get
			{
				if( hydrologic_timeofconcentrationfield == null ) hydrologic_timeofconcentrationfield = (IEditField)DomainElementField( "Hydrologic_TimeOfConcentration", "Hydrologic" );
				return hydrologic_timeofconcentrationfield;
			}
			set
			{
				hydrologic_timeofconcentrationfield = value;
			}
		}
		private IEditField hydrologic_timeofconcentrationfield;
		#endregion public Fields
        #endregion SyrofenMethodBody.Associative.cs

		/// <summary>
		/// Passes the given id, this manager and the manager's data broker to the new
		/// CatchmentElement, so each element shares this manager's broker.
		/// </summary>
		protected override IModelingElement NewModelingElement( int aid )
		{
			return new CatchmentElement( aid, this, DomainElementManagerDataBroker );
		}

		/// <summary>
		/// Chooses a list manager by the field type's Name; the comparison is an exact,
		/// case-sensitive string match.
		/// </summary>
		protected override ICrossElementFieldListManager NewCrossElementFieldListManager( IFieldType fieldType, ICrossElementFieldListManagerDataBroker broker )
		{
			switch ( fieldType.Name )
			{
				case "InflowList":
					// Looks up the ElementID modeling element field for ModelingElementType.All,
					// with 0 as the last argument, and casts it to IDomainField to pass its
					// FieldType on. If that field is not an IDomainField, the cast throws
					// InvalidCastException. This manager's ElementTypeID is passed along as well.
					return new InflowListCrossElementFieldListManager( DomainDataSet, fieldType, ((IDomainField)DomainDataSet.FieldManager.ModelingElementField( "ElementID", ModelingElementType.All, 0 )).FieldType, broker, this.ElementTypeID );
				// Any name other than InflowList breaks out of the switch, and the base
				// implementation handles it below.
				default:
					break;
			}
			return base.NewCrossElementFieldListManager( fieldType, broker );

		}
		/// <summary>
		/// Called only from the constructor, after base construction; with an empty body it changes
		/// no state.
		/// </summary>
		private void AssignFields()
		{
		}
	}
}
