/*
 * Declares navigation of one calculation-options result. It starts from Header and the differing
 * fields, then descends into collection fields through their sub-collection field types and
 * differing indices.
 */
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.ScenarioComparison.Domain
{
    public interface IScenarioComparisonCalculationOptionsReader
    {
        IScenarioComparisonCalculationOptionsHeader Header { get; }
        FieldTypeCollection GetCalculationOptionsFields();
        FieldTypeCollection GetSubCollectionFieldTypes(IFieldType collectionFieldType);
        IList<int> GetCollectionIndicesDiffs(IFieldType subCollectionFieldType, int? indexAtParentCollection);
    }
}
