/*
 * Same ordering as the downstream comparer, but keyed on each link's upstream node number, with
 * ordinal string comparison of the headers' sortable strings.
 */
using System;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Support
{
	public class LinkPointerComparerUpstream : LinkPointerComparerBase
	{
		public override int Compare(LinkPointerType x, LinkPointerType y)
		{
			string xUS = NumCodeToID(x.NodeNumUS).ToSortableString();			
			string yUS = NumCodeToID(y.NodeNumUS).ToSortableString();
			return String.Compare(xUS, yUS, StringComparison.Ordinal);
		}	
	}
}
