/*
 * Totals the infiltration flow that conduits in the active scenario carry and assigns each total
 * to a node. The constructor must run its steps in order: it resolves the active scenario's
 * alternative IDs, looks up four alternative fields with them, then reads every field's values
 * into dictionaries once. ConstructDictionary then walks all conduit elements and adds each
 * positive flow to the conduit's start node, or to its stop node when the start node's type is not
 * accepted. GetInfiltrationLoad and HasInfiltration only read the results, so later data changes
 * are not seen by an existing instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.User;
using Syrofen.Framework.Manager;
using Syrofen.Support.NumericalMethods;
using Syrofen.Calculations.StormSewer;
using Syrofen.Framework;
using Syrofen.Support.Units;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.SwmmInputBuilder;
using OMNI = Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
	public class ConduitInfiltrationConsolidater
	{
		/// <summary>
		/// Alternative type codes pick which alternative of the active scenario a field is read
		/// from; the owner code is passed to every field lookup, and the element type code selects
		/// the conduit manager.
		/// </summary>
		private const int InfiltrationAlternativeType = 13;

		private const int TopologyAlternativeType = 2;

		private const int DomainElementFieldOwner = 3;

		private const int ConduitElementType = 3;

		private UnitConversionManager.UnitSystemIndex _UnitSystem;

		private IField _StartNodeField;

		private IField _StopNodeField;
		private IField _infTypeField;
		
		private IField _infLoadField;

		private int _TopAltID;

		private int _InfAltID;
		
		private IDictionary _StartNodeDictionary;

		private IDictionary _StopNodeDictionary;

		private IDictionary _infLoadDictionary;
		
		private IDictionary _infTypeDictionary;

		/// <summary>
		/// Summed infiltration flow keyed by node ID; a node has an entry only after at least one
		/// conduit with positive flow was assigned to it.
		/// </summary>
		private Dictionary<int, double> _NodeToFlow;

		private IDomainDataSet _dataSet;
		
		/// <summary>
		/// Set by any conduit with a nonzero load type, even one whose flow is zero or negative, so
		/// it can be true while _NodeToFlow stays empty.
		/// </summary>
		private bool _HasInfiltration = false;

		public ConduitInfiltrationConsolidater(IDomainDataSet dataSet, UnitConversionManager.UnitSystemIndex unitSystem)
		{
			_dataSet = dataSet;

			_UnitSystem = unitSystem;
			
			InitializeEverything();
			ConstructDictionary();
		}

		private void InitializeEverything()
		{
			// The fields need the alternative IDs and the value dictionaries need the fields, so
			// these three calls cannot be reordered.
			InitializeAlternativeIDs();
			InitializeFields();
			InitializeDataDictionaries();
		}
	
		private void InitializeDataDictionaries()
		{
			_StartNodeDictionary = _StartNodeField.GetValues();
			_StopNodeDictionary = _StopNodeField.GetValues();
			_infTypeDictionary = _infTypeField.GetValues();
			((IUnitizedField)_infLoadField).WorkingUnitIndex = _UnitSystem == UnitConversionManager.UnitSystemIndex.Si ?  UnitConversionManager.UnitIndex.LitersPerSecond :  UnitConversionManager.UnitIndex.CubicFeetPerSecond;
			_infLoadDictionary = _infLoadField.GetValues();
		}

		private void InitializeFields()
		{
			_infLoadField = GetField("InfiltrationAndInflow_InfiltrationFlow", InfiltrationAlternativeType, _InfAltID);
			_infTypeField = GetField("InfiltrationLoadType", InfiltrationAlternativeType, _InfAltID);
			_StartNodeField = GetField("HMITopologyStartNodeID", TopologyAlternativeType, _TopAltID);
			_StopNodeField = GetField("HMITopologyStopNodeID", TopologyAlternativeType, _TopAltID);
		}

		private IField GetField(string field, int altType, int altID)
		{
			return _dataSet.FieldManager.AlternativeField(field, altType, DomainElementFieldOwner, altID);
		}
		
		private void InitializeAlternativeIDs()
		{
			_InfAltID = GetAlternativeID(InfiltrationAlternativeType);
			_TopAltID = GetAlternativeID(TopologyAlternativeType);
		}

		private int GetAlternativeID(int altType)
		{
			// The active scenario is read only here, during construction, so both alternative IDs
			// stay fixed for the life of the instance.
			int activeScenarioID = _dataSet.ScenarioManager.ActiveScenarioID;
			IScenario activeScenario = (IScenario)_dataSet.ScenarioManager.Element(activeScenarioID);
			return activeScenario.AlternativeID(altType);
		}

		private void ConstructDictionary()
		{
			HmIDCollection conduitIds = _dataSet.DomainElementManager(ConduitElementType).ElementIDs();
			_NodeToFlow = new Dictionary<int, double>(conduitIds.Count);
		
			foreach(int conduitID in conduitIds)
			{
				// A load type of 0 means the conduit is ignored; any other type flags
				// infiltration, but only a flow above zero is added to a node.
				int infType = (int)_infTypeDictionary[conduitID];
				if(infType != 0)
				{
					_HasInfiltration = true;
					double flow = (double)_infLoadDictionary[conduitID];
					if(flow > 0.0)
					{
						ApplyToDictionary(conduitID, flow);
					}
				}
			}
		}

		private void ApplyToDictionary(int conduitID, double flow)
		{
			// Example: conduits A (1.5) and B (2.0) both starting at accepted node 40 leave node
			// 40 at 3.5; if node 40's type were not accepted, each flow would go to that conduit's
			// stop node, whose type is not checked.
			int nodeID = (int)_StartNodeDictionary[conduitID];
			
			if(!IsValidNodeID(nodeID))
			{
				nodeID = (int)_StopNodeDictionary[conduitID];
			}
			if(_NodeToFlow.ContainsKey(nodeID))
			{
				double oldFlow = _NodeToFlow[nodeID];
				_NodeToFlow[nodeID] = oldFlow + flow;
			}
			else
			{
				_NodeToFlow.Add(nodeID, flow);
			}
		}

		/// <summary>
		/// Accepts only element types 1, 2, 9, 15 and 800; every other type, including those listed
		/// explicitly, falls to false.
		/// </summary>
		private bool IsValidNodeID(int nodeID)
		{
			int domainType = _dataSet.DomainElementTypeID(nodeID);
			switch(domainType)
			{
				case 5:
				case 8:
				case 11:
				case 12:
					return false;
				case 1:
				case 2:
				case 9:
				case 15:
				case 800:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Nodes that received no conduit flow return 0, so callers need not test for the key
		/// themselves.
		/// </summary>
		public double GetInfiltrationLoad(int nodeID)
		{
			if(_NodeToFlow.ContainsKey(nodeID))
			{
				return _NodeToFlow[nodeID];
			}
			else
			{
				return 0;
			}
		}
		
		public bool HasInfiltration
		{
			get {return _HasInfiltration;}
		}
	}
}
