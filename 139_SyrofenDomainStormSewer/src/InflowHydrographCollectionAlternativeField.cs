/*
 * Makes the inflow hydrograph collection field usable as an alternative field by adding an active
 * alternative ID backed by a private field. Everything else, including the fixed element and item
 * IDs and the list manager factory, is inherited. The constructor forwards every argument
 * unchanged.
 */
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Domain.StormSewer
{
    /// <summary>
    /// Summary description for InflowHydrographCollectionAlternativeField.
    /// </summary>
    public class InflowHydrographCollectionAlternativeField : InflowHydrographCollectionField, IAlternativeField
    {
        #region Constructors

        public InflowHydrographCollectionAlternativeField(IDomainDataSet domainDataSet,
                                                                           IFieldType fieldType,
                                                                           IDomainElementType domainElementType,
                                                                           DataObjects.IAlternativeRecordDataBroker alternativeRecordDataBroker,
                                                                           int elementID,
                                                                           int itemID)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker, elementID, itemID)
        { 
        }

        #endregion //Constructors

        #region IAlternativeField Members

        /// <summary>
        /// Backing store for ActiveAlternativeID. It starts at zero, and the accessors only read
        /// and write it with no checks.
        /// </summary>
        private int m_intActiveAlternativeID;

        public int ActiveAlternativeID
        {
            get { return m_intActiveAlternativeID; }
            set { m_intActiveAlternativeID = value; }
        }
        #endregion
    } 
}
