/*
 * Turns the network's gravity nodes into solver input: manholes, ponds, headwall nodes,
 * cross-section nodes, catch basins and property connections each become a GVFManhole plus a
 * GVFSewerNode that carries its loads. Load sets the order, ponds first and property connections
 * last. Every loader appends to one shared loading-node list and one id-keyed map, so only one
 * loader may load a given id. Field data comes from property maps that read a domain field on
 * first use and then cache it. Bad data raises validation notifications rather than stopping the
 * load, and each loader ends by calling LoadAllFlows for its own element type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.GVFSolver.Design;
using Syrofen.Calculations.HandH;
using Syrofen.Calculations.HandH.Calculations.Hydraulics.Routing;
using Syrofen.Calculations.HandH.Library;
using Syrofen.Calculations.HandH.Output.Hydraulics.Routing;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.StormSewer.Validation;
using Syrofen.Calculations.Zendadex.Library;
using HeadwallNetworkBoundaryType = Syrofen.NetworkBuilder.HeadwallNetworkConnectionType;
using Syrofen.Support.Library;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Hydraulics;
using Syrofen.Hydraulics.HeadLossMethods;


namespace Syrofen.Calculations.Zendadex
{
	/// <summary>
	/// One instance keeps its cached field maps, its manhole map and its pond outlet map for as
	/// long as it lives. Each map therefore shows the data set as it was when that map was first
	/// read, and later Load calls reuse it. The public cross-section and headwall map properties
	/// read fields of those element types, not of this reader's own type.
	/// </summary>
	public class SewerManholeDataReader : GravityJunctionDataReaderBase, ICrossSectionDataReader, IHeadwallCrossSectionDataReader
	{
		#region Data members

		/// <summary>
		/// Stays null until UnitSanitaryLoadElementManager is first read, then holds the sanitary
		/// unit load support manager for later lookups.
		/// </summary>
		private ISupportElementManager m_UnitSanitaryLoadElementManager;
        /// <summary>
        /// Built on first use through the virtual NewPondValidation, so a derived reader can supply
        /// its own pond validator.
        /// </summary>
        private PondValidation m_PondValidation;

        /// <summary>
        /// Field reader over the manhole or gravity junction table. The private physical maps and
        /// most of the design maps read from it, and Dispose releases it.
        /// </summary>
        private IFieldCollectionDataReader m_dataReaderManhole;
		/// <summary>
		/// Each map field from here down stays null until its property is first read and then
		/// serves every later read, including reads from later Load calls on the same instance.
		/// </summary>
		private IHmIDToDoubleDictionary m_groundElevationMap;
		private IHmIDToDoubleDictionary m_invertElevationMap;
		private IHmIDToObjectDictionary m_isBoltedMap;
		private IHmIDToDoubleDictionary m_rimElevationMap;
		private IHmIDToObjectDictionary m_setRimtToGroundElevationMap;
		private IHmIDToObjectDictionary m_gravityStructureTypeMap;
		private IHmIDToDoubleDictionary m_diameterMap;
		private IHmIDToDoubleDictionary m_lengthMap;
		private IHmIDToDoubleDictionary m_widthMap;
		private IHmIDToDoubleDictionary m_knownFlowMap;
		private IHmIDToObjectDictionary m_headlossMethodMap;		
		private IHmIDToObjectDictionary m_designStructureElevationMap;
		private IHmIDToDoubleDictionary m_desiredSumpDepthMap;
		private IHmIDToObjectDictionary m_localPipeMatchingConstraintsMap;
		private IHmIDToDoubleDictionary m_localMatchlineOffsetMap;
		private IHmIDToObjectDictionary m_localAllowDropStructureMap;
		private IHmIDToObjectDictionary m_localUseDropStructureToMinimizeCoverMap;
		private IHmIDToDoubleDictionary m_localMinimumDropDepthMap;
		private IHmIDToObjectDictionary m_localPipeMatchingMap;
		/// <summary>
		/// Every node loaded so far, by id. Each loader adds a node only when its id is not present
		/// yet, and Manhole looks nodes up here.
		/// </summary>
		private IDictionary<int, GVFManhole> m_manholeMap;
		/// <summary>
		/// Name of the calculation options type. Load and IsEPSRun both use it to read the
		/// TimeAnalysisType option.
		/// </summary>
		private string m_CalcOptionEngineName;

        private IDomainElementManager m_pondElementManager;
		private IDomainElementManager m_crossSectionManager;
        private IDomainElementManager m_headwallNodeManager;


        /// <summary>
        /// Maps an outlet id to a pond id. LoadPondData writes it only when a pond has exactly one
        /// outlet with a positive id.
        /// </summary>
        private IDictionary m_outletStructureToPondMap;

		private IHmIDToDoubleDictionary m_catchBasinInvertMap;
		private IHmIDToDoubleDictionary m_CatchBasinGroundElevationMap;
		private IHmIDToObjectDictionary m_catchBasinGravityStructureTypeMap;
		private IHmIDToDoubleDictionary m_catchBasinDiameterMap;
		private IHmIDToDoubleDictionary m_catchBasinLengthMap;
		private IHmIDToDoubleDictionary m_catchBasinWidthMap;
		private IHmIDToDoubleDictionary m_catchBasinKnownFlowMap;
		private IHmIDToDoubleDictionary m_catchBasinAdditionalFlowMap;
		private IHmIDToObjectDictionary m_catchBasinInletTypeMap;
		private IHmIDToDoubleDictionary m_propConnectionInvertMap;
		private IHmIDToDoubleDictionary m_propConnectionGroundElevationMap;
		private IHmIDToDoubleDictionary m_propConnectionSanBaseLoadMap;
		private IHmIDToDoubleDictionary m_propConnectionSanUnitCountMap;
		private IDictionary m_propertyConnectionSanitaryPatternLoadType_PatternIDMap;
		private IDictionary m_propertyConnectionSanitaryUnitLoadType_UnitLoadIdMap;

		/// <summary>
		/// Maps a headwall to the culvert it references. Both culvert loss lookups begin here and
		/// give NaN for a headwall that has no entry.
		/// </summary>
		private IDictionary m_headwallToRefCulvertIDMap;
		private IHmIDToObjectDictionary m_CulvertHeadwallDefTypeMap;
		private IHmIDToObjectDictionary m_CulvertToCatRefMap;
		private IHmIDToObjectDictionary m_CulvertStartNodeIDMap;
		private IHmIDToObjectDictionary m_HeadwallToCatRefMap;

		/// <summary>
		/// Cross-section node maps. The headwall maps further down read the same field names for
		/// the headwall element type and keep caches of their own.
		/// </summary>
		private IHmIDToDoubleDictionary m_crossSectionInvertMap;
		private IHmIDToDoubleDictionary m_crossSectionGroundElevationMap;
		private IDictionary m_crossSectionCxDataTypeMap;
		private IDictionary m_crossSectionTypeMap;
		private IDictionary m_CatalogCrossSectionType_CatalogConduitIDMap;
		private IHmIDToDoubleDictionary m_crossSectionTrapizoidalCxType_CxChannelDepthMap;
		private IHmIDToDoubleDictionary m_crossSectionTrapizoidalCxType_CxRightSideSlopeMap;
		private IHmIDToDoubleDictionary m_crossSectionTrapizoidalCxType_CxLeftSideSlopeMap;
		private IHmIDToDoubleDictionary m_crossSectionGenericCxType_CxLeftBankStationMap;
		private IHmIDToDoubleDictionary m_crossSectionGenericCxType_CxRightBankStationMap;
		private IHmIDToDoubleDictionary m_crossSectionGenericCxType_CxStationsModifierMap;
		private IHmIDToDoubleDictionary m_crossSectionGenericCxType_CxElevationsModifierMap;
		private IHmIDToDoubleDictionary m_crossSectionTrapizoidalCxType_CxBottomWidthMap;
		private IDictionary m_crossSectionDefinitionTypeMap;
		private IDictionary m_crossSectionRoughnessTypeMap;
		private IDictionary m_HasCrossSectionMap; 

		private IHmIDToDoubleDictionary m_crossSectionPhysical_ManningsNMap;
        private IHmIDToDoubleDictionary m_crossSectionPhysical_DarcyWeisbachEMap;
        private IHmIDToDoubleDictionary m_crossSectionPhysical_HazenWilliamsCMap;
        private IHmIDToDoubleDictionary m_crossSectionPhysical_KuttersNMap;
        private IDictionary m_crossSectionPhysical_MaterialMap;

		private IHmIDToDoubleDictionary m_headwallInvertMap;
		private IHmIDToDoubleDictionary m_headwallGroundElevationMap;
		private IDictionary m_headwallCrossSectionCxDataTypeMap;
		private IDictionary m_headwallHasCrossSectionMap;
		private IDictionary m_headwallCrossSectionTypeMap;
		private IDictionary m_headwallCatalogCrossSectionType_CatalogConduitIDMap;
		private IHmIDToDoubleDictionary m_headwallCrossSectionTrapizoidalCxType_CxChannelDepthMap;
		private IHmIDToDoubleDictionary m_headwallCrossSectionTrapizoidalCxType_CxRightSideSlopeMap;
		private IHmIDToDoubleDictionary m_headwallCrossSectionTrapizoidalCxType_CxLeftSideSlopeMap;
		private IHmIDToDoubleDictionary m_headwallCrossSectionGenericCxType_CxLeftBankStationMap;
		private IHmIDToDoubleDictionary m_headwallCrossSectionGenericCxType_CxRightBankStationMap;
		private IHmIDToDoubleDictionary m_headwallCrossSectionGenericCxType_CxStationsModifierMap;
		private IHmIDToDoubleDictionary m_headwallCrossSectionGenericCxType_CxElevationsModifierMap;
		private IHmIDToDoubleDictionary m_headwallCrossSectionTrapizoidalCxType_CxBottomWidthMap;
		private IDictionary m_headwallCrossSectionDefinitionTypeMap;
		private IDictionary m_headwallCrossSectionRoughnessTypeMap;

		private IHmIDToDoubleDictionary m_headwallCrossSectionPhysical_ManningsNMap;
		private IHmIDToDoubleDictionary m_headwallCrossSectionPhysical_DarcyWeisbachEMap;
		private IHmIDToDoubleDictionary m_headwallCrossSectionPhysical_HazenWilliamsCMap;
		private IHmIDToDoubleDictionary m_headwallCrossSectionPhysical_KuttersNMap;
		private IDictionary m_headwallCrossSectionPhysical_MaterialMap;

		#endregion

		#region Constructor

		/// <summary>
		/// Only stores the options type name. No field data is read here, because every map and
		/// manager fills itself on first use.
		/// </summary>
		public SewerManholeDataReader(IEngineDataLoader engineDataReader, INumericalEngineInput engineInput, int elementTypeId, string engineCalcOptionsTypeName)
			: base (engineDataReader, engineInput, elementTypeId)
		{
			m_CalcOptionEngineName = engineCalcOptionsTypeName;
		}

		#endregion

		#region Public IDataReader methods

		/// <summary>
		/// Returns the loaded elements keyed by element type. This reader's type holds ponds,
		/// manholes and headwall nodes. Cross sections, catch basins and property connections each
		/// get a list of their own, and key 100 holds every sewer loading node. Throws
		/// EngineCancelException when the user cancels, whether inside a loader or at the final
		/// check.
		/// </summary>
		public override IHmIDToObjectDictionary Load(bool isValidating)
		{
			IList nodeList = new ArrayList();
			IList sewerLoadingNodes = new ArrayList();
			IList catchmentsAsManholes = new ArrayList();
			IList propertyConnectionsAsManholes = new ArrayList();
			IList crossSectionsAsManholes = new ArrayList();

			// The values below are steady-run defaults: a 0.05 time step and 24.0 for both
			// duration and end time. Only when the option equals 1 does the library replace all
			// three through its ref parameters.
			int timeAnalysisType = (int)base.EngineInput.GetCalculationOptionsValue(m_CalcOptionEngineName, "TimeAnalysisType");
			double timeStep = 0.05;
			double simulationDuration = 24.0;
			double simulationEndTime = 24.0;
			if (timeAnalysisType == 1)
			{// extended_period
				InflowSanitaryLoadsLibrary.GetStartingTimeAndIncrement(base.EngineInput, ref simulationEndTime, ref simulationDuration, ref timeStep);
			}

			// Shared by all six loaders. Dictionary.Add throws on a repeated key, so if two
			// loaders admitted the same id the second one would fail. The capacity is only an
			// initial size.
			IDictionary<int, GVFSewerNode> sewerNodeMap = new Dictionary<int, GVFSewerNode>(sewerLoadingNodes.Count);
			// Ponds load first and go into nodeList, so the list returned under this reader's type
			// starts with ponds, then manholes, then the headwall nodes that pass the boundary
			// filter.
			LoadPondData(nodeList, sewerLoadingNodes, isValidating, timeStep, simulationDuration, simulationEndTime, sewerNodeMap);
            LoadManholeData(nodeList, timeStep, simulationDuration, simulationEndTime, isValidating, sewerLoadingNodes, sewerNodeMap);
			LoadHeadwallNodeData(nodeList, timeStep, simulationDuration, simulationEndTime, isValidating, sewerLoadingNodes, sewerNodeMap);
			// Runs the loader's step check once more between the headwall group and the three
			// groups that go into their own lists.
			EngineDataReader.CheckEngineLoadingStep();
			LoadCrossSectionNodeData(crossSectionsAsManholes, timeStep, simulationDuration, simulationEndTime, isValidating, sewerLoadingNodes, sewerNodeMap);
			// Catch basins load after cross sections and before property connections. Each writes
			// to its own list but to the same shared loading list and map.
			LoadCatchBasinsAsManholes(catchmentsAsManholes, timeStep, simulationDuration, simulationEndTime, isValidating, sewerLoadingNodes, sewerNodeMap);
			LoadPropertyConnectionsAsManholes(propertyConnectionsAsManholes, timeStep, simulationDuration, simulationEndTime, isValidating, sewerLoadingNodes, sewerNodeMap);

			// A cancel flagged after the last check inside a loader still stops the run here,
			// before any result is returned.
			if (EngineDataReader.CancelledByUser)
			{
				throw new EngineCancelException(TextManager.Current["CalculationCancelledByUserMsg"]);
			}

			// Four type keys are set below, and a fifth goes under key 100.
			IHmIDToObjectDictionary returnedElements = new HmIDToObjectHashtable(4);
            returnedElements[ElementTypeId]                             = nodeList;
			returnedElements[(int)DomainElementType.CrossSectionNodeElementManager]				= crossSectionsAsManholes;
			returnedElements[(int)DomainElementType.CatchBasinElementManager]			= catchmentsAsManholes;
			returnedElements[(int)DomainElementType.PropertyConnectionElementManager]	= propertyConnectionsAsManholes;
            // The sewer loading nodes go under key 100, where the loader and the junction chamber and
            // pressure junction readers keep theirs.
            returnedElements[100]   = sewerLoadingNodes;
			return returnedElements;
		}

		public override void Dispose()
		{
			// Releases the manhole field reader and clears the field, so a later read of
			// ManholeDataReader would build a new one. The cached maps taken from it are left as
			// they are.
			if (m_dataReaderManhole != null)
			{
				m_dataReaderManhole.Dispose();
			}
			m_dataReaderManhole = null;

			base.Dispose ();
		}

        #endregion

        #region ElementMaps
		/// <summary>
		/// Returns the node that any loader added for id, or null when none did. That includes
		/// every id before Load has run.
		/// </summary>
		public GVFManhole Manhole(int id)
		{
			if (ManholeMap.ContainsKey(id))
			{
				return ManholeMap[id];
			}
			return null;
		}

		/// <summary>
		/// Read from the headloss alternative for the manhole element type, and not through the
		/// manhole reader even though that reader also lists HeadlossMethod. LoadHeadlossData casts
		/// each entry to HeadlossMethodType, so the map is indexed for every node that goes through
		/// it.
		/// </summary>
		public override IDictionary HeadlossMethodMap
		{
			get
			{
				if ( m_headlossMethodMap == null )
				{
					IField @field = GetAlternativeField( "HeadlossMethod", Syrofen.Domain.AlternativeType.HeadlossAlternative, DomainElementType.ManholeElementManager );
					m_headlossMethodMap = (IHmIDToObjectDictionary) @field.GetValues();
				}
				return m_headlossMethodMap;
			}
		}

        #endregion

		#region Design Properties Maps

		/// <summary>
		/// Structure elevation design flags come from the manhole reader. SetNodeLocalConstraint
		/// reads them only for ids that also appear in LocalPipeMatchingConstraintsMap.
		/// </summary>
		public override IHmIDToObjectDictionary DesignStructureElevationMap
		{
			get
			{
				if ( m_designStructureElevationMap == null )
				{
                    m_designStructureElevationMap = (IHmIDToObjectDictionary)ManholeDataReader.GetValues("Design_DesignStructureElevation");
				}
				return m_designStructureElevationMap;
			}
		}

		/// <summary>
		/// Read in feet. SetNodeLocalConstraint reads a depth only when structure elevation design
		/// is on for that id, and it replaces a negative depth with 0 after a warning.
		/// </summary>
		public override IHmIDToDoubleDictionary DesiredSumpDepthMap
		{
			get
			{
				if ( m_desiredSumpDepthMap == null )
				{
					m_desiredSumpDepthMap = (IHmIDToDoubleDictionary)ManholeDataReader.GetValues("Design_DesiredSumpDepth", UnitConversionManager.UnitIndex.Feet);
				}
				return m_desiredSumpDepthMap;
			}
		}

		/// <summary>
		/// Its keys decide whether a node gets any design constraints at all. An id missing here
		/// keeps a default NodeLocalConstraint.
		/// </summary>
		public override IHmIDToObjectDictionary LocalPipeMatchingConstraintsMap
		{
			get
			{
				if ( m_localPipeMatchingConstraintsMap == null )
				{
					m_localPipeMatchingConstraintsMap = (IHmIDToObjectDictionary)ManholeDataReader.GetValues("Design_LocalPipeMatchingConstraints" );
				}
				return m_localPipeMatchingConstraintsMap;
			}
		}

		/// <summary>
		/// Read in feet. For example, an offset of -0.5 raises a warning and is stored as 0 in
		/// SetNodeLocalConstraint.
		/// </summary>
		public override IHmIDToDoubleDictionary LocalMatchingOffsetMap
		{
			get
			{
				if ( m_localMatchlineOffsetMap == null )
				{
					m_localMatchlineOffsetMap = (IHmIDToDoubleDictionary)ManholeDataReader.GetValues("Design_LocalMatchlineOffset", UnitConversionManager.UnitIndex.Feet);
				}
				return m_localMatchlineOffsetMap;
			}
		}

		public override IHmIDToObjectDictionary AllowDropStructureMap
		{
			get
			{
				if ( m_localAllowDropStructureMap == null )
				{
					m_localAllowDropStructureMap = (IHmIDToObjectDictionary)ManholeDataReader.GetValues("Design_LocalAllowDropStructure");
				}
				return m_localAllowDropStructureMap;
			}
		}

		/// <summary>
		/// Unlike the other design maps, this one comes from the design alternative field of the
		/// conduit element type. SetNodeLocalConstraint still indexes it by node id when matching
		/// constraints are on.
		/// </summary>
		public override IHmIDToObjectDictionary UseDropStructureToMinimizeCoverMap
		{
			get
			{
				if ( m_localUseDropStructureToMinimizeCoverMap == null )
				{
                    IField @field = EngineInput.DomainDataSet.FieldManager.DomainElementField("Design_LocalUseDropStructureToMinimizeCover", (int)AlternativeType.DesignAlternative, (int)DomainElementType.ConduitElementManager);
					m_localUseDropStructureToMinimizeCoverMap = (IHmIDToObjectDictionary) @field.GetValues();
				}
				return m_localUseDropStructureToMinimizeCoverMap;
			}
		}

		/// <summary>
		/// Also read for the conduit element type, with no working unit set before the read. It is
		/// cached like the other maps.
		/// </summary>
		public override IHmIDToDoubleDictionary MinimumDropDepthMap
		{
			get
			{
				if ( m_localMinimumDropDepthMap == null )
				{
                    IField @field = EngineInput.DomainDataSet.FieldManager.DomainElementField("Design_LocalMinimumDropDepth", (int)AlternativeType.DesignAlternative, (int)DomainElementType.ConduitElementManager);
					m_localMinimumDropDepthMap = (IHmIDToDoubleDictionary) @field.GetValues();
				}
				return m_localMinimumDropDepthMap;
			}
		}

		/// <summary>
		/// The matching type per id, cast to ConduitMatchingType in SetNodeLocalConstraint when
		/// local matching constraints are on.
		/// </summary>
		public override IHmIDToObjectDictionary LocalPipeMatchTypeMap
		{
			get
			{
				if ( m_localPipeMatchingMap == null )
				{
					m_localPipeMatchingMap = (IHmIDToObjectDictionary)ManholeDataReader.GetValues("LocalPipeMatching" );
				}
				return m_localPipeMatchingMap;
			}
		}
		/// <summary>
		/// Starts as an empty Hashtable on first read and is written only by LoadPondData. It has
		/// content only after ponds are loaded, and it is never cleared between Load calls.
		/// </summary>
		public IDictionary PondOutletStructureToPondMap 
		{
			get
			{
				if (m_outletStructureToPondMap == null)
				{
					m_outletStructureToPondMap = new Hashtable();
                }
                return m_outletStructureToPondMap;
            }
		}

		#endregion

		#region CrossSection Driving Properties Maps

		/// <summary>
		/// Each elevation map in this region sets the working unit to feet before GetValues, so the
		/// cached values are in feet. Changing the unit after the read would not change the cache.
		/// </summary>
		public IHmIDToDoubleDictionary CrossSectionInvertMap
		{
			get
			{
				if ( m_crossSectionInvertMap == null )
				{
                    IField @field = GetAlternativeField("Physical_InvertElevation", AlternativeType.PhysicalAlternative, DomainElementType.CrossSectionNodeElementManager);
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					m_crossSectionInvertMap = (IHmIDToDoubleDictionary) @field.GetValues();
				}
				return m_crossSectionInvertMap;
			}
		}

		/// <summary>
		/// The keys give the candidate property connection ids, and the values give their inverts
		/// in feet.
		/// </summary>
		public IHmIDToDoubleDictionary PropConnectionInvertMap
		{
			get
			{
				if ( m_propConnectionInvertMap == null )
				{
                    IField @field = GetAlternativeField("Physical_InvertElevation", AlternativeType.PhysicalAlternative, DomainElementType.PropertyConnectionElementManager);
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					m_propConnectionInvertMap = (IHmIDToDoubleDictionary) @field.GetValues();
				}
				return m_propConnectionInvertMap;
			}
		}

		/// <summary>
		/// Besides giving headwall inverts, its keys are the candidates that LoadHeadwallNodeData
		/// filters by element type.
		/// </summary>
		public IHmIDToDoubleDictionary HeadwallCrossSectionInvertMap
		{
			get
			{
				if ( m_headwallInvertMap == null )
				{
					IField @field = GetAlternativeField("Physical_InvertElevation", AlternativeType.PhysicalAlternative, DomainElementType.Headwall);
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					m_headwallInvertMap = (IHmIDToDoubleDictionary) @field.GetValues();
				}
				return m_headwallInvertMap;
			}
		}

		/// <summary>
		/// Read in feet. Each loaded headwall node uses it for both rim and ground elevation.
		/// </summary>
		public IHmIDToDoubleDictionary HeadwallGroundElevationMap
		{
			get
			{
				if ( m_headwallGroundElevationMap == null )
				{
					IField @field = GetAlternativeField("Physical_GroundElevation", AlternativeType.PhysicalAlternative, DomainElementType.Headwall);
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					m_headwallGroundElevationMap = (IHmIDToDoubleDictionary) @field.GetValues();
				}
				return m_headwallGroundElevationMap;
			}
		}


		/// <summary>
		/// Read in feet from the physical alternative for the catch basin element type. It is the
		/// catch basin invert in LoadCatchBasinsAsManholes.
		/// </summary>
		public IHmIDToDoubleDictionary CatchBasinInvertMap
		{
			get
			{
				if ( m_catchBasinInvertMap == null )
				{
					IField @field = GetAlternativeField("Physical_InvertElevation", AlternativeType.PhysicalAlternative, DomainElementType.CatchBasinElementManager);
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					m_catchBasinInvertMap = (IHmIDToDoubleDictionary) @field.GetValues();
				}
				return m_catchBasinInvertMap;
			}
		}

		/// <summary>
		/// Its keys are the candidates for LoadCrossSectionNodeData, and its values feed both
		/// ground and rim elevation there.
		/// </summary>
		public IHmIDToDoubleDictionary CrossSectionGroundElevationMap
		{
			get
			{
				if ( m_crossSectionGroundElevationMap == null )
				{
                    IField @field = GetAlternativeField("Physical_GroundElevation", AlternativeType.PhysicalAlternative, DomainElementType.CrossSectionNodeElementManager);
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					m_crossSectionGroundElevationMap = (IHmIDToDoubleDictionary) @field.GetValues();
				}
				return m_crossSectionGroundElevationMap;
			}
		}

		/// <summary>
		/// Its keys are the candidate catch basin ids, and each value becomes both rim and ground
		/// elevation of the catch basin node.
		/// </summary>
		public IHmIDToDoubleDictionary CatchBasinGroundElevationMap
		{
			get
			{
				if ( m_CatchBasinGroundElevationMap == null )
				{
					IField @field = GetAlternativeField("Physical_GroundElevation", AlternativeType.PhysicalAlternative, DomainElementType.CatchBasinElementManager);
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					m_CatchBasinGroundElevationMap = (IHmIDToDoubleDictionary) @field.GetValues();
				}
				return m_CatchBasinGroundElevationMap;
			}
		}

		/// <summary>
		/// Read in feet. A property connection takes this value as its rim and copies the rim into
		/// ground elevation.
		/// </summary>
		public IHmIDToDoubleDictionary PropConnectionGroundElevationMap
		{
			get
			{
				if ( m_propConnectionGroundElevationMap == null )
				{
                    IField @field = GetAlternativeField("Physical_GroundElevation", AlternativeType.PhysicalAlternative, DomainElementType.PropertyConnectionElementManager);
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					m_propConnectionGroundElevationMap = (IHmIDToDoubleDictionary) @field.GetValues();
				}
				return m_propConnectionGroundElevationMap;
			}
		}

		/// <summary>
		/// Base flow in CFS from the sanitary loading alternative. Each entry is cast to double per
		/// id, and a negative value raises an error.
		/// </summary>
		public IHmIDToDoubleDictionary PropConnectionSanBaseLoadMap
		{
			get
			{
				if ( m_propConnectionSanBaseLoadMap == null )
				{
					IField @field = GetAlternativeField("PropertyConnectionSanitaryPatternLoadType_BaseFlow", AlternativeType.SanitaryLoadingAlternative, DomainElementType.PropertyConnectionElementManager);
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.CFS;
					m_propConnectionSanBaseLoadMap = (IHmIDToDoubleDictionary) @field.GetValues();
				}
				return m_propConnectionSanBaseLoadMap;
			}
		}

		/// <summary>
		/// Loading unit counts with no unit. A negative count raises an error and skips the unit
		/// load part for that connection.
		/// </summary>
		public IHmIDToDoubleDictionary PropConnectionSanUnitCountMap
		{
			get
			{
				if ( m_propConnectionSanUnitCountMap == null )
				{
					IField @field = GetAlternativeField("PropertyConnectionSanitaryUnitLoadType_LoadingUnitNumber", AlternativeType.SanitaryLoadingAlternative, DomainElementType.PropertyConnectionElementManager);
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.None;
					m_propConnectionSanUnitCountMap = (IHmIDToDoubleDictionary) @field.GetValues();
				}
				return m_propConnectionSanUnitCountMap;
			}
		}

		/// <summary>
		/// Pattern ids as raw objects. Null, DBNull or the integer 0 all mean no pattern, and then
		/// a pattern id of 0 is stored.
		/// </summary>
		public IDictionary PropertyConnectionSanitaryPatternLoadType_PatternIDMap
		{
			get
			{
				if ( m_propertyConnectionSanitaryPatternLoadType_PatternIDMap == null )
				{
					IField @field = GetAlternativeField("PropertyConnectionSanitaryPatternLoadType_PatternID", AlternativeType.SanitaryLoadingAlternative, DomainElementType.PropertyConnectionElementManager);
					m_propertyConnectionSanitaryPatternLoadType_PatternIDMap = @field.GetValues();
				}
				return m_propertyConnectionSanitaryPatternLoadType_PatternIDMap;
			}
		}

		/// <summary>
		/// Unit load ids as raw objects. Null, DBNull, 0 or an id missing from the data set count
		/// as undefined.
		/// </summary>
		public IDictionary PropertyConnectionSanitaryUnitLoadType_UnitLoadIdMap
		{
			get
			{
				if ( m_propertyConnectionSanitaryUnitLoadType_UnitLoadIdMap == null )
				{
					IField @field = GetAlternativeField("PropertyConnectionSanitaryUnitLoadType_UnitLoadId", AlternativeType.SanitaryLoadingAlternative, DomainElementType.PropertyConnectionElementManager);
					m_propertyConnectionSanitaryUnitLoadType_UnitLoadIdMap = @field.GetValues();
				}
				return m_propertyConnectionSanitaryUnitLoadType_UnitLoadIdMap;
			}
		}
		#endregion

		#region CrossSection Definition Properties Maps

		/// <summary>
		/// Definition maps for cross-section nodes come from the physical alternative. Unless a
		/// working unit is set before the read, the values are cached as GetValues returns them.
		/// </summary>
		public IDictionary CrossSectionCxDataTypeMap
		{
			get
			{
				if ( m_crossSectionCxDataTypeMap == null )
				{
					IField @field = GetAlternativeField("CxDataType", AlternativeType.PhysicalAlternative, DomainElementType.CrossSectionNodeElementManager);
					m_crossSectionCxDataTypeMap = @field.GetValues();
				}
				return m_crossSectionCxDataTypeMap;
			}
		}

		/// <summary>
		/// CrossSectionTypeMap and CrossSectionDefinitionType read the same CrossSectionType field
		/// into two separate caches.
		/// </summary>
		public IDictionary CrossSectionTypeMap
		{
			get
			{
				if ( m_crossSectionTypeMap == null )
				{
					IField @field = GetAlternativeField("CrossSectionType", AlternativeType.PhysicalAlternative, DomainElementType.CrossSectionNodeElementManager);
					m_crossSectionTypeMap = @field.GetValues();
				}
				return m_crossSectionTypeMap;
			}
		}

		public IDictionary CatalogCrossSectionType_CatalogConduitIDMap
		{
			get
			{
				if ( m_CatalogCrossSectionType_CatalogConduitIDMap == null )
				{
					IField @field = GetAlternativeField("CatalogCrossSectionType_CatalogConduitID", AlternativeType.PhysicalAlternative, DomainElementType.CrossSectionNodeElementManager);
					m_CatalogCrossSectionType_CatalogConduitIDMap = @field.GetValues();
				}
				return m_CatalogCrossSectionType_CatalogConduitIDMap;
			}
		}

		/// <summary>
		/// Channel depth is read with no working unit set, unlike the side slopes below.
		/// </summary>
		public IHmIDToDoubleDictionary CrossSectionTrapizoidalCxType_CxChannelDepthMap
		{
			get
			{
				if ( m_crossSectionTrapizoidalCxType_CxChannelDepthMap == null )
				{
					IField @field = GetAlternativeField("TrapizoidalCxType_CxChannelDepth", AlternativeType.PhysicalAlternative, DomainElementType.CrossSectionNodeElementManager);
					m_crossSectionTrapizoidalCxType_CxChannelDepthMap = (IHmIDToDoubleDictionary) @field.GetValues();
				}
				return m_crossSectionTrapizoidalCxType_CxChannelDepthMap;
			}
		}

		/// <summary>
		/// Side slopes are read as foot per foot. Depth, bottom width, bank station and modifier
		/// maps here have no working unit set.
		/// </summary>
		public IHmIDToDoubleDictionary CrossSectionTrapizoidalCxType_CxRightSideSlopeMap
		{
			get
			{
				if ( m_crossSectionTrapizoidalCxType_CxRightSideSlopeMap == null )
				{
					IField @field = GetAlternativeField("TrapizoidalCxType_CxRightSideSlope", AlternativeType.PhysicalAlternative, DomainElementType.CrossSectionNodeElementManager);
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.FootPerFoot;
					m_crossSectionTrapizoidalCxType_CxRightSideSlopeMap = (IHmIDToDoubleDictionary) @field.GetValues();
				}
				return m_crossSectionTrapizoidalCxType_CxRightSideSlopeMap;
			}
		}

		public IHmIDToDoubleDictionary CrossSectionTrapizoidalCxType_CxLeftSideSlopeMap
		{
			get
			{
				if ( m_crossSectionTrapizoidalCxType_CxLeftSideSlopeMap == null )
				{
                    IField @field = GetAlternativeField("TrapizoidalCxType_CxLeftSideSlope", AlternativeType.PhysicalAlternative, DomainElementType.CrossSectionNodeElementManager);
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.FootPerFoot;
					m_crossSectionTrapizoidalCxType_CxLeftSideSlopeMap = (IHmIDToDoubleDictionary) @field.GetValues();
				}
				return m_crossSectionTrapizoidalCxType_CxLeftSideSlopeMap;
			}
		}

		/// <summary>
		/// The properties named Generic read the irregular channel fields. Left and right bank
		/// stations and both modifiers come from that group.
		/// </summary>
		public IHmIDToDoubleDictionary GenericCxType_CxLeftBankStationMap
		{
			get
			{
				if ( m_crossSectionGenericCxType_CxLeftBankStationMap == null )
				{
                    IField @field = GetAlternativeField("IrregularChannelType_LeftBankStation", AlternativeType.PhysicalAlternative, DomainElementType.CrossSectionNodeElementManager);
					m_crossSectionGenericCxType_CxLeftBankStationMap = (IHmIDToDoubleDictionary) @field.GetValues();
				}
				return m_crossSectionGenericCxType_CxLeftBankStationMap;
			}
		}

		public IHmIDToDoubleDictionary GenericCxType_CxRightBankStationMap
		{
			get
			{
				if ( m_crossSectionGenericCxType_CxRightBankStationMap == null )
				{
					IField @field = GetAlternativeField("IrregularChannelType_RightBankStation", AlternativeType.PhysicalAlternative, DomainElementType.CrossSectionNodeElementManager);
					m_crossSectionGenericCxType_CxRightBankStationMap = (IHmIDToDoubleDictionary) @field.GetValues();
				}
				return m_crossSectionGenericCxType_CxRightBankStationMap;
			}
		}

		public IHmIDToDoubleDictionary GenericCxType_CxStationsModifierMap
		{
			get
			{
				if ( m_crossSectionGenericCxType_CxStationsModifierMap == null )
				{
					IField @field = GetAlternativeField("IrregularChannelType_StationsModifier", AlternativeType.PhysicalAlternative, DomainElementType.CrossSectionNodeElementManager);
					m_crossSectionGenericCxType_CxStationsModifierMap = (IHmIDToDoubleDictionary) @field.GetValues();
				}
				return m_crossSectionGenericCxType_CxStationsModifierMap;
			}
		        
		}

		public IHmIDToDoubleDictionary GenericCxType_CxElevationsModifierMap
		{
			get
			{
				if ( m_crossSectionGenericCxType_CxElevationsModifierMap == null )
				{
					IField @field = GetAlternativeField("IrregularChannelType_ElevationsModifier", AlternativeType.PhysicalAlternative, DomainElementType.CrossSectionNodeElementManager);
					m_crossSectionGenericCxType_CxElevationsModifierMap = (IHmIDToDoubleDictionary) @field.GetValues();
				}
				return m_crossSectionGenericCxType_CxElevationsModifierMap;
			}
		}

		public IHmIDToDoubleDictionary CrossSectionTrapizoidalCxType_CxBottomWidthMap
		{
			get
			{
				if ( m_crossSectionTrapizoidalCxType_CxBottomWidthMap == null )
				{
					IField @field = GetAlternativeField("TrapizoidalCxType_CxBottomWidth", AlternativeType.PhysicalAlternative, DomainElementType.CrossSectionNodeElementManager);
					m_crossSectionTrapizoidalCxType_CxBottomWidthMap = (IHmIDToDoubleDictionary) @field.GetValues();
				}
				return m_crossSectionTrapizoidalCxType_CxBottomWidthMap;
			}
		}

		/// <summary>
		/// Reads the same field as CrossSectionTypeMap into its own cache, so the two never share a
		/// map instance.
		/// </summary>
		public IDictionary CrossSectionDefinitionType
		{
			get
			{
				if ( m_crossSectionDefinitionTypeMap == null )
				{
					IField @field = GetAlternativeField("CrossSectionType", AlternativeType.PhysicalAlternative, DomainElementType.CrossSectionNodeElementManager);
					m_crossSectionDefinitionTypeMap = @field.GetValues();
				}
				return m_crossSectionDefinitionTypeMap;
			}
		}
		        
		/// <summary>
		/// Gives the roughness type per cross-section id. The four roughness maps and the material
		/// map below are cached separately next to it.
		/// </summary>
		public IDictionary CrossSectionRoughnessTypeMap
		{
			get
			{
				if ( m_crossSectionRoughnessTypeMap == null )
				{
					IField @field = GetAlternativeField("RoughnessType", AlternativeType.PhysicalAlternative, DomainElementType.CrossSectionNodeElementManager);
					m_crossSectionRoughnessTypeMap = @field.GetValues();
				}
				return m_crossSectionRoughnessTypeMap;
			}
		}        
                
		public IHmIDToDoubleDictionary CrossSectionPhysical_ManningsNMap
		{
			get
			{
				if ( m_crossSectionPhysical_ManningsNMap == null )
				{
                    IField @field = GetAlternativeField("Physical_ManningsN", AlternativeType.PhysicalAlternative, DomainElementType.CrossSectionNodeElementManager);
					m_crossSectionPhysical_ManningsNMap = (IHmIDToDoubleDictionary) @field.GetValues();
				}
				return m_crossSectionPhysical_ManningsNMap;
			}
		}

		public IHmIDToDoubleDictionary CrossSectionPhysical_DarcyWeisbachEMap
		{
			get
			{
				if ( m_crossSectionPhysical_DarcyWeisbachEMap == null )
				{
                    IField @field = GetAlternativeField("Physical_DarcyWeisbachE", AlternativeType.PhysicalAlternative, DomainElementType.CrossSectionNodeElementManager);
					m_crossSectionPhysical_DarcyWeisbachEMap = (IHmIDToDoubleDictionary) @field.GetValues();
				}
				return m_crossSectionPhysical_DarcyWeisbachEMap;
			}
		}

		public IHmIDToDoubleDictionary CrossSectionPhysical_HazenWilliamsCMap
		{
			get
			{
				if ( m_crossSectionPhysical_HazenWilliamsCMap == null )
				{
					IField @field = GetAlternativeField("Physical_HazenWilliamsC", AlternativeType.PhysicalAlternative, DomainElementType.CrossSectionNodeElementManager);
					m_crossSectionPhysical_HazenWilliamsCMap = (IHmIDToDoubleDictionary) @field.GetValues();
				}
				return m_crossSectionPhysical_HazenWilliamsCMap;
			}
		}

		public IHmIDToDoubleDictionary CrossSectionPhysical_KuttersNMap
		{
			get
			{
				if ( m_crossSectionPhysical_KuttersNMap == null )
				{
                    IField @field = GetAlternativeField("Physical_KuttersN", AlternativeType.PhysicalAlternative, DomainElementType.CrossSectionNodeElementManager);
					m_crossSectionPhysical_KuttersNMap = (IHmIDToDoubleDictionary) @field.GetValues();
				}
				return m_crossSectionPhysical_KuttersNMap;
			}
		}

		public IDictionary CrossSectionPhysical_MaterialMap
		{
			get
			{
				if ( m_crossSectionPhysical_MaterialMap == null )
				{
                    IField @field = GetAlternativeField("Physical_Material", AlternativeType.PhysicalAlternative, DomainElementType.CrossSectionNodeElementManager);
					m_crossSectionPhysical_MaterialMap = @field.GetValues();
				}
				return m_crossSectionPhysical_MaterialMap;
			}
		}        

		/// <summary>
		/// A per-id flag from the physical alternative, read as raw objects and cached on first
		/// use.
		/// </summary>
		public IDictionary HasCrossSectionMap
		{
			get
			{
				if ( m_HasCrossSectionMap == null )
				{
					IField @field = GetAlternativeField("Physical_CrossSectionHasCrossSection", AlternativeType.PhysicalAlternative, DomainElementType.CrossSectionNodeElementManager);
					m_HasCrossSectionMap = @field.GetValues();
				}
				return m_HasCrossSectionMap;
			}
		}

		/// <summary>
		/// The headwall maps mirror the cross-section maps field for field for the headwall element
		/// type, each with its own cache.
		/// </summary>
		public IDictionary HeadwallHasCrossSectionMap
		{
			get
			{
				if ( m_headwallHasCrossSectionMap == null )
				{
					IField @field = GetAlternativeField("Physical_HeadwallHasCrossSection", AlternativeType.PhysicalAlternative, DomainElementType.Headwall);
					m_headwallHasCrossSectionMap = @field.GetValues();
				}
				return m_headwallHasCrossSectionMap;
			}
		}

		public IDictionary HeadwallCrossSectionCxDataTypeMap
		{
			get
			{
				if ( m_headwallCrossSectionCxDataTypeMap == null )
				{
					IField @field = GetAlternativeField("CxDataType", AlternativeType.PhysicalAlternative, DomainElementType.Headwall);
					m_headwallCrossSectionCxDataTypeMap = @field.GetValues();
				}
				return m_headwallCrossSectionCxDataTypeMap;
			}
		}

		public IDictionary HeadwallCatalogCrossSectionType_CatalogConduitIDMap
		{
			get
			{
				if ( m_headwallCatalogCrossSectionType_CatalogConduitIDMap == null )
				{
					IField @field = GetAlternativeField("CatalogCrossSectionType_CatalogConduitID", AlternativeType.PhysicalAlternative, DomainElementType.Headwall);
					m_headwallCatalogCrossSectionType_CatalogConduitIDMap = @field.GetValues();
				}
				return m_headwallCatalogCrossSectionType_CatalogConduitIDMap;
			}
		}

		public IDictionary HeadwallCrossSectionTypeMap
		{
			get
			{
				if ( m_headwallCrossSectionTypeMap == null )
				{
					IField @field = GetAlternativeField("CrossSectionType", AlternativeType.PhysicalAlternative, DomainElementType.Headwall);
					m_headwallCrossSectionTypeMap = @field.GetValues();
				}
				return m_headwallCrossSectionTypeMap;
			}
		}

		public IHmIDToDoubleDictionary HeadwallCrossSectionTrapizoidalCxType_CxChannelDepthMap
		{
			get
			{
				if ( m_headwallCrossSectionTrapizoidalCxType_CxChannelDepthMap == null )
				{
					IField @field = GetAlternativeField("TrapizoidalCxType_CxChannelDepth", AlternativeType.PhysicalAlternative, DomainElementType.Headwall);
					m_headwallCrossSectionTrapizoidalCxType_CxChannelDepthMap = (IHmIDToDoubleDictionary) @field.GetValues();
				}
				return m_headwallCrossSectionTrapizoidalCxType_CxChannelDepthMap;
			}
		}

		/// <summary>
		/// Headwall side slopes are also read as foot per foot. The other headwall definition maps
		/// have no working unit set.
		/// </summary>
		public IHmIDToDoubleDictionary HeadwallCrossSectionTrapizoidalCxType_CxRightSideSlopeMap
		{
			get
			{
				if ( m_headwallCrossSectionTrapizoidalCxType_CxRightSideSlopeMap == null )
				{
					IField @field = GetAlternativeField("TrapizoidalCxType_CxRightSideSlope", AlternativeType.PhysicalAlternative, DomainElementType.Headwall);
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.FootPerFoot;
					m_headwallCrossSectionTrapizoidalCxType_CxRightSideSlopeMap = (IHmIDToDoubleDictionary) @field.GetValues();
				}
				return m_headwallCrossSectionTrapizoidalCxType_CxRightSideSlopeMap;
			}
		}

		public IHmIDToDoubleDictionary HeadwallCrossSectionTrapizoidalCxType_CxLeftSideSlopeMap
		{
			get
			{
				if ( m_headwallCrossSectionTrapizoidalCxType_CxLeftSideSlopeMap == null )
				{
					IField @field = GetAlternativeField("TrapizoidalCxType_CxLeftSideSlope", AlternativeType.PhysicalAlternative, DomainElementType.Headwall);
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.FootPerFoot;
					m_headwallCrossSectionTrapizoidalCxType_CxLeftSideSlopeMap = (IHmIDToDoubleDictionary) @field.GetValues();
				}
				return m_headwallCrossSectionTrapizoidalCxType_CxLeftSideSlopeMap;
			}
		}

		public IHmIDToDoubleDictionary HeadwallGenericCxType_CxLeftBankStationMap
		{
			get
			{
				if ( m_headwallCrossSectionGenericCxType_CxLeftBankStationMap == null )
				{
					IField @field = GetAlternativeField("IrregularChannelType_LeftBankStation", AlternativeType.PhysicalAlternative, DomainElementType.Headwall);
					m_headwallCrossSectionGenericCxType_CxLeftBankStationMap = (IHmIDToDoubleDictionary) @field.GetValues();
				}
				return m_headwallCrossSectionGenericCxType_CxLeftBankStationMap;
			}
		}

		public IHmIDToDoubleDictionary HeadwallGenericCxType_CxRightBankStationMap
		{
			get
			{
				if ( m_headwallCrossSectionGenericCxType_CxRightBankStationMap == null )
				{
					IField @field = GetAlternativeField("IrregularChannelType_RightBankStation", AlternativeType.PhysicalAlternative, DomainElementType.Headwall);
					m_headwallCrossSectionGenericCxType_CxRightBankStationMap = (IHmIDToDoubleDictionary) @field.GetValues();
				}
				return m_headwallCrossSectionGenericCxType_CxRightBankStationMap;
			}
		}

		public IHmIDToDoubleDictionary HeadwallGenericCxType_CxStationsModifierMap
		{
			get
			{
				if ( m_headwallCrossSectionGenericCxType_CxStationsModifierMap == null )
				{
					IField @field = GetAlternativeField("IrregularChannelType_StationsModifier", AlternativeType.PhysicalAlternative, DomainElementType.Headwall);
					m_headwallCrossSectionGenericCxType_CxStationsModifierMap = (IHmIDToDoubleDictionary) @field.GetValues();
				}
				return m_headwallCrossSectionGenericCxType_CxStationsModifierMap;
			}
		        
		}

		public IHmIDToDoubleDictionary HeadwallGenericCxType_CxElevationsModifierMap
		{
			get
			{
				if ( m_headwallCrossSectionGenericCxType_CxElevationsModifierMap == null )
				{
					IField @field = GetAlternativeField("IrregularChannelType_ElevationsModifier", AlternativeType.PhysicalAlternative, DomainElementType.Headwall);
					m_headwallCrossSectionGenericCxType_CxElevationsModifierMap = (IHmIDToDoubleDictionary) @field.GetValues();
				}
				return m_headwallCrossSectionGenericCxType_CxElevationsModifierMap;
			}
		}

		public IHmIDToDoubleDictionary HeadwallCrossSectionTrapizoidalCxType_CxBottomWidthMap
		{
			get
			{
				if ( m_headwallCrossSectionTrapizoidalCxType_CxBottomWidthMap == null )
				{
					IField @field = GetAlternativeField("TrapizoidalCxType_CxBottomWidth", AlternativeType.PhysicalAlternative, DomainElementType.Headwall);
					m_headwallCrossSectionTrapizoidalCxType_CxBottomWidthMap = (IHmIDToDoubleDictionary) @field.GetValues();
				}
				return m_headwallCrossSectionTrapizoidalCxType_CxBottomWidthMap;
			}
		}

		/// <summary>
		/// Reads CrossSectionType into a cache separate from HeadwallCrossSectionTypeMap, just as
		/// the cross-section pair does.
		/// </summary>
		public IDictionary HeadwallCrossSectionDefinitionType
		{
			get
			{
				if ( m_headwallCrossSectionDefinitionTypeMap == null )
				{
					IField @field = GetAlternativeField("CrossSectionType", AlternativeType.PhysicalAlternative, DomainElementType.Headwall);
					m_headwallCrossSectionDefinitionTypeMap = @field.GetValues();
				}
				return m_headwallCrossSectionDefinitionTypeMap;
			}
		}
		        
		public IDictionary HeadwallCrossSectionRoughnessTypeMap
		{
			get
			{
				if ( m_headwallCrossSectionRoughnessTypeMap == null )
				{
					IField @field = GetAlternativeField("RoughnessType", AlternativeType.PhysicalAlternative, DomainElementType.Headwall);
					m_headwallCrossSectionRoughnessTypeMap = @field.GetValues();
				}
				return m_headwallCrossSectionRoughnessTypeMap;
			}
		}        
                
		public IHmIDToDoubleDictionary HeadwallCrossSectionPhysical_ManningsNMap
		{
			get
			{
				if ( m_headwallCrossSectionPhysical_ManningsNMap == null )
				{
					IField @field = GetAlternativeField("Physical_ManningsN", AlternativeType.PhysicalAlternative, DomainElementType.Headwall);
					m_headwallCrossSectionPhysical_ManningsNMap = (IHmIDToDoubleDictionary) @field.GetValues();
				}
				return m_headwallCrossSectionPhysical_ManningsNMap;
			}
		}

		public IHmIDToDoubleDictionary HeadwallCrossSectionPhysical_DarcyWeisbachEMap
		{
			get
			{
				if ( m_headwallCrossSectionPhysical_DarcyWeisbachEMap == null )
				{
					IField @field = GetAlternativeField("Physical_DarcyWeisbachE", AlternativeType.PhysicalAlternative, DomainElementType.Headwall);
					m_headwallCrossSectionPhysical_DarcyWeisbachEMap = (IHmIDToDoubleDictionary) @field.GetValues();
				}
				return m_headwallCrossSectionPhysical_DarcyWeisbachEMap;
			}
		}

		public IHmIDToDoubleDictionary HeadwallCrossSectionPhysical_HazenWilliamsCMap
		{
			get
			{
				if ( m_headwallCrossSectionPhysical_HazenWilliamsCMap == null )
				{
					IField @field = GetAlternativeField("Physical_HazenWilliamsC", AlternativeType.PhysicalAlternative, DomainElementType.Headwall);
					m_headwallCrossSectionPhysical_HazenWilliamsCMap = (IHmIDToDoubleDictionary) @field.GetValues();
				}
				return m_headwallCrossSectionPhysical_HazenWilliamsCMap;
			}
		}

		public IHmIDToDoubleDictionary HeadwallCrossSectionPhysical_KuttersNMap
		{
			get
			{
				if ( m_headwallCrossSectionPhysical_KuttersNMap == null )
				{
					IField @field = GetAlternativeField("Physical_KuttersN", AlternativeType.PhysicalAlternative, DomainElementType.Headwall);
					m_headwallCrossSectionPhysical_KuttersNMap = (IHmIDToDoubleDictionary) @field.GetValues();
				}
				return m_headwallCrossSectionPhysical_KuttersNMap;
			}
		}

		public IDictionary HeadwallCrossSectionPhysical_MaterialMap
		{
			get
			{
				if ( m_headwallCrossSectionPhysical_MaterialMap == null )
				{
					IField @field = GetAlternativeField("Physical_Material", AlternativeType.PhysicalAlternative, DomainElementType.Headwall);
					m_headwallCrossSectionPhysical_MaterialMap = @field.GetValues();
				}
				return m_headwallCrossSectionPhysical_MaterialMap;
			}
		}        

		#endregion
        #region Internal Loading Methods   
		/// <summary>
		/// Builds one GVFManhole and one GVFSewerNode per manhole-reader id that no other loader
		/// owns. It reads elevations, headloss, coordinates, size and design constraints, then
		/// attaches all flows for the manhole element type. Unlike the other loaders, it applies no
		/// active-topology filter.
		/// </summary>
		protected void LoadManholeData(IList nodeList, double timeStep, double simulationDuration, double simulationEndTime, bool isValidating, IList sewerLoadingNodes, IDictionary<int, GVFSewerNode> sewerNodeMap)
		{
			// The candidate ids are the keys of the manhole reader's ground elevation map.
			HmIDCollection ids = new HmIDCollection(GroundElevationMap.Count);
			IHmIDToDoubleDictionaryEnumerator iEnum = GroundElevationMap.GetEnumerator();
			while ( iEnum.MoveNext() )
			{
				int domainElementTypeID = base.EngineInput.DomainDataSet.DomainElementTypeID(iEnum.Int32Key);
				// Headwalls, cross-section nodes and catch basins each have a loader of their own.
				// Letting them through here would add their ids to sewerNodeMap a second time, and
				// that Add would throw.
				if ( domainElementTypeID != (int)DomainElementType.Headwall
					&& domainElementTypeID != (int)DomainElementType.CrossSectionNodeElementManager
					&& domainElementTypeID != (int)DomainElementType.CatchBasinElementManager
					)
				{
					ids.Add(iEnum.Int32Key);
				}
			}
			// Labels come from this reader's modeling element manager for the filtered ids only.
			IHmIDToObjectDictionary labels = (IHmIDToObjectDictionary)ModelingElementManager.ModelingElementField("Label").GetValues(ids);

			EngineLoadStepStartedEventArgs loadingManholesStartedEventArgs = new EngineLoadStepStartedEventArgs();
            loadingManholesStartedEventArgs.Description = TextManager.Current["SWRLoadingManholes"];
			((SewerEngineDataLoader)EngineDataReader).UpdateLoadStatus(loadingManholesStartedEventArgs);

			// The status message is posted even when there are no ids. LoadAllFlows runs only when
			// at least one id passed the filter.
			if ( ids.Count > 0 )
			{
                IList sewerLoadingNodesPerDomainElement = new ArrayList(ids.Count);
				for ( int i = 0; i < ids.Count; ++i )
				{
					int id = ids[i];
					
					((ISewerEngineDataLoader)EngineDataReader).Progress = MathLibrary.ComputePercentage(i, ids.Count);
					EngineDataReader.CheckEngineLoadingStep();
					if ( EngineDataReader.CancelledByUser )
					{
						throw new EngineCancelException(TextManager.Current["CalculationCancelledByUserMsg"]);
					}

					GVFManhole manhole = new GVFManhole();
					manhole.HmiID = id;
					manhole.Label = (string)labels[id];
					manhole.InvertElevation = InvertElevationMap[id];
					// Example: with the flag set, ground 105.0 becomes the rim no matter what the
					// rim field holds. Otherwise the stored rim is used and may be checked below.
					if ((bool)SetRimToGroundElevationMap[id])
					{
						manhole.RimElevation = GroundElevationMap[id];
					}
					else
					{
						manhole.RimElevation = RimElevationMap[id];
					}

					manhole.GroundElevation = GroundElevationMap[id];
					manhole.BoltedCover = (bool)IsBoltedMap[id];
					// A bolted cover keeps a rim below ground, while an unbolted one is raised.
					// Example: ground 105.0, rim 104.0 and unbolted gives rim 105.0 and a warning;
					// bolted keeps 104.0.
					if (!manhole.BoltedCover && (manhole.GroundElevation > manhole.RimElevation))
					{
						manhole.RimElevation = manhole.GroundElevation;
						EngineDataReader.GravityStructureValidation.CreateUserNotification(NotificationLevel.Warning, id, "RimElavationWarning", isValidating);

					}
					// Validated after the rim adjustment, so the check sees the rim the node
					// keeps.
					EngineDataReader.GravityStructureValidation.ValidateElevations(id, manhole.InvertElevation, manhole.RimElevation, isValidating);

					LoadHeadlossData(manhole, id, isValidating);
					ReadCoordinates( manhole );
					double crossSectionalArea = 0.0;
					// The out parameter returns the plan area. For a box the returned diameter is
					// the diameter of a circle of equal area.
					manhole.Diameter = ReadGravityStructureDiameter(manhole.HmiID, isValidating, out crossSectionalArea);
					manhole.CrossSectionalArea = crossSectionalArea;
					SetNodeLocalConstraint(manhole, isValidating);
					nodeList.Add( manhole );
					// Each manhole gets empty load lists, so later flow loaders find lists ready
					// to append to.
					GVFSewerNode sn = new GVFSewerNode();
					sn.UnitLoadCount = new ArrayList();
					sn.UnitLoadID = new ArrayList();
					sn.UnitLoadPatternID = new ArrayList();
					sn.PatternLoadBaseFlow = new ArrayList();
					sn.PatternLoadPatternID = new ArrayList();
					sn.HmiID = manhole.HmiID;
					sn.Label = manhole.Label;
					// Known flow in CFS, taken from the merged map that also holds headwall known
					// flows.
					sn.KnownFlow = KnownFlowMap[id];
					
					sewerLoadingNodes.Add( sn );
					sewerLoadingNodesPerDomainElement.Add( sn );
					sewerNodeMap.Add( sn.HmiID, sn );
					
					// If an id is already present, the map keeps the node that was added first.
					if (!ManholeMap.ContainsKey(manhole.HmiID))
					{
						ManholeMap.Add(manhole.HmiID, manhole);
					}
				}

				// Manholes take dry weather loads as well as wet weather loads and catchment
				// runoff.
				bool hasDWF = true;
				LoadAllFlows((int)DomainElementType.ManholeElementManager, sewerLoadingNodesPerDomainElement, sewerNodeMap, timeStep, simulationDuration, simulationEndTime, isValidating, hasDWF);
			}
		}

		/// <summary>
		/// Builds inlet nodes for active property connections. Sanitary loads are read directly
		/// from the connection's unit load, pattern load and hydrograph fields. The sizes are fixed
		/// placeholders, and design constraints are turned off.
		/// </summary>
		public void LoadPropertyConnectionsAsManholes(IList nodeList, double timeStep, double simulationDuration, double simulationEndTime, bool isValidating, IList sewerLoadingNodes, IDictionary<int, GVFSewerNode> sewerNodeMap)
		{
			HmIDCollection ids = new HmIDCollection(PropConnectionInvertMap.Count);
			IHmIDToDoubleDictionaryEnumerator iEnum = PropConnectionInvertMap.GetEnumerator();
			while ( iEnum.MoveNext() )
			{
				// Only ids whose data set type is property connection pass, even though the map is
				// already read for that type.
				if ( ((int)DomainElementType.PropertyConnectionElementManager == base.EngineInput.DomainDataSet.DomainElementTypeID(iEnum.Int32Key)))
				{
					ids.Add(iEnum.Int32Key);
				}
			}
			IHmIDToObjectDictionary labels = (IHmIDToObjectDictionary)base.EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.PropertyConnectionElementManager).ModelingElementField("Label").GetValues(ids);
			
			// Active flags come from the active topology alternative for the same ids.
			IField @field = GetAlternativeField("HMIActiveTopologyIsActive", AlternativeType.HMIActiveTopologyAlternative, DomainElementType.PropertyConnectionElementManager);
			IHmIDToObjectDictionary isActives = (IHmIDToObjectDictionary)@field.GetValues(ids);

			EngineLoadStepStartedEventArgs loadingnodesStartedEventArgs = new EngineLoadStepStartedEventArgs();
			loadingnodesStartedEventArgs.Description = TextManager.Current["SWRLoadingPropConnectionNodes"];
			((SewerEngineDataLoader)EngineDataReader).UpdateLoadStatus(loadingnodesStartedEventArgs);

			if ( ids.Count > 0 )
			{
				IList sewerLoadingNodesPerDomainElement = new ArrayList(ids.Count);

				for ( int i = 0; i < ids.Count; ++i )
				{
					int id = ids[i];
					// Inactive connections are skipped entirely: no node, no loading node and no
					// progress update.
					if ((bool)isActives[id])
					{
						((ISewerEngineDataLoader)EngineDataReader).Progress = MathLibrary.ComputePercentage(i, ids.Count);
						EngineDataReader.CheckEngineLoadingStep();
						if ( EngineDataReader.CancelledByUser )
						{
							throw new EngineCancelException(TextManager.Current["CalculationCancelledByUserMsg"]);
						}
						GVFManhole plc = new GVFManhole();
						plc.IsInlet = true;
						plc.HmiID = id;
						plc.Label = (string)labels[id];
						plc.InvertElevation = PropConnectionInvertMap[id];
						// Rim and ground both take the stored ground elevation, so no rim
						// adjustment or elevation validation runs for connections.
						plc.RimElevation = PropConnectionGroundElevationMap[id];
						plc.GroundElevation = plc.RimElevation;
						plc.Diameter = 1; // Must be greater than 0
						plc.CrossSectionalArea = 1;
						plc.BoltedCover = false;
						ReadCoordinates( plc );
						// A new constraint with structure design off stands in for
						// SetNodeLocalConstraint, so the design maps are never read for
						// connections.
						plc.NodeConstraint = new NodeLocalConstraint();
						plc.NodeConstraint.DesignStructureElevation = false;
						nodeList.Add( plc );

						// Unlike the other loaders, the load lists start null here and are created
						// only in the branches that fill them.
						GVFSewerNode sn = new GVFSewerNode();
						sn.HmiID = plc.HmiID;
						sn.Label = plc.Label;
						sn.KnownFlow = 0;
						double unitCount = (double)this.PropConnectionSanUnitCountMap[id];
						// A negative count raises an error showing the count as unitless with the
						// field's number format, and no unit load lists are built.
						if (unitCount < 0)
						{
							IField unitCountField = GetAlternativeField("PropertyConnectionSanitaryUnitLoadType_LoadingUnitNumber", AlternativeType.SanitaryLoadingAlternative, DomainElementType.PropertyConnectionElementManager);
							base.EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.Error, id, MessageKeys.NegativeLoadingUnitCount.ToString(), string.Empty, new object[]
							{
								unitCount
							}, isValidating, new Unit[]
							{
								Unit.UnitlessUnit
							}, new string[]
							{
								(unitCountField as IDomainField).FieldType.NumericFormatterName
							});
						}
						else
						{
							// Null, DBNull, 0 or an id not in the data set leaves the type id at
							// 0. A positive count then also raises an undefined unit load error.
							int loadUnitTypeID = 0;
							object coKey = PropertyConnectionSanitaryUnitLoadType_UnitLoadIdMap[id];
							if (coKey == null || coKey == System.DBNull.Value || (coKey is int && ((int)coKey) == 0) || !EngineInput.DomainDataSet.Exists((int)coKey))
							{
								if (unitCount > 0)
								{
									base.EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.Error, id, MessageKeys.UndefinedUnitLoad.ToString(), string.Empty, new object[0], true);
								}
								loadUnitTypeID = 0;
							}
							else
							{
								loadUnitTypeID = (int)coKey;
							}

							// A positive int key builds one-entry lists, even if the id was not
							// found above, and then the stored type id is 0. A zero count only
							// warns.
							if (coKey != null && (coKey is int)&& ((int)coKey > 0) )
							{
								if (unitCount == 0)
								{
									base.EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.Warning, id, MessageKeys.ZeroLoadingUnitCount.ToString(), isValidating);
								}

								sn.UnitLoadCount = new ArrayList();
								sn.UnitLoadCount.Add(unitCount);
								sn.UnitLoadID = new ArrayList();
								sn.UnitLoadID.Add(loadUnitTypeID);
								sn.UnitLoadPatternID = new ArrayList();
							}
						}

						// In an extended period run the base flow is kept in a one-entry list.
						// Otherwise it is added straight to the dry weather flow, and that
						// addition happens before the sign check below.
						double basePatternSan = (double)this.PropConnectionSanBaseLoadMap[id];
						if ( IsEPSRun() ) 
						{ 
							sn.PatternLoadBaseFlow = new ArrayList();
							sn.PatternLoadBaseFlow.Add(basePatternSan);
						} 
						else 
						{ 
							sn.DWFlow += basePatternSan;
						}
						// A negative base flow raises an error in CFS and leaves the pattern id
						// list unset. Zero or more sets the pattern id.
						if (basePatternSan < 0.0)
						{
							IField baseFlowField = GetAlternativeField("PropertyConnectionSanitaryPatternLoadType_BaseFlow", AlternativeType.SanitaryLoadingAlternative, DomainElementType.PropertyConnectionElementManager);
							base.EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.Error, id, MessageKeys.NegativePatternBaseFlow.ToString(), string.Empty, new object[]
							{
								basePatternSan
							}, isValidating, new Unit[]
							{
								Unit.CFS
							}, new string[]
							{
								(baseFlowField as IDomainField).FieldType.NumericFormatterName
							});
						}
						else if (basePatternSan >= 0.0)
						{
							object pKey = PropertyConnectionSanitaryPatternLoadType_PatternIDMap[id];
							// With no pattern, the stored pattern id is 0.
							if (pKey == System.DBNull.Value || pKey == null || (pKey is int && ((int)pKey) == 0) )
							{
								// there is no associated Pattern
								// Create a pattern load of zero
								// no reference to original table value for input/ output
								sn.PatternLoadPatternID = new ArrayList();
								sn.PatternLoadPatternID.Add(0);
							}
							else
							{
								// A pattern with zero base flow is still stored, with a warning.
								if (basePatternSan == 0.0)
								{
									base.EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.Warning, id, MessageKeys.ZeroPatternBaseFlow.ToString(), isValidating);
								}
								sn.PatternLoadPatternID = new ArrayList();
								sn.PatternLoadPatternID.Add((int)pKey);
							}
						}
						// The hydrograph field returns a row manager for this id. Its time and
						// flow columns are read in hours and CFS.
						IField hydrographColKey = GetAlternativeField("PropertyConnectionSanitaryHydrographType_Hydrograph", AlternativeType.SanitaryLoadingAlternative, DomainElementType.PropertyConnectionElementManager);
							
						ICollectionFieldListManager listManager = (ICollectionFieldListManager)hydrographColKey.GetValue(id);
						
						IUnitizedField hydroTimeCol = (IUnitizedField)listManager.Field("PropertyConnectionSanitaryHydrographType_Hydrograph_Time");
						hydroTimeCol.WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
						IUnitizedField hydroFlowCol = (IUnitizedField)listManager.Field("PropertyConnectionSanitaryHydrographType_Hydrograph_Flow");
						hydroFlowCol.WorkingUnitIndex = UnitConversionManager.UnitIndex.CFS;
							
						// An empty table adds nothing. Otherwise each row becomes a point, and the
						// times and flows are also kept as arrays.
						if ( listManager.Count > 0 )
						{
							ArrayList sewerHydrograph = new ArrayList();
							
							double[] hydroTimes = new double[listManager.Count];
							double[] hydroFlows = new double[listManager.Count];
							for ( int j = 0; j < listManager.Count; ++j )
							{
								double time = hydroTimeCol.GetDoubleValue(j);
								hydroTimes[j] = time;
								double flow = hydroFlowCol.GetDoubleValue(j);
								hydroFlows[j] = flow;
								sewerHydrograph.Add(new Point(time, flow));
							}
							// In an extended period run the whole curve is kept as one more input
							// hydrograph. In a steady run only its peak from the library is added
							// to the dry weather flow.
							if (IsEPSRun())
							{
								if (sn.InputHydrographList == null)
								{
									sn.InputHydrographList = new ArrayList();
								}
								sn.InputHydrographList.Add(sewerHydrograph);
								int numberofHydroPts = listManager.Count;
								string hydroKey = hydrographColKey.Name;
								string TimeKey = hydroTimeCol.Name;
								string FlowKey = hydroFlowCol.Name;
								// Needs at least 2 rows, flows and times not negative, and times
								// in ascending order. Each check raises an error tied to the
								// hydrograph's display name.
								base.EngineDataReader.StandardValidation.ValidateNumberOfItemsInTable(NotificationLevel.Error, id, TextManager.Current[hydroKey], 2, hydroTimes, isValidating);
								base.EngineDataReader.StandardValidation.ValidateDataNonNegative(NotificationLevel.Error, id, TextManager.Current[FlowKey], TextManager.Current[hydroKey], hydroFlowCol.GetValues(), isValidating);
								base.EngineDataReader.StandardValidation.ValidateDataNonNegative(NotificationLevel.Error, id, TextManager.Current[TimeKey], TextManager.Current[hydroKey], hydroTimeCol.GetValues(), isValidating);
								base.EngineDataReader.StandardValidation.ValidateDataInAscendingOrder(NotificationLevel.Error, id, TextManager.Current[TimeKey], TextManager.Current[hydroKey], hydroTimes, isValidating);
							}
							else
							{
								double hydroPeak = InflowSanitaryLoadsLibrary.GetPeak( hydroTimes, hydroFlows, base.EngineInput);  // this only works for dwflow
								sn.DWFlow += hydroPeak;
							}
						}
						sewerLoadingNodes.Add(sn);
						sewerLoadingNodesPerDomainElement.Add(sn);
						sewerNodeMap.Add(sn.HmiID, sn);
					
						if (!ManholeMap.ContainsKey(plc.HmiID))
						{
							ManholeMap.Add(plc.HmiID, plc);
						}
					}
				}

				// With hasDWF false, LoadAllFlows also skips wet weather for this type, so from
				// there connections get only catchment runoff.
				bool hasDWF = false;
				LoadAllFlows((int)DomainElementType.PropertyConnectionElementManager, sewerLoadingNodesPerDomainElement, sewerNodeMap, timeStep, simulationDuration, simulationEndTime, isValidating, hasDWF);
			}
		}

		/// <summary>
		/// Builds inlet nodes for active catch basins with the same elevation, headloss, size and
		/// constraint steps as manholes, but from catch basin fields. It warns about additional
		/// flow and unsupported inlet types, and then attaches flows including dry weather loads.
		/// </summary>
		public void LoadCatchBasinsAsManholes(IList nodeList, double timeStep, double simulationDuration, double simulationEndTime, bool isValidating, IList sewerLoadingNodes, IDictionary<int, GVFSewerNode> sewerNodeMap)
		{
			HmIDCollection ids = new HmIDCollection(CatchBasinGroundElevationMap.Count);
			IHmIDToDoubleDictionaryEnumerator iEnum = CatchBasinGroundElevationMap.GetEnumerator();
			while ( iEnum.MoveNext() )
			{
				if ( (int)DomainElementType.CatchBasinElementManager == base.EngineInput.DomainDataSet.DomainElementTypeID(iEnum.Int32Key) )
				{
					ids.Add(iEnum.Int32Key);
				}
			}
            IHmIDToObjectDictionary labels = (IHmIDToObjectDictionary)base.EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.CatchBasinElementManager).ModelingElementField("Label").GetValues(ids);

			IField @field = GetAlternativeField("HMIActiveTopologyIsActive", AlternativeType.HMIActiveTopologyAlternative, DomainElementType.CatchBasinElementManager);
			IHmIDToObjectDictionary isActives = (IHmIDToObjectDictionary)@field.GetValues(ids);

			EngineLoadStepStartedEventArgs loadingCatchBasinNodesStartedEventArgs = new EngineLoadStepStartedEventArgs();
            loadingCatchBasinNodesStartedEventArgs.Description = TextManager.Current["SWRLoadingCatchBasinNodes"];
			((SewerEngineDataLoader)EngineDataReader).UpdateLoadStatus(loadingCatchBasinNodesStartedEventArgs);

			// Keeps the inlet-type warning to one per call: only the first active catch basin that
			// is not closed top raises it.
			bool something = false;
			if ( ids.Count > 0 )
			{
                IList sewerLoadingNodesPerDomainElement = new ArrayList(ids.Count);

				for ( int i = 0; i < ids.Count; ++i )
				{
					int id = ids[i];
					if ((bool)isActives[id])
					{
						((ISewerEngineDataLoader)EngineDataReader).Progress = MathLibrary.ComputePercentage(i, ids.Count);
						EngineDataReader.CheckEngineLoadingStep();
						if ( EngineDataReader.CancelledByUser )
						{
							throw new EngineCancelException(TextManager.Current["CalculationCancelledByUserMsg"]);
						}
						GVFManhole catchBasin = new GVFManhole();
						catchBasin.IsInlet = true;
						catchBasin.HmiID = id;
						catchBasin.Label = (string)labels[id];
						// Rim and ground both take the catch basin's ground elevation, so the
						// unbolted rim raise used for manholes never applies.
						catchBasin.InvertElevation = CatchBasinInvertMap[id];
						catchBasin.RimElevation = CatchBasinGroundElevationMap[id];
						catchBasin.GroundElevation = catchBasin.RimElevation;
						catchBasin.BoltedCover = false;
                        EngineDataReader.GravityStructureValidation.ValidateElevations(id, catchBasin.InvertElevation, catchBasin.RimElevation, isValidating);
						LoadHeadlossData(catchBasin, id, isValidating);
						ReadCoordinates( catchBasin );
						double crossSectionalArea = 0.0;
						// ReadGravityStructureDiameter sees the catch basin type and reads the
						// catch basin size maps.
						catchBasin.Diameter = ReadGravityStructureDiameter(catchBasin.HmiID, isValidating, out crossSectionalArea);
						catchBasin.CrossSectionalArea = crossSectionalArea;
						SetNodeLocalConstraint(catchBasin, isValidating);
						nodeList.Add(catchBasin);

						GVFSewerNode sn = new GVFSewerNode();
						sn.UnitLoadCount = new ArrayList();
						sn.UnitLoadID = new ArrayList();
						sn.UnitLoadPatternID = new ArrayList();
						sn.PatternLoadBaseFlow = new ArrayList();
						sn.PatternLoadPatternID = new ArrayList();
						sn.HmiID = catchBasin.HmiID;
						sn.Label = catchBasin.Label;
						sn.KnownFlow = CatchBasinKnownFlowMap[id];
						double additionalFlow = CatchBasinAdditionalFlowMap[id];
						// Example: an additional flow of 0.5 cfs gives a warning, while 0.0000005
						// is below the 0.000001 threshold and passes silently. The value is not
						// added to the node.
						if ( additionalFlow > 0.000001 )
						{
							EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.Warning, id, "AdditionalFlowWarning", isValidating );
						}
						// The inlet type is compared as an int against ClosedTop.
						if ( (int)InletType.ClosedTop != (int)CatchBasinInletTypeMap[id] && (false == something) )
						{
							something = true;
							EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.Warning, id, MessageKeys.SWRCatchBasinClosedTopUnSupportedWarningLocal.ToString(), isValidating );
						}
						sewerLoadingNodes.Add(sn);
						sewerLoadingNodesPerDomainElement.Add(sn);
						sewerNodeMap.Add(sn.HmiID, sn);
					
						if (!ManholeMap.ContainsKey(catchBasin.HmiID))
						{
							ManholeMap.Add(catchBasin.HmiID, catchBasin);
						}
					}
				}

				bool hasDWF = true;
				LoadAllFlows((int)DomainElementType.CatchBasinElementManager, sewerLoadingNodesPerDomainElement, sewerNodeMap, timeStep, simulationDuration, simulationEndTime, isValidating, hasDWF);
			}
		}

		/// <summary>
		/// Builds inlet nodes for active headwalls whose derived boundary type is a free outfall or
		/// a stage-based outlet. Headloss comes from the referenced culvert rather than the
		/// headloss alternative. The diameter is 0, and known flow and all non-dry-weather flows
		/// are attached.
		/// </summary>
		public void LoadHeadwallNodeData(IList nodeList, double timeStep, double simulationDuration, double simulationEndTime, bool isValidating, IList sewerLoadingNodes, IDictionary<int, GVFSewerNode> sewerNodeMap)
		{
			HmIDCollection ids = new HmIDCollection(HeadwallCrossSectionInvertMap.Count);
			IHmIDToDoubleDictionaryEnumerator iEnum = HeadwallCrossSectionInvertMap.GetEnumerator();
			while ( iEnum.MoveNext() )
			{
				if ( (int)DomainElementType.Headwall == base.EngineInput.DomainDataSet.DomainElementTypeID(iEnum.Int32Key) )
				{
					ids.Add(iEnum.Int32Key);
				}
			}
			IHmIDToObjectDictionary labels = (IHmIDToObjectDictionary)base.EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).ModelingElementField("Label").GetValues(ids);
			// The boundary type is a derived result field, read per id later and cast to the
			// network boundary enum.
			IField BCField = HeadwallNodeManager.ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults");
			IField @field = GetAlternativeField("HMIActiveTopologyIsActive", AlternativeType.HMIActiveTopologyAlternative, DomainElementType.Headwall);
			IHmIDToObjectDictionary isActives = (IHmIDToObjectDictionary)@field.GetValues(ids);

			EngineLoadStepStartedEventArgs loadingCatchBasinNodesStartedEventArgs = new EngineLoadStepStartedEventArgs();
            loadingCatchBasinNodesStartedEventArgs.Description = TextManager.Current["SWRLoadingHeadwallNodes"];
			((SewerEngineDataLoader)EngineDataReader).UpdateLoadStatus(loadingCatchBasinNodesStartedEventArgs);

			if ( ids.Count > 0 )
			{
				IList sewerLoadingNodesPerDomainElement = new ArrayList(ids.Count);

				for ( int i = 0; i < ids.Count; ++i )
				{
					int id = ids[i];
					if ((bool)isActives[id])
					{
						HeadwallNetworkBoundaryType boundaryType = (HeadwallNetworkBoundaryType)BCField.GetValue(id);
						// Other boundary types are skipped with no node and no progress update.
						if (boundaryType == HeadwallNetworkBoundaryType.FreeOutfallElement || boundaryType == HeadwallNetworkBoundaryType.StageBasedOutletElement)	
						{
							((ISewerEngineDataLoader)EngineDataReader).Progress = MathLibrary.ComputePercentage(i, ids.Count);
							EngineDataReader.CheckEngineLoadingStep();
							if ( EngineDataReader.CancelledByUser )
							{
								throw new EngineCancelException(TextManager.Current["CalculationCancelledByUserMsg"]);
							}
							GVFManhole headwallNode = new GVFManhole();
							headwallNode.IsInlet = true;
							headwallNode.HmiID = id;
							headwallNode.Label = (string)labels[id];
							headwallNode.InvertElevation = HeadwallCrossSectionInvertMap[id];
							headwallNode.RimElevation = HeadwallGroundElevationMap[id];
							headwallNode.GroundElevation = headwallNode.RimElevation;
							headwallNode.BoltedCover = false;
							EngineDataReader.GravityStructureValidation.ValidateElevations(id, headwallNode.InvertElevation, headwallNode.RimElevation, isValidating);
							
							// check of headwall node is associated to a culvert
							double culvertEntranceLoss = this.GetCulvertEntranceLossCoeff(id);
							// At most one of the two calls returns a number. Entrance loss applies
							// only when the headwall is the culvert's start node, and exit loss
							// only when it is not. If neither applies, the headloss fields keep
							// their defaults.
							if (!double.IsNaN(culvertEntranceLoss))
							{
								headwallNode.HeadLossCoe = culvertEntranceLoss;
								headwallNode.HeadLossMethod = "CulvertEntranceLoss";
								headwallNode.HeadLossType = (int)HeadlossMethodType.Standard;
							}
							double culvertExitLoss = this.GetCulvertExitLossCoeff(id);
							if (!double.IsNaN(culvertExitLoss))
							{
								headwallNode.HeadLossCoe = culvertExitLoss;
								headwallNode.HeadLossCoeUp = culvertExitLoss;
								headwallNode.HeadLossMethod = "CulvertExitLoss";
								headwallNode.HeadLossType = (int)HeadlossMethodType.TwoCoefficientControl;
							}
							ReadCoordinates(headwallNode);
							double crossSectionalArea = 0.0;
							// Headwall nodes are given zero diameter and zero plan area, with no
							// size validation.
							headwallNode.Diameter = 0;
							headwallNode.CrossSectionalArea = crossSectionalArea;
							SetNodeLocalConstraint(headwallNode, isValidating);
							nodeList.Add(headwallNode);

							GVFSewerNode sn = new GVFSewerNode();
							sn.UnitLoadCount = new ArrayList();
							sn.UnitLoadID = new ArrayList();
							sn.UnitLoadPatternID = new ArrayList();
							sn.PatternLoadBaseFlow = new ArrayList();
							sn.PatternLoadPatternID = new ArrayList();
							sn.HmiID = headwallNode.HmiID;
							sn.Label = headwallNode.Label;
							// Headwall known flows are present because KnownFlowMap merges them
							// in.
							sn.KnownFlow = KnownFlowMap[id];

							sewerLoadingNodes.Add(sn);
							sewerLoadingNodesPerDomainElement.Add(sn);
							sewerNodeMap.Add(sn.HmiID, sn);
					
							if (!ManholeMap.ContainsKey(headwallNode.HmiID))
							{
								ManholeMap.Add(headwallNode.HmiID, headwallNode);
							}
						}
					}
				}

				bool hasDWF = false;
				LoadAllFlows((int)DomainElementType.Headwall, sewerLoadingNodesPerDomainElement, sewerNodeMap, timeStep, simulationDuration, simulationEndTime, isValidating, hasDWF);
			}
		}

		/// <summary>
		/// Builds nodes for active cross-section nodes with rim set to the higher of ground and
		/// invert, zero size and no headloss reading, then attaches flows without dry weather
		/// loads.
		/// </summary>
		public void LoadCrossSectionNodeData(IList nodeList, double timeStep, double simulationDuration, double simulationEndTime, bool isValidating, IList sewerLoadingNodes, IDictionary<int, GVFSewerNode> sewerNodeMap)
		{
			HmIDCollection ids = new HmIDCollection(CrossSectionGroundElevationMap.Count);
			IHmIDToDoubleDictionaryEnumerator iEnum = CrossSectionGroundElevationMap.GetEnumerator();
			while ( iEnum.MoveNext() )
			{
				if ( (int)DomainElementType.CrossSectionNodeElementManager == base.EngineInput.DomainDataSet.DomainElementTypeID(iEnum.Int32Key) )
				{
					ids.Add(iEnum.Int32Key);
				}
			}

			IHmIDToObjectDictionary labels = (IHmIDToObjectDictionary)this.ModelingElementManager.ModelingElementField("Label").GetValues(ids);

			// The active flag field comes from this reader's own domain element manager.
			IField @field = DomainElementManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
			IHmIDToObjectDictionary isActives = (IHmIDToObjectDictionary)@field.GetValues(ids);

			EngineLoadStepStartedEventArgs loadingCrossSectionNodeStartedEventArgs = new EngineLoadStepStartedEventArgs();
            loadingCrossSectionNodeStartedEventArgs.Description = TextManager.Current["SWRLoadingCrossSectionNodes"];
			((SewerEngineDataLoader)EngineDataReader).UpdateLoadStatus(loadingCrossSectionNodeStartedEventArgs);

			if ( ids.Count > 0 )
			{
                IList sewerLoadingNodesPerDomainElement = new ArrayList(ids.Count);
				for ( int i = 0; i < ids.Count; ++i )
				{
					int id = ids[i];
					// Unlike the other loaders, this tolerates an id missing from the active map
					// or a null flag by skipping it.
					if ( (isActives.Contains(id)) && (isActives[id] != null) && (bool)isActives[id] )
					{
						((ISewerEngineDataLoader)EngineDataReader).Progress = MathLibrary.ComputePercentage(i, ids.Count);
						EngineDataReader.CheckEngineLoadingStep();
						if ( EngineDataReader.CancelledByUser )
						{
							throw new EngineCancelException(TextManager.Current["CalculationCancelledByUserMsg"]);
						}
						GVFManhole csn = new GVFManhole();
						csn.HmiID = id;
						csn.Label = (string)labels[id];
						csn.InvertElevation = CrossSectionInvertMap[id];
						csn.GroundElevation = CrossSectionGroundElevationMap[id];
						// Example: ground 98.0 and invert 100.0 give rim 100.0, so the elevation
						// check never sees a rim below the invert.
						csn.RimElevation = Math.Max(csn.GroundElevation, csn.InvertElevation);
						csn.BoltedCover = false;
						EngineDataReader.GravityStructureValidation.ValidateElevations(id, csn.InvertElevation, csn.RimElevation, isValidating);
						ReadCoordinates( csn );
						csn.Diameter = 0;
						csn.CrossSectionalArea = 0;
						SetNodeLocalConstraint(csn, isValidating);
						nodeList.Add( csn );

						GVFSewerNode sn = new GVFSewerNode();
						sn.UnitLoadCount = new ArrayList();
						sn.UnitLoadID = new ArrayList();
						sn.UnitLoadPatternID = new ArrayList();
						sn.PatternLoadBaseFlow = new ArrayList();
						sn.PatternLoadPatternID = new ArrayList();
						sn.HmiID = csn.HmiID;
						sn.Label = csn.Label;
						sn.KnownFlow = 0;
						sewerLoadingNodes.Add(sn);
						sewerLoadingNodesPerDomainElement.Add(sn);
						sewerNodeMap.Add(sn.HmiID, sn);

						if (!ManholeMap.ContainsKey(csn.HmiID))
						{
							ManholeMap.Add(csn.HmiID, csn);
						}

					}
				}

				bool hasDWF = false;
				LoadAllFlows((int)Syrofen.Domain.DomainElementType.CrossSectionNodeElementManager, sewerLoadingNodesPerDomainElement, sewerNodeMap,timeStep, simulationDuration, simulationEndTime, isValidating, hasDWF);
			}
		}

		/// <summary>
		/// For each active pond, reads its top and bottom elevations and starting water surface,
		/// and finds its outlet among pond outlet structures and headwalls. It records that outlet
		/// and its single downstream link, computes the lowest composite outlet control elevation,
		/// and validates outlet and infiltration choices. Pond nodes get only flows that do not
		/// need dry weather loads.
		/// </summary>
		public void LoadPondData(IList nodeList, IList sewerLoadingNodes, bool isValidating, double timeStep, double simulationDuration, double simulationEndTime, IDictionary<int, GVFSewerNode> sewerNodeMap)
		{
			IField @field = PondElementManager.DomainElementField("Label");
			IDictionary labels = @field.GetValues();

			@field = PondElementManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
			IDictionary isActives = @field.GetValues();

            // Pond ids come from the engine input rather than from a field map, and labels and
            // active flags are read for all ponds.
            HmIDCollection ids = base.EngineInput.GetElementIDs(ModelingElementType.DomainElement, (int)DomainElementType.PondElementManager);
			if ( ids.Count > 0 )
			{
				// The outlet data type field is used later both to filter outlets and to read the
				// type of the chosen outlet.
				IField outletTypeField = PondElementManager.DomainDataSet.FieldManager.DomainElementField("PondOutletDataType", "Physical", "PondOutletStructure");
				IDomainElementManager outletDomainElementManager = EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.PondOutletStructureElementManager);

				IField upstreamPondField = outletDomainElementManager.DomainElementField("Physical_UpstreamPondID", "Physical");
				IField outletActiveField = outletDomainElementManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
				IField outletTypeAActiveField = outletDomainElementManager.DomainElementField("PondOutletDataType", "Physical");

				// Headwalls can also serve as a pond outlet through their own upstream pond field.
				IDomainElementManager noviceGravityJunctionManager = EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall);
				IField noviceUpstreamPondField = noviceGravityJunctionManager.DomainElementField("Physical_UpstreamPondID", "Physical");
				IField noviceGravityJunctionActiveField = noviceGravityJunctionManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");

				IList sewerLoadingNodesPerDomeinElement = new ArrayList(ids.Count);

				for ( int i = 0; i < ids.Count; ++i )
				{
					int id = ids[i];
					if ((bool)isActives[id])
					{
						GVFManhole gvfPond = new GVFManhole();
						gvfPond.HmiID = id;
						gvfPond.IsPond = true;

						gvfPond.Label = (string)labels[id];

						GVFSewerNode sewerNode = new GVFSewerNode();
						sewerNode.UnitLoadCount = new ArrayList();
						sewerNode.UnitLoadID = new ArrayList();
						sewerNode.UnitLoadPatternID = new ArrayList();
						sewerNode.PatternLoadBaseFlow = new ArrayList();
						sewerNode.PatternLoadPatternID = new ArrayList();
						sewerNode.HmiID = id;
						sewerNode.IsPond = true;

						sewerNode.Label = (string)labels[id];
						// Start of Top and Bottom Elevation stuff

						double igroundElevation;
						double igbottomElevation;
						double igtopElevation;
						// If the volume table is missing or the depth is not positive, an error is
						// raised and both values come back as 0. Loading continues with those
						// values.
						GetPondTopAndBottomElevation(id, out igtopElevation, out igbottomElevation, isValidating);
						gvfPond.RimElevation = igtopElevation;
						gvfPond.GroundElevation = igtopElevation;
						igroundElevation = igbottomElevation;

						IField startingWSTypeField = base.EngineInput.DomainDataSet.FieldManager.DomainElementField("StartingWSType", (int)AlternativeType.InitialSettingsAlternative, (int)DomainElementType.PondElementManager);
						StartingWSTypeEnum startingWSType = (StartingWSTypeEnum)startingWSTypeField.GetValue(id);
						// The initial RENDATIA is the pond bottom, unless a user-defined starting water
						// surface elevation is chosen.
						if (startingWSType == StartingWSTypeEnum.PondInvertType)
						{
							igroundElevation = igbottomElevation;
						}
						else
						{
							IField userDefinedWSInitialElevationField = base.EngineInput.DomainDataSet.FieldManager.DomainElementField("UserDefinedWSElevationType_InitialElevation", (int)AlternativeType.InitialSettingsAlternative, (int)DomainElementType.PondElementManager);
							((IUnitizedField)userDefinedWSInitialElevationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

							igroundElevation = (double)userDefinedWSInitialElevationField.GetValue(id);
						}
						// Example: with a user-defined start of 102.0 feet and bottom 100.0, the
						// stored value is 102.0 and the invert is 100.0.
						gvfPond.InitialRENDATIA = igroundElevation;
						gvfPond.InvertElevation = igbottomElevation;

						// End of Bottom Elevation stuff

						FilterContextCollection upstreamContext = new FilterContextCollection();
						// An outlet structure matches when it is active, names this pond upstream
						// and has outlet data type 0.
						upstreamContext.Add(outletActiveField, ComparisonOperator.EqualTo, true);
						upstreamContext.Add(upstreamPondField, ComparisonOperator.EqualTo, id);
						upstreamContext.Add(outletTypeAActiveField, ComparisonOperator.EqualTo, 0);

						FilterContextCollection outfallContext = new FilterContextCollection();
						// A headwall matches when it names this pond upstream and is active.
						outfallContext.Add(noviceUpstreamPondField, ComparisonOperator.EqualTo, id);
						outfallContext.Add(noviceGravityJunctionActiveField, ComparisonOperator.EqualTo, true);

						// get outlet to pond	
						HmIDCollection ElementIDs = null;
						HmIDCollection ElementIDs2 = null;
						HmIDCollection foundIDs = new HmIDCollection();
						// The ids are copied into foundIDs before the selection result is
						// disposed. The finally block disposes it even when selection throws.
						try
						{
							ElementIDs = (HmIDCollection)outletDomainElementManager.SelectElementIDs(new SortContextCollection(), upstreamContext);
						}
						finally
						{
							if (ElementIDs != null)
							{
								for (int j = 0; j < ElementIDs.Count; j++)
								{
									foundIDs.Add(ElementIDs[j]);
								}
							}
							DisposeLibrary.SafeDispose(ref ElementIDs);
						}

						try
						{
							ElementIDs2 = (HmIDCollection)noviceGravityJunctionManager.SelectElementIDs(new SortContextCollection(), outfallContext);
						}
						finally
						{
							if (ElementIDs2 != null)
							{
								for (int j = 0; j < ElementIDs2.Count; j++)
								{
									foundIDs.Add(ElementIDs2[j]);
								}
							}
							DisposeLibrary.SafeDispose(ref ElementIDs2);
						}

						// Stays 0 unless exactly one outlet is found, and the downstream link
						// search below uses that value.
						int outletID = 0;
						// More than one outlet marks the pond as having an outlet but raises an
						// error, and no outlet is recorded.
						if ( foundIDs.Count > 1 )
						{
							gvfPond.HasPondOutlet = true;
							base.EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.Error, id, MessageKeys.MultiplePondOutletStructures.ToString(), isValidating );
						}
						else if ( foundIDs.Count == 1 )
						{
							outletID = foundIDs[0];
							if ( outletID > 0 )
							{
								// Hashtable.Add throws on a repeated key, so one outlet id can be
								// recorded for only one pond.
								PondOutletStructureToPondMap.Add(outletID, id);

								// An outlet that is also a catchment's outflow node raises an
								// error against the outlet id.
								HmIDCollection catchmentIDs = this.GetCatchmentIDsForElementID(outletID);
								if (catchmentIDs != null && catchmentIDs.Count > 0)
								{
									base.EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.Error, outletID, MessageKeys.PondOutletConnectedToCatchment.ToString(), isValidating);
								}

								if ( PondElementManager.DomainDataSet.DomainElementTypeID(outletID) == (int)DomainElementType.PondOutletStructureElementManager )
								{
									// The pond counts as having an outlet only when the outlet's
									// data type reads 0.
									gvfPond.HasPondOutlet = ( (int)outletTypeField.GetValue(outletID) == 0 );
								}
								else if ( PondElementManager.DomainDataSet.DomainElementTypeID(outletID) == (int)DomainElementType.Headwall)
								{
									gvfPond.HasPondOutlet = false;
									// A headwall outlet gives no pond outlet, but the pond's
									// loading node takes the headwall's known flow.
									sewerNode.KnownFlow = KnownFlowMap[outletID];
									IField boundaryType = base.EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).DomainElementField("BoundaryConditionType", "BoundaryCondition");
									BoundaryConditionTypeEnum bcTypeEnum = (BoundaryConditionTypeEnum)boundaryType.GetValue(outletID);
									// A storage-based outfall headwall that points to an element
									// with a positive id raises an error on the pond.
									if ( bcTypeEnum == BoundaryConditionTypeEnum.StorageBasedOutfall )
									{
										object rsKey = base.EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition").GetValue(outletID);
										int sKey = 0;
										if ( rsKey != null && (rsKey is int ))
										{
											sKey = (int)rsKey;
										}
										if ( sKey > 0 )
										{
											PondValidation.CreateUserNotification(NotificationLevel.Error, id, MessageKeys.StorageBasedOutfallWithPond.ToString(), isValidating );
										}
									}
								} 
								else
								{
									gvfPond.HasPondOutlet = false;
								}
							}
						}
						// Checks the starting surface, invert and top elevation together after the
						// outlet step.
						PondValidation.ValidateElevations(id, gvfPond.InitialRENDATIA, gvfPond.InvertElevation, gvfPond.RimElevation, isValidating);

						IField infiltrationMethodField = base.EngineInput.DomainDataSet.FieldManager.DomainElementField("PondInfiltrationMethod", "Physical", "Pond");
						int infiltrationIndex = (int)infiltrationMethodField.GetValue(id);
						// For an infiltration method index below 2, a steady run warns that the
						// method is unsupported. An extended period run warns only when the pond
						// has no outlet at all.
						if ( infiltrationIndex < 2 )
						{
							if (!this.IsEPSRun())
							{
								PondValidation.CreateUserNotification(NotificationLevel.Warning, id, MessageKeys.InfiltrationMethodUnsupportedWarning.ToString(), isValidating );
							}
							else
							{
								if (foundIDs.Count == 0)
								{
									PondValidation.CreateUserNotification(NotificationLevel.Warning, id, MessageKeys.InfiltrationMethodPondNoOutletWarning.ToString(), isValidating );
								}
							}

						}

						// Every pond without an outlet, including one drained by a headwall, gets
						// this warning.
						if (!gvfPond.HasPondOutlet)
						{
							PondValidation.CreateUserNotification(NotificationLevel.Warning, id, MessageKeys.SWRSURoutingNotSupportedOutlet.ToString(), isValidating );
						}

						HmIDCollection pondDownstreamIds = ((IDomainDataSetSearch)base.EngineInput.DomainDataSet).GetOutcomingLinkIDsFromNode(outletID);
						int pipeId = 0;
						int upId = 0;
						int downId = 0;
						// Start and stop nodes are read only when the outlet has exactly one
						// outgoing link. Otherwise pipe, upstream and downstream ids stay 0.
						if (pondDownstreamIds.Count == 1)
						{
							pipeId = pondDownstreamIds[0];
							DomainReferenceField upstreamNodeField = new DomainReferenceField(base.EngineInput.DomainDataSet.FieldManager.DomainElementField("HMITopologyStartNodeID", (int)AlternativeType.HMIDataSetTopologyAlternative, base.EngineInput.DomainDataSet.DomainElementTypeID(pipeId)) as IEditField);
							DomainReferenceField downstreamNodeField = new DomainReferenceField(base.EngineInput.DomainDataSet.FieldManager.DomainElementField("HMITopologyStopNodeID", (int)AlternativeType.HMIDataSetTopologyAlternative, base.EngineInput.DomainDataSet.DomainElementTypeID(pipeId)) as IEditField);
							upId = (int)upstreamNodeField.GetValue(pipeId);
							downId = (int)downstreamNodeField.GetValue(pipeId);
						}
						// The topology ties the pond id to its outlet id, downstream link and that
						// link's end nodes, with the link typed as a conduit.
						gvfPond.Topology = new OutletStructureTopologyData(true, false, outletID, 0, pipeId, Syrofen.Domain.DomainElementType.ConduitElementManager, gvfPond.HmiID, upId, downId);

						gvfPond.NodeConstraint = new NodeLocalConstraint();
						gvfPond.NodeConstraint.DesignStructureElevation = false;
						
						Syrofen.Calculations.HandH.Calculations.Hydraulics.Routing.PondRouteCalculator pondCalc = new Syrofen.Calculations.HandH.Calculations.Hydraulics.Routing.PondRouteCalculator(base.EngineInput.DomainDataSet, base.EngineInput);
						// The outlet structure id is looked up again through the routing
						// calculator, apart from the filter search above.
						int ostructureId = pondCalc.GetPondOutletStructureID(gvfPond.HmiID);
						if (ostructureId > 0)
						{
							IField outletDataTypeField = base.EngineInput.DomainDataSet.FieldManager.DomainElementField("PondOutletDataType", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PondOutletStructureElementManager);
							int dataType = (int)outletTypeField.GetValue(ostructureId);

							// Only a composite outlet gets its lowest control invert as the
							// computed elevation. Every other case stores NaN.
							if (dataType == (int)global::PondOutletDataTypeEnum.PondCompositeOutletType)
							{
								PondRouteResults results = new PondRouteResults();
								pondCalc.GetLowestControlElevation(ostructureId, results);

								gvfPond.ComputedPondOutletStructureElevation = results.ControlInvert;
							}
							else
							{
								gvfPond.ComputedPondOutletStructureElevation = double.NaN;
							}
						}
						else
						{
							gvfPond.ComputedPondOutletStructureElevation = double.NaN;
						}

						// Pond nodes are added only after all checks, so a pond with errors still
						// loads.
						nodeList.Add( gvfPond );
						sewerLoadingNodes.Add( sewerNode );
						sewerLoadingNodesPerDomeinElement.Add(sewerNode);
						sewerNodeMap.Add( id, sewerNode );
					}
				}

				// Ponds get wet weather data and catchment runoff but no dry weather loads.
				bool hasDWF = false;

				LoadAllFlows((int)Syrofen.Domain.DomainElementType.PondElementManager, sewerLoadingNodesPerDomeinElement, sewerNodeMap, timeStep, simulationDuration, simulationEndTime, isValidating, hasDWF);
			}
		}
		// handles subdrainage, comm, roofs, inlet, subsoil
		public void LoadAllFlows(int domainElementTypeID, IList sewerLoadingNodes, IDictionary<int, GVFSewerNode> sewerNodeMap, 
			double timeStep, double simulationDuration, double simulationEndTime, 
			bool isValidating, bool hasDWF)
		{
			// Attaches the flows for one element type's loading nodes. Wet weather data is added
			// for every type except property connections. Catchment runoff is added when the data
			// set has catchments and the loader has a runner. Dry weather data is added only when
			// hasDWF is true and the type is not property connection.
			IDomainElementManager domainElementManager = base.EngineInput.DomainDataSet.DomainElementManager(domainElementTypeID);

			if (domainElementTypeID != (int)DomainElementType.PropertyConnectionElementManager)
			{
				InflowSanitaryLoadsLibrary.LoadWetWeatherData(sewerLoadingNodes, sewerNodeMap, domainElementManager, 
					timeStep, simulationDuration, simulationEndTime, 
					isValidating, base.EngineInput, this.EngineDataReader);
			}

			IDomainElementManager catchmentManager = domainElementManager.DomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
			// Both conditions must hold: catchments in the data set and a non-null runner on the
			// loader.
			if ( (catchmentManager.Count > 0) && (this.EngineDataReader as SewerEngineDataLoader).HhRunner != null ) // Some sewer files do not have catchments and CatchmEngineDataLoader is a HHEngineDataLoader 
			{
				InflowSanitaryLoadsLibrary.LoadCatchmentRunoff(timeStep, simulationDuration, sewerLoadingNodes, base.EngineInput, (this.EngineDataReader as SewerEngineDataLoader).HhRunner);
			}
			// In this reader, hasDWF is true only for manholes and catch basins.
			if (hasDWF && domainElementTypeID != (int)DomainElementType.PropertyConnectionElementManager)
			{
				InflowSanitaryLoadsLibrary.LoadDryWeatherData(sewerLoadingNodes, sewerNodeMap, domainElementManager, 
					timeStep, simulationDuration, simulationEndTime, 
					isValidating, base.EngineInput, this.EngineDataReader);
			}

		}

		/// <summary>
		/// Returns NaN unless the id is a headwall that references an existing culvert whose start
		/// node is that same headwall. The Ke coefficient is then read from a catalog entry chosen
		/// by the culvert's headwall definition type. If the chosen reference is missing or does
		/// not exist, the result stays NaN.
		/// </summary>
		public double GetCulvertEntranceLossCoeff(int headwallElementID)
		{
			double entranceCoeff = double.NaN;
			if (base.EngineInput.DomainDataSet.DomainElementTypeID(headwallElementID) != (int)Syrofen.Domain.DomainElementType.Headwall)
			{
				return double.NaN;
			}

			if (!HeadwallToRefCulvertIDMap.Contains(headwallElementID))
			{
				return double.NaN;
			}

			object oKey = HeadwallToRefCulvertIDMap[headwallElementID];
			if (oKey != null && (oKey is int) )
			{
				int culvertElementID = (int)oKey;
				if (base.EngineInput.DomainDataSet.Exists(culvertElementID))
				{
					object startNodeID = CulvertStartNodeIDMap[culvertElementID];
					// A headwall at the culvert's far end is not an entrance, so it gets NaN here
					// and is handled by GetCulvertExitLossCoeff.
					if (startNodeID == null || !(startNodeID is int) || headwallElementID != (int)startNodeID)
					{
						return double.NaN;
					}
					
					object catKey = null;
					IField cultvertToCulvertCoefficientID = base.EngineInput.DomainDataSet.SupportElementManager((int)SupportElementType.CulvertInletCoefficients).SupportElementField("CulvertInletCoefficients_CulvertKe");
					// Definition type 0 takes the catalog reference stored on the headwall. Any
					// other value takes the one stored on the culvert.
					if ((int)(CulvertHeadwallDefTypeMap[culvertElementID]) == 0)
					{
						catKey = HeadwallToCatRefMap[headwallElementID];
					}
					else
					{
						catKey = CulvertToCatRefMap[culvertElementID];
					}
					if (catKey != null && (catKey is int) && EngineInput.DomainDataSet.Exists((int)catKey) )
					{
						int cook = (int)catKey;
						entranceCoeff = (double)cultvertToCulvertCoefficientID.GetValue(cook);
					}
				}
			}
			return entranceCoeff;
		}
		/// <summary>
		/// Returns -1.0 only for a headwall that references an existing culvert whose start node is
		/// a different node. In every other case, including a headwall at the start node, it
		/// returns NaN.
		/// </summary>
		public double GetCulvertExitLossCoeff(int endwallElementID)
		{
			if (base.EngineInput.DomainDataSet.DomainElementTypeID(endwallElementID) != (int)Syrofen.Domain.DomainElementType.Headwall)
			{
				return double.NaN;
			}

			if (!HeadwallToRefCulvertIDMap.Contains(endwallElementID))
			{
				return double.NaN;
			}

			object oKey = HeadwallToRefCulvertIDMap[endwallElementID];
			if (oKey != null && (oKey is int) )
			{
				int culvertElementID = (int)oKey;
				if (base.EngineInput.DomainDataSet.Exists(culvertElementID))
				{
					object startNodeID = CulvertStartNodeIDMap[culvertElementID];
					if (startNodeID == null || !(startNodeID is int) )
					{
						return double.NaN;
					}
					if( endwallElementID == (int)startNodeID )
					{
						return double.NaN;
					}
					// LoadHeadwallNodeData uses this value for both the downstream and upstream
					// coefficients with the two-coefficient method.
					return -1.0;
				}
			}
			return double.NaN;
		}
		/// <summary>
		/// Sets the headloss type and its parameters on a node from its method. HEC-22 with energy
		/// losses excluded raises an error and returns before any type is set. Catch basins also
		/// pass through here, indexed by their own ids.
		/// </summary>
		protected override void LoadHeadlossData(GVFManhole headlossNode, int id, bool isValidating)
		{
			HeadlossMethodType method = (HeadlossMethodType)HeadlossMethodMap[id];
			// The structure loss mode comes from the calculation options reader.
			if ( method == HeadlossMethodType.Manhole_HEC22 && EngineDataReader.CalculationOptionsDataReader.GetStructureLossMode() == GVFStructureLossMode.ExcludeEnergyLosses )
			{
				base.EngineDataReader.StandardValidation.CreateUserNotification( NotificationLevel.Error, id, MessageKeys.SWRLocalLossWarning.ToString(), isValidating );
				return;
			}

			switch (method)
			{
				case HeadlossMethodType.Absolute:
					headlossNode.HeadLossType = (int)method;
					// An id with no absolute headloss entry gets a coefficient of 0.
					if ( AbsoluteHeadlossMap.Contains( id ) )
					{
						headlossNode.HeadLossCoe = (double)this.AbsoluteHeadlossMap[ id ];
					}
					else
					{
						headlossNode.HeadLossCoe = 0;
					}
					break;
				case HeadlossMethodType.CulvertEntranceLoss:
				// Culvert entrance loss shares the HEC-22 path, so only benching is read and no
				// coefficient is set here.
				case HeadlossMethodType.Manhole_HEC22:
					headlossNode.HeadLossType = (int)method;
					if ( Hec22BenchingMethodMap.Contains( id ) )
					{
						// A missing or non-integer benching value becomes 0, and any value outside
						// the listed cases falls back to None.
						int? kKey = Hec22BenchingMethodMap[id] as int?;
						if (kKey == null)
						{
							kKey = 0; // was 0
						}

                        switch (kKey.GetValueOrDefault())
                        {
                            case (int) Hec22BenchingType.None:
                                headlossNode.Hec22BenchingType = Hec22BenchingType.None;
                                break;
                            case (int) Hec22BenchingType.Curved30PercentOfFlow:
                                headlossNode.Hec22BenchingType = Hec22BenchingType.Curved30PercentOfFlow;
                                break;
                            case (int) Hec22BenchingType.Curved67PercentOfFlow:
                                headlossNode.Hec22BenchingType = Hec22BenchingType.Curved67PercentOfFlow;
                                break;
                            case (int) Hec22BenchingType.Curved90PercentOfFlow:
                                headlossNode.Hec22BenchingType = Hec22BenchingType.Curved90PercentOfFlow;
                                break;
                            case (int) Hec22BenchingType.Flat30PercentOfFlow:
                                headlossNode.Hec22BenchingType = Hec22BenchingType.Flat30PercentOfFlow;
                                break;
                            case (int) Hec22BenchingType.Flat67PercentOfFlow:
                                headlossNode.Hec22BenchingType = Hec22BenchingType.Flat67PercentOfFlow;
                                break;
                            default:
                                headlossNode.Hec22BenchingType = Hec22BenchingType.None;
                                break;
                        }
					}
					else
					{
						headlossNode.Hec22BenchingType = Hec22BenchingType.None;
					}
					break;
				case HeadlossMethodType.Standard:
					headlossNode.HeadLossType = (int)method;
					// Standard and two-coefficient methods index their maps directly, with no
					// check that the id is present.
					headlossNode.HeadLossCoe = StandardHeadlossCoeffMap[id];
					break;
				case HeadlossMethodType.TwoCoefficientControl:
                    headlossNode.HeadLossType = (int)method;
					headlossNode.HeadLossCoe = DownstreamHeadlossCoeffMap[id];
					headlossNode.HeadLossCoeUp = UpstreamHeadlossCoeffMap[id];
					break;
				case HeadlossMethodType.AASHTO:
					{
						headlossNode.HeadLossType = (int)method;
						// The flag is set before and after the shaping lookup. A shaping value
						// other than the two listed leaves the node's shaping method unset.
						EngineDataReader.NeedAashtoCurve = true;
						
						if (AashtoShapingMethodMap.Contains(id))
						{
							switch ((int) AashtoShapingMethodMap[id])
							{
								case (int)AASHTOShapingMethodType.NoShaping:
									headlossNode.AASHTOShapingMethod = "None";
									break;
								case (int)AASHTOShapingMethodType.FullShaping:
									headlossNode.AASHTOShapingMethod = "Full";
									break;
							}
						}
						else
						{
							headlossNode.AASHTOShapingMethod = "None";
						}

						EngineDataReader.NeedAashtoCurve = true;
						break;
					}

				case HeadlossMethodType.ExclusiveFlowHeadlossCurve:
					{
						// do this the same as ModeledPump from the DwHydraulics FlowHeadlossCurve
						headlossNode.HeadLossType = (int)HeadlossMethodType.ExclusiveFlowHeadlossCurve; 
                        IField genHeadlElementIDField = base.GetAlternativeField("HeadlossFlowCurveType_GenericHeadlossElementID", AlternativeType.HeadlossAlternative, DomainElementType.ManholeElementManager);
                        object rsKey = genHeadlElementIDField.GetValue(id);
                        int skKey = 0;

                        if (rsKey != null)
                        {
                            skKey = (int)rsKey;
                        }

                        // A curve id of 0, or one the curve reader does not hold under category
                        // 104, raises an error and leaves the node with no curve.
                        if (skKey == 0 || !EngineDataReader.CurveDataReader.ContainsCurve(104, skKey))
                        {
                            EngineDataReader.StandardValidation.CreateUserNotification(
                                NotificationLevel.Error, id, MessageKeys.SWRUndefinedPumpConditionForPump.ToString(), isValidating);
                        }
                        else
                        {
                            ArrayList headlossCurve = (ArrayList)EngineDataReader.CurveDataReader.ReadFlowHeadlossCurve(skKey, isValidating);
                            headlossNode.HeadLossCurve = headlossCurve;
                        }

                    }

					break;
				case HeadlossMethodType.HEC22MinorLossNode:
				{
					headlossNode.HeadLossType = (int)method;
					// An error is raised unless exactly two active, non-diverted links flow into
					// the node. The method type is still kept.
					if (!IsValidLinkCount_ForHEC22MinorLossNode(id))
					{
						base.EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.Error, id, MessageKeys.SWRNotValidLinkCount.ToString(), isValidating );
					}
				}
				break;
				default:
					headlossNode.HeadLossType = (int)method;
				break;

			}
		}

		/// <summary>
		/// Returns the diameter and, through the out parameter, the plan area. Catch basin ids read
		/// the catch basin maps and every other id reads the manhole maps. Unknown structure types
		/// return 0 with zero area.
		/// </summary>
		protected override double ReadGravityStructureDiameter(int id, bool isValidating, out double crossSectionalArea)
		{
			crossSectionalArea = 0.0;
			double diameter = double.NaN;
			GravityStructureType structureType;
			if ( DomainElementManager.DomainDataSet.DomainElementTypeID(id) == (int)DomainElementType.CatchBasinElementManager )
			{
				structureType = (GravityStructureType)CatchBasinGravityStructureTypeMap[id];
				switch ( structureType )
				{
					case GravityStructureType.Circular:
						diameter = CatchBasinDiameterMap[id];
						// Example: a diameter of 4.0 gives an area of about 12.566. The area is
						// computed from the value as read, before a tiny or negative diameter is
						// set to 0.
						crossSectionalArea = Math.PI * diameter * diameter / 4.0;
						if (diameter < 0.0000000000001) 
						{
							diameter = 0.0;
							base.GravityStructureValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, id, TextManager.Current["CircularStructureType_Diameter"], isValidating);
						}
						break;
					case GravityStructureType.Box:
						double length = CatchBasinLengthMap[id];
						double width = CatchBasinWidthMap[id];
						// Length and width are checked separately. Both get an error when not
						// positive, yet loading goes on.
						if (length < 0.0000000000001)
						{
							base.GravityStructureValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, id, TextManager.Current["BoxStructureType_Length"], isValidating);
						}
						if (width < 0.0000000000001)
						{
							base.GravityStructureValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, id, TextManager.Current["BoxStructureType_Width"], isValidating);
						}
						double area = length * width;
						if (area < 0.0)
						{
							area = 0.0;
						}
						// Example: length 4.0 and width 3.0 give area 12.0 and an equivalent
						// diameter of about 3.909. A negative area is first set to 0, giving
						// diameter 0.
						diameter = 2.0 * Math.Sqrt(area/Math.PI);
						crossSectionalArea = area;
						break;
					default:
						diameter = 0.0;
						break;
				}
			}
			else
			{
				// Manholes, and any other non-catch-basin id passed in, read the manhole reader's
				// structure type and size maps.
				structureType = (GravityStructureType)GravityStructureTypeMap[id];
				switch ( structureType )
				{
					case GravityStructureType.Circular:
						diameter = DiameterMap[id];
						crossSectionalArea = Math.PI * diameter * diameter / 4.0;
						if ( diameter < 0.0000000000001 )
						{
							diameter = 0.0;
							base.GravityStructureValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, id, TextManager.Current["CircularStructureType_Diameter"], isValidating );
						}
						break;
					case GravityStructureType.Box:
						double length = LengthMap[id];
						double width = WidthMap[id];
						if ( length < 0.0000000000001 )
						{
							base.GravityStructureValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, id, TextManager.Current["BoxStructureType_Length"], isValidating );
						}
						if ( width < 0.0000000000001 )
						{
							base.GravityStructureValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, id, TextManager.Current["BoxStructureType_Width"], isValidating );
						}
						double area = length * width;
						if( area < 0.0 ) 
						{
							area = 0.0;
						}
						// The same equal-area circle as for catch basins, so the solver always
						// gets a diameter for box structures.
						diameter = 2.0 * Math.Sqrt(area/Math.PI);
						crossSectionalArea = area;
						break;
					default:
						diameter = 0.0;
						break;
					}
            }
            return diameter;
		}
        /// <summary>
        /// Builds the node's design constraints from the design maps. Where attaching it to the
        /// node is done by the reader's own element type, not by the node's type.
        /// </summary>
        protected override void SetNodeLocalConstraint(GVFNodeBase node, bool isValidating)
		{
			int id = node.HmiID;
			NodeLocalConstraint nodeConstraints = new NodeLocalConstraint();
			// An id with no entry here gets a default constraint, and none of the other design
			// maps are read for it.
			if ( LocalPipeMatchingConstraintsMap.Contains( id ) )
			{
				nodeConstraints.LocalConduitMatchingConstraints = (bool)LocalPipeMatchingConstraintsMap[ id ];
				// Offset, matching type and drop settings are read only when local matching
				// constraints are on.
				if ( nodeConstraints.LocalConduitMatchingConstraints )
				{
					double matchingOffset = LocalMatchingOffsetMap[id];
					nodeConstraints.MatchlineOffset = matchingOffset;
					if ( matchingOffset < 0 )
					{
						string message = TextManager.Current["MatchingOffset"];
						base.EngineDataReader.StandardValidation.CreateValueNegativeNotification(NotificationLevel.Warning, id, message, isValidating );
						nodeConstraints.MatchlineOffset = 0;
					}
					nodeConstraints.ConduitMatchingType = (ConduitMatchingType)LocalPipeMatchTypeMap[id];
					nodeConstraints.AllowDropStructure = (bool)AllowDropStructureMap[id];
					nodeConstraints.UseDropStructureToMinimizeCover = (bool)UseDropStructureToMinimizeCoverMap[id];
				}
				// The structure elevation flag is read even when matching constraints are off.
				// Sump depth is read only when the flag is set.
				nodeConstraints.DesignStructureElevation = (bool)DesignStructureElevationMap[id];
				if ( (bool)DesignStructureElevationMap[id] )
				{
					double desiredSumpDepth = DesiredSumpDepthMap[id];
					nodeConstraints.DesiredSumpDepth = desiredSumpDepth;
					if ( desiredSumpDepth < 0 )
					{
						string message = TextManager.Current["DesiredSumpDepth"];
						base.EngineDataReader.StandardValidation.CreateValueNegativeNotification(NotificationLevel.Warning, id, message, isValidating );
						nodeConstraints.DesiredSumpDepth = 0;
					}
				}
			}

			// For the types listed first, the node is cast to GVFManhole. The outfall type casts
			// to GVFBoundary. For any other reader type the constraint is built but not attached.
			switch (this.ElementTypeId)
			{
				case ((int)DomainElementType.ManholeElementManager):
				case ((int)DomainElementType.CatchBasinElementManager):
				case ((int)DomainElementType.CrossSectionNodeElementManager):
				case ((int)DomainElementType.Junction):
				case ((int)DomainElementType.Headwall):
					((GVFManhole)node).NodeConstraint = nodeConstraints;
					break;
				case ((int)DomainElementType.OutfallElementManager):
					((GVFBoundary)node).NodeConstraint = nodeConstraints;
					break;
			}
		}
        #endregion
        #region Probably not needed
		/// <summary>
		/// Returns true when exactly two incoming links are active and not diverted. Only conduits
		/// are checked for the diverted flag, and other link types count as not diverted.
		/// </summary>
		private bool IsValidLinkCount_ForHEC22MinorLossNode(int nodeID)
		{
			// should only be used for pipes and valves that are not HMIDivertedLinks
			IField HMIActiveTopologyIsActiveField = base.EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.BaseNodeElementManager).DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
			FilterContextCollection filterContext = new FilterContextCollection(1);
			filterContext.Add(new FilterContext(HMIActiveTopologyIsActiveField, ComparisonOperator.EqualTo, true));
			
			IField physicalDivertedLinkField = base.EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).DomainElementField("Physical_IsDivertedLink", "Physical");

			int validLinkCount = 0;

			// Only incoming links are counted. Outgoing links do not affect the result.
			HmIDCollection linkIDs = ((IDomainDataSetSearch)(base.EngineInput.DomainDataSet)).GetIncomingLinkIDsToNode(nodeID);
			foreach( int linkID in linkIDs)
			{
				bool isDivertedLink = false;
				if (base.EngineInput.DomainDataSet.DomainElementTypeID(linkID) == (int)DomainElementType.ConduitElementManager)
				{
					isDivertedLink = (bool)physicalDivertedLinkField.GetValue(linkID);
				}

				if ((isDivertedLink == false) &&
					((bool)HMIActiveTopologyIsActiveField.GetValue(linkID)))
				{
					validLinkCount++;
				}
			}
			// Example: three active incoming conduits, one diverted, give a count of 2 and true.
			// Three that are not diverted give false.
			return (validLinkCount == 2);
		}
		/// <summary>
		/// Reads TimeAnalysisType again for the loader's current options id on each call and
		/// compares it to ExtendedPeriod.
		/// </summary>
		private bool IsEPSRun()
		{
			int calcOptionKey = base.EngineDataReader.CalculationOptionsDataReader.CalculationOptionsID;
			ICalculationOptionsManager calcOptionMgr = base.EngineInput.DomainDataSet.ScenarioManager.CalculationOptionsManager(m_CalcOptionEngineName);
			bool isEPS = (int)calcOptionMgr.CalculationOptionsField("TimeAnalysisType").GetValue(calcOptionKey) == (int)TimeAnalysisTypeEnum.ExtendedPeriod;
			return isEPS;
		}
        #endregion

        #region GVF Handlers
        // handles all other methods
		private void CheckForPumpedFlows(GVFSewerNode sewerNode)
		{
			// to see if there is a Pump that is connected
			// I could not use the Topology of the node to get a link in/out
			// because the GVFManhole only relies on Ground, Invert, and Rim 
			
			IDomainDataSetSearch search = (IDomainDataSetSearch)base.EngineInput.DomainDataSet;
			
			// Sets HasPumpedFlow when any incoming link is a pump and stops at the first one. It
			// never resets the flag to false.
			HmIDCollection PipeIds = search.GetIncomingLinkIDsToNode(sewerNode.HmiID);
			for (int i = 0; i < PipeIds.Count; i++)
			{
				DomainElementType elementType = (DomainElementType)base.EngineInput.DomainDataSet.DomainElementTypeID(PipeIds[i]);
				if (elementType == DomainElementType.PumpElementManager)
				{
					sewerNode.HasPumpedFlow = true;	
				}
				if (sewerNode.HasPumpedFlow)
				{
					break; // from for loop
				}
			}
		}

		/// <summary>
		/// Gets a pond's top and bottom elevations in feet from its volume definition and returns
		/// false on missing or invalid data. In every case both out values are set before it
		/// returns, so callers can use them even after a false.
		/// </summary>
		private bool GetPondTopAndBottomElevation(int pondNodeId, out double topElevation, out double bottomElevation, bool isValidating)
		{
			IField volumeTypeField = base.EngineInput.DomainDataSet.FieldManager.DomainElementField("VolumeType", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PondElementManager);
			VolumeTypeEnum volumeType = (VolumeTypeEnum)volumeTypeField.GetValue(pondNodeId);
			switch (volumeType)
			{
				case VolumeTypeEnum.ElevationAreaType:
					IField elevationListField_elevationArea = base.EngineInput.DomainDataSet.FieldManager.DomainElementField("ElevationAreaListItem", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PondElementManager);
					ICollectionFieldListManager elevationAreaTableManager = (ICollectionFieldListManager)elevationListField_elevationArea.GetValue(pondNodeId);
					int elevationCount_elevationArea = elevationAreaTableManager.Count;
					// A table needs at least two rows. The last row's elevation is the top and the
					// first row's is the bottom, which assumes the rows are ordered by elevation.
					if (elevationCount_elevationArea > 1)
					{
						IField topElevationField_elevationArea = elevationAreaTableManager.Field("ElevationAreaListItem_PondElevation");
						((IUnitizedField)topElevationField_elevationArea).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
						topElevation = (double)topElevationField_elevationArea.GetValue((elevationCount_elevationArea - 1));
						bottomElevation = (double)topElevationField_elevationArea.GetValue(0);
						return true;
					}
					else
					{
						base.EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.Error, pondNodeId, MessageKeys.EmptyElevationAreaCollection.ToString(), isValidating);
						// error no pond table
						topElevation = 0;
						bottomElevation = 0;
						return false;
					}
				case VolumeTypeEnum.ElevationVolumeType:
					IField elevationListField_elevationVolume = base.EngineInput.DomainDataSet.FieldManager.DomainElementField("ElevationVolumeListItem", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PondElementManager);
					ICollectionFieldListManager elevationVolumeTableManager = (ICollectionFieldListManager)elevationListField_elevationVolume.GetValue(pondNodeId);
					int elevationCount_elevationVolume = elevationVolumeTableManager.Count;
					// Same rule for elevation-volume tables: at least two rows, top from the last
					// row, bottom from the first.
					if (elevationCount_elevationVolume > 1)
					{
						IField topElevationField_elevationVolume = elevationVolumeTableManager.Field("ElevationVolumeListItem_PondElevation");
						((IUnitizedField)topElevationField_elevationVolume).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
						topElevation = (double)topElevationField_elevationVolume.GetValue(elevationCount_elevationVolume - 1);
						bottomElevation = (double)topElevationField_elevationVolume.GetValue(0);
						return true;
					}
					else
					{
						base.EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.Error, pondNodeId, MessageKeys.EmptyElevationVolumeCollection.ToString(), isValidating);
						// error no pond table
						topElevation = 0;
						bottomElevation = 0;
						return false;
					}
				case VolumeTypeEnum.Simple_Prismoid:
				case VolumeTypeEnum.Simple_FrustumConic:
					IField invertElevationField_FrustumPrismoid = base.EngineInput.DomainDataSet.FieldManager.DomainElementField("VolumeFunctionType_PondInvertElevation", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PondElementManager);
					((IUnitizedField)invertElevationField_FrustumPrismoid).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					double iElevation2 = (double) invertElevationField_FrustumPrismoid.GetValue(pondNodeId);

					IField maxDepthField_FrustumPrismoid = base.EngineInput.DomainDataSet.FieldManager.DomainElementField("VolumeFunctionType_PondMaxDepth", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PondElementManager);
					((IUnitizedField)maxDepthField_FrustumPrismoid).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					double maxDepthElevation = (double) maxDepthField_FrustumPrismoid.GetValue(pondNodeId);
					// Example: invert 100.0 and max depth 8.0 give bottom 100.0 and top 108.0. A
					// depth of 0 or less raises an error and returns 0 for both.
					if (maxDepthElevation <= 0)
					{
						base.EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.Error, pondNodeId, MessageKeys.ZeroOrNegativeMaxDepth.ToString(), isValidating);
						// error no pond table
						topElevation = 0;
						bottomElevation = 0;
						return false;
					}
					else
					{
						bottomElevation = iElevation2;
						topElevation = bottomElevation + maxDepthElevation;
						return true;
					}
				case VolumeTypeEnum.PipeVolumeType:
					IField downstreamInvertField_PipeVolume = base.EngineInput.DomainDataSet.FieldManager.DomainElementField("PipeVolumeType_DownstreamInvert", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PondElementManager);
					((IUnitizedField)downstreamInvertField_PipeVolume).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					// Bottom comes from the downstream invert. Top is the upstream invert plus the
					// pipe diameter.
					bottomElevation = (double) downstreamInvertField_PipeVolume.GetValue(pondNodeId);

					IField upstreamInvertField_PipeVolume = base.EngineInput.DomainDataSet.FieldManager.DomainElementField("PipeVolumeType_UpstreamInvert", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PondElementManager);
					((IUnitizedField)upstreamInvertField_PipeVolume).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
				
					IField pipeDiameterField_PipeVolume = base.EngineInput.DomainDataSet.FieldManager.DomainElementField("PipeVolumeType_PipeDiameter", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PondElementManager);
					((IUnitizedField)pipeDiameterField_PipeVolume).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					double pipeDiameter = (double)pipeDiameterField_PipeVolume.GetValue(pondNodeId);
			
					// Example: downstream 90.0, upstream 92.0, diameter 3.0 give bottom 90.0 and
					// top 95.0. A diameter of 0 or less reports the max-depth message, sets top to
					// 0 and keeps the bottom.
					if (pipeDiameter <= 0)
					{
						base.EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.Error, pondNodeId, MessageKeys.ZeroOrNegativeMaxDepth.ToString(), isValidating);
						// error no pond table
						topElevation = 0;
						return false;
					}

					topElevation = (double) upstreamInvertField_PipeVolume.GetValue(pondNodeId) + pipeDiameter;
					return true;
				case VolumeTypeEnum.Tabular_Prismoid:
					// Tabular volumes take their range from the headwater range library.
					PpkDynamicHeadwaterTailwaterRangeLibrary.GetHeadwaterRange(this.EngineInput.DomainDataSet, pondNodeId, out bottomElevation, out topElevation);
					return true;

				default:
					topElevation = 0.0;
					bottomElevation = 0.0;
					return false;
			}
		}
        #endregion

		/// <summary>
		/// Virtual so a derived reader can supply its own validator. It uses the active scenario,
		/// this reader's manager and the loader's notification list.
		/// </summary>
		protected virtual PondValidation NewPondValidation()
		{
			return new PondValidation(EngineInput.ActiveScenario, DomainElementManager, EngineDataReader.ValidationUserNotifications );
		}
        #region Properties
        protected ISupportElementManager UnitSanitaryLoadElementManager
        {
            get
            {
                if ( m_UnitSanitaryLoadElementManager == null )
                {
                    m_UnitSanitaryLoadElementManager = DomainElementManager.DomainDataSet.SupportElementManager((int)SupportElementType.UnitSanitaryLoadElementManager);
                }
                return m_UnitSanitaryLoadElementManager;
            }
        }

        /// <summary>
        /// Built on first use, so pond validation exists only once a pond check needs it.
        /// </summary>
        protected PondValidation PondValidation
        {
            get
            {
                if (m_PondValidation == null)
                {
                    m_PondValidation = NewPondValidation();
                }
                return m_PondValidation;
            }
        }
        #endregion
        #region Private Properties
        /// <summary>
        /// The base modeling element manager as a domain element manager, or null if it is not one.
        /// </summary>
        private IDomainElementManager DomainElementManager
        {
            get { return this.ModelingElementManager as IDomainElementManager; }
        }
    
        /// <summary>
        /// Read in feet from the manhole reader. Its keys are LoadManholeData's candidate ids.
        /// </summary>
        private IHmIDToDoubleDictionary GroundElevationMap
		{
			get
			{
				if ( m_groundElevationMap == null )
				{
                    m_groundElevationMap = (IHmIDToDoubleDictionary)ManholeDataReader.GetValues("Physical_GroundElevation", UnitConversionManager.UnitIndex.Feet);
				}
				return m_groundElevationMap;
			}
		}

		private IHmIDToDoubleDictionary InvertElevationMap
		{
			get
			{
				if ( m_invertElevationMap == null )
				{
                    m_invertElevationMap =(IHmIDToDoubleDictionary)ManholeDataReader.GetValues("Physical_InvertElevation", UnitConversionManager.UnitIndex.Feet);
				}
				return m_invertElevationMap;
			}
		}

		private IHmIDToObjectDictionary IsBoltedMap
		{
			get
			{
				if ( m_isBoltedMap == null )
				{
                    m_isBoltedMap = (IHmIDToObjectDictionary)ManholeDataReader.GetValues("Physical_IsBolted" );
				}
				return m_isBoltedMap;
			}
		}

		private IHmIDToDoubleDictionary RimElevationMap
		{
			get
			{
				if ( m_rimElevationMap == null )
				{
                    m_rimElevationMap = (IHmIDToDoubleDictionary)ManholeDataReader.GetValues("Physical_RimElevation", UnitConversionManager.UnitIndex.Feet);
				}
				return m_rimElevationMap;
			}
		}

		/// <summary>
		/// The flag, cast to bool per id in LoadManholeData, decides whether the rim copies the
		/// ground elevation.
		/// </summary>
		private IHmIDToObjectDictionary SetRimToGroundElevationMap
		{
			get
			{
				if ( m_setRimtToGroundElevationMap == null )
				{
                    m_setRimtToGroundElevationMap = (IHmIDToObjectDictionary)ManholeDataReader.GetValues("Physical_SetRimToGroundElevation" );
				}
				return m_setRimtToGroundElevationMap;
			}
		}

		/// <summary>
		/// Structure type per manhole-reader id, cast to GravityStructureType when the diameter is
		/// read.
		/// </summary>
		private IHmIDToObjectDictionary GravityStructureTypeMap
		{
			get
			{
				if ( m_gravityStructureTypeMap == null )
				{
                    m_gravityStructureTypeMap = (IHmIDToObjectDictionary)ManholeDataReader.GetValues("GravityStructureType" );
				}
				return m_gravityStructureTypeMap;
			}
		}

		/// <summary>
		/// Read from the data set topology alternative for headwalls through a reference field.
		/// </summary>
		protected IDictionary HeadwallToRefCulvertIDMap
		{
			get
			{
				if( m_headwallToRefCulvertIDMap == null)
				{
					IReferenceField @field = base.EngineInput.DomainDataSet.FieldManager.DomainElementField("HMIDataSetTopology_ReferencedCulvert", (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.Headwall) as IReferenceField;
					m_headwallToRefCulvertIDMap = @field.GetValues();
				}
				return m_headwallToRefCulvertIDMap;
			}
		}

		/// <summary>
		/// Read for conduits. The entrance loss lookup casts it to int to choose where the catalog
		/// reference comes from.
		/// </summary>
		protected IHmIDToObjectDictionary CulvertHeadwallDefTypeMap
		{
			get
			{
				if( m_CulvertHeadwallDefTypeMap == null)
				{
					IField @field = base.EngineInput.DomainDataSet.FieldManager.DomainElementField("UpstreamHeadwallDefinitionType", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager);
					m_CulvertHeadwallDefTypeMap = (IHmIDToObjectDictionary) @field.GetValues();
				}
				return m_CulvertHeadwallDefTypeMap;
			}
		}
		/// <summary>
		/// Culvert start node ids, compared with the headwall id to tell entrance from exit.
		/// </summary>
		protected IHmIDToObjectDictionary CulvertStartNodeIDMap
		{
			get
			{
				if( m_CulvertStartNodeIDMap == null)
				{
					IField @field = base.EngineInput.DomainDataSet.FieldManager.DomainElementField("HMITopologyStartNodeID", (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.ConduitElementManager);
					m_CulvertStartNodeIDMap = (IHmIDToObjectDictionary) @field.GetValues();
				}
				return m_CulvertStartNodeIDMap;
			}
		}

		/// <summary>
		/// The catalog reference stored on the culvert, used when the definition type is not 0.
		/// </summary>
		protected IHmIDToObjectDictionary CulvertToCatRefMap
		{
			get
			{
				if( m_CulvertToCatRefMap == null)
				{
					IField @field = base.EngineInput.DomainDataSet.FieldManager.DomainElementField("CulvertHeadwallID", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager);
					m_CulvertToCatRefMap = (IHmIDToObjectDictionary) @field.GetValues();
				}
				return m_CulvertToCatRefMap;
			}
		}
		
		/// <summary>
		/// The catalog reference stored on the headwall, used when the culvert's definition type is
		/// 0.
		/// </summary>
		protected IHmIDToObjectDictionary HeadwallToCatRefMap
		{
			get
			{
				if( m_HeadwallToCatRefMap == null)
				{
					IField @field = base.EngineInput.DomainDataSet.FieldManager.DomainElementField("Physical_InletDescription", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.Headwall);
					m_HeadwallToCatRefMap = (IHmIDToObjectDictionary) @field.GetValues();
				}
				return m_HeadwallToCatRefMap;
			}
		}



		/// <summary>
		/// Structure type per catch basin id from the catch basin physical alternative.
		/// </summary>
		private IHmIDToObjectDictionary CatchBasinGravityStructureTypeMap
		{
			get
			{
				if ( m_catchBasinGravityStructureTypeMap == null )
				{
					IField @field = GetAlternativeField("GravityStructureType", AlternativeType.PhysicalAlternative, DomainElementType.CatchBasinElementManager);
					m_catchBasinGravityStructureTypeMap = (IHmIDToObjectDictionary) @field.GetValues();
				}
				return m_catchBasinGravityStructureTypeMap;
			}
		}

		/// <summary>
		/// Read in feet from the manhole reader, and used only for the circular case.
		/// </summary>
		private IHmIDToDoubleDictionary DiameterMap
		{
			get
			{
				if ( m_diameterMap == null )
				{
                    m_diameterMap = (IHmIDToDoubleDictionary)ManholeDataReader.GetValues("CircularStructureType_Diameter", UnitConversionManager.UnitIndex.Feet);
				}
				return m_diameterMap;
			}
		}

		private IHmIDToDoubleDictionary CatchBasinDiameterMap
		{
			get
			{
				if ( m_catchBasinDiameterMap == null )
				{
					IField @field = GetAlternativeField("CircularStructureType_Diameter", AlternativeType.PhysicalAlternative, DomainElementType.CatchBasinElementManager);
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					m_catchBasinDiameterMap = (IHmIDToDoubleDictionary) @field.GetValues();
				}
				return m_catchBasinDiameterMap;
			}
		}

		private IHmIDToDoubleDictionary LengthMap
		{
			get
			{
				if ( m_lengthMap == null )
				{
                    m_lengthMap = (IHmIDToDoubleDictionary)ManholeDataReader.GetValues("BoxStructureType_Length", UnitConversionManager.UnitIndex.Feet);
				}
				return m_lengthMap;
			}
		}

		private IHmIDToDoubleDictionary CatchBasinLengthMap
		{
			get
			{
				if ( m_catchBasinLengthMap == null )
				{
					IField @field = GetAlternativeField("BoxStructureType_Length", AlternativeType.PhysicalAlternative, DomainElementType.CatchBasinElementManager);
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					m_catchBasinLengthMap = (IHmIDToDoubleDictionary) @field.GetValues();
				}
				return m_catchBasinLengthMap;
			}
		}

		private IHmIDToDoubleDictionary WidthMap
		{
			get
			{
				if ( m_widthMap == null )
				{
                    m_widthMap = (IHmIDToDoubleDictionary)ManholeDataReader.GetValues("BoxStructureType_Width", UnitConversionManager.UnitIndex.Feet);
				}
				return m_widthMap;
			}
		}

		private IHmIDToDoubleDictionary CatchBasinWidthMap
		{
			get
			{
				if ( m_catchBasinWidthMap == null )
				{
					IField @field = GetAlternativeField("BoxStructureType_Width", AlternativeType.PhysicalAlternative, DomainElementType.CatchBasinElementManager);
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					m_catchBasinWidthMap = (IHmIDToDoubleDictionary) @field.GetValues();
				}
				return m_catchBasinWidthMap;
			}
		}

		/// <summary>
		/// Starts with manhole known flows in CFS, then adds each headwall known flow, also read in
		/// CFS, into the same cached map. One lookup then serves manholes, headwall nodes and a
		/// pond's headwall outlet.
		/// </summary>
		private IHmIDToDoubleDictionary KnownFlowMap
		{
			get
			{
				if ( m_knownFlowMap == null )
				{
					m_knownFlowMap = (IHmIDToDoubleDictionary)ManholeDataReader.GetValues("SystemFlows_KnownFlow", UnitConversionManager.UnitIndex.CFS);
					IField boundaryField = GetAlternativeField("SystemFlows_KnownFlow", AlternativeType.SystemFlowsAlternative, DomainElementType.Headwall);
					((IUnitizedField)boundaryField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CFS;
					IDictionary boundaryMap = boundaryField.GetValues();
					IDictionaryEnumerator iEnum = boundaryMap.GetEnumerator();
					while (iEnum.MoveNext())
					{
						int sKey = (int)iEnum.Key;
						// The keys and values are cast from the plain dictionary entries, so each
						// headwall entry must be an int key with a double value.
						m_knownFlowMap.Add((int)iEnum.Key, (double)iEnum.Value);
					}
				}
				return m_knownFlowMap;
			}
		}
	
		private IHmIDToObjectDictionary CatchBasinInletTypeMap
		{
			get
			{
				if ( m_catchBasinInletTypeMap == null )
				{
					IField @field = GetAlternativeField("InletType", AlternativeType.PhysicalAlternative, DomainElementType.CatchBasinElementManager);
					m_catchBasinInletTypeMap = (IHmIDToObjectDictionary) @field.GetValues();
				}
				return m_catchBasinInletTypeMap;
			}
		}
		/// <summary>
		/// Read in CFS from the system flows alternative for catch basins, and kept apart from the
		/// merged manhole map.
		/// </summary>
		private IHmIDToDoubleDictionary CatchBasinKnownFlowMap
		{
			get
			{
				if ( m_catchBasinKnownFlowMap == null )
				{
					IField @field = GetAlternativeField("SystemFlows_KnownFlow", AlternativeType.SystemFlowsAlternative, DomainElementType.CatchBasinElementManager);
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.CFS;
					m_catchBasinKnownFlowMap = (IHmIDToDoubleDictionary) @field.GetValues();
				}
				return m_catchBasinKnownFlowMap;
			}
		}

		/// <summary>
		/// Read in CFS and used only for the warning threshold. The value is never added to the
		/// node's flow.
		/// </summary>
		private IHmIDToDoubleDictionary CatchBasinAdditionalFlowMap
		{
			get
			{
				if ( m_catchBasinAdditionalFlowMap == null )
				{
					IField @field = GetAlternativeField("SystemFlows_AdditionalFlow", AlternativeType.SystemFlowsAlternative, DomainElementType.CatchBasinElementManager);
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.CFS;
					m_catchBasinAdditionalFlowMap = (IHmIDToDoubleDictionary) @field.GetValues();
				}
				return m_catchBasinAdditionalFlowMap;
			}
		}

		/// <summary>
		/// Returns the ids of catchments whose outflow node is the given id. The ids are copied
		/// into a new collection before the selection result is disposed, so the caller owns the
		/// copy.
		/// </summary>
		private HmIDCollection GetCatchmentIDsForElementID(int outflowNodeID)
		{
			IDomainElementManager domainElementManager = EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
			IField outflowField = domainElementManager.DomainElementField("Hydrologic_OutflowNode", "Hydrologic");
			FilterContextCollection filterContexts = new FilterContextCollection();
			filterContexts.Add(outflowField, ComparisonOperator.EqualTo, outflowNodeID);
			HmIDCollection ids = null;
			HmIDCollection finalIds = null;
			try
			{
				finalIds = (HmIDCollection)domainElementManager.SelectElementIDs(new SortContextCollection(), filterContexts);
				ids = new HmIDCollection(finalIds);
			}
			finally
			{
				DisposeLibrary.SafeDispose(ref finalIds);
			}
			if (ids == null)
			{
				ids = new HmIDCollection();
			}
			return ids;
		}

		/// <summary>
		/// Builds the field reader for the manhole or gravity junction table on first use. Only the
		/// fields listed here can be read through it.
		/// </summary>
		private IFieldCollectionDataReader ManholeDataReader
		{
			get
			{
				if ( m_dataReaderManhole == null )
				{
					// Both lists hold 17 entries and line up by position: nine Physical, six
					// Design, one Headloss and one SystemFlows, matching the field names below in
					// order.
					List<string> engineStepsFields = new List<string>();
					engineStepsFields.Add("Physical");
					engineStepsFields.Add("Physical");
					engineStepsFields.Add("Physical");
					engineStepsFields.Add("Physical");
					engineStepsFields.Add("Physical");
					engineStepsFields.Add("Physical");
					engineStepsFields.Add("Physical");
					engineStepsFields.Add("Physical");
					engineStepsFields.Add("Physical");
					engineStepsFields.Add("Design");
					engineStepsFields.Add("Design");
					engineStepsFields.Add("Design");
					engineStepsFields.Add("Design");
					engineStepsFields.Add("Design");
					engineStepsFields.Add("Design");
					engineStepsFields.Add("Headloss");
					engineStepsFields.Add("SystemFlows");
					List<string> fieldTypes = new List<string>();
					fieldTypes.Add("Physical_GroundElevation");
					fieldTypes.Add("Physical_InvertElevation");
					fieldTypes.Add("Physical_IsBolted");
					fieldTypes.Add("Physical_RimElevation");
					fieldTypes.Add("Physical_SetRimToGroundElevation");
					fieldTypes.Add("GravityStructureType");
					fieldTypes.Add("CircularStructureType_Diameter");
					fieldTypes.Add("BoxStructureType_Length");
					fieldTypes.Add("BoxStructureType_Width");
					fieldTypes.Add("Design_DesignStructureElevation");
					fieldTypes.Add("Design_DesiredSumpDepth");
					fieldTypes.Add("Design_LocalPipeMatchingConstraints");
					fieldTypes.Add("Design_LocalMatchlineOffset");
					fieldTypes.Add("Design_LocalAllowDropStructure");
					fieldTypes.Add("LocalPipeMatching");
					fieldTypes.Add("HeadlossMethod");
					fieldTypes.Add("SystemFlows_KnownFlow");
					string tableName;
					// The table name depends on a flag of the sewer loader: "Manhole" when it is
					// set, otherwise "GravityJunction".
					if (((SewerEngineDataLoader)this.EngineDataReader).IsRunningSewerGEMS) 
					{
                        tableName = "Manhole";
					}
					else
					{
                        tableName = "GravityJunction";
					}

					m_dataReaderManhole = base.EngineInput.GetDomainElementDataReader("HMIGravityJunctionWithDesign_DataLoadQueryDef", tableName, engineStepsFields.ToArray(), fieldTypes.ToArray());
				}
				return m_dataReaderManhole;
			}
		}

		/// <summary>
		/// Created empty on first use. Only the loaders add to it, so it is empty before Load.
		/// </summary>
		private IDictionary<int, GVFManhole> ManholeMap
		{
			get
			{
				if ( m_manholeMap == null )
				{
					m_manholeMap = new Dictionary<int, GVFManhole>();
				}
				return m_manholeMap;
			}
		}
		/// <summary>
		/// The pond, cross-section and headwall managers are each looked up once on first use and
		/// then reused.
		/// </summary>
		protected IDomainElementManager PondElementManager
		{
			get
			{
				if ( m_pondElementManager == null )
				{
					m_pondElementManager = EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.PondElementManager);
				}
				return m_pondElementManager;
			}
		}
		protected IDomainElementManager CrossSectionManager
		{
			get
			{
				if ( m_crossSectionManager == null )
				{
					m_crossSectionManager = EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.CrossSectionNodeElementManager);
				}
				return m_crossSectionManager;
			}
		}
		protected IDomainElementManager HeadwallNodeManager
		{
			get
			{
				if ( m_headwallNodeManager == null )
				{
					m_headwallNodeManager = EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall);
				}
				return m_headwallNodeManager;
			}
		}
		#endregion

	}
}
