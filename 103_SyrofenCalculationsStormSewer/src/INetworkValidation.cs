/*
 * Network-wide checks on top of IElementValidation. They create notifications for disconnected
 * parts, loops, missing outfalls or conduits, and benching-type invert mismatches. Helper lookups
 * find manholes, conduits and upstream inverts in a GVFNetwork.
 */
using Syrofen.Calculations.GVFSolver;
using Syrofen.Domain;

namespace Syrofen.Calculations.StormSewer
{
    public interface INetworkValidation : IElementValidation
    {
        /// <summary>
        /// The parser-based forms take the loader and a DWNetworkParser. The forms below them take
        /// ready counts and label strings instead.
        /// </summary>
        void CreateDisconnectedElementUserNotification(IEngineDataLoader engineReader, Calculations.Dynamic.DWNetworkParser dwParser);
        /// <summary>
        /// product is passed through to the loop notification, as in
        /// CreateLoopInNetworkUserNotification.
        /// </summary>
        void CreateLoopedNetworkUserNotification(IEngineDataLoader engineReader, Calculations.Dynamic.DWNetworkParser dwParser, string product); 
        void CreateDisconnectedNetworkUserNotification(int numberOfDisconnectedNodes, string nodeLabelIds);
        void CreateLoopInNetworkUserNotification(string conduitInLoops, string product);
        void CreateStructureAndPipeInvertNotAgreeBenchingTypeUserNotification(int elementId);
        void CreateNoOutfallUserNotification();
        void CreateNoConduitUserNotification();
        void ValidateNodePipeInvertWithBenchingTypeInValidation(IEngineDataLoader engineReader, GVFNetwork gvfNetwork);
        GVFManhole GetManholeNode(int nodeId, GVFNetwork gvfNetwork);
        GVFConduit GetConduit(int conduitId, GVFNetwork gvfNetwork);
        double GetConduitUpstreamInvert(int upstreamNodeId, GVFConduit conduit);
        /// <summary>
        /// Takes the downstream conduit's upstream invert and rise together with the node and
        /// loader.
        /// </summary>
        void ValidateOneNodeBenchingType(GVFManhole node, double downConduitUpInvert, double downConduitRise, IEngineDataLoader engineReader);        
    }
}
