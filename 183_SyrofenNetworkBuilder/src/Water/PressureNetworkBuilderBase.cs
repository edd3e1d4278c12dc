/*
 * Builds an in-memory HmiIdahoNetwork graph for pressure models, with Idaho and gas variants. Each
 * Create method replaces the network and asks the subclass for an initializer. It then adds
 * vertices and active pipe edges, hands the initializer the pipes that could not be connected, and
 * runs its initialization. Subclass BuildVertexes adds vertices and fills m_existingNodeDic, and
 * BuildEdges uses that dictionary to reject pipes whose end nodes were never added. A lazily
 * created application context per subclass supplies element managers and pipe field values. The
 * two builders differ in which managers become vertices and which initializers they create.
 */
using System;
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Network;

namespace  Syrofen.NetworkBuilder.Water
{
	#region PressureNetworkBuilderBase
	/// <summary>
	/// Summary description for PressureNetworkBuilderBase.
	/// </summary>
	abstract public class PressureNetworkBuilderBase : NetworkBuilderBase
	{

		#region Member Variables
		/// <summary>
		/// Recreated by each BuildVertexes call as a Hashtable keyed by vertex id; BuildEdges
		/// relies on it, so vertices must be built first. Entries are added with Add, so an id
		/// appearing in two managers makes Hashtable throw.
		/// </summary>
		protected		IDictionary					m_existingNodeDic = null;
		/// <summary>
		/// When true, valves, surge tanks and similar elements keep their own vertex types instead
		/// of being folded into directed nodes or tanks, and the check-valve wye test is skipped.
		/// </summary>
		private			bool						m_isFindNearestElementOfTypeTrace = false;
		private			NetworkBuilderAppContextBase m_applicationContext = null;
		#endregion

		#region CTors & Initializations
		public PressureNetworkBuilderBase(IDomainDataSet dataSet): base(dataSet)
		{}
		#endregion

		#region Strategy Methods Declarations
		/// <summary>
		/// Subclass factories; each returned initializer is built around the current network, so
		/// callers must assign network before calling them.
		/// </summary>
		protected abstract	NetworkInitializerBase	NewPressureZoneNetworkInitializer(int pressureZoneStudyId);
		protected abstract	NetworkInitializerBase	NewSegmentationNetworkInitializer(int criticalityStudyId);
		protected abstract	NetworkInitializerBase	NewTracingNetworkInitializer();
		protected abstract	NetworkBuilderAppContextBase NewNetworkBuilderAppContext();

		#endregion
	
		#region Public Methods
		public	 HmiIdahoNetwork	CreatePressureZoneNetwork(int pressureZoneStudyId)	
		{
			// The network is assigned before the factory call because the subclass factories pass
			// this network into the initializer's constructor.
			network = new HmiIdahoNetwork();
			NetworkInitializerBase pressureZoneNetInitializer = NewPressureZoneNetworkInitializer(pressureZoneStudyId);
			// The initializer's closability mode decides how IsClosable is set on every pipe edge
			// built here.
			BuildNetwork(pressureZoneNetInitializer.GetDefaultEdgeIsClosable());
			pressureZoneNetInitializer.EdgesWithoutEndNode = EdgesWithoutEndNode;
			pressureZoneNetInitializer.InitializeNetwork();

			return (HmiIdahoNetwork)network;
		}

		/// <summary>
		/// The initializer is also returned through the out parameter so the caller can keep
		/// working with it after the network is built.
		/// </summary>
		public	 HmiIdahoNetwork	CreateSegmentationNetwork(int criticalityStudyId, out NetworkInitializerBase asegmentationNetInitializer)	
		{
			network = new HmiIdahoNetwork();
			asegmentationNetInitializer = NewSegmentationNetworkInitializer(criticalityStudyId);
			BuildNetwork(asegmentationNetInitializer.GetDefaultEdgeIsClosable());
			asegmentationNetInitializer.EdgesWithoutEndNode = EdgesWithoutEndNode;
			asegmentationNetInitializer.InitializeNetwork();

			return (HmiIdahoNetwork)network;
		}

		public HmiIdahoNetwork CreateTracingNetwork()
		{
			network = new HmiIdahoNetwork();
			NetworkInitializerBase netInit = NewTracingNetworkInitializer();
			BuildNetwork(netInit.GetDefaultEdgeIsClosable());
			netInit.EdgesWithoutEndNode = EdgesWithoutEndNode;
			netInit.InitializeNetwork();
			return (HmiIdahoNetwork)network;
		}
		
		/// <summary>
		/// The parameterless build always produces a tracing network.
		/// </summary>
		public		override	HmiNetwork	CreateNetwork()
		{
			return CreateTracingNetwork();
		}


		public override void BuildEdges()
		{
			// The public parameterless overload is blocked; edges are only built through the
			// private overload, which needs a closability mode.
			throw new System.InvalidOperationException("Calling BuildEdges is not valid");
		}
		//	end BuildEdges

		#endregion

		#region Private Conveniance Method
		private void BuildNetwork(DefaultIsClosable defaultIsClosable)
		{
			// Vertices come first because BuildEdges checks each pipe's end nodes against
			// m_existingNodeDic, which BuildVertexes fills.
			BuildVertexes();
			BuildEdges(defaultIsClosable);
		}
		#endregion

		#region Build Edges
		private void BuildEdges(DefaultIsClosable defaultIsClosable)
		{
			// Start and stop node ids come from the topology alternative that the active scenario
			// uses, read only for the pipe element type.
			IScenario			activeScenario		 = ( IScenario ) dataSet.ScenarioManager.Element(dataSet.ScenarioManager.ActiveScenarioID);
			IAlternativeManager activeTopoAlternatives = dataSet.AlternativeManager("HMIDataSetTopology");
			IAlternative		activeTopology		 = ( IAlternative ) activeTopoAlternatives.Element(activeScenario.AlternativeID(activeTopoAlternatives.AlternativeType().Id));
			IAlternativeRecord	alternativeRecord	 = activeTopology.AlternativeRecord(this.ApplicationContext.PipeManager.DomainElementType().Id);
			IAlternativeRecordDataReader alternativeRecordDataReader = alternativeRecord.GetDataReader(new String[] {"HMITopologyStartNodeID", "HMITopologyStopNodeID"});

			IDictionary			startNodeDic				= alternativeRecordDataReader.GetValues("HMITopologyStartNodeID");
			IDictionary			endNodeDic					= alternativeRecordDataReader.GetValues("HMITopologyStopNodeID");

			IDictionary			pipeHasCheckValveValues = this.ApplicationContext.GetPipeHasCheckValveValues();
			IDictionary			initialSettingFieldValues = this.ApplicationContext.GetPipeInitialSettingFieldValues();

			// Walks every pipe's active flag; pipes flagged false are skipped entirely and appear
			// neither in the graph nor in the list of edges without end nodes.
			IDictionaryEnumerator pipeIsActiveEnumerator = this.ApplicationContext.PipeIsActiveDictionary.GetEnumerator();

			while(pipeIsActiveEnumerator.MoveNext())
			{

				if((bool)pipeIsActiveEnumerator.Value)
				{
					int elementId	= (int)pipeIsActiveEnumerator.Key;
					bool initError = false;
						
					int startNodeId	= 0;
					int endNodeId	= 0;
					
					// A missing start or stop entry marks the pipe as in error, and its node id
					// stays 0.
					object startNodeIdObj = startNodeDic[elementId];
					if(startNodeIdObj != null)
					{
						startNodeId	= (int)startNodeDic[elementId];
					}
					else
					{
						initError = true;					
					}

					object endNodeIdObj = (endNodeDic[elementId]);
					if(endNodeIdObj != null)
					{
						endNodeId		= (int)endNodeDic[elementId];
					}
					else
					{
						initError = true;
					}

					// For example, pipe 40 with start node 7 and stop node 9, where 9 was never
					// added as a vertex, is listed in edgesWithoutEndNode instead of being added
					// to the graph.
					if(initError ||
						!m_existingNodeDic.Contains(startNodeId) || !m_existingNodeDic.Contains(endNodeId))
					{
						// Links connected to a node with errors are collected separately,
						// otherwise the graph cannot be built.
						if(edgesWithoutEndNode == null)
						{
							edgesWithoutEndNode = new HmIDCollection();
						}							
						edgesWithoutEndNode.Add(elementId);
					}
					else
					{
						// The active flag passed here is always true, because only active pipes
						// reach this branch.
						network.AddEdge(elementId, startNodeId, endNodeId, (short) IdahoEdgeTypes.Pipe, (bool)pipeIsActiveEnumerator.Value);

						HmiIdahoEdgeData idahoEdgeData = new HmiIdahoEdgeData();

						// set PipeEdgeData
						idahoEdgeData.IsClosable = false;

						// IsClosable starts false; a check valve makes the pipe closable only
						// under TrueIfClosedOrHasCheckValve.
						if(ApplicationContext.GetPipeHasCheckValve(pipeHasCheckValveValues, elementId))
						{
							idahoEdgeData.HasCheckValve = true;
							if(defaultIsClosable == DefaultIsClosable.TrueIfClosedOrHasCheckValve)
								idahoEdgeData.IsClosable = true;

						}
						else
						{
							idahoEdgeData.HasCheckValve = false;
						}

						idahoEdgeData.IsDivisible = false;

						// An open pipe leaves IsClosable unchanged; a closed one becomes closable
						// under the zero mode, TrueIfClosed or TrueIfClosedOrHasCheckValve.
						if(!ApplicationContext.GetPipeIsInitiallyClosed(initialSettingFieldValues, elementId))
						{
							idahoEdgeData.IsInitialOpen = true;
						}
						else
						{
							idahoEdgeData.IsInitialOpen = false;
							
							if(defaultIsClosable == 0
								 || defaultIsClosable == DefaultIsClosable.TrueIfClosed
								 || defaultIsClosable == DefaultIsClosable.TrueIfClosedOrHasCheckValve)
								idahoEdgeData.IsClosable = true;

						}
						// True and False override everything decided above. Trace: under
						// TrueIfClosed, an open pipe with a check valve ends with HasCheckValve
						// true, IsInitialOpen true and IsClosable false.
						if(defaultIsClosable == DefaultIsClosable.True)
						{
							idahoEdgeData.IsClosable = true;
						}
						else if (defaultIsClosable == DefaultIsClosable.False)
						{
							idahoEdgeData.IsClosable = false;
						}

						((HmiIdahoNetwork)network).SetEdgeData(elementId, idahoEdgeData);
					}
				}
			}
		}

		#endregion //	end BuildEdge


		#region Private Methods
		/// <summary>
		/// Adds a vertex for every element in the manager's active-topology field, inactive ones
		/// included, with the flag passed as the vertex's active state; this differs from pipes,
		/// where inactive ones are skipped.
		/// </summary>
		protected void BuildVertexFromManager(IDomainElementManager mgr, IdahoVertexTypes vertexType)
		{
			IDictionary endNodeDic = null;

			IField	activeField	= mgr.DomainElementField("HMIActiveTopologyIsActive",
															"HMIActiveTopology");
			
			IDictionary	activeValues	= activeField.GetValues();

			IDictionaryEnumerator enumerator = activeValues.GetEnumerator();

			while(enumerator.MoveNext())
			{
				// A per-element copy, because the check-valve case may downgrade one element's
				// type without affecting the rest of the manager.
				IdahoVertexTypes	vertexType_for_add = vertexType;
				int id = (int)(enumerator.Key);

				// Outside nearest-element traces, a check valve not at a wye becomes a directed
				// node, while one at a wye keeps its CheckValve type and, if active, is recorded
				// in CheckValveNodeWithWyeList.
				if(vertexType_for_add == IdahoVertexTypes.CheckValve && !this.IsFindNearestElementOfTypeTrace )
				{

					IField atCheckValveField = mgr.DomainElementField("Physical_CheckValveAtWye", "Physical");
					bool atCheckValve = (bool)atCheckValveField.GetValue(id);
						
					//-- whethere is real checkValve or not
					if(!atCheckValve)
					{
						// this vertexType will be changed DirectedVertex(==Junction)
						vertexType_for_add = IdahoVertexTypes.DirectedNode;						
					}
					else if((bool)enumerator.Value)
					{
						// [if CHeckValve] record active checkValve atNode
						// it can use graph modify with distinct checkValve id at atNode)
						ApplicationContext.CheckValveNodeWithWyeList.Add(id);
					}
				}
				
				//-- add vertex				
				network.AddVertex(id, (short)(vertexType_for_add), (bool)enumerator.Value);

				// create existingNode dictionary
				m_existingNodeDic.Add(id, true);

				// Junctions and hydrants get no vertex data; every other type gets an empty
				// HmiIdahoVertexData.
				HmiIdahoVertexData nodeData = null;
				if(ShouldCreateVertexData(vertexType_for_add))
				{
					nodeData = new HmiIdahoVertexData();
					((HmiIdahoNetwork)network).SetVertexData(id, nodeData);
				}
				// Pumps, pump stations and directed nodes store their downstream link id as
				// OutgoingEdge, or 0 when none is set. The downstream-link values are read once
				// per call, at the first such vertex.
				if(vertexType_for_add == IdahoVertexTypes.StandardPump 
					|| vertexType_for_add == IdahoVertexTypes.PumpStation 
					|| vertexType_for_add == IdahoVertexTypes.DirectedNode )
				{
					if(endNodeDic == null)
					{
						IField	dsLinkField	= mgr.DomainElementField("HMITopologyDownstreamLinkID",
															"HMIDataSetTopology");
						endNodeDic	= dsLinkField.GetValues();
					}
					object endNode = endNodeDic[id];
					nodeData.OutgoingEdge = (endNode != null ? (int)endNode : 0);	
				}
			}
		}
		/// <summary>
		/// True for every vertex type except Junction and Hydrant.
		/// </summary>
		protected bool ShouldCreateVertexData(IdahoVertexTypes vertexType)
		{
			return (vertexType != IdahoVertexTypes.Junction && vertexType != IdahoVertexTypes.Hydrant);
		}
		#endregion

		#region Member Variable based Methods
		/// <summary>
		/// Created by the subclass factory on first access and then reused for every network this
		/// builder creates.
		/// </summary>
		protected NetworkBuilderAppContextBase ApplicationContext
		{
			get 
			{
				if(m_applicationContext == null)
				{
					m_applicationContext = NewNetworkBuilderAppContext();
				}
				return m_applicationContext;
			}
		}
		#endregion

		#region Public Property
		/// <summary>
		/// Read while vertices are built, so it must be set before calling a Create method.
		/// </summary>
		public bool IsFindNearestElementOfTypeTrace
		{
			get { return m_isFindNearestElementOfTypeTrace; }
			set { m_isFindNearestElementOfTypeTrace = value; }
		}
		#endregion

	} // end PressureNetworkBuilderBase
	#endregion // PressureNetworkBuilderBase

	#region IdahoNetworkBuilder
	/// <summary>
	/// Summary description for IdahoNetworkBuilder.
	/// </summary>
	public class IdahoNetworkBuilder : PressureNetworkBuilderBase
	{

		#region Member Variables
		/// <summary>
		/// Caches the id-to-element-type map used by GetVertexType.
		/// </summary>
		private IHmIDToObjectDictionary			m_idElementTypeDic = null;
		/// <summary>
		/// Passed only to the tracing initializer.
		/// </summary>
		private HmIDCollection					m_excludedValveIds;
		#endregion

		#region CTors & Initializations
		public IdahoNetworkBuilder(IDomainDataSet dataSet): base(dataSet)
		{}
		#endregion

		#region PressureNetworkBuilderBase Impl
		/// <summary>
		/// Base Idaho nodes are added first, then the pump, valve, turbine, orifice and check valve
		/// managers. Each goes through BuildVertexFromManager with the vertex type chosen for it.
		/// </summary>
		public override void BuildVertexes()
		{
			IField			activeField	= dataSet.DomainElementManager("BaseIdahoNode").DomainElementField("HMIActiveTopologyIsActive",
																													"HMIActiveTopology");
			IDictionary	activeValues	= activeField.GetValues();

			// create existingNode dictionary
			int	size = activeValues.Count + IdahoApplicationContext.PbvManager.Count + IdahoApplicationContext.PrvManager.Count 
				+ IdahoApplicationContext.PsvManager.Count + IdahoApplicationContext.TcvManager.Count 
				+ IdahoApplicationContext.FcvManager.Count
				+ IdahoApplicationContext.GpvManager.Count + IdahoApplicationContext.StandardPumpManager.Count 
				+ IdahoApplicationContext.PumpBatteryManager.Count;

			// The size is only a starting capacity; managers left out of the sum, such as turbines
			// and check valves, still add entries and the Hashtable grows.
			m_existingNodeDic = new Hashtable(size);

			// build index (vertex alternative values)
			BuildBaseNode(activeValues);

			//-- build vertices by each type
			BuildVertexFromManager(IdahoApplicationContext.StandardPumpManager,IdahoVertexTypes.StandardPump);
			BuildVertexFromManager(IdahoApplicationContext.PumpBatteryManager, IdahoVertexTypes.PumpStation);

			BuildVertexFromManager(IdahoApplicationContext.PbvManager,IdahoVertexTypes.PBV);


			//-- add vertices with isActive field to differentiate between vertices and nodes
			if(this.IsFindNearestElementOfTypeTrace)
			{
				BuildVertexFromManager(IdahoApplicationContext.PrvManager,IdahoVertexTypes.PRV);
				BuildVertexFromManager(IdahoApplicationContext.PsvManager,IdahoVertexTypes.PSV);				
			}
			else
			{
				BuildVertexFromManager(IdahoApplicationContext.PrvManager,IdahoVertexTypes.DirectedNode);
				BuildVertexFromManager(IdahoApplicationContext.PsvManager,IdahoVertexTypes.DirectedNode);				
			}
			BuildVertexFromManager(IdahoApplicationContext.TcvManager,IdahoVertexTypes.TCV);
			BuildVertexFromManager(IdahoApplicationContext.FcvManager, IdahoVertexTypes.FCV);
			BuildVertexFromManager(IdahoApplicationContext.GpvManager, IdahoVertexTypes.GPV);
			BuildVertexFromManager(IdahoApplicationContext.TurbineManager, IdahoVertexTypes.Turbine);
			BuildVertexFromManager(IdahoApplicationContext.ValveWithLinearAreaChangeManager, IdahoVertexTypes.ValveWithLinearAreaChange);
			BuildVertexFromManager(IdahoApplicationContext.OrificeBetweenTwoPipesManager, IdahoVertexTypes.OrificeBetweenTwoPipes);
			// Check valves go through the wye test in BuildVertexFromManager unless
			// IsFindNearestElementOfTypeTrace is set.
			BuildVertexFromManager(IdahoApplicationContext.CheckValveManager, IdahoVertexTypes.CheckValve);
		}
		#endregion

		#region INSStrategy Impl
		/// <summary>
		/// Each initializer receives the dataset, the current network and the Idaho application
		/// context.
		/// </summary>
		protected override NetworkInitializerBase NewPressureZoneNetworkInitializer(int pressureZoneStudyId)
		{
			return new IdahoPressureZoneNetworkInitializer(pressureZoneStudyId, this.dataSet, (HmiIdahoNetwork)network, this.IdahoApplicationContext);
		}
		protected override NetworkInitializerBase NewSegmentationNetworkInitializer(int criticalityStudyId)
		{
			return new IdahoSegmentationNetworkInitializer(criticalityStudyId, this.dataSet, (HmiIdahoNetwork)network, this.IdahoApplicationContext);
		}

		protected override NetworkInitializerBase NewTracingNetworkInitializer()
		{
			return new IdahoTracingNetworkInitializer(this.dataSet, (HmiIdahoNetwork)network, this.IdahoApplicationContext, m_excludedValveIds);
		}

		protected override NetworkBuilderAppContextBase NewNetworkBuilderAppContext()
		{
			return new IdahoNetworkBuilderAppContext(dataSet);
		}
		#endregion
		#region Private Methods
		/// <summary>
		/// Adds every base node, active or not, with its vertex type resolved per id by
		/// GetVertexType, and records it in m_existingNodeDic.
		/// </summary>
		private void BuildBaseNode(IDictionary nodeIdIsActiveDic)
		{
			IDictionaryEnumerator nodeActiveEnumerator = nodeIdIsActiveDic.GetEnumerator();
			
			while(nodeActiveEnumerator.MoveNext())
			{
				int id = (int)nodeActiveEnumerator.Key;
				bool active = (bool)nodeActiveEnumerator.Value;

				IdahoVertexTypes vertexType = GetVertexType(id );

				network.AddVertex(id, (short)(vertexType), active);

				// create existingNode dictionary
				m_existingNodeDic.Add(id, true);

				if(ShouldCreateVertexData(vertexType))
				{
					HmiIdahoVertexData nodeData = new HmiIdahoVertexData();
					((HmiIdahoNetwork)network).SetVertexData(id, nodeData);
				}
			}
		}
		#endregion

		#region Private Helper Methods
		/// <summary>
		/// Maps an element's domain type to a vertex type; any type not listed falls back to
		/// Junction.
		/// </summary>
		private IdahoVertexTypes GetVertexType(int id)
		{
			DomainElementType domainElementType = (DomainElementType)IdElementTypeMap[id];
			switch(domainElementType)
			{
				case	DomainElementType.BaseIdahoNodeElementManager:
					return	IdahoVertexTypes.Junction;
				case	DomainElementType.IdahoReservoirElementManager:
					return	IdahoVertexTypes.Reservoir;
				case	DomainElementType.IdahoTankElementManager:
					return	IdahoVertexTypes.Tank;
				case	DomainElementType.IdahoHydrantElementManager:
					return	IdahoVertexTypes.Hydrant;
				// Without the nearest-element flag, a surge tank with no tank type stays SurgeTank
				// and a Differential one becomes Tank. Any other type stays SurgeTank only if its
				// check-valve flag is true, so a tank with the flag null or false becomes Tank.
				case	DomainElementType.SurgeTank:
				{
					if (this.IsFindNearestElementOfTypeTrace)
					{
						return	IdahoVertexTypes.SurgeTank;
					}
					IField tankTypeField = IdahoApplicationContext.SurgeTankManager.DomainElementField("SurgeTankType", "Hammer");
					object tankTypeValue = tankTypeField.GetValue(id);
					if(tankTypeValue == null)
					{
						return	IdahoVertexTypes.SurgeTank;					
					}
					else if ((SurgeTankType)tankTypeValue == SurgeTankType.Differential)
					{
						return IdahoVertexTypes.Tank;
					}
					IField hasCheckValveField = IdahoApplicationContext.SurgeTankManager.DomainElementField("SimpleType_HasCheckValve", "Hammer");
					object hasCheckValveValue = hasCheckValveField.GetValue(id);
					if(hasCheckValveValue != null && (bool)hasCheckValveValue)
					{
						return	IdahoVertexTypes.SurgeTank;					
					}
					return IdahoVertexTypes.Tank;
				}
				case	DomainElementType.AirValveElementManager:
					return	IdahoVertexTypes.AirValve;
				// Outside nearest-element traces a hydropneumatic tank is treated as an ordinary
				// Tank.
				case	DomainElementType.HydropneumaticTankElementManager:
				{
					if (this.IsFindNearestElementOfTypeTrace)
					{
						return	IdahoVertexTypes.HydropneumaticTank;
					}
					return	IdahoVertexTypes.Tank;					
				}
				case	DomainElementType.SavSrvElementManager:
					return	IdahoVertexTypes.SavSrv;
				case	DomainElementType.DischargeToAtmosphere:
					return	IdahoVertexTypes.DischargeToAtmosphere;
				case	DomainElementType.RuptureDisk:
					return  IdahoVertexTypes.RuptureDisk;
				// Outside nearest-element traces, Predefined transient behavior makes the element
				// a Reservoir; otherwise it stays PeriodicHeadFlow.
				case	DomainElementType.PeriodicHeadFlow:
				{
					if (this.IsFindNearestElementOfTypeTrace)
					{
						return IdahoVertexTypes.PeriodicHeadFlow;
					}
					IField behaviorField = IdahoApplicationContext.PeriodicHeadFlowManager.DomainElementField("TransientBehavior", "Hammer");
					object behaviorValue = behaviorField.GetValue(id);
					if(behaviorValue != null && (int)((TransientBehavior)behaviorValue) == (int)TransientBehavior.Predefined)
					{
						return IdahoVertexTypes.Reservoir;
					}
					return IdahoVertexTypes.PeriodicHeadFlow;
				}
			}
			return IdahoVertexTypes.Junction;
		}
		#endregion

		/// <summary>
		/// Write-only; it must be set before CreateTracingNetwork, because it is read when the
		/// tracing initializer is created.
		/// </summary>
		public HmIDCollection ExcludedValveIds
		{
			set
			{
				m_excludedValveIds = value;
			}
		}
		/// <summary>
		/// The context comes from NewNetworkBuilderAppContext, which here always creates an
		/// IdahoNetworkBuilderAppContext.
		/// </summary>
		private IdahoNetworkBuilderAppContext IdahoApplicationContext
		{
			get 
			{ 
				return ApplicationContext as IdahoNetworkBuilderAppContext;
			}
		}
		/// <summary>
		/// Loaded from the dataset on first use and reused afterwards.
		/// </summary>
		private IHmIDToObjectDictionary IdElementTypeMap
		{

			get 
			{
				if(m_idElementTypeDic == null)
				{
					m_idElementTypeDic = dataSet.DomainElementTypeIDs();
				}
				return m_idElementTypeDic;
			}
		}
	}	// end IdahoNetworkBuilder
	#endregion

	#region GasNetworkBuilder
	/// <summary>
	/// Summary description for GasNetworkBuilder.
	/// </summary>
	public class GasNetworkBuilder	: PressureNetworkBuilderBase
	{
		public GasNetworkBuilder(IDomainDataSet dataSet): base(dataSet)
		{}

		/// <summary>
		/// Only nodes, added as Junction and so without vertex data, and regulating valves become
		/// vertices; the starting capacity is exactly their combined count.
		/// </summary>
		public override void BuildVertexes()
		{
			int size = GasApplicationContext.NodeManager.Count + GasApplicationContext.RegulatingValveManager.Count;
			m_existingNodeDic = new Hashtable(size);

			BuildVertexFromManager(GasApplicationContext.NodeManager, IdahoVertexTypes.Junction);
			BuildVertexFromManager(GasApplicationContext.RegulatingValveManager, IdahoVertexTypes.RegulatingValve);
		}

		#region INSStrategy Impl
		protected override NetworkInitializerBase NewPressureZoneNetworkInitializer(int pressureZoneStudyId)
		{
			return new GasPressureZoneNetworkInitializer(pressureZoneStudyId, this.dataSet, (HmiIdahoNetwork)network, this.GasApplicationContext);
		}

		protected override NetworkInitializerBase NewSegmentationNetworkInitializer(int criticalityStudyId)
		{
			return new GasSegmentationNetworkInitializer(criticalityStudyId, this.dataSet, (HmiIdahoNetwork)network, this.GasApplicationContext);
		}

		protected override NetworkInitializerBase NewTracingNetworkInitializer()
		{
			// Unlike the Idaho builder, the gas tracing initializer receives no excluded valve
			// ids.
			return new GasTracingNetworkInitializer(this.dataSet, (HmiIdahoNetwork)network, this.GasApplicationContext);
		}

		protected override NetworkBuilderAppContextBase NewNetworkBuilderAppContext()
		{
			return new GasNetworkBuilderAppContext(dataSet);
		}
		#endregion INSStrategy Impl


		#region PropertyRead
		private GasNetworkBuilderAppContext GasApplicationContext
		{
			get 
			{ 
				return ApplicationContext as GasNetworkBuilderAppContext;
			}
		}
		#endregion PropertyRead
	}	// end GasNetworkBuilder
	#endregion // GasNetworkBuilder


	#region NetworkBuilderAppContextBase
	/// <summary>
	/// Summary description for NetworkBuilderAppContextBase.
	/// </summary>
	abstract public class NetworkBuilderAppContextBase
	{
		#region Member Variables
		/// <summary>
		/// Fixed at construction; every lazy manager and field below is resolved from this dataset.
		/// </summary>
		protected			IDomainDataSet					m_dataSet = null;

		protected			IDomainElementManager			m_pipeMan;

		private				IDomainElementManager			m_isoMan;
		/// <summary>
		/// Filled during vertex building with active check valves at wyes.
		/// </summary>
		private				IList							m_checkValveNodeWithWyeList = new System.Collections.ArrayList();

		/// <summary>
		/// Lazy caches, each loaded on first access and kept afterwards.
		/// </summary>
		private				IDictionary						m_pipeActiveDic = null;
		private				IField							m_pipeInitialSettingField = null;
		#endregion // Member Variables

		#region CTors & Initializations
		public	NetworkBuilderAppContextBase(IDomainDataSet adataSet)
		{
			m_dataSet = adataSet;
		}
		#endregion // CTors & Initializations

		#region abstract Methods
		/// <summary>
		/// Subclasses supply the pipe manager, the pipe initial-setting field and all check-valve
		/// and valve-state rules.
		/// </summary>
		abstract public		IDomainElementManager			CheckValveManager
		{
			get;
		}

		abstract public		bool							IsPipeType(int elementType); 
		abstract public		bool							IsPumpType(int elementType);
		abstract public		bool							IsOrificeBetweenTwoPipesType(int elementType);
		abstract public		bool							GetPipeHasCheckValve(int elementId);
		abstract public		bool							GetPipeHasCheckValve(IDictionary getValuesMap, int elementId);
		abstract public		bool							GetValveIsInitiallyClosed(int elementTypeId, int valveId);
		abstract public		bool							GetValveIsInitiallyActive(int elementTypeId, int valveId);
		abstract public		IDictionary						GetPipeHasCheckValveValues();
		abstract protected	IDomainElementManager			GetPipeManager();
		abstract protected	IField							GetPipeInitialSettingField();

		#endregion // abstract Methods

		#region concrete Methods
		/// <summary>
		/// True only for the pressure isolation valve type id.
		/// </summary>
		public		bool							IsIsolationValveType(int elementType)
		{
			return (elementType == (int)DomainElementType.PressureIsolationValveElementManager ? true : false);
		}

		public		IDomainElementManager			IsolationValveManager
		{
			get
			{
				if(m_isoMan == null)
				{
					m_isoMan = m_dataSet.DomainElementManager((int)DomainElementType.PressureIsolationValveElementManager);
				}
				return m_isoMan;
			}
		}

		public		IList							CheckValveNodeWithWyeList
		{
			get {return m_checkValveNodeWithWyeList;}
		}

		public IDomainElementManager				PipeManager
		{
			get 
			{	
				if(m_pipeMan == null)
				{
					m_pipeMan = GetPipeManager();
				}
				return m_pipeMan;
			}	
		}
		/// <summary>
		/// Active flags for every pipe, loaded once from the pipe manager and shared by every edge
		/// build that uses this context.
		/// </summary>
		public IDictionary							PipeIsActiveDictionary
		{
			get 
			{
				if(m_pipeActiveDic == null)
				{
					IField	pipeActiveField  = PipeManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
					m_pipeActiveDic  = pipeActiveField.GetValues();
				}
				return m_pipeActiveDic;
			}
		}
		/// <summary>
		/// An initial setting of 1 counts as closed; the stored value must be an int for the cast
		/// to succeed.
		/// </summary>
		public bool									GetPipeIsInitiallyClosed(int elementId)
		{
			return ((int)PipeInitialSettingField.GetValue(elementId) == 1);
		}
		/// <summary>
		/// Applies the same rule to a pre-read value map, which lets BuildEdges avoid a field read
		/// for each pipe.
		/// </summary>
		public bool 								GetPipeIsInitiallyClosed(IDictionary getValuesMap, int elementId)
		{
			return ((int)getValuesMap[elementId] == 1);
		}
		public IDictionary							GetPipeInitialSettingFieldValues()
		{
			return (PipeInitialSettingField.GetValues());
		}
		#endregion // concrete Methods

		#region propertyRead
		/// <summary>
		/// Resolved once through the subclass's GetPipeInitialSettingField and cached.
		/// </summary>
		protected	IField	PipeInitialSettingField
		{
			get 
			{
				if(m_pipeInitialSettingField == null)
				{
					m_pipeInitialSettingField = GetPipeInitialSettingField();
				}
				return m_pipeInitialSettingField;
			}
		}
		#endregion // propertyRead
	}
	#endregion // NetworkBuilderAppContext
}
