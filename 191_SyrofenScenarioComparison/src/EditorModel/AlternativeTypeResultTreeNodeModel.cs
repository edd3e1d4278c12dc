/*
 * Tree node for the stored comparison result of one alternative type. Its label is localized text
 * filled with the result header's time stamp. The header is read anew from the comparison's result
 * connection on each access, keyed by the alternative type's Id.
 */
using System;

using Syrofen.ScenarioComparison.Domain;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.ScenarioComparison.EditorModel
{
    public class AlternativeTypeResultTreeNodeModel : AlternativeTypeTreeNodeModelBase
    {
        public AlternativeTypeResultTreeNodeModel(IScenarioComparison comparison, IAlternativeType alternativeType)
            : base(ScenarioComparisonTreeNodeType.AlternativeTypeResult, comparison, alternativeType)
        {
        }

        public IScenarioComparisonAlternativeTypeHeader ComparisonAlternativeTypeHeader
        {
            // Each read fetches a reader for this alternative type from the result connection and
            // returns its header; nothing is cached.
            get { return Comparison.ComparisonResultConnection.GetAlternativeTypeReader(AlternativeType.Id).Header; }
        }

        public override string Label
        {
            // The time stamp is formatted with the "g" pattern, a culture-dependent short date and
            // time.
            get { return TextManager.Current["hsc.info.AlternativeResultLabel", ComparisonAlternativeTypeHeader.TimeStamp.ToString("g")]; }
            // The label comes only from the result header and cannot be set.
            set { throw new NotSupportedException(); }
        }
    }
}
