/*
 * Lazily loads and caches per-scenario lookup data for storm sewer network builders. This covers
 * active-topology flags for base nodes, directed nodes, ponds and links, plus an
 * id-to-element-type map. Each dictionary property reads its field once, on first access, and then
 * returns the same dictionary, so the active scenario at that first read decides its contents.
 * Alternative fields are bound to the alternative id that the active scenario uses for the
 * requested alternative type. The terminating element ids for isolation searches are gathered from
 * the element managers of the types listed in NetworkTerminatingElementTypes.
 */
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Network;

namespace Syrofen.NetworkBuilder
{
	/// <summary>
	/// Base network builder for storm sewer models.
	/// </summary>
	public abstract class StormSewerNetworkBuilderBase : NetworkBuilderBase, INetworkIsolationBuilder 
	{
		/// <summary>
		/// Cache fields behind the lazy properties below; each stays null until its property is
		/// first read.
		/// </summary>
		protected IDictionary  nodeIdIsActiveDic;
		protected IDictionary  directedNodeIdIsActiveDic;
		protected IDictionary  linkIdIsActiveDic;
		protected IDictionary	existingNodeDic;
		protected IHmIDToObjectDictionary	idElementTypeDic;
		protected IDictionary  linkActiveDic;
		protected IDictionary  pondIdIsActiveDic;
		/// <summary>
		/// Implemented by subclasses to decide, from a domain element type id, whether an isolation
		/// search may begin at a node of that type.
		/// </summary>
		public abstract bool CanSearchStartAtNode(int domainElementTypeId);
		
		public StormSewerNetworkBuilderBase(IDomainDataSet dataSet)
			: base(dataSet)	{}

		#region INetworkIsolationBuilder Members 

		/// <summary>
		/// Appends every element id of each terminating type in list order; a type whose manager
		/// holds no elements adds nothing, and an empty type list yields an empty collection.
		/// </summary>
		public virtual HmIDCollection GetNetworkTerminatingElements()
		{
			
			HmIDCollection terminatingElements = new HmIDCollection();
			for(int i = 0 ; i < NetworkTerminatingElementTypes.Count ; i++)
			{
				terminatingElements.AddRange(DomainDataSet.DomainElementManager(NetworkTerminatingElementTypes[i]).ElementIDs());
			}
			
			return terminatingElements;
		}
		
		#endregion

		/// <summary>
		/// Builds a new collection on every read from a fixed list of element type ids; subclasses
		/// override this to change which types end a network.
		/// </summary>
		protected virtual HmIDCollection NetworkTerminatingElementTypes
		{
			get
			{
				int	[] elementIds = new int [] {5, 12, 800};
				
				return new HmIDCollection(elementIds);
			}
		}

	#region Active Alternative Field Helpers
		/// <summary>
		/// Reads ActiveScenarioID on every call, so this follows scenario changes, unlike the
		/// cached dictionaries, which keep whatever was loaded first.
		/// </summary>
		protected int GetAlternativeId(string alternativeTypeName)
		{
			return ((IScenario)dataSet.ScenarioManager.Element(dataSet.ScenarioManager.ActiveScenarioID)).AlternativeID(alternativeTypeName);
		} 

		protected int GetAlternativeId(AlternativeType alternativeType)
		{
			return ((IScenario)dataSet.ScenarioManager.Element(dataSet.ScenarioManager.ActiveScenarioID)).AlternativeID((int)alternativeType);
		}

		/// <summary>
		/// Returns an active topology alternative field for the current scenario
		/// </summary>
		protected IField GetAlternativeField(string fieldName, string alternativeTypeName, string domainElementTypeName)
		{
			// The alternative id comes from the same alternative type name, so the field always
			// refers to the active scenario's alternative of that type.
			return dataSet.FieldManager.AlternativeField(fieldName, alternativeTypeName, domainElementTypeName, GetAlternativeId(alternativeTypeName));
		}

		protected IField GetAlternativeField(string fieldName, AlternativeType alternativeType, DomainElementType domainElementType)
		{
			return dataSet.FieldManager.AlternativeField(fieldName, (int) alternativeType, (int) domainElementType, GetAlternativeId(alternativeType));
		}

		protected IDictionary NodeIdIsActiveDic
		{
			get
			{
				// Loaded once for all base nodes; later reads return this same dictionary even if
				// the active scenario has since changed.
				if(nodeIdIsActiveDic == null)
				{
					IField	nodeIdIsActiveField = GetAlternativeField("HMIActiveTopologyIsActive",
																		AlternativeType.HMIActiveTopologyAlternative,
																		DomainElementType.BaseNodeElementManager);

					// active node id, isActive dictionary
					nodeIdIsActiveDic = nodeIdIsActiveField.GetValues();
				}
				return nodeIdIsActiveDic;
			}
		}

		protected IDictionary DirectedNodeIdIsActiveDic
		{
			get
			{
				if(directedNodeIdIsActiveDic == null)
				{
					// Uses the virtual BaseDirectedNodeType, so a subclass override chooses which
					// element type these flags are read for.
					IField	nodeIdIsActiveField = GetAlternativeField("HMIActiveTopologyIsActive",
						AlternativeType.HMIActiveTopologyAlternative,
						BaseDirectedNodeType);

					// active node id, isActive dictionary
					directedNodeIdIsActiveDic = nodeIdIsActiveField.GetValues();
				}
				return directedNodeIdIsActiveDic;
			}
		}

		protected IDictionary PondIdIsActiveDic
		{
			get
			{
				if(pondIdIsActiveDic == null)
				{
					IField	pondIdIsActiveField = GetAlternativeField("HMIActiveTopologyIsActive",
						AlternativeType.HMIActiveTopologyAlternative,
						DomainElementType.PondElementManager);

					// active pond id, isActive dictionary
					pondIdIsActiveDic = pondIdIsActiveField.GetValues();
				}
				return pondIdIsActiveDic;
			}
		}
	
		protected IDictionary LinkIdIsActiveDic
		{
			get
			{
				if(linkIdIsActiveDic == null)
				{
					// Unlike the node and pond flags, link flags are read from the base link
					// manager's own domain element field, not through GetAlternativeField.
					IField linkIdIsActiveField = dataSet.DomainElementManager((int) DomainElementType.BaseLinkElementManager)
																.DomainElementField("HMIActiveTopologyIsActive",
																	"HMIActiveTopology");
					// active link id, isActive dictionary
					linkIdIsActiveDic = linkIdIsActiveField.GetValues();
				}
				return linkIdIsActiveDic;
			}
		}

		protected IDictionary ElementIdElementTypeDic
		{
			get
			{
				if(idElementTypeDic == null)
				{
					// Caches the dataset's map from element id to domain element type id on first
					// use.
					idElementTypeDic = dataSet.DomainElementTypeIDs();
				}

				return idElementTypeDic;
			}
		}
		
		/// <summary>
		/// Returns the base directed node type
		/// </summary>
		protected virtual DomainElementType BaseDirectedNodeType
		{get {return DomainElementType.BaseDirectedNodeElementManager;}}

		#endregion // Active Alternative Field Helpers

	}
}
