using System.Collections;

using Syrofen.Domain;

namespace Syrofen.Framework.Support
{
	/// <summary>
	/// Orders domain fields by the order index of their field type.
	/// </summary>
	public class FieldFieldOrderComparer : IComparer
	{
		public int Compare(object x, object y)
		{
			return ((IDomainField)x).FieldType.OrderIndex.CompareTo(((IDomainField)y).FieldType.OrderIndex);
		}
	}
}
