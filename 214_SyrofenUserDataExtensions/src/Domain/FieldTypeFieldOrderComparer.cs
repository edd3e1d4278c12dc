/*
 * Orders field types by ascending OrderIndex for non-generic sorting; an argument that is not an
 * IFieldType throws at the cast.
 */
using System.Collections;
using Syrofen.Domain;

namespace Syrofen.UserDataExtensions.Domain
{
	public class FieldTypeFieldOrderComparer: IComparer
	{
		public FieldTypeFieldOrderComparer()
		{
		}

		public int Compare(object x, object y)
		{
			return ((IFieldType)x).OrderIndex.CompareTo(((IFieldType)y).OrderIndex);
		}

	}
}
