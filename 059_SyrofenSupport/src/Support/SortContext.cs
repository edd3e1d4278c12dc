using System.Collections;

namespace Syrofen.Support.Support
{
	/// <summary>
	/// Sorts on one field in one order. For an enumerated field it also maps each member value to
	/// its label (EnumMapping), so the sort can go by label. An alternative ID of 0 means the field's
	/// active alternative.
	/// </summary>
	public sealed class SortContext : IEnumSortContext
	{
		private IField field;
		private SortOrder sortOrder;
		private int alternativeID;
		private IDictionary enumMapping = new Hashtable();

		public SortContext(IField field, SortOrder sortOrder)
			: this(field, sortOrder, 0)
		{
		}

		public SortContext(IField field, SortOrder sortOrder, int alternativeID)
			: this(field, sortOrder, alternativeID, null, null)
		{
		}

		public SortContext(IField field, SortOrder sortOrder, string[] enumLabels, int[] enumValues)
			: this(field, sortOrder, 0, enumLabels, enumValues)
		{
		}

		/// <summary>
		/// Label i belongs to value i; null arrays give an empty mapping.
		/// </summary>
		public SortContext(IField field, SortOrder sortOrder, int alternativeID, string[] enumLabels, int[] enumValues)
		{
			this.field = field;
			this.sortOrder = sortOrder;
			this.alternativeID = alternativeID;
			if (enumLabels != null && enumValues != null)
			{
				for (int i = 0; i < enumValues.Length; i++)
					this.enumMapping[enumValues[i]] = enumLabels[i];
			}
		}

		public IField Field { get { return this.field; } set { this.field = value; } }
		public SortOrder SortOrder { get { return this.sortOrder; } set { this.sortOrder = value; } }
		public int AlternativeID { get { return this.alternativeID; } set { this.alternativeID = value; } }
		public IDictionary EnumMapping { get { return this.enumMapping; } }
	}
}
