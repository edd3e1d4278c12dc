/*
 * Orders link pointers by their downstream node's data header, turned into a sortable string and
 * compared ordinally, so the result does not depend on culture.
 */
using System;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Support
{
	public class LinkPointerComparerDownstream : LinkPointerComparerBase
	{
		public override int Compare(LinkPointerType x, LinkPointerType y)
		{
			
			string xDS = NumCodeToID(x.NodeNumDS).ToSortableString();			
			string yDS = NumCodeToID(y.NodeNumDS).ToSortableString();
			return String.Compare(xDS, yDS, StringComparison.Ordinal);
		}
	
	}
}
