using System.Collections;
using System.Collections.Generic;
using Syrofen.Calculations.Dynamic;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.StormSewer.Validation;
using Syrofen.Domain;
using Syrofen.Support.User;

namespace Syrofen.Calculations.Zendadex.Validation
{
    /// <summary>
    /// The conduit checks of the sewer engine (its callers are the sewer
    /// conduit reader's ConduitValidater, and the sewer engine, 098, after the network is parsed):
    /// the storm-sewer conduit checks of 103, and conduits whose invert rises along their branch.
    /// </summary>
    public class ZendadexConduitValidation : ConduitValidation
    {
        public ZendadexConduitValidation(int scenarioId, IList userNotifications, IModelingElementManager manager)
            : base(scenarioId, userNotifications, manager)
        {
        }

        /// <summary>
        /// Walks every branch of the parsed network (edge j runs from node j to node j + 1) and warns
        /// of each conduit the loader loaded whose invert at the branch's downstream node lies above
        /// its invert at the upstream node. Links the loader did not load as conduits are skipped.
        /// </summary>
        public void ValidateConduitAdverseSlopes(DWNetworkParser network, SewerEngineDataLoader engineLoader, bool isValidating)
        {
            SewerConduitDataReader conduitReader = engineLoader.ConduitDataReader as SewerConduitDataReader;
            if (network == null || conduitReader == null)
                return;
            IDictionary<int, GVFConduit> conduits = conduitReader.ConduitMap;
            for (int i = 0; i < network.NumberOfBranches; i++)
            {
                IHBranch branch = network.GetBranch(i);
                for (int j = 0; j < branch.NumberOfEdges; j++)
                {
                    GVFConduit conduit;
                    if (!conduits.TryGetValue(branch.GetEdgeID(j), out conduit))
                        continue;
                    double upstreamInvert = InvertAt(conduit, branch.GetNodeID(j));
                    double downstreamInvert = InvertAt(conduit, branch.GetNodeID(j + 1));
                    if (upstreamInvert - downstreamInvert < -SMALLVALUE)
                        CreateUserNotification(NotificationLevel.Warning, conduit.HmiID, MessageKeys.CSDLinkHasAdverseSlope.ToString(), isValidating);
                }
            }
        }

        private static double InvertAt(GVFConduit conduit, int nodeId)
        {
            return nodeId == conduit.StopNodeID ? conduit.StopInvertElevation : conduit.StartInvertElevation;
        }
    }
}
