/*
 * Builds composite head, flow and efficiency curves for the selected pump combinations of a
 * station. Each combination is keyed as in the dictionary passed to the constructor. Compute first
 * finds a shared head range for a combination's pumps. It then computes each pump's curve and
 * efficiency over that range and adds them point by point in ComputeImpl. WriteResults stores the
 * sums as graph fields under the combination key and updates the running maximum flow.
 * SelectedCombinations must be set before Compute, and NumberOfPoints must be changed before it if
 * the default is not wanted.
 */
namespace Syrofen.Water.Forms.EditorModel.Components.Curves.PumpDefinitions
{
	using System;
	using System.Collections;
	using System.Collections.Generic;

	using Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions;
	using Syrofen.Support.Support;
	using Syrofen.Support.Units;
	using Syrofen.Water.Forms.EditorModel.Components.Curves;

	/// <summary>
	/// Calculates the composed curves for a combination of pumps
	/// </summary>
	public class CombinationPumpStationCurve
	{
		private IDictionary<int, PumpDefinitionFlowGraphField> m_fieldDischargeMap =
			new Dictionary<int, PumpDefinitionFlowGraphField>();

		private IDictionary<int, PumpDefinitionHeadGraphField> m_fieldHeadMap =
			new Dictionary<int, PumpDefinitionHeadGraphField>();

		private IDictionary<int, EfficiencyGraphField> m_fieldEfficiencyMap = new Dictionary<int, EfficiencyGraphField>();

		private IDictionary<int, EfficiencyGraphField> m_fieldWireToWaterEfficiencyMap = new Dictionary<int, EfficiencyGraphField>();
		/// <summary>
		/// The curves hold NumberOfPoints + 1 points, so the default gives 201.
		/// </summary>
		private int m_numberOfPoints = 200;
		private readonly IDictionary<int, IList<CombinationPumpParameters>> m_pumpCombinationParameters;
		private CombinationPumpSystemHeadCurveGraphModel m_systemHeadCurveGraphModel;
		/// <summary>
		/// Holds the combination keys Compute works on; every key not listed is skipped.
		/// </summary>
		private int[] m_selectedCombinations;
		/// <summary>
		/// Raised by WriteResults and never lowered, so it holds the largest flow over all
		/// combinations computed so far.
		/// </summary>
		private double m_maximumFlowInGPM;

		public CombinationPumpStationCurve(IDictionary<int, IList<CombinationPumpParameters>> pumpParameters)
		{
			m_pumpCombinationParameters = pumpParameters;
			
		}

		/// <summary>
		/// Returns false with a localized message when there are no combinations or when a
		/// combination's head and flow range cannot be computed. An exception there stops the whole
		/// run, so combinations computed before it keep their stored results.
		/// </summary>
		public bool Compute(bool invert, out string errorMessage)
		{
			errorMessage = null;
			if(PumpCombinationParameters.Count == 0)
			{
				errorMessage = TextManager.Current[ "warning.pumpstationhasnopumps" ];
				return false;
			}

			foreach (var currentCombination in PumpCombinationParameters) {
				if (Array.IndexOf(SelectedCombinations, currentCombination.Key) < 0) {
					continue;
				}

				IList<CombinationPumpParameters> combination = currentCombination.Value;
				double minHead, maxHead, maxFlow, minFlow;
				try {
					// Every pump of the combination is then computed over this one head range, so
					// point i of each pump refers to the same head and the flows can be added.
					GetPumpCombinationHeadFlowRange(combination, out minHead, out maxHead, out minFlow, out maxFlow);

				} catch
				{
					errorMessage = TextManager.Current[ "error.pumpdefinitionerror" ];
					return false;
				}
				
				double[] accumulatedHeads = new double[NumberOfPoints + 1];
				double[] accumulatedFlows = new double[NumberOfPoints + 1];
				double[] accumulatedEfficiencyFlows = new double[NumberOfPoints + 1];
				double[] accumulatedWireToWaterEfficiencyFlows = new double[NumberOfPoints + 1];
				bool isConstantEfficiencyCompund = true;
				// This list is shared by all pumps of the combination, so a point dropped for one
				// pump also gets no efficiency contribution from the pumps after it.
				IList<int> efficiencyPointsTruncated = new List<int>();
				for (int currentCurveIndex = 0; currentCurveIndex < combination.Count; currentCurveIndex++) {
					CombinationPumpParameters currentCurveParameters = combination[currentCurveIndex];
					double[] relativeSF = new double[NumberOfPoints + 1];

					for (int pointIndex = 0; pointIndex <= NumberOfPoints; pointIndex++) {
						// Every point uses the same speed factor, the one of this pump.
						relativeSF[pointIndex] = currentCurveParameters.RelativeSpeedFactor;
					}
					currentCurveParameters.PumpDefinitionCalculator.Compute(currentCurveParameters.PumpDefinitionId, invert, minHead, maxHead, null);
					double[] flowPoints = currentCurveParameters.GetFlowPoints();
					// we need to compute the efficiency on the fly. We compute the efficiency for the max flow range
					// for the entire combined curve

					currentCurveParameters.PumpEfficiencyCurveCalculator.NumberOfPoints = NumberOfPoints;
					double flowPump, headPump, minHeadPump, maxHeadPump;
					currentCurveParameters.GetPumpHeadFlowRange(out headPump, out flowPump, out minHeadPump, out maxHeadPump);

					// The values from the third and fourth out positions are passed as the head
					// bounds of the efficiency calculation.
					currentCurveParameters.PumpEfficiencyCurveCalculator.ComputePumpCurveEfficiency(
						currentCurveParameters.PumpDefinitionId, relativeSF, flowPoints, minHeadPump, maxHeadPump);
				
					ComputeImpl(
						ref accumulatedHeads, ref accumulatedFlows, ref accumulatedEfficiencyFlows, ref accumulatedWireToWaterEfficiencyFlows, 
							currentCurveParameters, relativeSF, ref efficiencyPointsTruncated);
					// The combination counts as constant-efficiency only if every one of its pumps
					// uses the constant efficiency calculator.
					isConstantEfficiencyCompund &= (currentCurveParameters.PumpEfficiencyCurveCalculator is EfficiencyCurveConstantCalculator);

				}
				
				WriteResults(currentCombination.Key, accumulatedHeads, accumulatedFlows, accumulatedEfficiencyFlows, accumulatedWireToWaterEfficiencyFlows, isConstantEfficiencyCompund);

			}
			return true;
		}

		/// <summary>
		/// Adds one pump's scaled flow, flow/efficiency and flow/wire-to-water efficiency into the
		/// running arrays. The head is overwritten rather than summed, so the last pump's head
		/// stands. The loop runs over the head field's count, which must not exceed the
		/// NumberOfPoints + 1 array length.
		/// </summary>
		private void ComputeImpl(
			ref double[] heads, ref double[] flows, ref double[] efficiencyFlows, ref double[] wireToWaterEfficiencyFlows,CombinationPumpParameters pumpParameter, double[] relativeSF, ref IList<int> efficiencyPointsTruncated)
		{
			IDictionary headDictionary = pumpParameter.PumpDefinitionCalculator.GetHeadField().GetValues();
			IDictionary flowDictionary = pumpParameter.PumpDefinitionCalculator.GetFlowField().GetValues();

			IDictionary efficiencyDictionary = pumpParameter.PumpEfficiencyCurveCalculator.GetPumpCurveEfficiencyField().GetValues();
			for (int currentIndex = 0; currentIndex < headDictionary.Count; currentIndex++)
			{
				double speedFactor = relativeSF[currentIndex];
				
				// A zero speed factor is treated as full speed, so it neither zeroes the head nor
				// the flow.
				if (speedFactor == 0d)
				{
					speedFactor = 1d;
				}
				
				// Head scales with the square of the speed factor. For example, a factor of 0.9
				// turns 100 into 81.
				heads[currentIndex] = (double) headDictionary[currentIndex]*Math.Pow(speedFactor, 2d);
				// Flow scales with the speed factor and with the number of identical pumps. For
				// example, 10 at factor 0.9 with 2 pumps gives 18.
				double flow = (double)flowDictionary[currentIndex]*speedFactor *pumpParameter.NumberOfPumps;
				// The efficiency field is read one key higher than the head and flow fields.
				double efficiency = (double) efficiencyDictionary[currentIndex + 1];

				// The point is marked as truncated, and both efficiency sums are reset to zero for
				// it, including what earlier pumps had added.
				if (efficiency == 0 || flow == 0) {
					
					efficiencyFlows[currentIndex] = 0d;
					wireToWaterEfficiencyFlows[currentIndex] = 0d;
					efficiencyPointsTruncated.Add(currentIndex);
				}

				// The clamp comes after the zero check, so a negative flow is not truncated and
				// adds zero.
				if (flow < 0d)
				{
					flow = 0d;
				}

				flows[currentIndex] += flow;
				if (!efficiencyPointsTruncated.Contains(currentIndex)) {
					// Summing flow/efficiency lets WriteResults recover a flow-weighted
					// efficiency. For example, pump 1 with flow 10 at 0.5 adds 20 and pump 2 with
					// flow 30 at 0.75 adds 40, so the result is 40/60 ≈ 0.667.
					double efficiencyFlow = flow/efficiency;
					efficiencyFlows[currentIndex] += efficiencyFlow;
					double motorEfficiency = pumpParameter.MotorEfficiencyCurveCalculator.GetEfficiencyForSpeed(speedFactor);
					double wireToWaterEfficiency = efficiency*motorEfficiency;
					if (wireToWaterEfficiency != 0)
					{
						// When the wire-to-water efficiency is zero, the pump-only flow/efficiency
						// value is kept instead.
						efficiencyFlow = flow/wireToWaterEfficiency;
					}

					// At the last point a zero wire-to-water efficiency takes the previous point's
					// running sum instead.
					if (currentIndex == NumberOfPoints && wireToWaterEfficiency == 0) {
						efficiencyFlow = wireToWaterEfficiencyFlows[currentIndex - 1];
					}

					wireToWaterEfficiencyFlows[currentIndex] += efficiencyFlow;
				}
			}
		}

		/// <summary>
		/// Dictionary.Add throws if the key already has fields, so a combination can only be
		/// written once into the same field maps.
		/// </summary>
		private void WriteResults(int key, double[] heads, double[] flows, double[] efficiencyFlows, double[] wireToWaterEfficiencyFlows, bool isConstEfficiency)
		{
			
			FlowFields.Add(key, new PumpDefinitionFlowGraphField(NumberOfPoints));
			HeadFields.Add(key, new PumpDefinitionHeadGraphField(NumberOfPoints));
			EfficiencyFields.Add(key, new EfficiencyGraphField(NumberOfPoints));
			WireToWaterEfficiencyFields.Add(key, new EfficiencyGraphField(NumberOfPoints));
			
			int index = 0;
			// Finds the first point with flow; a curve whose flows are all zero stops at the end
			// of the array.
			for(;index < flows.Length && flows[index] == 0d; index++)
			{
			}
			// Heads before the last leading zero-flow point become NaN, so the head curve starts
			// one point before flow appears. For example, flows [0,0,0,5,...] give index 3,
			// heads[0] and heads[1] become NaN and heads[2] is kept.
			if(index > 0)
			{
				for (int counter = 0; counter < index-1; counter++) {
					heads[counter] = double.NaN;
				}
			}

			double maxGPMFlow = 0d;
			// We assume flows and heads have the same number of items since they're composed curves
			for (int currentIndex = 0; currentIndex < flows.Length; currentIndex++)
			{
				FlowFields[key].SetValue(currentIndex, flows[currentIndex]);
				HeadFields[key].SetValue(currentIndex, heads[currentIndex]);

				// With no efficiency sum the value is NaN, except at point 0 of a curve that is
				// not constant-efficiency, where it is 0.
				double efficiencyValue = (currentIndex == 0 && !isConstEfficiency) ? 0d : double.NaN;
				if (efficiencyFlows[currentIndex] != 0d)
				{
					// Total flow over total flow/efficiency gives the flow-weighted combined
					// efficiency.
					efficiencyValue = flows[currentIndex] / efficiencyFlows[currentIndex];
				}
				EfficiencyFields[key].SetValue(currentIndex, efficiencyValue);

				efficiencyValue = (currentIndex == 0 && !isConstEfficiency) ? 0d : double.NaN;
				if (wireToWaterEfficiencyFlows[currentIndex] != 0)
				{
					efficiencyValue = flows[currentIndex] / wireToWaterEfficiencyFlows[currentIndex];
				}
				WireToWaterEfficiencyFields[key].SetValue(currentIndex, efficiencyValue);

				if (maxGPMFlow < flows[currentIndex])
				{
					maxGPMFlow = flows[currentIndex];
				}
			}
			// The largest flow is taken as CFS and converted to GPM before it is compared with the
			// stored maximum.
			maxGPMFlow = Unit.GPM.ConvertFrom(maxGPMFlow, Unit.CFS);
			if (MaximumFlowInGPM < maxGPMFlow) {
				m_maximumFlowInGPM = maxGPMFlow;
			}
		}

		/// <summary>
		/// Computes each pump over its full curve and combines the ranges. maxHead and maxFlow
		/// become the largest of the pump maxima, minFlow the smallest of the minima, and minHead
		/// the largest of the per-pump minima. For example, heads 10–50 and 20–40 give 20–50. With
		/// an empty list the outputs keep their start values.
		/// </summary>
		public void GetPumpCombinationHeadFlowRange(IList<CombinationPumpParameters> combinationPumpParameters, out double minHead, out double maxHead, out double minFlow, out double maxFlow)
		{
			maxHead = 0;
			minHead = double.MinValue;
			maxFlow = 0;
			minFlow = double.MaxValue;
			foreach (var currentPump in combinationPumpParameters) {
				currentPump.PumpDefinitionCalculator.Compute(currentPump.PumpDefinitionId, false, null);

				double minFlowPump, maxFlowPump, minHeadPump, maxHeadPump;
				currentPump.GetPumpHeadFlowRange(out minHeadPump, out maxHeadPump, out minFlowPump, out maxFlowPump);
				
				if(maxHeadPump > maxHead)
				{
					maxHead = maxHeadPump;
				}
				if (minHeadPump > minHead) {
					minHead = minHeadPump;
				}
				if(maxFlowPump > maxFlow)
				{
					maxFlow = maxFlowPump;
				}
				if(minFlowPump < minFlow)
				{
					minFlow = minFlowPump;
				}
			}
		}

		public int NumberOfPoints
		{
			get { return m_numberOfPoints; }
			set { m_numberOfPoints = value; }
		}

		public IDictionary<int, IList<CombinationPumpParameters>> PumpCombinationParameters
		{
			get { return m_pumpCombinationParameters; }
		}

		public double MaximumFlowInGPM
		{
			get { return m_maximumFlowInGPM; }
		}

		public CombinationPumpSystemHeadCurveGraphModel SystemHeadCurveGraphModel
		{
			get { return m_systemHeadCurveGraphModel; }
			set { m_systemHeadCurveGraphModel = value; }
		}

		public IDictionary<int, PumpDefinitionHeadGraphField> HeadFields
		{
			get { return m_fieldHeadMap; }
			set { m_fieldHeadMap = value; }
		}

		public IDictionary<int, PumpDefinitionFlowGraphField> FlowFields
		{
			get { return m_fieldDischargeMap; }
			set { m_fieldDischargeMap = value; }
		}

		public IDictionary<int, EfficiencyGraphField> EfficiencyFields
		{
			get { return m_fieldEfficiencyMap; }
			set { m_fieldEfficiencyMap = value; }
		}

		public IDictionary<int, EfficiencyGraphField> WireToWaterEfficiencyFields
		{
			get { return m_fieldWireToWaterEfficiencyMap; }
			set { m_fieldWireToWaterEfficiencyMap = value; }
		}

		public int[] SelectedCombinations
		{
			get { return m_selectedCombinations; }
			set { m_selectedCombinations = value; }
		}
	}
}
