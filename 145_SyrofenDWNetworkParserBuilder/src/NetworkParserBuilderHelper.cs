/*
 * Lists the node and link kinds that builders pass as short type codes when adding vertexes and
 * edges to the network.
 */
namespace Syrofen.DWNetworkParserBuilder
{
    public enum NodeTypeEnum
    {
        Node_Manhole,
        Node_Outfall,
        Node_StorageUnit,
        Node_CrossSection,
        Node_PumpSection,
        Node_PressureJunction,
    }

    public enum LinkTypeEnum
    {
        Edge_Pipe,
        Edge_Pump,
        Edge_Weir,
        Edge_OrificeSideWeirCompositeOutlet,
        Edge_NaturalChannel,
        Edge_PondDownstreamNaturalChannel,
        Edge_PumpSunctionPipe,
        Edge_PressurePipe,
        Edge_DiversionLink
    }
}
