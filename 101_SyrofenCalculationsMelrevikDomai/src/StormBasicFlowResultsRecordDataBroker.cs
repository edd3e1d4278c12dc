#region Imports

using System;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.GVFResultReader;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Calculations.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

#endregion // Imports

namespace Syrofen.Calculations.Melrevik.Domain
{
	/// <remarks>
	/// A broker is used to allow the pattern of transferring data background object as an interface instead of forcing the equivalent of OldSchool Domain to become a true Domain.
	/// Separating data from the domain FrameWork increases flexiblity for distribution and encapsulation, and the ability to easily track forward then the times comes.
	/// </remarks>
	/// <seealso cref="IDomainDataRecordBroker"/>
	public class StormBasicFlowResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
	{
		#region Constructors

		/// <summary>
		/// Unlike the other brokers, the record type is supplied by the caller, so one class serves
		/// both basic and gutter flow records.
		/// </summary>
		public StormBasicFlowResultsRecordDataBroker(
			MelrevikResultDataConnection resultDataConnection, string resultRecordType)
			:
			base(resultDataConnection, resultRecordType)
		{
		}

		#endregion // Constructors



		#region Properties

		#endregion

		#region Methods

		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			IGravityOutputReaderWrapper outputReader = (IGravityOutputReaderWrapper)this.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
			GravityOutputReaderBase gravityOutputReader = outputReader.GetOutputReaderFor(scenarioID);

			if (gravityOutputReader.IsOpen())
			{

				// Computed once up front because both conduit-backed flow fields use it.
				bool isConduitValid = gravityOutputReader.IsConduitValid(elementID);
				// handle FlowResults normally conduit
				// for gutters we will return sum of gutters for flow
				// for gutter stop flows, we will need to look at the diversion results for that link.  (may be negitive)
				// the gutter stop will be calculated base on the link
				switch (fieldTypeName)
				{
					// Start flow and basic flow share one path: a valid conduit returns its own
					// result, otherwise control falls through to the diversion and element-type
					// checks below.
					case "GutterFlowResults_StartFlow":
					case "BasicFlowResults_Flow":
						if (isConduitValid)
						{
							return gravityOutputReader.GetDoubleResult(0, ElementResultType.Conduit, elementID, fieldTypeName);
						}
						break;
					// Gutter stop flow is derived: the bypassed non-rational flow at the gutter
					// start, plus rational flow rebuilt from the bypassed CA and the system
					// intensity at the gutter stop.
					case "GutterFlowResults_StopFlow":
						// Only gutters have start and stop nodes in the topology fields read
						// below.
						if ((int)DomainElementType.GutterLinkElementManager != ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID))
							return double.NaN;

						IResultRecordDataBroker systemFlowResultsRecordDataBroker = ResultDataConnection.ResultRecordDataBroker("GVFSystemFlowResults");
						int gutterStartID = (int)GutterStartIDField.GetValue(elementID);
						IResultRecordDataBroker bypassedFlowResultsRecordDataBroker = ResultDataConnection.ResultRecordDataBroker("GVFBypassedFlowResults");
						double bypassedCA = (double)bypassedFlowResultsRecordDataBroker.GetValue(gutterStartID, scenarioID, "GVFBypassedFlowResults_BypassedCA", timeStep);
						double bypassedTotalFlow = (double)bypassedFlowResultsRecordDataBroker.GetValue(gutterStartID, scenarioID, "GVFBypassedFlowResults_BypassedTotalFlow", timeStep);
						double bypassedRationalFlow = (double)bypassedFlowResultsRecordDataBroker.GetValue(gutterStartID, scenarioID, "GVFBypassedFlowResults_BypassedRationalFlow", timeStep);
						// Example: total 5.0 and rational 3.0 leave 2.0 of other bypassed flow
						// carried unchanged to the stop.
						double bypassedOtherFlow = bypassedTotalFlow - bypassedRationalFlow;
						int gutterStopID = (int)GutterStopIDField.GetValue(elementID);
						double systemIntensity = (double)systemFlowResultsRecordDataBroker.GetValue(gutterStopID, scenarioID, "GVFSystemFlowResults_SystemIntensity", timeStep);
						// Example: intensity 2.0, CA 1.5 gives 2.0 * 1.5 * 1.008 = 3.024 of
						// rational flow at the stop.
						double stopRationalFlow = systemIntensity * bypassedCA * 1.008;
						// May be negative, as the difference of bypassed flows is not clamped.
						double stopFlow = bypassedOtherFlow + stopRationalFlow;
						return stopFlow;

					default:
						return double.NaN;
				}

				// grab flow from diversion, this code is for ALL conduits and diversions if valid
				if (gravityOutputReader.IsDiversionLinkValid(elementID))
				{
					if (((GVFHeader)(gravityOutputReader.Header)).DiversionIdFlowMap.Contains(elementID))
						return ((GVFHeader)(gravityOutputReader.Header)).DiversionIdFlowMap[elementID];
					return double.NaN;
				}

				// Gutters report the total gutter flow from the gutter results record instead of a
				// conduit result.
				if ((int)DomainElementType.GutterLinkElementManager == ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID))
				{
					IResultRecordDataBroker inletSystemFlowResultsRecordDataBroker = ResultDataConnection.ResultRecordDataBroker("GVFGutterResults");
					return (double)inletSystemFlowResultsRecordDataBroker.GetValue(elementID, scenarioID, "GVFGutterResults_GutterTotalFlow", timeStep);
				}
				else if ((int)DomainElementType.StreetConnectionLink == ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID))
				{
					return gravityOutputReader.GetDoubleResult(0, ElementResultType.StreetConnectionLinkResult, elementID, fieldTypeName);
				}
				else
				{
					return double.NaN;
				}
			}
			else
			{
				return double.NaN;
			}
		}

		/// <summary>
		/// Lazily cached so the topology field lookup runs once per broker instance.
		/// </summary>
		IField m_GutterStartIDField = null;
		private IField GutterStartIDField
		{
			get
			{
				if (m_GutterStartIDField == null)
				{
					IDomainElementManager elementManager = this.StormSewerResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.GutterLinkElementManager);
					m_GutterStartIDField = elementManager.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
				}
				return m_GutterStartIDField;
			}
		}
		IField m_GutterStopIDField = null;
		private IField GutterStopIDField
		{
			get
			{
				if (m_GutterStopIDField == null)
				{
					IDomainElementManager elementManager = this.StormSewerResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.GutterLinkElementManager);
					m_GutterStopIDField = elementManager.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");
				}
				return m_GutterStopIDField;
			}
		}
		#endregion // Methods
	}
}
