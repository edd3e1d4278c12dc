/*
 * Tree node for an alternative type itself, as opposed to its comparison result. It uses the
 * AlternativeType node kind and shows the alternative type's own label, which cannot be set
 * through the node.
 */
using System;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.ScenarioComparison.Application;
using Syrofen.ScenarioComparison.Domain;

namespace Syrofen.ScenarioComparison.EditorModel
{
    public class AlternativeTypeTreeNodeModel: AlternativeTypeTreeNodeModelBase 
    {
        public AlternativeTypeTreeNodeModel(IScenarioComparison comparison, IAlternativeType alternativeType)
            : base(ScenarioComparisonTreeNodeType.AlternativeType, comparison, alternativeType)
        {
        }

        public override string Label
        {
            get { return AlternativeType.Label; }
            set { throw new NotSupportedException(); }
        }
    }
}
