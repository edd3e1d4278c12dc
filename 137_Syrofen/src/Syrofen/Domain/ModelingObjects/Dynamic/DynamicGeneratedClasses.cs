/*
 * Defines the pump element and its manager. The element holds no values itself: each property
 * forwards to a field owned by the manager and passes the element's own Id, so two element objects
 * with the same Id see the same data. The manager resolves each field by name and group through
 * DomainElementField the first time it is used, then keeps that field object for later calls.
 * Elements come from the manager's NewModelingElement override, which passes the manager in. The
 * element later casts that manager back to the pump manager type to reach the shared fields.
 */
#region Using Directives
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

#endregion

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
    /// <summary>
    /// Typed view of one pump record. Reads and writes go straight to the manager's fields, keyed
    /// by Id, with no local copy kept between calls.
    /// </summary>
    public class StandardPumpElement : DomainElementBase
    {
		#region Public Constructors
        /// <summary>
        /// All state goes to the base. The manager passed here must be a
        /// StandardPumpElementManager, because the private accessor below casts Manager to that
        /// type and the cast throws for any other manager.
        /// </summary>
        public StandardPumpElement( int id, IDomainElementManager manager, IDomainElementManagerDataBroker domainElementDataBroker )
            : base( id, manager, domainElementDataBroker )
        {
        }
		#endregion

		#region Public Run Control Properties

		#endregion


		#region Public Temporal Settings Properties 

		#endregion


		#region Public Links Properties

		#endregion


		#region Public Runtime Error Reporting Properties
        /// <summary>
        /// The value is unboxed straight to bool with no null check. Only the ID properties below
        /// turn a missing value into a default.
        /// </summary>
        public bool HMIActiveTopologyIsActive { get { return (bool)StandardPumpElementManager.HMIActiveTopologyIsActiveField.GetValue( Id ); } set { StandardPumpElementManager.HMIActiveTopologyIsActiveField.SetValue( Id, value ); } }
        /// <summary>
        /// Read-only here: the backing field is a plain IField, and this class never calls SetValue
        /// on it.
        /// </summary>
        public int HMIGeometryOpenNumberModified { get { return (int)StandardPumpElementManager.HMIGeometryOpenNumberModifiedField.GetValue( Id ); } }
        /// <summary>
        /// A null stored value reads as 0, so callers cannot tell an unset link from one stored as
        /// 0. GetValue runs twice when a value is present: once for the test and once for the
        /// result.
        /// </summary>
        public int HMITopologyDownstreamLinkID { get { if( StandardPumpElementManager.HMITopologyDownstreamLinkIDField.GetValue( Id ) == null ) { return 0; } return (int)StandardPumpElementManager.HMITopologyDownstreamLinkIDField.GetValue( Id ); } set { StandardPumpElementManager.HMITopologyDownstreamLinkIDField.SetValue( Id, value ); } }
        /// <summary>
        /// Like the other double properties, the getter unboxes directly and does not replace a
        /// null with a default.
        /// </summary>
        public double Operational_OffElevation { get { return (double)StandardPumpElementManager.Operational_OffElevationField.GetValue( Id ); } set { StandardPumpElementManager.Operational_OffElevationField.SetValue( Id, value ); } }
        public double Operational_OnElevation { get { return (double)StandardPumpElementManager.Operational_OnElevationField.GetValue( Id ); } set { StandardPumpElementManager.Operational_OnElevationField.SetValue( Id, value ); } }
        public double Physical_NodeElevation { get { return (double)StandardPumpElementManager.Physical_NodeElevationField.GetValue( Id ); } set { StandardPumpElementManager.Physical_NodeElevationField.SetValue( Id, value ); } }
        /// <summary>
        /// Same null-to-0 rule as the downstream link ID; setting 0 stores 0 rather than clearing
        /// the value.
        /// </summary>
        public int Physical_PumpDefinitionID { get { if( StandardPumpElementManager.Physical_PumpDefinitionIDField.GetValue( Id ) == null ) { return 0; } return (int)StandardPumpElementManager.Physical_PumpDefinitionIDField.GetValue( Id ); } set { StandardPumpElementManager.Physical_PumpDefinitionIDField.SetValue( Id, value ); } }
        /// <summary>
        /// Same null-to-0 read as the other ID properties. For example, an element with no stored
        /// suction ID reports 0.
        /// </summary>
        public int Physical_SuctionElementID { get { if( StandardPumpElementManager.Physical_SuctionElementIDField.GetValue( Id ) == null ) { return 0; } return (int)StandardPumpElementManager.Physical_SuctionElementIDField.GetValue( Id ); } set { StandardPumpElementManager.Physical_SuctionElementIDField.SetValue( Id, value ); } }
        /// <summary>
        /// The stored value is cast to PumpInitialSettingEnum as is, so it must already hold a
        /// member of that enum.
        /// </summary>
        public PumpInitialSettingEnum PumpStatus { get { return (PumpInitialSettingEnum)StandardPumpElementManager.PumpStatusField.GetValue( Id ); } set { StandardPumpElementManager.PumpStatusField.SetValue( Id, value ); } }
        /// <summary>
        /// Setting X rebuilds the whole point from the new X and the current Y. For a point at (3,
        /// 4), setting X to 10 stores (10, 4).
        /// </summary>
        public double X { get { return StandardPumpElementManager.GeometryField.GetPoint( Id ).X; } set { StandardPumpElementManager.GeometryField.SetPoint( Id, new GeometryPoint( value, Y ) ); } }
        /// <summary>
        /// Mirror of X: the current X is read first and kept. Setting Y to 7 on (3, 4) stores (3,
        /// 7).
        /// </summary>
        public double Y { get { return StandardPumpElementManager.GeometryField.GetPoint( Id ).Y; } set { StandardPumpElementManager.GeometryField.SetPoint( Id, new GeometryPoint( X, value ) ); } }
        #endregion

        #region Public Support Properties
        #endregion


		#region Public Static Properties
		#endregion


		#region Private/Protected Properties
        /// <summary>
        /// Every property above goes through this cast, which is why elements must be created by a
        /// StandardPumpElementManager.
        /// </summary>
        private StandardPumpElementManager StandardPumpElementManager { get { return (StandardPumpElementManager)Manager; } }
		#endregion
    }

    /// <summary>
    /// Owns the pump's field objects, hands out bulk value dictionaries, and creates
    /// StandardPumpElement instances for given ids.
    /// </summary>
    public class StandardPumpElementManager : DomainElementManagerBase
    {
        #region Public Constructors
        public StandardPumpElementManager( IDomainDataSet domainDataSet, int domainElementTypeID, IDomainElementManagerDataBroker domainElementManagerDataBroker )
            : base( domainDataSet, domainElementTypeID, domainElementManagerDataBroker )
        {
			// Runs after the base constructor. It resolves nothing, so each field is fetched later
			// on demand by its property.
			AssignFields();
        }
        #endregion

        #region Public Collection Methods
        /// <summary>
        /// Each collection method returns the whole IDictionary from one field's GetValues. It goes
        /// through the lazy property, so the field is looked up first if no call has needed it yet.
        /// </summary>
        public IDictionary HMIActiveTopologyIsActives() { return HMIActiveTopologyIsActiveField.GetValues(); } 
        public IDictionary Geometrys() { return GeometryField.GetValues(); }  
        public IDictionary HMIGeometryOpenNumberModifieds() { return HMIGeometryOpenNumberModifiedField.GetValues(); }  
        public IDictionary HMITopologyDownstreamLinkIDs() { return HMITopologyDownstreamLinkIDField.GetValues(); }  
        public IDictionary Operational_OffElevations() { return Operational_OffElevationField.GetValues(); }  
        public IDictionary Operational_OnElevations() { return Operational_OnElevationField.GetValues(); }  
        public IDictionary Physical_NodeElevations() { return Physical_NodeElevationField.GetValues(); }  
        public IDictionary Physical_PumpDefinitionIDs() { return Physical_PumpDefinitionIDField.GetValues(); }  
        public IDictionary Physical_SuctionElementIDs() { return Physical_SuctionElementIDField.GetValues(); }  
        public IDictionary PumpStatuss() { return PumpStatusField.GetValues(); }  
        #endregion

        #region Public Collection Properties
        /// <summary>
        /// Looked up from HMIGeometry in the HmiDataSetGeometry group and cached. There is no
        /// setter, so this cached field cannot be replaced from outside.
        /// </summary>
        public IGeometryPointField GeometryField { get { if( geometryfield == null ) { geometryfield = (IGeometryPointField)DomainElementField( "HMIGeometry", "HmiDataSetGeometry" ); } return geometryfield; } }
        /// <summary>
        /// Pattern shared by the edit-field properties: the first get looks the field up and caches
        /// it, and the setter replaces the cached field. Setting null makes the next get look it up
        /// again.
        /// </summary>
        public IEditField HMIActiveTopologyIsActiveField { get { if( hmiactivetopologyisactivefield == null ) { hmiactivetopologyisactivefield = (IEditField)DomainElementField( "HMIActiveTopologyIsActive", "HMIActiveTopology" ); } return hmiactivetopologyisactivefield; } set { hmiactivetopologyisactivefield = value; } }
        /// <summary>
        /// Stays an uncast IField with no setter, which matches the read-only property on the
        /// element.
        /// </summary>
        public IField HMIGeometryOpenNumberModifiedField { get { if( hmigeometryopennumbermodifiedfield == null ) { hmigeometryopennumbermodifiedfield = DomainElementField( "HMIGeometryOpenNumberModified", "HmiDataSetGeometry" ); } return hmigeometryopennumbermodifiedfield; } }
        public IEditField HMITopologyDownstreamLinkIDField { get { if( hmitopologydownstreamlinkidfield == null ) { hmitopologydownstreamlinkidfield = (IEditField)DomainElementField( "HMITopologyDownstreamLinkID", "HMIDataSetTopology" ); } return hmitopologydownstreamlinkidfield; } set { hmitopologydownstreamlinkidfield = value; } }
        public IEditField Operational_OffElevationField { get { if( operational_offelevationfield == null ) { operational_offelevationfield = (IEditField)DomainElementField( "Operational_OffElevation", "Operational" ); } return operational_offelevationfield; } set { operational_offelevationfield = value; } }
        public IEditField Operational_OnElevationField { get { if( operational_onelevationfield == null ) { operational_onelevationfield = (IEditField)DomainElementField( "Operational_OnElevation", "Operational" ); } return operational_onelevationfield; } set { operational_onelevationfield = value; } }
        /// <summary>
        /// The lookup uses the name Physical_InvertElevation in the Physical group, not a name
        /// spelled like the property.
        /// </summary>
        public IEditField Physical_NodeElevationField { get { if( physical_nodeelevationfield == null ) { physical_nodeelevationfield = (IEditField)DomainElementField( "Physical_InvertElevation", "Physical" ); } return physical_nodeelevationfield; } set { physical_nodeelevationfield = value; } }
        public IEditField Physical_PumpDefinitionIDField { get { if( physical_pumpdefinitionidfield == null ) { physical_pumpdefinitionidfield = (IEditField)DomainElementField( "Physical_PumpDefinitionID", "Physical" ); } return physical_pumpdefinitionidfield; } set { physical_pumpdefinitionidfield = value; } }
        public IEditField Physical_SuctionElementIDField { get { if( physical_suctionelementidfield == null ) { physical_suctionelementidfield = (IEditField)DomainElementField( "Physical_SuctionElementID", "Physical" ); } return physical_suctionelementidfield; } set { physical_suctionelementidfield = value; } }
        public IEditField PumpStatusField { get { if( pumpstatusfield == null ) { pumpstatusfield = (IEditField)DomainElementField( "PumpStatus", "InitialSettings" ); } return pumpstatusfield; } set { pumpstatusfield = value; } }
        #endregion			

        #region Private/Protected Methods
        /// <summary>
        /// Factory the base manager calls to build an element. It passes this manager and its
        /// broker, so the element's cast back to StandardPumpElementManager succeeds.
        /// </summary>
        protected override IModelingElement NewModelingElement( int aid ) { return new StandardPumpElement( aid, this, DomainElementManagerDataBroker ); }
        #endregion

        #region Private Fields
		/// <summary>
		/// Cache slots for the lazy properties above. Null means the field has not been looked up
		/// yet, or was set back to null.
		/// </summary>
		private IGeometryPointField geometryfield;
		private IEditField hmiactivetopologyisactivefield;
		private IField hmigeometryopennumbermodifiedfield;
		private IEditField hmitopologydownstreamlinkidfield;
		private IEditField operational_offelevationfield;
		private IEditField operational_onelevationfield;
		private IEditField physical_nodeelevationfield;
		private IEditField physical_pumpdefinitionidfield;
		private IEditField physical_suctionelementidfield;
		private IEditField pumpstatusfield;
        #endregion       
    
		#region AssignFields - Called from ctor to Assign fields 
        /// <summary>
        /// Left empty; fields are filled by their properties on first access rather than at
        /// construction.
        /// </summary>
        private void AssignFields()
		{
		}
		#endregion
    }
}
