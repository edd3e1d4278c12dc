/*
 * Makes the gutter cross-section collection field usable as an alternative field by adding an
 * active alternative ID. Storage, lookup and list-manager creation are all inherited unchanged,
 * and the constructor passes every argument, including the element and item IDs, straight to the
 * base.
 */
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Domain.StormSewer
{
    /// <summary>
    /// Summary description for GutterCrossSectionDataAlternativeCollectionField.
    /// </summary>
    public class GutterCrossSectionDataAlternativeCollectionField : GutterCrossSectionDataCollectionField, IAlternativeField
    {
        #region Constructors

        public GutterCrossSectionDataAlternativeCollectionField(IDomainDataSet           domainDataSet, 
                                                                IFieldType        fieldType, 
                                                                IDomainElementType     domainElementType, 
                                                                DataObjects.IAlternativeRecordDataBroker  alternativeRecordDataBroker, 
                                                                int                    elementID,
                                                                int                    itemID)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker, elementID, itemID)
        {
        }

        #endregion //Constructors

        #region IAlternativeField Members

        /// <summary>
        /// Plain auto-property with no logic of its own. It stays zero until a caller assigns it,
        /// and this class never reads it.
        /// </summary>
        public int ActiveAlternativeID { get; set; }
        #endregion
    } 
}
