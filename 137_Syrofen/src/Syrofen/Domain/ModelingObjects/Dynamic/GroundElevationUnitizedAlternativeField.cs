/*
 * Ground elevation field that is bound to alternatives. It forwards the alternative record,
 * alternative type, owner type, element type and active alternative id to the wrapped ground
 * elevation field. It also builds its rim-elevation and set-rim-to-ground fields for that same
 * alternative. Both rim fields are cached, and changing the active alternative through this class
 * empties both caches so they are rebuilt for the new alternative on next use.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
    public class GroundElevationUnitizedAlternativeField : GroundElevationUnitizedField, IAlternativeField
    {
		private IField m_fieldRimElevation;
        private IField m_fieldSetRimToGround;

        /// <summary>
        /// groundElevationField must also implement IAlternativeField, because every forwarding
        /// member casts it to that interface and the cast throws otherwise.
        /// </summary>
        public GroundElevationUnitizedAlternativeField(
            IDomainDataSet domaindataSet,
            IFieldType fieldType,
            IDomainElementType domainElementType,
            IAlternativeRecordDataBroker alternativeRecordDataBroker,
            int elementTypeID,
            IField groundElevationField)
            : base(domaindataSet, fieldType, domainElementType, alternativeRecordDataBroker, elementTypeID, groundElevationField)
        {
        }



        #region IDomainElementField Members

        public override IAlternativeRecord AlternativeRecord()
        {
            // Returns the wrapped field's alternative record, so this field reports the same
            // record as the ground elevation field it wraps.
            return ((IAlternativeField)this.GroundElevationField).AlternativeRecord();
        }

        public override IAlternativeType AlternativeType
        {
            get
            {
                return ((IAlternativeField)this.GroundElevationField).AlternativeType;
            }
        }

        public override IDomainElementType OwnerDomainElementType
        {
            get
            {
                return  ((IAlternativeField)this.GroundElevationField).OwnerDomainElementType;
            }
        }

        public override IDomainElementType DomainElementType
        {
            get
            {
                return  ((IAlternativeField)this.GroundElevationField).DomainElementType;
            }
        }

        #endregion

        #region IAlternativeField Members

        public int ActiveAlternativeID
        {
            get
            {
                return  ((IAlternativeField)this.GroundElevationField).ActiveAlternativeID;
            }
            // Setting forwards the id first and then drops both rim fields; without that reset
            // they would keep reading the alternative that was active when they were built.
            set
            {
                 ((IAlternativeField)this.GroundElevationField).ActiveAlternativeID = value;
                 m_fieldSetRimToGround = null;
                 m_fieldRimElevation = null;
            }
        }

        /// <summary>
        /// Cached using the active alternative at first access; changing ActiveAlternativeID later
        /// rebuilds this field on its next access.
        /// </summary>
        protected override Syrofen.Support.Support.IField SetRimToGroundElevationField
        {
            get
            {
                if (m_fieldSetRimToGround == null)
                {
                    // The active alternative id is read from the wrapped field at build time and
                    // passed with the Physical alternative type and this element type, so the
                    // built field is tied to that one alternative.
                    m_fieldSetRimToGround = DomainDataSet.FieldManager.AlternativeField("Physical_SetRimToGroundElevation",
                                                                                        (int)Syrofen.Domain.AlternativeType.PhysicalAlternative,
                                                                                        ElementTypeID,
                                                                                        ActiveAlternativeID);
                }

                return m_fieldSetRimToGround;
            }
        }

        /// <summary>
        /// Like the set-rim field, this is bound to whichever alternative was active when it was
        /// first requested after the last change of ActiveAlternativeID.
        /// </summary>
        protected override Syrofen.Support.Support.IField RimElevationField
        {
            get
            {
                if (m_fieldRimElevation == null)
                {
                    m_fieldRimElevation = DomainDataSet.FieldManager.AlternativeField("Physical_RimElevation",
                                                                                      (int)Syrofen.Domain.AlternativeType.PhysicalAlternative,
                                                                                      ElementTypeID,
                                                                                      ActiveAlternativeID);
                }

                return m_fieldRimElevation;
            }
        }

        #endregion
    }
}
