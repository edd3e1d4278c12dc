/*
 * Declares navigation of one alternative-type result. Header gives the summary, and element IDs
 * lead to per-element field lists. Collection fields are explored through their sub-collection
 * field types and their differing indices.
 */
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain;
namespace Syrofen.ScenarioComparison.Domain
{
    public interface IScenarioComparisonAlternativeTypeReader
    {
        IScenarioComparisonAlternativeTypeHeader Header { get; }
        HmIDCollection GetElementIDs();
        HmIDCollection GetElementIDs(int domainElementTypeID);
        FieldTypeCollection GetSystemFields();
        FieldTypeCollection GetFields(int elementID);
        /// <summary>
        /// This takes a field name, whereas the broker's equivalent check takes a field database
        /// ID.
        /// </summary>
        bool IsFieldDifferent(string fieldName, int elementID);
        FieldTypeCollection GetSubCollectionFieldTypes(IFieldType collectionFieldType, int elementID);
        IList<int> GetCollectionIndicesDiffs(IFieldType subCollectionFieldType, int elementID, int? indexAtParentCollection);
        /// <summary>
        /// The system-field variants need no elementID.
        /// </summary>
        FieldTypeCollection GetSubCollectionSystemFieldTypes(IFieldType collectionFieldType);
        IList<int> GetSystemCollectionIndicesDiffs(IFieldType subCollectionFieldType, int? indexAtParentCollection);
    }
}
