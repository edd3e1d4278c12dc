/*
 * Catchment element contract: a local-rainfall flag, its local storm event, and the ID of its
 * outflow element.
 */
using System.Xml.Serialization;

using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface ICatchment : IHHElement, Syrofen.Support.Support.IEditLabeled
	{
		bool IsLocalRainfall
		{
			get;
		}
		IStormEvent LocalStormEvent
		{
			get;
		}
		int OutflowElementID
		{
			get;
		}
	}
}
