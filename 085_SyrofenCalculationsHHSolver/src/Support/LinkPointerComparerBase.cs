/*
 * Base for link-pointer comparers: a node number is turned into an index into the current engine's
 * network node-link map, and that entry's data header is returned for comparison.
 */
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Support
{
	public abstract class LinkPointerComparerBase : IComparer<LinkPointerType>
	{
		#region IComparer<LinkPointerType> Members

		public abstract int Compare(LinkPointerType x, LinkPointerType y);

		#endregion

		//Converts a numeric code (ex. 302001) to its data header
		protected IDataHeader NumCodeToID(int ArrayNum)
		{
			// Codes are 1-based with a stride of 78, so code 1 maps to index 0 and code 3 to index
			// 156.
			int elementArrayNum = ((ArrayNum - 1) * 78);
			return Engine.Current.Network.NodeLinkMap[elementArrayNum];
		}
	}
}
