using Syrofen.Domain;

namespace Syrofen.ScenarioComparison.EditorModel
{
	/// <summary>
	/// The row-level field holds no value of its own, and the definition reads its wrapped fields
	/// instead.
	/// </summary>
	public class PropertyComparisonField : ComparisonFieldBase
	{
		public PropertyComparisonField(IScenario scenario)
			: base(scenario)
		{
		}

		#region IField members

		/// <summary>
		/// We can't just return a value for a PropertyComparisonFieldDefinition (since
		/// it has multiple wrapped fields, potentially), so this returns null.
		/// </summary>
		public override object GetValue(int index)
		{
			return null;
		}

		#endregion
	}
}
