/*
 * Enumerates the node kinds and link kinds (conduit, weir, outlet, orifice, pump) of a SWMM
 * network.
 */
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.SWMM5.InputBuilder.SwmmTopology
{
    public enum SwmmNodeType
    {
        Junction,
        Storage,
        Outfall,
        Divider
    }
    
    public enum SwmmLinkType
    {
        Conduit,
        Weir,
        Outlet,
        Orifice,
        Pump
    }

}
