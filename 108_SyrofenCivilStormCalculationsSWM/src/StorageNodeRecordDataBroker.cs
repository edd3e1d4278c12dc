/*
 * Serves storage-node results for one element in one scenario, either at a single time step
 * (GetValue) or as a whole series (GetValuesOverTime), and picks the quantity by field-type name.
 * Volume and flooding are read straight from the SWMM node results at the node's mapped index. The
 * 2D velocity fields are built from the results of four connected links, fetched through the
 * BoundingVelocityResults and BasicFlowResults brokers on the same connection. Both entry points
 * return NaN, or a NaN series, when the scenario's reader is closed or the node is unmapped. The
 * ever-flooded flag is computed once per node and then served from the connection's statistics
 * cache.
 */
namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain {
	using System;
	using System.Diagnostics;
	using Syrofen.Calculations.SWMMResultReader;
	using Syrofen.Domain;
	using Syrofen.Domain.ModelingObjects;
	using Syrofen.Support.Library;
	using Syrofen.Support.Support;

	/// <summary>
	/// The constructor registers this broker under "StorageNodeResults", the prefix of every field
	/// name it handles.
	/// </summary>
	public sealed class StorageNodeRecordDataBroker : SWMMResultRecordDataBrokerBase {

		/// <summary>
		/// Reads every node quantity for the step up front, even for fields that ignore them, but
		/// only volume and flood volume from that read are used. The boxed result is a double, bool
		/// or float depending on the field, so callers must not assume one type.
		/// </summary>
		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep) {
			var reader = this.SWMMResultDataConnection.OutputReader(scenarioID);
			// These checks must come before NodeIndex, which is only asked for mapped nodes.
			if (!reader.IsOpen() || !this.SWMMResultDataConnection.IsMappedNode(elementID, scenarioID)) {
				return Double.NaN;
			}

			int idx = this.SWMMResultDataConnection.NodeIndex(elementID, scenarioID);
			float qOut, depth, volume, lossRate, froude, floodVolume;
			float[] pollut;
			reader.DynamicResults.NodeResult.GetValues(idx, timeStep, out qOut, out depth, out volume, out lossRate, out froude, out floodVolume, out pollut);

			// The components start at 0 and are filled through ref only by the velocity cases that
			// return them.
			double velocity_x = 0;
			double velocity_y = 0;
			switch (fieldTypeName) {
				// Flooding depth and freeboard have no data source here, so both always report
				// NaN.
				case "StorageNodeResults_StorageNodeFloodingDepth":
				case "StorageNodeResults_StorageNodeFreeboardHeight":
					return Double.NaN;
				case "StorageNodeResults_DistFromInflow":
					return ComputeDistanceInFeetFromInflow(elementID, scenarioID);
				case "StorageNodeResults_Velocity2DMagnitude":
					// Magnitude of the raw west-out and north-out velocities; the Avg variants
					// below pass true so that each axis is weighted by flow first.
					return GetScalarVelocityAtTime(elementID, scenarioID, timeStep, false, ref velocity_x, ref velocity_y);
				case "StorageNodeResults_Velocity2DX":
					GetScalarVelocityAtTime(elementID, scenarioID, timeStep, false, ref velocity_x, ref velocity_y);
					return velocity_x;
				case "StorageNodeResults_Velocity2DY":
					GetScalarVelocityAtTime(elementID, scenarioID, timeStep, false, ref velocity_x, ref velocity_y);
					return velocity_y;
				case "StorageNodeResults_Velocity2DMagnitudeMax":
					// The Max fields recompute the full series on every call, which reads all time
					// steps of eight link series.
					return GetMaxScalarVelocity(elementID, scenarioID, false);
				case "StorageNodeResults_Velocity2DMagnitudeAvg":
					return GetScalarVelocityAtTime(elementID, scenarioID, timeStep, true, ref velocity_x, ref velocity_y);
				case "StorageNodeResults_Velocity2DMagnitudeAvgMax":
					return GetMaxScalarVelocity(elementID, scenarioID, true);
				case "StorageNodeResults_Velocity2DXAvg":
					GetScalarVelocityAtTime(elementID, scenarioID, timeStep, true, ref velocity_x, ref velocity_y);
					return velocity_x;
				case "StorageNodeResults_Velocity2DYAvg":
					GetScalarVelocityAtTime(elementID, scenarioID, timeStep, true, ref velocity_x, ref velocity_y);
					return velocity_y;
				case "StorageNodeResults_HasThreeInfluxes":
					return Compute_HasThreeFluxesFlag(elementID, scenarioID, timeStep);
				case "StorageNodeResults_StorageNodeIsFlooded":
					// Any nonzero flood volume counts as flooded, by the IsFlooding test.
					return IsFlooding(floodVolume);
				case "StorageNodeResults_StorageNodeVolume":
					// Returned as the float read from the file, without conversion to double.
					return volume;
				case "StorageNodeResults_StorageNodeIsFloodedEver":
					// The first request for a node scans its whole flooding series and caches the
					// answer; later requests for the same scenario and element read the cache and
					// skip the reader.
					if (this.SWMMResultDataConnection.HasNodeStatisticsCached(scenarioID, elementID, SWMMCachedDataTypes.EverFlooded)) {
						var nodeStats = this.SWMMResultDataConnection.GetCachedNodeStatistics(scenarioID);
						return nodeStats.GetCachedIsEverFlooded(elementID);
					}

					bool isFloodingEver = GetIsFloodingEver(reader.DynamicResults.NodeResult, idx);
					this.SWMMResultDataConnection.CacheEverFloodedNodeStatistics(scenarioID, elementID, isFloodingEver);
					return isFloodingEver;
				default:
					// An unknown field name halts a debug build at Debug.Fail; release builds fall
					// through to NaN.
					Debug.Fail("Invalid field type name: <<{0}>>.".FormatString(fieldTypeName));
					return Double.NaN;
			}
		}

		/// <summary>
		/// Exact comparison with zero: any nonzero value, negatives included, counts as flooding,
		/// and so does NaN, because NaN != 0 is true.
		/// </summary>
		private bool IsFlooding(float flooding) {
			return flooding != 0;
		}

		/// <summary>
		/// Finds the scenario's calculation-options ID for the engine key and asks
		/// SimulationDurationLibrary for the output increment stored under that options record.
		/// </summary>
		private double GetOutputIncrement(int scenarioID) {
			IScenario scenario = base.ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID) as IScenario;
			int simulationDurationOptionsID = scenario.CalculationOptionsID("IxsalioProductEngine");

			ICalculationOptionsManager optionsMgr = base.ResultDataConnection.DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
			return Syrofen.Calculations.StormSewer.Library.SimulationDurationLibrary.GetOutputIncrement(optionsMgr, simulationDurationOptionsID);
		}

		/// <summary>
		/// Returns only the maximum from the full series computation. It is -1 when the node lacks
		/// the four connected links, and a NaN step never wins because comparisons with NaN are
		/// false.
		/// </summary>
		private double GetMaxScalarVelocity(int nodeID, int scenarioID, bool isAveraging) {
			double maxVel = Double.NaN;
			double[] vel_Xs, vel_Ys;
			GetScalarVelocityOverTime(nodeID, scenarioID, isAveraging, out maxVel, out vel_Xs, out vel_Ys);
			return maxVel;
		}

		/// <summary>
		/// Builds a per-step speed series aligned with the link series. Index 0 stays NaN because
		/// the loop starts at 1, and maxVel stays -1 if no step is computed or every step is NaN.
		/// The series length follows westVel_Outs, so the other seven link arrays must be at least
		/// as long.
		/// </summary>
		private double[] GetScalarVelocityOverTime(int nodeID, int scenarioID, bool isAveraging, out double maxVel, out double[] vel_Xs, out double[] vel_Ys) {
			int westLinkID, northLinkID, eastLinkID, southLinkID;
			maxVel = -1;
			// All three outputs start as NaN arrays sized for the scenario, and that is what the
			// caller gets when the node has no qualifying links.
			double[] vel = NaNDoubleArray(scenarioID);
			vel_Xs = NaNDoubleArray(scenarioID);
			vel_Ys = NaNDoubleArray(scenarioID);

			if (!GetConnectedLinkIDs(nodeID, scenarioID, out westLinkID, out northLinkID, out eastLinkID, out southLinkID)) {
				return vel;
			}

			var velRecordBroker = this.SWMMResultDataConnection.ResultRecordDataBroker("BoundingVelocityResults");
			var westVel_Outs = (double[]) velRecordBroker.GetValuesOverTime(westLinkID, scenarioID, "BoundingVelocityResults_VelocityOut");
			var northVel_Outs = (double[]) velRecordBroker.GetValuesOverTime(northLinkID, scenarioID, "BoundingVelocityResults_VelocityOut");
			var eastVel_Ins = (double[]) velRecordBroker.GetValuesOverTime(eastLinkID, scenarioID, "BoundingVelocityResults_VelocityIn");
			var southVel_Ins = (double[]) velRecordBroker.GetValuesOverTime(southLinkID, scenarioID, "BoundingVelocityResults_VelocityIn");

			var flowRecordBroker = this.SWMMResultDataConnection.ResultRecordDataBroker("BasicFlowResults");
			var westFlows = (double[]) flowRecordBroker.GetValuesOverTime(westLinkID, scenarioID, "BasicFlowResults_Flow");
			var northFlows = (double[]) flowRecordBroker.GetValuesOverTime(northLinkID, scenarioID, "BasicFlowResults_Flow");
			var eastFlows = (double[]) flowRecordBroker.GetValuesOverTime(eastLinkID, scenarioID, "BasicFlowResults_Flow");
			var southFlows = (double[]) flowRecordBroker.GetValuesOverTime(southLinkID, scenarioID, "BasicFlowResults_Flow");

			for (int timeLine = 1; timeLine < westVel_Outs.Length; timeLine++) {
				vel[timeLine] = ComputeScalarVelocity(isAveraging, westVel_Outs[timeLine], northVel_Outs[timeLine], eastVel_Ins[timeLine], southVel_Ins[timeLine], westFlows[timeLine], northFlows[timeLine], eastFlows[timeLine], southFlows[timeLine]);
				if (maxVel < vel[timeLine]) {
					maxVel = vel[timeLine];
				}
			}

			// vel_Xs and vel_Ys become the west and north velocity arrays themselves. In the
			// non-averaged case element 0 therefore keeps the link value rather than NaN, and the
			// averaging loop below writes into those same arrays.
			vel_Xs = westVel_Outs;
			vel_Ys = northVel_Outs;
			if (isAveraging) {
				// Averaged components use the same flow weighting as the speed and again leave
				// index 0 untouched.
				for (int timeLine = 1; timeLine < westVel_Outs.Length; timeLine++) {
					double x;
					double y;
					ComputeAverageComponentVelocities(out x, out y, westVel_Outs[timeLine], northVel_Outs[timeLine], eastVel_Ins[timeLine], southVel_Ins[timeLine], westFlows[timeLine], northFlows[timeLine], eastFlows[timeLine], southFlows[timeLine]);
					vel_Xs[timeLine] = x;
					vel_Ys[timeLine] = y;
				}
			}

			return vel;
		}

		/// <summary>
		/// True when the first pair of IDs, or the second pair, carry flows of opposite sign at
		/// this step, with zero counted as positive: flows -2 and 3 give true, 0 and 5 give false.
		/// The locals are named east, north, west, south in the order GetConnectedLinkIDs fills
		/// them, so eastFlow and northFlow are the first pair. Without the four links the result is
		/// false.
		/// </summary>
		private bool Compute_HasThreeFluxesFlag(int nodeID, int scenarioID, int timeStep) {
			int eastLinkID, northLinkID, westLinkID, southLinkID;
			if (!GetConnectedLinkIDs(nodeID, scenarioID, out eastLinkID, out northLinkID, out westLinkID, out southLinkID)) {
				return false;
			}

			IResultRecordDataBroker flowBroker = this.SWMMResultDataConnection.ResultRecordDataBroker("BasicFlowResults");
			var eastFlow = (double) flowBroker.GetValue(eastLinkID, scenarioID, "BasicFlowResults_Flow", timeStep);
			var northFlow = (double) flowBroker.GetValue(northLinkID, scenarioID, "BasicFlowResults_Flow", timeStep);
			var westFlow = (double) flowBroker.GetValue(westLinkID, scenarioID, "BasicFlowResults_Flow", timeStep);
			var southFlow = (double) flowBroker.GetValue(southLinkID, scenarioID, "BasicFlowResults_Flow", timeStep);

			if ((eastFlow < 0 && northFlow >= 0) || (eastFlow >= 0 && northFlow < 0)) {
				return true;
			}
			else if ((westFlow < 0 && southFlow >= 0) || (westFlow >= 0 && southFlow < 0)) {
				return true;
			}

			return false;
		}

		/// <summary>
		/// Single-step form of GetScalarVelocityOverTime. It returns NaN and leaves the ref
		/// components unchanged when the node lacks the link pattern. Otherwise it sets them to the
		/// raw west-out and north-out velocities, or to their flow-weighted averages when
		/// isAveraging, and returns the magnitude.
		/// </summary>
		private double GetScalarVelocityAtTime(int nodeID, int scenarioID, int timeStep, bool isAveraging, ref double velocity_x, ref double velocity_y) {
			int westLinkID, northLinkID, eastLinkID, southLinkID;
			if (!GetConnectedLinkIDs(nodeID, scenarioID, out westLinkID, out northLinkID, out eastLinkID, out southLinkID)) {
				return Double.NaN;
			}

			IResultRecordDataBroker velocityBroker = this.SWMMResultDataConnection.ResultRecordDataBroker("BoundingVelocityResults");
			var westVel_Out = (double) velocityBroker.GetValue(westLinkID, scenarioID, "BoundingVelocityResults_VelocityOut", timeStep);
			var northVel_Out = (double) velocityBroker.GetValue(northLinkID, scenarioID, "BoundingVelocityResults_VelocityOut", timeStep);
			var eastVel_In = (double) velocityBroker.GetValue(eastLinkID, scenarioID, "BoundingVelocityResults_VelocityIn", timeStep);
			var southVel_In = (double) velocityBroker.GetValue(southLinkID, scenarioID, "BoundingVelocityResults_VelocityIn", timeStep);

			IResultRecordDataBroker flowBroker = this.SWMMResultDataConnection.ResultRecordDataBroker("BasicFlowResults");
			var westFlow = (double) flowBroker.GetValue(westLinkID, scenarioID, "BasicFlowResults_Flow", timeStep);
			var northFlow = (double) flowBroker.GetValue(northLinkID, scenarioID, "BasicFlowResults_Flow", timeStep);
			var eastFlow = (double) flowBroker.GetValue(eastLinkID, scenarioID, "BasicFlowResults_Flow", timeStep);
			var southFlow = (double) flowBroker.GetValue(southLinkID, scenarioID, "BasicFlowResults_Flow", timeStep);

			velocity_y = northVel_Out;
			velocity_x = westVel_Out;

			if (isAveraging) {
				ComputeAverageComponentVelocities(out velocity_x, out velocity_y, westVel_Out, northVel_Out, eastVel_In, southVel_In, westFlow, northFlow, eastFlow, southFlow);
			}

			return ComputeScalarVelocity(isAveraging, westVel_Out, northVel_Out, eastVel_In, southVel_In, westFlow, northFlow, eastFlow, southFlow);
		}

		/// <summary>
		/// Yields four IDs only when both lookups return exactly two links: the first two go to
		/// west and north, the next two to east and south. On an unmapped node or any other count,
		/// all four stay 0 and the result is false, and every caller then bails out before querying
		/// link results.
		/// </summary>
		private bool GetConnectedLinkIDs(int nodeID, int scenarioID, out int westLinkID, out int northLinkID, out int eastLinkID, out int southLinkID) {
			westLinkID = northLinkID = eastLinkID = southLinkID = 0;

			if (!this.SWMMResultDataConnection.IsMappedNode(nodeID, scenarioID)) {
				return false;
			}

			HmIDCollection incomingLinkIDs = ((IDomainDataSetSearch) base.ResultDataConnection.DomainDataSet).GetIncomingLinkIDsToNode(nodeID);
			HmIDCollection outgoingLinkIDs = ((IDomainDataSetSearch) base.ResultDataConnection.DomainDataSet).GetIncomingLinkIDsToNode(nodeID);

			// The check fails when either count differs from 2, so only collections of exactly two
			// links reach the indexing below.
			if (incomingLinkIDs.Count != 2 || outgoingLinkIDs.Count != 2) {
				return false;
			}

			westLinkID = incomingLinkIDs[0];
			northLinkID = incomingLinkIDs[1];
			eastLinkID = outgoingLinkIDs[0];
			southLinkID = outgoingLinkIDs[1];
			return true;
		}

		/// <summary>
		/// Each axis mixes its two velocities by flow: a link's weight is its absolute flow over
		/// the absolute total of its pair. For west flow 3 and east flow -1 the total is 4, so
		/// vel_x = 0.75·westVelocityOut + 0.25·eastVelocityIn. A zero flow gets weight 0 directly,
		/// which keeps a pair whose flows are both zero from dividing 0 by 0.
		/// </summary>
		private void ComputeAverageComponentVelocities(out double vel_x_avg, out double vel_y_avg, double westVelocityOut, double northVelocityOut, double eastVelocityIn, double southVelocityIn, double westFlowIn, double northFlowIn, double eastFlowOut, double southFlowOut) {
			double northSideTotalFlow = Math.Abs(northFlowIn) + Math.Abs(southFlowOut);
			double westSideTotalFlow = Math.Abs(westFlowIn) + Math.Abs(eastFlowOut);
			double westFlowRatio = westFlowIn == 0 ? 0 : Math.Abs(westFlowIn) / westSideTotalFlow;
			double northFlowRatio = northFlowIn == 0 ? 0 : Math.Abs(northFlowIn) / northSideTotalFlow;
			double eastFlowRatio = eastFlowOut == 0 ? 0 : Math.Abs(eastFlowOut) / westSideTotalFlow;
			double southFlowRatio = southFlowOut == 0 ? 0 : Math.Abs(southFlowOut) / northSideTotalFlow;
			vel_y_avg = northFlowRatio * northVelocityOut + southFlowRatio * southVelocityIn;
			vel_x_avg = westFlowRatio * westVelocityOut + eastFlowRatio * eastVelocityIn;
		}

		/// <summary>
		/// Euclidean magnitude of the two components, so x 3 and y 4 give 5. Without averaging, the
		/// components are just the west-out and north-out velocities and the east and south values
		/// are ignored.
		/// </summary>
		private double ComputeScalarVelocity(bool isAveraging, double westVelocityOut, double northVelocityOut, double eastVelocityIn, double southVelocityIn, double westFlowIn, double northFlowIn, double eastFlowOut, double southFlowOut) {
			double vel_y = northVelocityOut;
			double vel_x = westVelocityOut;

			if (isAveraging) {
				ComputeAverageComponentVelocities(out vel_x, out vel_y, westVelocityOut, northVelocityOut, eastVelocityIn, southVelocityIn, westFlowIn, northFlowIn, eastFlowOut, southFlowOut);
			}
			double mag = Math.Sqrt(vel_x * vel_x + vel_y * vel_y);
			return mag;
		}

		/// <summary>
		/// Series form of GetValue. Unlike GetValue, an unknown field name throws
		/// IndexOutOfRangeException instead of giving NaN, and the element type varies: double for
		/// most fields, bool for the flooded flag.
		/// </summary>
		public override System.Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName) {
			var reader = this.SWMMResultDataConnection.OutputReader(scenarioID);
			if (!reader.IsOpen() || !this.SWMMResultDataConnection.IsMappedNode(elementID, scenarioID)) {
				return NaNDoubleArray(scenarioID);
			}

			int idx = this.SWMMResultDataConnection.NodeIndex(elementID, scenarioID);

			float[] values = null;
			double[] maxs = null;
			switch (fieldTypeName) {
				case "StorageNodeResults_StorageNodeVolume":
					// Volume is the only float series here; it is converted to doubles after the
					// switch.
					values = reader.DynamicResults.NodeResult.GetVolumeOverTime(idx);
					break;
				case "StorageNodeResults_Velocity2DMagnitude":
					double maxVel;
					double[] vel_x;
					double[] vel_y;
					return GetScalarVelocityOverTime(elementID, scenarioID, false, out maxVel, out vel_x, out vel_y);
				case "StorageNodeResults_Velocity2DX":
					GetScalarVelocityOverTime(elementID, scenarioID, false, out maxVel, out vel_x, out vel_y);
					return vel_x;
				case "StorageNodeResults_Velocity2DY":
					GetScalarVelocityOverTime(elementID, scenarioID, false, out maxVel, out vel_x, out vel_y);
					return vel_y;
				case "StorageNodeResults_Velocity2DMagnitudeAvg":
					return GetScalarVelocityOverTime(elementID, scenarioID, true, out maxVel, out vel_x, out vel_y);
				case "StorageNodeResults_Velocity2DXAvg":
					GetScalarVelocityOverTime(elementID, scenarioID, true, out maxVel, out vel_x, out vel_y);
					return vel_x;
				case "StorageNodeResults_Velocity2DYAvg":
					GetScalarVelocityOverTime(elementID, scenarioID, true, out maxVel, out vel_x, out vel_y);
					return vel_y;
				case "StorageNodeResults_StorageNodeFloodingDepth":
				case "StorageNodeResults_StorageNodeFreeboardHeight":
					// Depth and freeboard give an all-NaN series; setting maxs also skips the
					// float conversion after the switch.
					maxs = NaNDoubleArray(scenarioID);
					break;
				case "StorageNodeResults_StorageNodeIsFlooded":
					return GetIsFloodingOverTime(reader.DynamicResults.NodeResult, idx);
				default:
					throw new IndexOutOfRangeException();
			}

			// Only the volume case reaches here with maxs still null.
			if (maxs == null) {
				maxs = ArrayLibrary.ToDoubleArray(values);
			}
			return maxs;
		}

		public StorageNodeRecordDataBroker(SWMMResultDataConnection resultDataConnection) : base(resultDataConnection, "StorageNodeResults") { }

		/// <summary>
		/// Straight-line planar distance between the node's geometry point and a fixed coordinate
		/// pair, in the geometry's own units; offsets of 30 and 40 give 50.
		/// </summary>
		private double ComputeDistanceInFeetFromInflow(int nodeID, int scenarioID) {
			var geoField = (IGeometryField) this.SWMMResultDataConnection.DomainDataSet.DomainElementManager(this.SWMMResultDataConnection.DomainDataSet.DomainElementTypeID(nodeID)).DomainElementField("HMIGeometry", "HmiDataSetGeometry");
			var inFallPoint = new GeometryPoint(763369.42, 2724163.39);
			var currNodePos = (GeometryPoint) geoField.GetValue(nodeID);
			return Math.Sqrt(Math.Pow(currNodePos.X - inFallPoint.X, 2) + Math.Pow(currNodePos.Y - inFallPoint.Y, 2));
		}

		private float[] GetFloodingOverTime(NodeResultFacade nodeResults, int elementIndex) {
			return nodeResults.GetFloodingOverTime(elementIndex);
		}

		/// <summary>
		/// One flag per stored flooding value, using the same nonzero test as single-step queries.
		/// </summary>
		private bool[] GetIsFloodingOverTime(NodeResultFacade nodeResults, int elementIndex) {
			var floodings = GetFloodingOverTime(nodeResults, elementIndex);
			var isFloodings = new bool[floodings.Length];
			for (int i = 0; i < floodings.Length; i++) {
				isFloodings[i] = IsFlooding(floodings[i]);
			}
			return isFloodings;
		}

		/// <summary>
		/// Stops at the first nonzero flooding value; an empty series yields false.
		/// </summary>
		private bool GetIsFloodingEver(NodeResultFacade nodeResults, int elementIndex) {
			var floodings = GetFloodingOverTime(nodeResults, elementIndex);
			for (int i = 0; i < floodings.Length; i++) {
				if (IsFlooding(floodings[i])) {
					return true;
				}
			}

			return false;
		}
	}
}
