/*
 * A list of outlet structures treated as one element, with one headwater and one tailwater exposed
 * for the whole list.
 */
using System.Collections.Generic;
using System.Xml.Serialization;



namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface ICompositeOutletStructure : IList<IOutletStructure>, IHHElement, Syrofen.Support.Support.IEditLabeled
	{
		IOutletHeadwater Headwater
		{
			get;
		}

		IOutletTailwater Tailwater
		{
			get;	
		}
	}
}
