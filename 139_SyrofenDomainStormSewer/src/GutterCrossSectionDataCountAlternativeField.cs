/*
 * Makes the gutter cross-section count field usable as an alternative field by adding an active
 * alternative ID. Counting still works as in the base: it reads the row count from the linked
 * collection field for the element captured at construction. All constructor arguments go
 * unchanged to the base.
 */
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Domain.StormSewer
{
    /// <summary>
    /// Summary description for GutterCrossSectionDataCountAlternativeField.
    /// </summary>
    public class GutterCrossSectionDataCountAlternativeField : GutterCrossSectionDataCountField, IAlternativeField
    {
        #region Constructors

        public GutterCrossSectionDataCountAlternativeField(IDomainDataSet           domainDataSet, 
                                                           IFieldType        fieldType, 
                                                           IDomainElementType     domainElementType, 
                                                           DataObjects.IAlternativeRecordDataBroker  alternativeRecordDataBroker, 
                                                           int                    elementID,
                                                           IGutterCrossSectionDataCollectionField gutterCrossSectionDataCollectionField)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker, elementID, gutterCrossSectionDataCollectionField)
        {
        }

        #endregion //Constructors

        #region IAlternativeField Members

        /// <summary>
        /// Plain auto-property that defaults to zero until a caller sets it, and this class never
        /// reads it.
        /// </summary>
        public int ActiveAlternativeID { get; set; }
        #endregion
    } 
}
