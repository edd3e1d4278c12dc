using System;
using System.Collections;

namespace Syrofen.Framework.Windows.Forms.Reporting.Support
{
	/// <summary>
	/// ColumnIndexComparer compares the minimum value in each collection 
	/// to determine their relative ordering.
	/// </summary>
	public class ColumnIndexComparer : IComparer
	{
		public ColumnIndexComparer()
		{}
		#region IComparer Members

		/// <summary>
		/// Orders two column groups by the smallest index each holds, so groups sort by where their
		/// first column appears. Both arguments must be ArrayLists of boxed ints; any other list
		/// type fails the cast below.
		/// </summary>
		public int Compare(object x, object y)
		{
			if ( !( x is IList ) && !( y is IList ) )
			{
				throw new ArgumentException();
			}

			IList leftList = ( IList )x;
			IList rightList = ( IList )y;
			
			// ToArray(typeof(int)) copies into a typed array, so sorting here leaves the caller's
			// lists in their original order.
			int[] arrLeftSortValues = ( int[] )( ( ArrayList )leftList ).ToArray( typeof( int ) );
			int[] arrRightSortValues = ( int[] )( ( ArrayList )rightList ).ToArray( typeof( int ) );

			//Sort the arrays to find the lowest values
			Array.Sort( arrLeftSortValues );
			Array.Sort( arrRightSortValues );

			// An empty left group sorts before everything, including another empty group.
			if ( arrLeftSortValues.Length < 1 )
			{
				return -1; //LeftSortValues must be empty
			}
			else if ( arrRightSortValues.Length < 1 )
			{
				return 1; //RightSortValues must be empty
			}
			else if ( arrLeftSortValues[ 0 ] > arrRightSortValues[ 0 ] ) 
			{
				return 1;	//left collection is greater
			}
			else if ( arrLeftSortValues[ 0 ] < arrRightSortValues[ 0 ] )
			{
				return -1; //left collection is lesser
			}

			return 0; //collections are equal...that's unlikely

		}

		#endregion
	}
}
