/*
 * Declares two modelling-element contracts. The storm-sewer element adds settable outlet-structure
 * topology data to the generic element interfaces. The pond-route element builds on it with
 * read-only pond routing inputs.
 */
using Syrofen.Support.Support;
using Syrofen.Calculations.HydrologyAndHydraulics;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;

namespace Syrofen.Calculations.HandH
{
    public interface IStormSewerHHModelingElement : IHHModelingElement, IModelingElement, IEditLabeled, ILabeled
    {
        IOutletStructureTopologyData OutletStructureTopologyData { get; set; }
    }

	/// <summary>
	/// Lists base interfaces again that IStormSewerHHModelingElement already brings in; repeating
	/// them adds no members.
	/// </summary>
	public interface IPondRouteHHModelingElement : IStormSewerHHModelingElement, IHHModelingElement, IModelingElement, IEditLabeled, ILabeled
	{
		int PondID { get; }
		double[] InflowHydrograph { get; }
		double TimeStep { get; }
		double SimulationDuration { get; }
		double InitialElevation { get; }
	}
}
