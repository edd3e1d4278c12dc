/*
 * Variant of the top-elevation field that is bound to one chosen alternative. It resolves the
 * alternative record and both helper fields (the set-top-to-ground flag and the ground elevation)
 * against ActiveAlternativeID, where its base uses the element-level lookup. Setting
 * ActiveAlternativeID pushes the same ID to both helper fields, so the base's value-selection
 * logic reads all three sources from the same alternative.
 */
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DataObjects;


namespace Syrofen.Domain.StormSewer
{
    public class TopElevationAlternativeField : TopElevationDomainElementField, IAlternativeField
    {
        private int m_intActiveAlternativeID;
        private IField m_fieldSetTopToGroundElevation;
        private IField m_fieldGroundElevation;

        public TopElevationAlternativeField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
        {
        }
        
        /// <summary>
        /// Fetches the active alternative from the manager for this field's alternative type, then
        /// returns that alternative's record for this element type; it relies on
        /// ActiveAlternativeID naming an element in that manager.
        /// </summary>
        public override IAlternativeRecord AlternativeRecord()
        {
            IAlternative activeAlternative =
                ( IAlternative ) DomainDataSet.AlternativeManager( AlternativeType.Id ).Element( ActiveAlternativeID );
            
            return activeAlternative.AlternativeRecord( DomainElementType.Id );
        }
        
        #region Accessors

        public int ActiveAlternativeID
        {
            get
            {
                return m_intActiveAlternativeID;
            }
            set
            {
                // Stored before the helper fields are touched: reading them may build them lazily,
                // and they are then created with this new ID rather than the old one.
                m_intActiveAlternativeID = value;

                ( ( IAlternativeField ) SetTopToGroundElevation ).ActiveAlternativeID = value;
                ( ( IAlternativeField ) GroundElevationField ).ActiveAlternativeID = value;
            }
        }
        
        protected override IField SetTopToGroundElevation
        {
            get
            {
                // Built on first use through the alternative-specific lookup with the current
                // ActiveAlternativeID, then cached; later ID changes reach it only through the
                // setter above.
                if (m_fieldSetTopToGroundElevation == null)
                {
                    m_fieldSetTopToGroundElevation =
                        DomainDataSet.FieldManager.AlternativeField(
                            "Physical_SetTopToGroundElevation", 
                            AlternativeType.Name, 
                            DomainElementType.Name, 
                            ActiveAlternativeID );
                }
                return m_fieldSetTopToGroundElevation;
            }
        }
        
        protected override IField GroundElevationField
        {
            get
            {
                if (m_fieldGroundElevation == null)
                {
                    m_fieldGroundElevation =
                        DomainDataSet.FieldManager.AlternativeField(
                            "Physical_GroundElevation", 
                            AlternativeType.Name, 
                            DomainElementType.Name, 
                            ActiveAlternativeID );
                }
                return m_fieldGroundElevation;
            }
        }
        #endregion
    }
}
