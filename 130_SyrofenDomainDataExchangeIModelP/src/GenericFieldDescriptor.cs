using Syrofen.Support.User;
using Syrofen.Support.Support;
using System.Collections.Generic;
using Syrofen.Domain;

namespace Syrofen.Domain.DataExchange.IModelPlugIn
{
	///<summary>
	///Orders field descriptors by field type, then by their descriptors.
	///</summary>
	public class GenericFieldDescriptor : IComparer<FieldDescriptor>
	{
		///<summary>
		///Constructor for the field descriptor comparer.
		///</summary>
		public GenericFieldDescriptor()
		{
		}

		#region IComparer<FieldDescriptor> Members

		///<summary>
		///Compares two objects and returns a value indicating whether one is less than, equal to, or greater than the other.
		///</summary>
		///<param name="fd1">The fd1.</param>
		///<param name="fd2">The fd2.</param>
		///<returns>
		///Value Condition Less than zero<paramref name="fd1"/> is less than <paramref name="fd2"/>.Zero<paramref name="fd1"/> equals <paramref name="fd2"/>.Greater than zero<paramref name="fd1"/> is greater than <paramref name="fd2"/>.
		///</returns>
		public virtual int Compare(FieldDescriptor fd1, FieldDescriptor fd2)
		{
			int retVal;

			// Field type decides first; descriptors are only consulted when both field types
			// compare equal.
			retVal = fd1.DomainFieldType.CompareTo(fd2.DomainFieldType);
			if ( retVal != 0)
			{
				return retVal;
			}

			// A null or empty Descriptor1 sorts after any non-empty one, so unlabelled descriptors
			// go to the end. When both are empty, comparison falls through to Descriptor2.
			if(!string.IsNullOrEmpty(fd1.Descriptor1) && !string.IsNullOrEmpty(fd2.Descriptor1))
			{
				retVal = fd1.Descriptor1.CompareTo(fd2.Descriptor1);
				if (retVal != 0)
				{
					return retVal;
				}
			}
			else
			{
				if(string.IsNullOrEmpty(fd1.Descriptor1) && !string.IsNullOrEmpty(fd2.Descriptor1))
					return 1;
				else if(string.IsNullOrEmpty(fd2.Descriptor1) && !string.IsNullOrEmpty(fd1.Descriptor1))
					return -1;
			}

			// Descriptor2 follows the same rule: empty sorts last, and two empties give zero.
			if(!string.IsNullOrEmpty(fd1.Descriptor2) && !string.IsNullOrEmpty(fd2.Descriptor2))
			{
				retVal = fd1.Descriptor2.CompareTo(fd2.Descriptor2);
				if (retVal != 0)
				{
					return retVal;
				}
			}
			else
			{
				if(string.IsNullOrEmpty(fd1.Descriptor2) && !string.IsNullOrEmpty(fd2.Descriptor2))
					return 1;
				else if(string.IsNullOrEmpty(fd2.Descriptor2) && !string.IsNullOrEmpty(fd1.Descriptor2))
					return -1;
			}

			// Equal type and descriptors, including both empty, count as equal, so a sort may
			// reorder such entries.
			return 0;
		}

		#endregion
	}
}
