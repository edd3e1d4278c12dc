/*
 * Serves conduit result values for one scenario by reading the gravity output reader for that
 * scenario. A fixed set of conduit field names is answered in place, including a headloss taken as
 * a difference of two grade results. Diversion links get only a flow value from the reader header.
 * Every other element, field or closed reader goes to the base broker. The private helpers read
 * node labels, topology stop nodes and conduit profile tables from the domain data set and the
 * reader.
 */
using System;
using System.Data;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Calculations.GVFResultReader;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.StormSewer.Domain;

namespace Syrofen.Calculations.Melrevik.Domain
{
	public class GVFConduitRecordDataBroker : GravityConduitRecordDataBroker
	{
		/// <summary>
		/// Conduit element manager, looked up once in the constructor from the connection's domain
		/// data set.
		/// </summary>
		IDomainElementManager m_DomainElementManager = null;
		/// <summary>
		/// Engine type name used to find this engine's calculation options, such as
		/// StructureLossMode.
		/// </summary>
		string m_engineTypeName;

		public GVFConduitRecordDataBroker(MelrevikResultDataConnection resultDataConnection, string engineTypeName)
		: base(resultDataConnection)
		{
			m_engineTypeName = engineTypeName;
			m_DomainElementManager = ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
		}

		#region IResultRecordDataBroker Members

		/// <summary>
		/// Chooses a source for the value in this order: reader open, then conduit validity, then
		/// diversion link validity. Any case that is not handled here returns the base broker's
		/// result.
		/// </summary>
		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			// The wrapper is looked up by scenario and then asked again for that scenario's
			// reader, so each scenario reads its own output.
			IGravityOutputReaderWrapper gravityOutputReaderWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
			GravityOutputReaderBase outputReader = gravityOutputReaderWrapper.GetOutputReaderFor( scenarioID );
			if (outputReader.IsOpen())
			{
				if (outputReader.IsConduitValid(elementID))
				{
					switch (fieldTypeName)
					{
						case "GVFConduitResults_BranchElementID":
							// Branch element ID comes from a map in the output header keyed by
							// conduit ID, not from per-time-step results.
							return ( (GravityOutputHeaderReader)( outputReader.Header ) ).ConduitIdBranchElementIdMap[elementID];
						case "GVFConduitResults_UpstreamStructureLabel":
							// Returns the raw Int32 the reader holds under this field name at the
							// requested time step, without further lookup.
							int downstreamNodeId = outputReader.GetInt32Result(timeStep, ElementResultType.Conduit, elementID, fieldTypeName);
							return downstreamNodeId;
						case "GVFConduitResults_HasHydraulicJump":
							// The reader stores the flag as an integer, and only the value 1 maps
							// to true.
							return ( outputReader.GetInt32Result(timeStep, ElementResultType.Conduit, elementID, fieldTypeName) == 1 );
						case "GVFConduitResults_VelocityIn":
						case "GVFConduitResults_VelocityOut":
						case "GVFConduitResults_AverageEndDepthRise":
							return outputReader.GetDoubleResult(timeStep, ElementResultType.Conduit, elementID, fieldTypeName);
						case "GVFConduitResults_Headloss":
							IScenario scenario = (IScenario) ResultDataConnection.DomainDataSet.ScenarioManager.Element( scenarioID );
							IField StructureLossModeField = ResultDataConnection.DomainDataSet.ScenarioManager.CalculationOptionsManager( m_engineTypeName ).CalculationOptionsField( "StructureLossMode" );
							// A StructureLossMode of 0 selects hydraulic grade results, and any
							// other value selects energy grade line results.
							bool autoMode = ( (int)StructureLossModeField.GetValue( scenario.CalculationOptionsID(m_engineTypeName) ) == 0 );
							double upstreamValue = 0;
							double downstreamValue = 0;
							if (autoMode)
							{
								upstreamValue = outputReader.GetDoubleResult(timeStep, ElementResultType.Conduit, elementID, "GVFConduitResults_HydraulicGradeOut");
								downstreamValue = outputReader.GetDoubleResult(timeStep, ElementResultType.Conduit, elementID, "GVFConduitResults_HydraulicGradeIn");
							}
							else
							{
								upstreamValue = outputReader.GetDoubleResult( timeStep, ElementResultType.Conduit, elementID, "GVFConduitResults_EnergyGradeLineOut" );
								downstreamValue = outputReader.GetDoubleResult( timeStep, ElementResultType.Conduit, elementID, "GVFConduitResults_EnergyGradeLineIn" );
							}
							// Headloss is the "In" result minus the "Out" result. For example, In
							// 102.5 and Out 101.8 give 0.7.
							return downstreamValue - upstreamValue;
						default:
							return base.GetValue( elementID, scenarioID, fieldTypeName, timeStep );
					}
				}
				else if ( outputReader.IsDiversionLinkValid( elementID ) )
				{
					// Only the flow field is answered for diversion links, and only when the
					// header map holds the ID. Any other field, or a missing ID, falls through to
					// NaN.
					if ( fieldTypeName == "GVFConduitResults_Flow" )
						if ( ( (GVFHeader)( outputReader.Header ) ).DiversionIdFlowMap.Contains( elementID ) )
							return ( (GVFHeader)( outputReader.Header ) ).DiversionIdFlowMap[ elementID ];
					return double.NaN;
				}
				else
				{
					return base.GetValue(elementID, scenarioID, fieldTypeName, timeStep);
				}
			}
			else
				return base.GetValue( elementID, scenarioID, fieldTypeName, timeStep );
		}

		#endregion

		/// <summary>
		/// Registers five catchment fields with the base class. Four come from the hydrologic
		/// alternative and one from the HMI geometry alternative.
		/// </summary>
		protected override void InitializeFields()
		{
			base.AddAlternativeField("RationalMethodType_RationalCCoefficient", DomainElementType.CatchmentElementManager, AlternativeType.HydrologicAlternative);
			base.AddAlternativeField("Hydrologic_Area", DomainElementType.CatchmentElementManager, AlternativeType.HydrologicAlternative); 
			base.AddAlternativeField("HMIGeometryScaledArea", DomainElementType.CatchmentElementManager, AlternativeType.HmiDataSetGeometryAlternative);
			base.AddAlternativeField("Hydrologic_OutflowNode", DomainElementType.CatchmentElementManager, AlternativeType.HydrologicAlternative);
			base.AddAlternativeField("Hydrologic_UseScaledArea", DomainElementType.CatchmentElementManager, AlternativeType.HydrologicAlternative);
		}

		private string GetUpstreamNodeLabel(int upstreamNodeId)
		{
			// Create the upstream node label.
			IModelingElementManager node = ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.GravityNodeElementManager);
			// Reads the Label field of the gravity node manager for the given node ID.
			string upstreamNodeLabel = (string)node.ModelingElementField("Label").GetValue(upstreamNodeId);
			return upstreamNodeLabel;
		}

		private int GetConduitStopNodeId(int scenarioId, int conduitId)
		{
			IScenario scenario = (IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioId);
			// Uses the scenario's own HMIDataSetTopology alternative, so the stop node reflects
			// that scenario's topology.
			int activeTopologyId = scenario.AlternativeID("HMIDataSetTopology");
			IField stopNodeIdField = ResultDataConnection.DomainDataSet.FieldManager.AlternativeField("HMITopologyStopNodeID", (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.ConduitElementManager, activeTopologyId);
			return (int)stopNodeIdField.GetValue(conduitId);
		}

		private ICollectionFieldListManager GetConduitProfileCollectionFieldListManager(GVFOutputReader outputReader, int timeStepIndex, int conduitElementId)
		{
			DataTable conduitProfileDataTable = null;
			IResultFieldType collectionField = (IResultFieldType) ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType(ResultRecordTypeName).FieldType("GVFConduitProfileCollection");
			// Creating the empty manager first yields the DataTable through the out parameter. The
			// reader then fills that same table by ref on the next line.
			ICollectionFieldListManager conduitProfileCollectionFieldListManager = base.NewEmptyCollectionFieldListManager(collectionField, CollectionFieldListManagerBase.NullFilterID, out conduitProfileDataTable);
			outputReader.ConduitProfileCollection(ref conduitProfileDataTable, timeStepIndex, conduitElementId);
			return conduitProfileCollectionFieldListManager;
		}
	}
}
