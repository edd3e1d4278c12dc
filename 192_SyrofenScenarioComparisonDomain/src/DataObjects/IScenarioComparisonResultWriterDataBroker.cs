/*
 * Declares the write side of comparison results. A calculation-options result is stored in a
 * single call carrying all differing fields and collection differences. Alternative-type results
 * are streamed instead: BeginAlternativeTypeResults names the comparison and both alternatives,
 * and the following Add calls carry no comparison or alternative IDs, so they depend on that
 * earlier call. EndAlternativeTypeResults or CancelAlternativeTypeResults then closes the
 * sequence.
 */
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain;
namespace Syrofen.ScenarioComparison.Domain.DataObjects
{
    public interface IScenarioComparisonResultWriterDataBroker
    {
        void InvalidateAlternativeTypeResultDiffs(int comparisonID, int alternativeTypeID);
        void InvalidateCalculationOptionsTypeResultDiffs(int comparisonID, int numericalEngineTypeID);
        void AddCalculationOptionsResult(int comparisonID, int numericalEngineTypeID, int calculationOptionsID1, int calculationOptionsID2, FieldTypeCollection fieldsDifferent, CollectionFieldDifferences collectionFieldsDifferentMap);
        void BeginAlternativeTypeResults(int comparisonID, int alternativeTypeID, int alternativeID1, int alternativeID2);
        void AddAlternativeTypeSystemResult(FieldTypeCollection fieldsDifferent, CollectionFieldDifferences collectionFieldsDifferentMap);
        void AddAlternativeTypeResult(int domainElementID, int domainElementTypeID, IFieldType fieldDifferent);
        /// <summary>
        /// parentCollectionFieldIndex is nullable, matching the indexAtParentCollection argument of
        /// the reader's collection-diff queries.
        /// </summary>
        void AddAlternativeTypeCollectionResult(int domainElementID, int domainElementTypeID, IFieldType fieldDifferent, IList<int> indicesDifferent, int? parentCollectionFieldIndex);
        void EndAlternativeTypeResults();
        void CancelAlternativeTypeResults();
    }
}
