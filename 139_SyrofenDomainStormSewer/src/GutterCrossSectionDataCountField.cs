/*
 * Read-only field reporting how many cross-section data rows an element has. GetValue asks the
 * linked collection field for its value, treats that value as a list manager, and returns the
 * manager's Count. Both the linked field and the element ID are fixed at construction.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer
{
    /// <summary>
    /// Summary description for GutterCrossSectionDataCountField.
    /// </summary>
    public class GutterCrossSectionDataCountField : DomainElementReadOnlyFieldBase
    {
        #region Constructors

        public GutterCrossSectionDataCountField(IDomainDataSet           domainDataSet, 
                                                IFieldType        fieldType, 
                                                IDomainElementType     domainElementType,
                                                IAlternativeRecordDataBroker  alternativeRecordDataBroker, 
                                                int                    elementID,
                                                IGutterCrossSectionDataCollectionField gutterCrossSectionDataCollectionField)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
        {
            GutterCrossSectionDataCollectionField = gutterCrossSectionDataCollectionField;
            ElementID = elementID;
        }

        #endregion //Constructors

        #region IField Members

        public override object GetValue(int elementID)
        {
            // The elementID argument is ignored in favour of the stored ElementID. The collection
            // field's value must be an ICollectionFieldListManager, or the cast throws.
            ICollectionFieldListManager manager = (ICollectionFieldListManager)GutterCrossSectionDataCollectionField.GetValue(ElementID);
            return manager.Count;
        }

        #endregion

        private int ElementID { get; set; }
        private IGutterCrossSectionDataCollectionField GutterCrossSectionDataCollectionField { get; set; }
    }
}
