/*
 * Curve series built from headwaters and tailwaters; AddTailwater returns an index that AddFlow
 * takes to attach flows to that tailwater.
 */
using System.Xml.Serialization;

using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IEQTWCurveSeries : IHHElement, Syrofen.Support.Support.IEditLabeled, ITxyTable
	{
		void AddHeadwater(double headwater);

		int AddTailwater(double tailwater);

		void AddFlow(int tailwaterIndex, double flow);
	}
}
