/*
 * Variant of SlopeField that reads each inner field from one specific Physical alternative, and
 * the scaled length from one specific Geometry alternative. Both IDs come from the constructor.
 * Setting ActiveAlternativeID changes the Physical ID and rebinds the inner fields through
 * InitializeFields, so later GetValue calls compute the slope from that alternative's inverts and
 * lengths.
 */
namespace Syrofen.Domain.ModelingObjects.Montana
{
    public class SlopeAlternativeField : SlopeField, IAlternativeField
    {
        /// <summary>
        /// A zero ID counts as unset; InitializeFields does nothing while either ID is zero.
        /// </summary>
        private int m_intPhysicalAlternativeId;
        private int m_intGeometryAlternativeId;

        public SlopeAlternativeField( MontanaFieldManager fieldManager, IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, Syrofen.Domain.DataObjects.IAlternativeRecordDataBroker alternativeRecordDataBroker, int physicalAlternativeId, int geometryAlternativeId ) : base( fieldManager, domainDataSet,  fieldType, domainElementType, alternativeRecordDataBroker )
        {
            m_intPhysicalAlternativeId = physicalAlternativeId;
            m_intGeometryAlternativeId = geometryAlternativeId;
            // The base constructor already called this override while both IDs were still 0, so
            // the guard made that call return; this call does the actual binding.
            InitializeFields();
        }

        #region IAlternativeField Members

        /// <summary>
        /// Only the Physical alternative is switched; the Geometry alternative stays as
        /// constructed, and the inner fields are rebound here.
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

        private int PhysicalAlternativeId
        {
            get { return m_intPhysicalAlternativeId; }
        }
        private int GeometryAlternativeId
        {
            get { return m_intGeometryAlternativeId; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Unlike the base lookup, this asks the data set's field manager for the field of the
        /// given alternative on the Conduit element type.
        /// </summary>
        protected override Syrofen.Support.Support.IField GetField( string fieldName, string alternativeTypeName, int alternativeID )
        {
            return DomainDataSet.FieldManager.AlternativeField( fieldName, alternativeTypeName, "Conduit", alternativeID );
        }

        protected override void InitializeFields()
        {
            // While either ID is zero nothing is bound, so both IDs must be set before any value
            // is read.
            if ( PhysicalAlternativeId == 0 || GeometryAlternativeId == 0 )
                return;

             SetSlopeParametersField( GetField( "SlopeParameters", "Physical", PhysicalAlternativeId) );
             // UseStandardField is on only while an invert field is fetched. The finally turns it
             // off even if the lookup throws, so the shared manager is not left with the flag on.
             FieldManager.UseStandardField = true;
             try
             {
                 SetUpstreamInvertField( GetField( "Physical_UpstreamInvert", "Physical", PhysicalAlternativeId ) as Syrofen.Domain.IUnitizedField );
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
            // The scaled length is the only inner field bound to the Geometry alternative.
            SetScaledLengthField( GetField( "HMIGeometryScaledLength", "HmiDataSetGeometry", GeometryAlternativeId ) as Syrofen.Domain.IUnitizedField );
        }
        #endregion
    }
}
