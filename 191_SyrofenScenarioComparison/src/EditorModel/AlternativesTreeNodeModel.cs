/*
 * Tree node for the alternatives root of a comparison, keyed by the comparison id; its label comes
 * from text resources, and setting the label throws NotSupportedException.
 */
using Syrofen.ScenarioComparison.Domain;
using Syrofen.Support.Support;

namespace Syrofen.ScenarioComparison.EditorModel {
	public class AlternativesTreeNodeModel : ScenarioComparisonTreeNodeModelBase {
		public override string Label {
			get { return TextManager.Current["hsc.info.AlternativesRootLabel"]; }
			set { throw new System.NotSupportedException(); }
		}

		public AlternativesTreeNodeModel(IScenarioComparison comparison)
			: base(ScenarioComparisonTreeNodeType.AlternativesRoot, comparison, comparison.ComparisonID) {
		}
	}
}
