/*
 * Answers questions about single network elements by reading named fields from the domain data
 * set. The culvert, weir and outlet checks give an answer only when the active scenario's
 * numerical engine is CivilStormDynamicEngine or SwmmEngine. Each of them gets the engine name
 * from ActiveEngineLibrary, checks the element type of the id, and then reads fields from the pipe
 * or pond element manager. IsCulvert calls HasOutletStructure on the pipe's start node, so a
 * culvert fed by a pond with a composite outlet is not reported as a culvert. Ids of zero or below
 * return false before any lookup is made.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewerProduct.Library
{
	public static class ElementStateLibrary
	{
		/// <summary>
		/// Returns true only for a pipe whose isCulvert field is set and whose start node is not a
		/// pond with a composite outlet. Example: pipe 12 is flagged as a culvert and starts at
		/// pond 5, whose outlet type is composite, so the result is false. The same pipe starting
		/// at any other node gives true.
		/// </summary>
		public static bool IsCulvert(IDomainProject project, int id)
		{
			if (id <= 0)
			{
				return false;
			}

			bool isCulvert = false;
			string activeEngineName = ActiveEngineLibrary.GetActiveNumericalEngineName(project.DomainDataSet, project.DomainDataSet.ScenarioManager.ActiveScenarioID);
		 // With any other engine the result stays false, whatever the pipe's own flag says.
		 if (activeEngineName == "CivilStormDynamicEngine" || activeEngineName == "SwmmEngine")
		 {
		  if (project.DomainDataSet.DomainElementTypeID(id) == (int)DomainElementType.Pipe)
		  {
		   IDomainElementManager pipeManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.Pipe);
		   IField isCulvertField = pipeManager.DomainElementField("isCulvert", "Physical");
		   isCulvert = (bool)isCulvertField.GetValue(id);
		   // The start node id is read through a ReferenceField wrapper over the topology field
		   // and then cast to int.
		   ReferenceField startNodeIdField = new ReferenceField(pipeManager.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology") as IEditField);
		   int startNodeId = (int)startNodeIdField.GetValue(id);
		   // If the start node id is zero or below, HasOutletStructure returns false, so the raw
		   // flag is kept.
		   isCulvert = isCulvert && !ElementStateLibrary.HasOutletStructure(project, startNodeId);
		  }
		 }
			return isCulvert;
		}

		/// <summary>
		/// Reads the weir flag only for pipes whose raw isCulvert field is true. Unlike IsCulvert,
		/// it does not check the start node for an outlet structure, so it can return true for a
		/// pipe where IsCulvert returns false.
		/// </summary>
		public static bool HasOvertoppingWeir(IDomainProject project, int id)
		{
			if (id <= 0)
			{
				return false;
			}

			bool hasOvertoppingWeir = false;
			string activeEngineName = ActiveEngineLibrary.GetActiveNumericalEngineName(project.DomainDataSet, project.DomainDataSet.ScenarioManager.ActiveScenarioID);
		 if (activeEngineName == "CivilStormDynamicEngine" || activeEngineName == "SwmmEngine")
		 {
		  if (project.DomainDataSet.DomainElementTypeID(id) == (int)DomainElementType.Pipe)
		  {
		   IDomainElementManager pipeManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.Pipe);
		   IField isCulvertField = pipeManager.DomainElementField("isCulvert", "Physical");
		   bool isCulvert = (bool)isCulvertField.GetValue(id);
		   if (isCulvert)
		   {
		    IField hasOvertoppingWeirField = pipeManager.DomainElementField("Physical_HasOvertoppingWeir", "Physical");
		    hasOvertoppingWeir = (bool)hasOvertoppingWeirField.GetValue(id);
		   }
		  }
		 }
			return hasOvertoppingWeir;
		}

		/// <summary>
		/// Returns true only when the id is a pond element whose PondOutletDataType equals the
		/// composite outlet value. Pipes and every other element type give false.
		/// </summary>
		public static bool HasOutletStructure(IDomainProject project, int id)
		{
			if (id <= 0)
			{
				return false;
			}

			bool hasOutletStructure = false;
			string activeEngineName = ActiveEngineLibrary.GetActiveNumericalEngineName(project.DomainDataSet, project.DomainDataSet.ScenarioManager.ActiveScenarioID);
		 if (activeEngineName == "CivilStormDynamicEngine" || activeEngineName == "SwmmEngine")
		 {
		  if (project.DomainDataSet.DomainElementTypeID(id) == (int)DomainElementType.PondElementManager)
		  {
		   IDomainElementManager pondManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.PondElementManager);
		   IField pondOutletDataTypeField = pondManager.DomainElementField("PondOutletDataType", "Physical");
		   hasOutletStructure = (int)pondOutletDataTypeField.GetValue(id) == (int)PondOutletDataTypeEnum.PondCompositeOutletType;
		  }
		 }
			return hasOutletStructure;
		}

		/// <summary>
		/// Reports whether a node can start an upstream or a downstream selection. Under
		/// CivilStormDynamicEngine or SwmmEngine both outputs are set to false at once. Under other
		/// engines every pipe in the model is scanned.
		/// </summary>
		public static void SupportsSelectElementsUpstreamDownstream(IDomainProject project, int nodeId,
			out bool supportsUpstreamSelect, out bool supportsDownstreamSelect)
		{
			string activeEngineName = ActiveEngineLibrary.GetActiveNumericalEngineName(project.DomainDataSet, project.DomainDataSet.ScenarioManager.ActiveScenarioID);
		 if (activeEngineName == "CivilStormDynamicEngine" || activeEngineName == "SwmmEngine")
		 {
		  supportsUpstreamSelect = false;
				supportsDownstreamSelect = false;
				return;
		 }
			int nodeType = project.DomainDataSet.DomainElementTypeID(nodeId);

			IDomainElementManager elementManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.Pipe);
			ModelingElementCollection modelingElements = elementManager.Elements();
			ModelingElementCollection.IModelingElementCollectionEnumerator pipeEnumerator = modelingElements.GetEnumerator();

			// Both outputs start as false, so a node with no connected pipe, or a model with no
			// pipes, reports neither direction.
			supportsUpstreamSelect = false;
			supportsDownstreamSelect = false;

			IField startNodeId = elementManager.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
			IField stopNodeId = elementManager.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");

			// First pass: any pipe that starts at the node means something lies downstream of it.
			// The loop does not stop at the first match.
			while (pipeEnumerator.MoveNext())
			{
				if ((int)startNodeId.GetValue(pipeEnumerator.Current.Id) == nodeId)
				{
					supportsDownstreamSelect = true;
				}
			}

			// The enumerator is rewound so the second pass sees every pipe again.
			pipeEnumerator.Reset();

			// Second pass: any pipe that ends at the node means something lies upstream. Example:
			// node 7 is the stop node of pipe 3 and the start node of pipe 4, so both outputs
			// become true.
			while (pipeEnumerator.MoveNext())
			{
				if ((int)stopNodeId.GetValue(pipeEnumerator.Current.Id) == nodeId)
				{
					supportsUpstreamSelect = true;
				}
			}
		}

		/// <summary>
		/// Returns true as soon as any id in the list is a channel, pipe, catchment, pond, subbasin
		/// or storm inflow; later types of other kinds never reset it. An empty list gives false.
		/// Each entry is unboxed with an int cast, so the list has to hold boxed ints.
		/// </summary>
		public static bool CanGraphHydrograph(System.Collections.IList elementIDs, Framework.Application.IDomainProject project)
		{
			bool retVal = false;

			for (int iter = 0; iter < elementIDs.Count; ++iter)
			{
				int id = (int)elementIDs[iter];
					DomainElementType elementType = (DomainElementType)project.DomainDataSet.DomainElementTypeID(id);

				switch (elementType)
				{
					case DomainElementType.ChannelElementManager:
						retVal = true;
						break;

					case DomainElementType.Pipe:
					case DomainElementType.CatchmentElementManager:
					case DomainElementType.PondElementManager:
					case DomainElementType.SubBasin:
					case DomainElementType.StormInflow:
						retVal = true;
						break;
				}
			}

			return retVal;
		}
	}
}
