/*
 * Variant of UpstreamInvertField bound to one Physical alternative and one Geometry alternative.
 * InitializeFields fetches the slope parameters, slope, downstream invert and length fields for
 * those alternatives through the MontanaFieldManager. It then sets each field's
 * ActiveAlternativeID: the Physical ID for every field except the scaled length, which follows the
 * Geometry ID. Setting ActiveAlternativeID replaces the Physical ID and repeats this binding.
 */
namespace Syrofen.Domain.ModelingObjects.Montana
{
    public class UpstreamInvertAlternativeField : UpstreamInvertField, IAlternativeField
    {
        /// <summary>
        /// A zero ID counts as unset; binding waits until both IDs are nonzero.
        /// </summary>
        private int m_intPhysicalAlternativeId;
        private int m_intGeometryAlternativeId;

        public UpstreamInvertAlternativeField( MontanaFieldManager fieldManager, IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, Syrofen.Domain.DataObjects.IAlternativeRecordDataBroker alternativeRecordDataBroker, int physicalAlternativeId, int geometryAlternativeId ) : base( fieldManager, domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker )
        {
            m_intPhysicalAlternativeId = physicalAlternativeId;
            m_intGeometryAlternativeId = geometryAlternativeId;
            // Any InitializeFields call made before the IDs were stored hit the zero guard; this
            // call does the binding.
            InitializeFields();
        }

        #region IAlternativeField Members

        /// <summary>
        /// Changing the ID rebinds the inner fields to the new physical alternative.
        /// </summary>
        public int ActiveAlternativeID
        {
            get
            {
                return m_intPhysicalAlternativeId;
            }
            set
            {
                m_intPhysicalAlternativeId = value;
                InitializeFields();
            }
        }

        #endregion
        #region Methods

        protected override void InitializeFields()
        {
            // While either ID is zero nothing is bound, so both IDs must be set before values are
            // read.
            if ( PhysicalAlternativeId == 0 || GeometryAlternativeId == 0 )
            {
                return;
            }

            SetSlopeParametersField( GetField( "SlopeParameters", "Physical", PhysicalAlternativeId ) );
            // UseStandardField is on only for the slope and downstream invert lookups, and the
            // finally turns it off even when a lookup throws.
            FieldManager.UseStandardField = true;
            try
            {
                SetSlopeField( GetField( "Physical_Slope", "Physical", PhysicalAlternativeId ) as Syrofen.Domain.IUnitizedField );
            }
            finally
            {
                FieldManager.UseStandardField = false;
            }
            FieldManager.UseStandardField = true;
            try
            {
                SetDownstreamInvertField( GetField( "Physical_DownstreamInvert", "Physical", PhysicalAlternativeId ) as Syrofen.Domain.IUnitizedField );
            }
            finally
            {
                FieldManager.UseStandardField = false;
            }
            SetIsUserDefinedLengthField( GetField( "Physical_IsUserDefinedLength", "Physical", PhysicalAlternativeId ) );
            SetUserDefinedLengthField( GetField( "Physical_UserDefinedLength", "Physical", PhysicalAlternativeId ) as Syrofen.Domain.IUnitizedField );
            // The scaled length comes from the Geometry alternative and every other inner field
            // from the Physical one. The fields are then pointed at those alternatives explicitly,
            // so each one must implement IAlternativeField for the casts below to succeed.
            SetScaledLengthField( GetField( "HMIGeometryScaledLength", "HmiDataSetGeometry", GeometryAlternativeId ) as Syrofen.Domain.IUnitizedField );


            ( ( Syrofen.Domain.IAlternativeField ) SlopeParametersField ).ActiveAlternativeID = PhysicalAlternativeId;
            ( ( Syrofen.Domain.IAlternativeField ) this.SlopeField ).ActiveAlternativeID = PhysicalAlternativeId;
            ( ( Syrofen.Domain.IAlternativeField ) DownstreamInvertField ).ActiveAlternativeID = PhysicalAlternativeId;
            ( ( Syrofen.Domain.IAlternativeField ) IsUserDefinedLength ).ActiveAlternativeID = PhysicalAlternativeId;
            ( ( Syrofen.Domain.IAlternativeField ) UserDefinedLengthField ).ActiveAlternativeID = PhysicalAlternativeId;
            ( ( Syrofen.Domain.IAlternativeField ) ScaledLengthField ).ActiveAlternativeID = GeometryAlternativeId;
        }

        /// <summary>
        /// Looks up the field for the given alternative on Conduit through the MontanaFieldManager
        /// held by the base, not through DomainDataSet.FieldManager.
        /// </summary>
        protected override Syrofen.Support.Support.IField GetField( string fieldName, string alternativeTypeName, int alternativeID )
        {
            return FieldManager.AlternativeField( fieldName, alternativeTypeName, "Conduit", alternativeID );
        }
        #endregion
        private int PhysicalAlternativeId
        {
            get { return m_intPhysicalAlternativeId; }
        }
        private int GeometryAlternativeId
        {
            get { return m_intGeometryAlternativeId; }
        }
    }
}
