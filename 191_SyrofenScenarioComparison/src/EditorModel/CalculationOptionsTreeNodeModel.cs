/*
 * Tree node for a comparison's calculation options root, keyed by the comparison's ID. Its label
 * comes from localized text and is read-only, and assigning it throws NotSupportedException.
 */
using Syrofen.Framework.Support;
using Syrofen.ScenarioComparison.Domain;
using Syrofen.ScenarioComparison.Support;
using Syrofen.Support.Support;

namespace Syrofen.ScenarioComparison.EditorModel
{
	public class CalculationOptionsTreeNodeModel : ScenarioComparisonTreeNodeModelBase
	{
		public CalculationOptionsTreeNodeModel(IScenarioComparison comparison)
			: base(ScenarioComparisonTreeNodeType.CalculationOptionsRoot, comparison, comparison.ComparisonID)
		{
		}

		public override string Label
		{
			get
			{
				return TextManager.Current["hsc.info.CalculationOptionsRootLabel"];
			}
			set
			{
				throw new System.NotSupportedException();
			}
		}
	}
}
