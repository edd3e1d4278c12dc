using System;
using System.Windows.Forms;

using Syrofen.ScenarioComparison.Domain;
using Syrofen.Domain;

namespace Syrofen.ScenarioComparison.EditorModel
{
    /// <summary>
    /// Shared base for tree nodes that stand for one alternative type in a comparison. It keeps the
    /// alternative type, passes its Id on as the node key, and reports whether the comparison lists
    /// that type among those it compares.
    /// </summary>
    public abstract class AlternativeTypeTreeNodeModelBase : ScenarioComparisonTreeNodeModelBase
    {
        private IAlternativeType alternativeType;

        /// <summary>
        /// alternativeType.Id is read in the base call, so a null alternativeType throws before the
        /// field is set.
        /// </summary>
        public AlternativeTypeTreeNodeModelBase(ScenarioComparisonTreeNodeType type, IScenarioComparison comparison, IAlternativeType alternativeType)
            : base(type, comparison, alternativeType.Id)
        {
            this.alternativeType = alternativeType;
        }

        /// <summary>
        /// Returns true only when the comparison's list of alternative type IDs to compare holds
        /// this type's Id; the list is requested again on each call.
        /// </summary>
        public bool IsComparable()
        {
            return Comparison.GetAlternativeTypeIDsToCompare().IndexOf(AlternativeType.Id) > -1;
        }

        public IAlternativeType AlternativeType
        {
            get { return alternativeType; }
        }
    }
}
