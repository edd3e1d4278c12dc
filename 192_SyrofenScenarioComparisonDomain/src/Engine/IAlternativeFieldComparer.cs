/*
 * Declares the engine-side comparer for alternative fields. After Initialize binds it to a domain
 * data set, it reports which elements differ between two alternative IDs for a field type. For a
 * collection field, it instead returns each differing element paired with a list of ints.
 */
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain;
namespace Syrofen.ScenarioComparison.Domain.Engine
{
    public interface IAlternativeFieldComparer
    {
        void Initialize(IDomainDataSet domainDataSet);
        ElementIdentifierCollection GetElementIDsWithDifferences(IDomainElementFieldType fieldType, int alternativeID1, int alternativeID2);
        IList<KeyValuePair<ElementIdentifier, IList<int>>> GetElementIDsWithDifferences(IDomainElementFieldType collectionFieldType,IFieldType fieldType, int alternativeID1, int alternativeID2);
    }
    /// <summary>
    /// Resolves a field from a name plus an untyped state object supplied by the caller.
    /// </summary>
    public delegate IField GetFieldDelegate(string name, object state);
}
