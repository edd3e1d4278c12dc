/*
 * Turns the active scenario's domain network into input for the GVF solver. The constructor does
 * all the work. It first builds an InputData from the network and support inputs. It then collects
 * active conduits as circular pipes, active manholes as nodes and active outfalls as boundaries.
 * All three lists go to the GVFNetwork in a single SetNetwork call. The order matters: the
 * scenario id and m_inputData must exist before the pipe and node builders run, because both read
 * inverts, diameters and lengths through m_inputData.
 */
using Syrofen.Calculations.GVFSolver;
using Syrofen.Domain.ModelingObjects.Dynamic;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.Calculations.Dynamic.GVFDesign
{
    public class GVFLoader 
    {
        /// <summary>
        /// The network being filled: the instance the caller passed in, or a new one when the
        /// caller passed null.
        /// </summary>
        private GVFNetwork m_GVFNetwork;
        private DomainNetworkElementInput m_networkInput;
        private SupportElementElementInput m_supportInput;
        protected InputData m_inputData;
        protected int m_scenarioId;
        /// <summary>
        /// Starts empty and is handed to InputData, which is the only shown user of it.
        /// </summary>
        private IList m_userNotificationList = new ArrayList();
        private ICalculationOptions m_calcOptions;

        public GVFLoader(DomainNetworkElementInput networkInput, SupportElementElementInput supportInput,ICalculationOptions calcOptions,GVFNetwork gvfNetwork)
        {
            m_GVFNetwork = gvfNetwork;
            m_networkInput = networkInput;
            m_supportInput = supportInput;
            m_calcOptions = calcOptions;
            // Read before SetInputData, which passes this id into the InputData constructor.
            m_scenarioId = networkInput.DomainDataSet.ScenarioManager.ActiveScenarioID;
            // A new instance is created only when no network is passed in, so the caller's
            // network is the one that gets filled.
            if (m_GVFNetwork == null)
                m_GVFNetwork = new GVFNetwork();
            try
            {
                // Must run before BuildPipeList and BuildNodeList, which dereference m_inputData.
                this.SetInputData();
                ArrayList pipes = BuildPipeList();
                ArrayList nodes = BuildNodeList();
                ArrayList fallBoundaries = BuildFallList();
                string outPutFileNameWithoutExtension = "aGvfOut";
                SetGVFCalOptions();
                // Only pipes, nodes and fall boundaries carry data; the other list arguments are
                // passed empty and one argument as null. The calculation option passed is whatever
                // the network object already holds in CalcOption.
                m_GVFNetwork.SetNetwork(pipes, nodes, new ArrayList(), new ArrayList(), fallBoundaries, new ArrayList(), new ArrayList(), null, m_GVFNetwork.CalcOption, outPutFileNameWithoutExtension);

            }
            finally
            {
                
            }
        }

        private void SetInputData()
        {
            m_inputData = new InputData(m_scenarioId, m_networkInput, m_supportInput, m_userNotificationList, null);

        }

        /// <summary>
        /// Builds one GVFConduit for each conduit that is active in the topology. Each conduit gets
        /// its end node ids, an invert at each end, a length and a CircularSection built from its
        /// diameter. The list is empty when no conduit is active.
        /// </summary>
        private ArrayList BuildPipeList()
        {
            ArrayList pipeList = new ArrayList();
            Syrofen.Support.Support.HmIDCollection pipeIdList = m_networkInput.DomainDataSet.ConduitElementManager.ElementIDs();
            for (int i = 0; i < pipeIdList.Count; i++)
            {
                int pipeID = pipeIdList[i];
                // Inactive conduits are skipped, so the list can be shorter than the id
                // collection.
                if (!m_networkInput.BaseLinkInput().HMIActiveTopologyIsActive(pipeID))
                    continue;
                GVFConduit pipe = new GVFConduit();
                int startNode = m_networkInput.ConduitElementInput().HMITopologyStartNodeID(pipeID);
                int stopNode = m_networkInput.ConduitElementInput().HMITopologyStopNodeID(pipeID);

                // The invert is looked up per conduit and end node, so the start and stop ends of
                // one conduit can have different elevations.
                double startInvert = m_inputData.ConduitControlStructureData.GetConduitInvertAtNodeForParsing(pipeID, startNode);
                double stopInvert = m_inputData.ConduitControlStructureData.GetConduitInvertAtNodeForParsing(pipeID, stopNode);
                double diameter = m_inputData.GetConduitDiameter(pipeID);
                double length = m_inputData.GetLengthOfLink(pipeID);
                pipe.HmiID = pipeID;
                pipe.StartNodeID = startNode;
                pipe.StopNodeID = stopNode;
                pipe.StopInvertElevation = stopInvert;
                pipe.StartInvertElevation = startInvert;
                pipe.Length = length;
                pipe.ConduitSection = new CircularSection(diameter);
                pipeList.Add(pipe);
            }
            return pipeList;
        }

        /// <summary>
        /// Builds one GVFManhole for each active manhole, carrying only its id and the invert taken
        /// from m_inputData.
        /// </summary>
        private ArrayList BuildNodeList()
        {
            ArrayList nodeList = new ArrayList();

            Syrofen.Support.Support.HmIDCollection nodeIDList = m_networkInput.DomainDataSet.ManholeElementManager.ElementIDs();
            for (int i = 0; i < nodeIDList.Count; i++)
            {
                int nodeID = nodeIDList[i];
                if (!m_networkInput.BaseNodeInput().HMIActiveTopologyIsActive(nodeIDList[i]))
                    continue;

                GVFManhole manhole = new GVFManhole();
                double invert = m_inputData.GetNodeInvert(nodeID);
                manhole.HmiID = nodeID;
                manhole.InvertElevation = invert;
                nodeList.Add(manhole);
            }
            return nodeList;
        }

        /// <summary>
        /// Builds one GVFBoundary for each active outfall; a boundary carries only the outfall id,
        /// with no elevation or tailwater data.
        /// </summary>
        private ArrayList BuildFallList()
        {
            ArrayList fallBoundaryList = new ArrayList();

            Syrofen.Support.Support.HmIDCollection nodeIDList = m_networkInput.DomainDataSet.OutfallElementManager.ElementIDs();
            for (int i = 0; i < nodeIDList.Count; i++)
            {
                int nodeID = nodeIDList[i];
                if (!m_networkInput.BaseNodeInput().HMIActiveTopologyIsActive(nodeIDList[i]))
                    continue;
                GVFBoundary boundary = new GVFBoundary();
                boundary.HmiID = nodeID;
                fallBoundaryList.Add(boundary);
            }
            return fallBoundaryList;
        }

        private void SetGVFCalOptions()
        {
        }
    }
}
