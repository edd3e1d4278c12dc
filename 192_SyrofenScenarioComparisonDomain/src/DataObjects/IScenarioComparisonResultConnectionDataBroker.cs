/*
 * Declares read access to stored comparison results. There are two families, both keyed by
 * comparison ID: calculation-options results, selected by a numerical engine type ID, and
 * alternative-type results, selected by an alternative type ID and optionally narrowed by domain
 * element or element type. Each family offers a has-results check, a header read through out
 * parameters, field lists grouped as pairs of an int and a FieldTypeDescriptor list, and queries
 * for differing indices in nested collection fields. The broker is IDisposable, so whoever holds
 * it must dispose it.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain;
namespace Syrofen.ScenarioComparison.Domain.DataObjects
{
    public enum FieldTypeDescriptorType
    {
        FieldType,
        EnumTypeMember,
        CollectionFieldType,
        SystemRecordFieldType
    }
    public interface IScenarioComparisonResultConnectionDataBroker : IDisposable
    {
        bool HasResults(int comparisonID);
        bool HasResultsForCalculationOptions(int comparisonID, int numericalEngineTypeID);
        bool HasResultsForAlternativeType(int comparisonID, int alternativeTypeID);

        /// <summary>
        /// The whole header comes back through out parameters, so a caller must supply a variable
        /// for every value even when it needs only one.
        /// </summary>
        void GetCalculationOptionsResultHeaderData(int comparisonID, int numericalEngineTypeID, out int calculationOptionsID1, out int calculationOptionsID2, out DateTime timeStamp, out int fieldDifferentCount);
        IList<KeyValuePair<int, IList<FieldTypeDescriptor>>> GetCalculationOptionsResultFields(int comparisonID, int numericalEngineTypeID);
        IList<KeyValuePair<int, IList<FieldTypeDescriptor>>> GetCalculationOptionsResultSubCollectionFields(int comparisonID, int numericalEngineTypeID, IFieldType collectionFieldType);
        /// <summary>
        /// indexAtParentCollection is nullable, so a caller can leave the parent collection
        /// position unset.
        /// </summary>
        IList<int> GetCalculationOptionsResultCollectionIndicesDiffs(int comparisonID, int engineTypeId, IFieldType subCollectionFieldType, int? indexAtParentCollection);


        /// <summary>
        /// Unlike the calculation-options header, this one also returns a compare duration and a
        /// count of differing domain elements.
        /// </summary>
        void GetAlternativeTypeResultHeaderData(int comparisonID, int alternativeTypeID, out int alternativeID1, out int alternativeID2, out DateTime timeStamp, out TimeSpan compareTime, out int fieldDifferentCount, out int domainElementDifferentCount);
        HmIDCollection GetDomainElementIDs(int comparisonID, int alternativeTypeID);
        /// <summary>
        /// This overload narrows the two-argument form by domainElementTypeID.
        /// </summary>
        HmIDCollection GetDomainElementIDs(int comparisonID, int alternativeTypeID, int domainElementTypeID);
        HmIDCollection GetDomainElementTypeIds(int comparisonID, int alternativeTypeID);

        IList<KeyValuePair<int, IList<FieldTypeDescriptor>>> GetAlternativeResultFields(int comparisonID, int alternativeTypeID);
        IList<KeyValuePair<int, IList<FieldTypeDescriptor>>> GetAlternativeResultSystemFields(int comparisonID, int alternativeTypeID);

        /// <summary>
        /// This overload adds a domainElementTypeID filter to the two-argument form above.
        /// </summary>
        IList<KeyValuePair<int, IList<FieldTypeDescriptor>>> GetAlternativeResultFields(int comparisonID, int alternativeTypeID, int domainElementTypeID);
        /// <summary>
        /// The field is identified by its database ID here, whereas the reader interface checks
        /// fields by name.
        /// </summary>
        bool IsAlternativeFieldDifferent(int comparisonID, int alternativeTypeID, int domainElementID, int fieldDbId);
        IList<int> GetAlternativeResultFieldDbIDs(int comparisonID, int alternativeTypeID, int domainElementID);

        IList<KeyValuePair<int, IList<FieldTypeDescriptor>>> GetAlternativeTypeResultSubCollectionFields(int comparisonID, int alternativeTypeID, IFieldType collectionFieldType, int domainElementID);
        IList<int> GetAlternativeResultCollectionIndicesDiffs(int comparisonID, int alternativeTypeID, int domainElementID, IFieldType subCollectionFieldType, int? indexAtParentCollection);

        /// <summary>
        /// The system-field variants take no domainElementID, unlike the element-level
        /// sub-collection queries above.
        /// </summary>
        IList<KeyValuePair<int, IList<FieldTypeDescriptor>>> GetAlternativeTypeResultSubCollectionSystemFields(int comparisonID, int alternativeTypeID, IFieldType collectionFieldType);
        IList<int> GetAlternativeResultSystemCollectionIndicesDiffs(int comparisonID, int alternativeTypeID, IFieldType subCollectionFieldType, int? indexAtParentCollection);
    }
}
