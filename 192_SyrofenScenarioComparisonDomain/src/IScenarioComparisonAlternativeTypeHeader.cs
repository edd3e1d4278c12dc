/*
 * Declares the summary of one alternative-type result: which two alternatives were compared, when,
 * how long it took, and how many fields and domain elements differ. It also provides the differing
 * fields, either overall or for one domain element type.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Domain;
namespace Syrofen.ScenarioComparison.Domain
{
    public interface IScenarioComparisonAlternativeTypeHeader
    {
        int AlternativeTypeID { get; }
        int AlternativeID1 { get; }
        int AlternativeID2 { get; }
        DateTime TimeStamp { get; }
        TimeSpan CompareTime { get; }
        int FieldDifferentCount { get; }
        int DomainElementDifferentCount { get; }
        FieldTypeCollection GetAlternativeFields();
        FieldTypeCollection GetAlternativeFields(int domainElementTypeID);
        HmIDCollection GetDomainElementTypeIds();
    }
}
