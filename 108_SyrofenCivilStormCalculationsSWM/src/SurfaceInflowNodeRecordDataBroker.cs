/*
 * Reports total surface inflow for catch-basin inlets, per step or as a series, through the base
 * class's split between two-node and one-node inlets; any other field name gives NaN. For two-node
 * inlets under dynamic wave routing with an element code, link results for the catch basin and for
 * the coded element are added; otherwise the base GetTotalInflow or a node inflow is used. For
 * one-node inlets fed by gutters into full-capture inlets, each gutter's link flow is added to the
 * node's captured inflow. Other one-node inlets divide surface inflow by capture efficiency.
 */
namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain {
	using System;
	using System.Collections.Generic;
	using Syrofen.Calculations.StormSewer;
	using Syrofen.Domain.ModelingObjects;

	public sealed class SurfaceInflowNodeRecordDataBroker : InletResultsDataBrokerBase {
		#region Constructors

		public SurfaceInflowNodeRecordDataBroker(SWMMResultDataConnection resultDataConnection) : base(resultDataConnection, "SurfaceInflowNodeResult") { }

		#endregion

		#region Polymorphic Methods

		protected override double TwoNodeGetValue(int cbID, int scenarioID, string fieldTypeName, int timeStep, Syrofen.Calculations.SWMMResultReader.SWMMResultReader reader) {
			if (fieldTypeName == "SurfaceInflowNodeResult_TotalSurfaceInflow") {
				return this.GetTwoNodeSurfaceInflow(cbID, reader, scenarioID, timeStep);
			}
			else {
				return Double.NaN;
			}
		}

		/// <summary>
		/// Resolves the catch basin's connecting element. Only connLinkID is used, passed both to
		/// the dynamic-wave path and to GetTotalInflow for other routing methods.
		/// </summary>
		private double GetTwoNodeSurfaceInflow(int cbID, Syrofen.Calculations.SWMMResultReader.SWMMResultReader reader, int scenarioID, int timeStep) {
			int designSurfaceNodeID, connLinkID;
			GetElementIDsFromCatchBasinID(cbID, out designSurfaceNodeID, out connLinkID);

			CivilStormDynamicEngine_SwmmRoutingMethodEnum routingMethod = GetCurrentRoutingMethod(scenarioID);
			if (routingMethod == CivilStormDynamicEngine_SwmmRoutingMethodEnum.DynamicWaveType) {
				return GetDynamicTwoNodeSurfaceInflow(cbID, connLinkID, scenarioID, timeStep, reader);
			}
			else {
				return GetTotalInflow(reader, connLinkID, scenarioID, timeStep);
			}
		}

		/// <summary>
		/// With no element code for the catch basin, this falls back to the total inflow of the
		/// given element. With one, it adds the link value read for the catch basin to the value
		/// read for the element whose ID the code holds.
		/// </summary>
		private double GetDynamicTwoNodeSurfaceInflow(int cbID, int surfaceNodeID, int scenarioID, int timeStep, Syrofen.Calculations.SWMMResultReader.SWMMResultReader reader) {
			if (!this.SWMMResultDataConnection.HasElementCode(cbID, scenarioID)) {
				return GetTotalInflow(reader, surfaceNodeID, scenarioID, timeStep);
			}

			double links = GetDynamicTwoNodeLinkFlow(cbID, scenarioID, timeStep, reader);
			int outfallNodeID = this.SWMMResultDataConnection.ElementCode(cbID, scenarioID);

			double outfall = GetDynamicTwoNodeLinkFlow(outfallNodeID, scenarioID, timeStep, reader);

			return outfall + links;
		}

		/// <summary>
		/// Maps the element to a link index and returns the second value that LinkResult.GetValues
		/// reports for that step, discarding the rest; the element must map to a link in the
		/// scenario.
		/// </summary>
		private double GetDynamicTwoNodeLinkFlow(int elementID, int scenarioID, int timeStep, Syrofen.Calculations.SWMMResultReader.SWMMResultReader reader) {
			int connLinkIndex = this.SWMMResultDataConnection.LinkIndex(elementID, scenarioID);
			float spdPrmVariable, capNrmVariable, tdelTrvl, dpthLink, tdelCorr, depLink;
			float[] viQpolVariable;
			reader.DynamicResults.LinkResult.GetValues(connLinkIndex, timeStep, out spdPrmVariable, out capNrmVariable, out tdelTrvl, out tdelCorr, out dpthLink, out depLink, out viQpolVariable);
			return capNrmVariable;
		}

		protected override double OneNodeGetValue(int cbID, int scenarioID, string fieldTypeName, int timeStep, Syrofen.Calculations.SWMMResultReader.SWMMResultReader reader) {
			if (fieldTypeName == "SurfaceInflowNodeResult_TotalSurfaceInflow") {
				// A non-empty gutter list switches to the full-capture sum; an empty list uses the
				// efficiency-based estimate.
				List<int> inflowGutters = this.SWMMResultDataConnection.GuttersThatEmptyInFullCaptureInlets(cbID, scenarioID);
				if (inflowGutters.Count > 0) {
					return this.GetFullCaptureOneNodeSurfaceInflowAtTime(cbID, scenarioID, reader, timeStep, inflowGutters);
				}
				return this.GetOneNodeSurfaceInflow(cbID, reader, scenarioID, timeStep);
			}
			else {
				return Double.NaN;
			}
		}

		/// <summary>
		/// Starts from the fourth node value read at this step and adds each listed gutter's link
		/// value for the same step. For example, 2.0 plus gutters at 0.5 and 1.0 gives 3.5.
		/// </summary>
		private double GetFullCaptureOneNodeSurfaceInflowAtTime(int cbID, int scenarioID, Syrofen.Calculations.SWMMResultReader.SWMMResultReader reader, int timeStep, List<int> inflowGutters) {
			int nodeIdx = this.SWMMResultDataConnection.NodeIndex(cbID, scenarioID);
			float qOut, depth, volume, capturedInflow, froude, inflow;
			float[] pollut;
			reader.DynamicResults.NodeResult.GetValues(nodeIdx, timeStep, out qOut, out depth, out volume, out capturedInflow, out froude, out inflow, out pollut);

			double flow = capturedInflow;

			foreach (int linkID in inflowGutters) {
				flow += this.GetGutterFlowAtTime(linkID, scenarioID, timeStep, reader);
			}

			return flow;
		}

		/// <summary>
		/// Same positional read as GetDynamicTwoNodeLinkFlow: the second value of
		/// LinkResult.GetValues is returned.
		/// </summary>
		private double GetGutterFlowAtTime(int gutterLinkID, int scenarioID, int timeStep, Syrofen.Calculations.SWMMResultReader.SWMMResultReader reader) {
			float spdPrmVariable, onestkvar, done, tmtxTravl, tdelCorr, dpthfrst;
			float[] viQpolVariable;

			int linkIndex = this.SWMMResultDataConnection.LinkIndex(gutterLinkID, scenarioID);
			reader.DynamicResults.LinkResult.GetValues(linkIndex, timeStep, out spdPrmVariable, out onestkvar, out done, out tmtxTravl, out tdelCorr, out dpthfrst, out viQpolVariable);
			return onestkvar;
		}

		/// <summary>
		/// Reads the node's surface inflow and capture efficiency for this step from the secondary
		/// output reader and combines them in ComputeSurfaceInflow.
		/// </summary>
		private double GetOneNodeSurfaceInflow(int cbID, Syrofen.Calculations.SWMMResultReader.SWMMResultReader reader, int scenarioID, int timeStep) {
			var outFileReader = this.SWMMResultDataConnection.SWOutputReader(scenarioID);
			int nodeIndex = this.SWMMResultDataConnection.NodeIndex(cbID, scenarioID);
			float potentialSurfaceInflow = outFileReader.DynamicResults.GetNodeValueAtTime(timeStep, nodeIndex, Syrofen.Calculations.SWMMResultReader.SW2Results.SW2NodeResults.InflowFromSurface);
			float eff = outFileReader.DynamicResults.GetNodeValueAtTime(timeStep, nodeIndex, Syrofen.Calculations.SWMMResultReader.SW2Results.SW2NodeResults.CaptureEfficiency);
			return this.ComputeSurfaceInflow(eff, potentialSurfaceInflow);
		}

		/// <summary>
		/// Divides the inflow by the efficiency: 1.5 at efficiency 0.75 gives 2.0. Zero efficiency
		/// returns 0 instead of dividing by zero.
		/// </summary>
		private double ComputeSurfaceInflow(double eff, double capturedFlow) {
			if (eff == 0) {
				return 0;
			}
			return capturedFlow / eff;
		}

		protected override double[] TwoNodeGetValuesOverTime(int cbID, int scenarioID, string fieldTypeName, Syrofen.Calculations.SWMMResultReader.SWMMResultReader reader) {
			if (fieldTypeName == "SurfaceInflowNodeResult_TotalSurfaceInflow") {
				return this.GetTwoNodeSurfaceInflowOverTime(cbID, reader, scenarioID);
			}
			else {
				return NaNDoubleArray(scenarioID);
			}
		}

		/// <summary>
		/// The dynamic-wave branch also needs an element code, so a dynamic-wave catch basin
		/// without one takes the node-inflow branch. The summed series follows the conveyance
		/// length, so the second series must be at least as long.
		/// </summary>
		private double[] GetTwoNodeSurfaceInflowOverTime(int cbID, Syrofen.Calculations.SWMMResultReader.SWMMResultReader reader, int scenarioID) {
			int designSurfaceNodeID, connLinkID;
			GetElementIDsFromCatchBasinID(cbID, out designSurfaceNodeID, out connLinkID);

			if (GetCurrentRoutingMethod(scenarioID) == CivilStormDynamicEngine_SwmmRoutingMethodEnum.DynamicWaveType && this.SWMMResultDataConnection.HasElementCode(cbID, scenarioID)) {
				int conveyanceLink = this.SWMMResultDataConnection.LinkIndex(cbID, scenarioID);
				var conveyanceInflow = reader.DynamicResults.LinkResult.GetFlowOverTime(conveyanceLink);

				// The element-code value goes through LinkIndex, so the coded element is read as a
				// link here.
				int outfallNodeIndex = this.SWMMResultDataConnection.LinkIndex(this.SWMMResultDataConnection.ElementCode(cbID, scenarioID), scenarioID);
				var outfallInflow = reader.DynamicResults.LinkResult.GetFlowOverTime(outfallNodeIndex);

				double[] gutterPlusOutfallFlow = new double[conveyanceInflow.Length];
				for (int i = 0; i < gutterPlusOutfallFlow.Length; i++) {
					gutterPlusOutfallFlow[i] = conveyanceInflow[i] + outfallInflow[i];
				}
				return gutterPlusOutfallFlow;
			}
			else {
				// Here the connecting element ID goes through NodeIndex, while the single-step
				// path passes it to GetTotalInflow.
				int nodeIdx = this.SWMMResultDataConnection.NodeIndex(connLinkID, scenarioID);
				float[] flows = reader.DynamicResults.NodeResult.GetInflowOverTime(nodeIdx);
				return FloatArrayToDoubleArray(flows);
			}
		}

		protected override double[] OneNodeGetValuesOverTime(int elementID, int scenarioID, string fieldTypeName, Syrofen.Calculations.SWMMResultReader.SWMMResultReader reader) {
			if (fieldTypeName == "SurfaceInflowNodeResult_TotalSurfaceInflow") {
				List<int> inflowGutters = this.SWMMResultDataConnection.GuttersThatEmptyInFullCaptureInlets(elementID, scenarioID);
				if (inflowGutters.Count > 0) {
					return this.GetOneNodeFullCaptureSurfaceInflowOverTime(elementID, reader, scenarioID, inflowGutters);
				}

				return this.GetOneNodeSurfaceInflowOverTime(elementID, reader, scenarioID);
			}
			else {
				return NaNDoubleArray(scenarioID);
			}
		}

		/// <summary>
		/// Per-step sum of the node's captured-inflow series and every gutter's flow series. Length
		/// follows the captured-inflow array, and each gutter series must be at least that long.
		/// </summary>
		private double[] GetOneNodeFullCaptureSurfaceInflowOverTime(int cbID, Syrofen.Calculations.SWMMResultReader.SWMMResultReader reader, int scenarioID, List<int> gutterIDs) {
			int nodeIdx = this.SWMMResultDataConnection.NodeIndex(cbID, scenarioID);
			float[] capturedInflow = reader.DynamicResults.NodeResult.GetValueOverTime(nodeIdx, 3);

			// Each gutter series is loaded once before the summing loop, so no link is reread per
			// step.
			var gutterInflows = new List<float[]>(gutterIDs.Count);
			for (int i = 0; i < gutterIDs.Count; i++) {
				int gutterIndex = this.SWMMResultDataConnection.LinkIndex(gutterIDs[i], scenarioID);
				gutterInflows.Add(reader.DynamicResults.LinkResult.GetFlowOverTime(gutterIndex));
			}

			double[] flowOverTimeWithGutters = new double[capturedInflow.Length];
			for (int i = 0; i < capturedInflow.Length; i++) {
				double combinedFlow = capturedInflow[i];
				foreach (float[] currentGutterFlow in gutterInflows) {
					combinedFlow += currentGutterFlow[i];
				}
				flowOverTimeWithGutters[i] = combinedFlow;
			}

			return flowOverTimeWithGutters;
		}

		/// <summary>
		/// Applies ComputeSurfaceInflow step by step, so a zero-efficiency step becomes 0. The
		/// efficiency series must be at least as long as the surface-inflow series.
		/// </summary>
		private double[] GetOneNodeSurfaceInflowOverTime(int cbID, Syrofen.Calculations.SWMMResultReader.SWMMResultReader reader, int scenarioID) {
			var outFileReader = this.SWMMResultDataConnection.SWOutputReader(scenarioID);
			int nodeIndex = this.SWMMResultDataConnection.NodeIndex(cbID, scenarioID);
			float[] potentialSurfaceInflow = outFileReader.DynamicResults.GetNodeValuesOverTime(nodeIndex, Syrofen.Calculations.SWMMResultReader.SW2Results.SW2NodeResults.InflowFromSurface);
			float[] eff = outFileReader.DynamicResults.GetNodeValuesOverTime(nodeIndex, Syrofen.Calculations.SWMMResultReader.SW2Results.SW2NodeResults.CaptureEfficiency);
			double[] values = new double[potentialSurfaceInflow.Length];
			for (int i = 0; i < values.Length; i++) {
				values[i] = this.ComputeSurfaceInflow(eff[i], potentialSurfaceInflow[i]);
			}

			return values;
		}
		#endregion
	}
}
