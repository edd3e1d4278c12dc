/*
 * Holds one filter condition as a mutable record: a field, a comparison operator, a value to
 * compare against and an alternative ID, each readable and settable after construction.
 */
namespace Syrofen.Support.Support
{
	public sealed class FilterContext : IFilterContext
	{
		private IField field;
		private ComparisonOperator comparisonOperator;
		private object val;
		private int alternativeID;

		/// <summary>
		/// Leaves field and value null with EqualTo as the operator; through the constructor chain
		/// the alternative ID ends up 0.
		/// </summary>
		public FilterContext() : this(null, ComparisonOperator.EqualTo, null)
		{
		}

		/// <summary>
		/// Chains to the four-argument constructor, passing 0 as the alternative ID.
		/// </summary>
		public FilterContext(IField field, ComparisonOperator comparisonOperator, object value)
			: this(field, comparisonOperator, value, 0)
		{
		}

		public FilterContext(IField field, ComparisonOperator comparisonOperator, object value, int alternativeID)
		{
			this.field = field;
			this.comparisonOperator = comparisonOperator;
			this.val = value;
			this.alternativeID = alternativeID;
		}

		/// <summary>
		/// Each property reads or writes its backing field directly, with no validation or null
		/// checks.
		/// </summary>
		public IField Field { get { return this.field; } set { this.field = value; } }
		public ComparisonOperator ComparisonOperator { get { return this.comparisonOperator; } set { this.comparisonOperator = value; } }
		public object Value { get { return this.val; } set { this.val = value; } }
		public int AlternativeID { get { return this.alternativeID; } set { this.alternativeID = value; } }
	}
}
