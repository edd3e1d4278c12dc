/*
 * Lazily builds and caches one data broker per element kind over a shared domain dataset, and
 * lazily loads per-element "is active" dictionaries from dataset fields. It also moves GIS ID
 * links between elements when pipes are merged or junctions are trimmed, looks up element types
 * and managers, and counts a node's links. Every broker getter builds its broker on the first call
 * and returns that same instance afterwards; every dictionary getter loads its values once and
 * keeps them until RefreshDictionary reloads some of them. dataSet and the IField members must be
 * assigned before any getter runs, because the getters dereference them without checks.
 */
using System.Collections.Generic;
using System.Collections;
using System.Collections.Specialized;

using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Network;

using IDictionary = System.Collections.IDictionary;

namespace Syrofen.Water.Skeletonizer.Engine
{
    // will act as a global class that will manage the connection to all the data that the Skeletonizer will need
    // + lowers the cyclomatic complexity of CSkeProcess class
    public partial class CDataBrokerManager
    {
        // contains all the different types of data brokers
        #region Fields (30) 

        private PipeDataBroker pipeBroker = null;
        private JunctionDataBroker junctionBroker = null;
        private HydrantDataBroker hydrantBroker = null;
        private OperationDataBroker operationBroker = null;
        private ProtectedElementDataBroker protectedBroker = null;
        private NodeDataBroker nodeBroker = null;
        /// <summary>
        /// The three valve brokers share one type and differ only in the valve type string passed
        /// at construction, so each valve kind has its own separate cached instance.
        /// </summary>
        private ValveDataBroker tcvBroker = null;
        private ValveDataBroker gpvBroker = null;
        private ValveDataBroker pbvBroker = null;
        private BaseDirectedNodeDataBroker baseDirectedNodeBroker = null;
        private IdahoControlActionDataBroker controlActionBroker = null;
        private IsolationValveDataBroker isolationValveBroker = null;
        private CustomerMeterDataBroker customerMeterBroker = null;
        private PumpDataBroker pumpBroker = null;

        // contains the dataset
        private IDomainDataSet dataSet = null;
        // contains the fields
        private IField nodeIsActiveField = null;
        private IField pipeIsActiveField = null;
        private IField tcvValveIsActiveField = null;
        private IField gpvValveIsActiveField = null;
        private IField pbvValveIsActiveField = null;
        private IField junctionIsActiveField;

        // contains results of fields when loaded
        private IDictionary nodeIsActiveDic = null;
        private IDictionary pipeIsActiveDic = null;
        private IDictionary tcvValveIsActiveDic = null;
        private IDictionary gpvValveIsActiveDic = null;
        private IDictionary pbvValveIsActiveDic = null;
        private IDictionary junctionIsActiveDic = null;
        /// <summary>
        /// Filled from dataSet.DomainElementTypeIDs on first request, and replaced by
        /// RefreshDictionary.
        /// </summary>
        private IHmIDToObjectDictionary idToTypeDic = null;
        /// <summary>
        /// Passed into the PipeDataBroker constructor and returned as is by GetRoughnessType.
        /// </summary>
        private int roughnessType;
        private double kinematicViscosity;
        #endregion Fields 

        #region Methods

        /// <summary>
        /// The pipe broker captures whatever roughnessType holds at the first call; later calls
        /// return that same broker and do not read roughnessType again.
        /// </summary>
        public PipeDataBroker PipeBroker()
        {
            if (pipeBroker == null)
            {
                pipeBroker = new PipeDataBroker(dataSet, roughnessType);
            }
            return pipeBroker;
        }

        public JunctionDataBroker JunctionBroker()
        {
            if (junctionBroker == null)
            {
                junctionBroker = new JunctionDataBroker(dataSet);
            }
            return junctionBroker;
        }
        public HydrantDataBroker HydrantBroker()
        {
            if (hydrantBroker == null)
            {
                hydrantBroker = new HydrantDataBroker(dataSet);
            }

            return hydrantBroker;
        }
        public OperationDataBroker OperationBroker()
        {
            if (operationBroker == null)
            {
                operationBroker = new OperationDataBroker(dataSet);
            }

            return operationBroker;
        }
        /// <summary>
        /// CreateProtectedElementIds runs once, right after construction, so the protected ID
        /// collection is built only on the first call and reused afterwards.
        /// </summary>
        public ProtectedElementDataBroker ProtectedBroker()
        {
            if (protectedBroker == null)
            {
                protectedBroker = new ProtectedElementDataBroker(dataSet);

                // Load protectedElementsIDsCollection
                protectedBroker.CreateProtectedElementIds();
            }
            return protectedBroker;
        }

        public NodeDataBroker NodeBroker()
        {
            if (nodeBroker == null)
            {
                nodeBroker = new NodeDataBroker(dataSet);
            }
            return nodeBroker;
        }

        /// <summary>
        /// "TCV", "GPV" and "PBV" each select a separate ValveDataBroker instance; calling
        /// TCVBroker never affects the GPV or PBV brokers.
        /// </summary>
        public ValveDataBroker TCVBroker()
        {
            if (tcvBroker == null)
            {
                tcvBroker = new ValveDataBroker(dataSet, "TCV");
            }
            return tcvBroker;
        }

        public ValveDataBroker GPVBroker()
        {
            if (gpvBroker == null)
            {
                gpvBroker = new ValveDataBroker(dataSet, "GPV");
            }
            return gpvBroker;
        }
        public ValveDataBroker PBVBroker()
        {
            if (pbvBroker == null)
            {
                pbvBroker = new ValveDataBroker(dataSet, "PBV");
            }
            return pbvBroker;
        }
        public BaseDirectedNodeDataBroker BaseDirectedNodeBroker()
        {
            if (baseDirectedNodeBroker == null)
            {
                baseDirectedNodeBroker = new BaseDirectedNodeDataBroker(dataSet);
            }
            return baseDirectedNodeBroker;
        }
        public IdahoControlActionDataBroker ControlActionBroker()
        {
            if (controlActionBroker == null)
            {
                controlActionBroker = new IdahoControlActionDataBroker(dataSet);
            }
            return controlActionBroker;
        }
        public IsolationValveDataBroker IsolationValveBroker()
        {
            if (isolationValveBroker == null)
            {
                isolationValveBroker = new IsolationValveDataBroker(dataSet);
            }
            return isolationValveBroker;
        }
        public CustomerMeterDataBroker CustomerMeterBroker()
        {
            if (customerMeterBroker == null)
            {
                customerMeterBroker = new CustomerMeterDataBroker(dataSet);
            }
            return customerMeterBroker;
        }
        public PumpDataBroker PumpBroker()
        {
            if (pumpBroker == null)
            {
                pumpBroker = new PumpDataBroker(dataSet);
            }
            return pumpBroker;
        }

        /// <summary>
        /// GetValues is called only while the cached dictionary is null, so changes made to the
        /// field's values after the first load are not seen here until RefreshDictionary runs. If
        /// GetValues returns null, the next call tries to load again.
        /// </summary>
        public IDictionary GetNodeIdIsActiveDictionary()
        {
            if (nodeIsActiveDic == null)
            {
                nodeIsActiveDic = nodeIsActiveField.GetValues();
            }
            return nodeIsActiveDic;
        }
        public IDictionary GetPipeIdIsActiveDictionary()
        {
            if (pipeIsActiveDic == null)
            {
                pipeIsActiveDic = pipeIsActiveField.GetValues();
            }
            return pipeIsActiveDic;
        }
        /// <summary>
        /// The three valve dictionaries are loaded once and are never reloaded by
        /// RefreshDictionary, so they keep their first-loaded contents.
        /// </summary>
        public IDictionary GetTCVValveIdIsActiveDictionary()
        {
            if (tcvValveIsActiveDic == null)
            {
                tcvValveIsActiveDic = tcvValveIsActiveField.GetValues();
            }
            return tcvValveIsActiveDic;
        }
        public IDictionary GetGPVValveIdIsActiveDictionary()
        {
            if (gpvValveIsActiveDic == null)
            {
                gpvValveIsActiveDic = gpvValveIsActiveField.GetValues();
            }
            return gpvValveIsActiveDic;
        }
        public IDictionary GetPBVValveIdIsActiveDictionary()
        {
            if (pbvValveIsActiveDic == null)
            {
                pbvValveIsActiveDic = pbvValveIsActiveField.GetValues();
            }
            return pbvValveIsActiveDic;
        }

        public Syrofen.Support.Support.IHmIDToObjectDictionary GetIdToTypeDictionary()
        {
            if (idToTypeDic == null)
            {
                idToTypeDic = dataSet.DomainElementTypeIDs();
            }
            return idToTypeDic;
        }
        public IDictionary GetJunctionIdIsActiveDictionary()
        {
            if (junctionIsActiveDic == null)
            {
                junctionIsActiveDic = junctionIsActiveField.GetValues();
            }
            return junctionIsActiveDic;
        }

        public int GetRoughnessType()
        {
            return roughnessType;
        }

        public double GetKinematicViscosity()
        {
            return kinematicViscosity;
        }

        /// <summary>
        /// Reloads the node, pipe, junction and id-to-type dictionaries without checking whether
        /// they were already loaded. The broker instances and the valve dictionaries are left as
        /// they are.
        /// </summary>
        public void RefreshDictionary()
        {
            // Reinitialize the following dictionaries becuase they
            // might have been altered.
            nodeIsActiveDic = nodeIsActiveField.GetValues();
            pipeIsActiveDic = pipeIsActiveField.GetValues();
            idToTypeDic = dataSet.DomainElementTypeIDs();
            junctionIsActiveDic = junctionIsActiveField.GetValues();
            
        }

		/// <summary>
		/// take all the gis ids from non dominant pipe and bind them to the dominant pipe, then remove them from the non dominant pipe
		/// </summary>
		/// <param name="dominantPipeId"></param>
		/// <param name="nonDominantPipeId"></param>
		public void AddParallelPipeMergeGISIDs(int dominantPipeId, int nonDominantPipeId)
        {
		    // The dominant pipe keeps its own GIS IDs and gains those of the non-dominant pipe.
		    // The IDs are read before DeleteAllGISIDs runs, because after the delete the
		    // non-dominant pipe has no IDs left to read.
		    IDomainDataSetGISIDLinks gisLinks = dataSet as IDomainDataSetGISIDLinks;
            StringCollection nonDominantGIDs = gisLinks.GetGISIDsForElementID(nonDominantPipeId);

            // add the nondominant gisIds to the dominant pipe
            gisLinks.AddGISIDsToElementID(dominantPipeId, nonDominantGIDs);

            // remove all the gisIds from the nondominant pipe
            gisLinks.DeleteAllGISIDs(nonDominantPipeId);
        }

		/// <summary>
		/// take all the gis ids from both dominant and non dominant pies and move them to the new pipe
		/// </summary>
		/// <param name="newPipeId"></param>
		/// <param name="dominantPipeId"></param>
		/// <param name="nonDominantPipeId"></param>
		public void AddSeriesPipeMergeGISIDs(int newPipeId, int dominantPipeId, int nonDominantPipeId)
        {
            // Both ID sets are read before either pipe is cleared, so the new pipe receives the
            // union of both sets.
            IDomainDataSetGISIDLinks gisLinks = dataSet as IDomainDataSetGISIDLinks;
            // grab all the dominant pipe's gisIds
            StringCollection dominantGIDs = gisLinks.GetGISIDsForElementID(dominantPipeId);
            // grab all the nondominant pipe's gisIds
            StringCollection nonDominantGIDs = gisLinks.GetGISIDsForElementID(nonDominantPipeId);

            // set the dominant pipe's gisIds to the new pipe
            if (dominantGIDs.Count > 0)
		    {
                gisLinks.AddGISIDsToElementID(newPipeId, dominantGIDs);
            }

            // set the nondominant pie's gisIds to the new pipe
            if (nonDominantGIDs.Count > 0)
            {
                gisLinks.AddGISIDsToElementID(newPipeId, nonDominantGIDs);
            }

            // remove all the gisIds from both pipes
            gisLinks.DeleteAllGISIDs(dominantPipeId);
            gisLinks.DeleteAllGISIDs(nonDominantPipeId);
		}

		/// <summary>
		/// The surviving junction gains the deleted junction's GIS IDs, and the deleted junction is
		/// then cleared. Unlike the series merge, there is no empty check before the add.
		/// </summary>
		public void AddBranchTrimmingJunctionGISIDs(int junctionId, int deletedJunctionId)
		{
			IDomainDataSetGISIDLinks gisLinks = dataSet as IDomainDataSetGISIDLinks;
			StringCollection deletedJunctionGISIDs = gisLinks.GetGISIDsForElementID(deletedJunctionId);
		    gisLinks.AddGISIDsToElementID(junctionId, deletedJunctionGISIDs);
			gisLinks.DeleteAllGISIDs(deletedJunctionId);
		}

        /// <summary>
        /// Removes every GIS ID link of the valve without moving it to another element.
        /// </summary>
        public void DeleteValveGISID(int valveID)
        {
            (this.dataSet as IDomainDataSetGISIDLinks).DeleteAllGISIDs(valveID);
        }

        public int GetDomainElementTypeId(int elementId)
        {
            return this.dataSet.DomainElementTypeID(elementId);
        }

        /// <summary>
        /// Type IDs of zero or less return null without querying the dataset, so callers must
        /// handle a null manager. For example, 0 gives null, while 5 is passed on to
        /// DomainElementManager.
        /// </summary>
        public IDomainElementManager GetDomainElementManager(int elementTypeId)
        {
            if (elementTypeId > 0)
            {
                return this.dataSet.DomainElementManager(elementTypeId);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Adds the incoming link count to the outgoing link count. For example, a node with 2
        /// incoming and 1 outgoing link gives 3.
        /// </summary>
        public int GetNumberofConnectedLinks(int nodeID)
        {
            IDomainDataSetSearch search = this.dataSet as IDomainDataSetSearch;
            return search.GetIncomingLinkIDsToNode(nodeID).Count + search.GetOutcomingLinkIDsFromNode(nodeID).Count;
        }

        #endregion Methods
    }
}
