using System;
using System.Collections;

using Syrofen.Domain;

namespace Syrofen.Framework.Support
{
	/// <summary>
	/// Orders domain fields by the category of their field type, so fields of one category come
	/// together.
	/// </summary>
	public class FieldCategoryComparer : IComparer
	{
		public int Compare(object x, object y)
		{
			return String.Compare(((IDomainField)x).FieldType.Category, ((IDomainField)y).FieldType.Category, StringComparison.CurrentCulture);
		}
	}
}
