/*
 * Builds a pump efficiency curve from a table of flow and efficiency rows stored on the pump
 * definition. GetFlowAndEfficiencyDoubleCollections reads the rows in cubic feet per second and
 * percent, adds a zero point at zero flow and a zero-efficiency point at maxFlow when they are
 * missing, and sorts the pairs by flow. ComputeImpl copies the result into FlowField and
 * EfficiencyField, but skips a table with no rows. ComputePumpCurveEfficiencyImp rebuilds the same
 * table on each call and interpolates linearly at the requested flow, so it does not depend on an
 * earlier compute.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.NumericalMethods.Interpolation;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions
{
	public class EfficiencyCurveMultiplePointCalculator : EfficiencyCurveCalculatorBase
	{
		public EfficiencyCurveMultiplePointCalculator(ISupportElementManager pumpDefinitionManager) : base(pumpDefinitionManager) {}

		protected override double ComputePumpCurveEfficiencyImp(int id, double minFlow, double maxFlow, double relativeSpeed, double adjustedFlow)
		{
			DoubleCollection flowCollection=null;
			DoubleCollection efficiencyCollection = null;
			GetFlowAndEfficiencyDoubleCollections(id, maxFlow, out flowCollection, out efficiencyCollection);
			
			double[] DischargeCurveFlow= flowCollection.ToArray();
			double[] DischargeCurveEfficiency = efficiencyCollection.ToArray();

			
			// Sorts the efficiencies together with their flows; the helper has already sorted
			// them, so this leaves the order unchanged.
			Array.Sort(DischargeCurveFlow,DischargeCurveEfficiency);
			double atIndex=0;
			double efficiency=0;
			// Linear interpolation between the two table points that bracket the adjusted flow;
			// the index output is not used.
			Interpolator.Linear(DischargeCurveFlow,DischargeCurveEfficiency,adjustedFlow,ref efficiency, ref atIndex);
			return efficiency;
		}

		/// <summary>
		/// The supplied efficiency and flow are ignored, because this curve always comes from the
		/// stored table.
		/// </summary>
		protected override bool ComputeImpl(int id, double minFlow, double maxFlow, double efficiency, double flow)
		{
			return ComputeImpl(id, minFlow , maxFlow);
		}
		protected override bool ComputeImpl(int id, double minFlow, double maxFlow)
		{
			//	get count of multiple points.
			IField DischargeEfficiencyCurveCount = PumpDefinitionManager.SupportElementField("DischargeEfficiencyCurveCount");
			// An empty table gives false before any rows are read.
			int intDischargeEfficiencyCurveCount =(int) DischargeEfficiencyCurveCount.GetValue(id);
			if(intDischargeEfficiencyCurveCount == 0)
			{
				return false;
			}

			bool computeResult = false;
			try
			{
				//	Get multiple Point information.

				DoubleCollection flowCollection=null;
				DoubleCollection	efficiencyCollection = null;

				GetFlowAndEfficiencyDoubleCollections(id, maxFlow, out flowCollection, out efficiencyCollection);

				FlowField= new EfficiencyFlowGraphField(flowCollection.Count);
				EfficiencyField= new EfficiencyGraphField(efficiencyCollection.Count);
            
				FlowField.SetValues(Syrofen.Support.Support.SetValuesOperation.Set,flowCollection.ToArray());
				EfficiencyField.SetValues(Syrofen.Support.Support.SetValuesOperation.Set,efficiencyCollection.ToArray());
				
				computeResult = true;
			}
			catch
			{
				computeResult = false;
			}
			return computeResult;
		}

		/// <summary>
		/// For example, rows (1,60) and (2,75) with maxFlow 3 become (0,0), (1,60), (2,75), (3,0).
		/// </summary>
		private void GetFlowAndEfficiencyDoubleCollections(int id, double maxFlow, out DoubleCollection flowCollection, out DoubleCollection efficiencyCollection)
		{
			IField consolidatedDischargeEfficiencyCurve = PumpDefinitionManager.SupportElementField("DischargeEfficiencyCurve");
			ICollectionFieldListManager consolidatedDischargeEfficiencyCurveGroup = consolidatedDischargeEfficiencyCurve.GetValue(id) as ICollectionFieldListManager;
			
			IUnitizedField DischargeEfficiencyCurveFlow = consolidatedDischargeEfficiencyCurveGroup.Field("DischargeEfficiencyCurve_Discharge") as IUnitizedField;
			DischargeEfficiencyCurveFlow.WorkingUnitIndex =UnitConversionManager.UnitIndex.CubicFeetPerSecond;

			IUnitizedField DischargeEfficiencyCurveEfficiency = consolidatedDischargeEfficiencyCurveGroup.Field("DischargeEfficiencyCurve_Efficiency") as IUnitizedField;
			DischargeEfficiencyCurveEfficiency.WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessPercent;
			
			// Capacity covers the rows plus the two points that may be added.
			flowCollection = new DoubleCollection(consolidatedDischargeEfficiencyCurveGroup.Count+2);

			efficiencyCollection = new DoubleCollection(consolidatedDischargeEfficiencyCurveGroup.Count+2);

			for (int i = 0; i < consolidatedDischargeEfficiencyCurveGroup.Count; i++) 
			{
				// Row values are read by their 0-based position in the table.
				flowCollection.Add(DischargeEfficiencyCurveFlow.GetDoubleValue(i));
				efficiencyCollection.Add(DischargeEfficiencyCurveEfficiency.GetDoubleValue(i));
			}

			// A row that already has zero flow keeps its own efficiency rather than getting a
			// zero.
			if(!(flowCollection.Contains(0)))
			{
				flowCollection.Insert(0,0);
				efficiencyCollection.Insert(0,0);
			}

			// Compared after the zero insert against the largest flow entered so far.
			double[] sortedFlows = flowCollection.ToArray();
			Array.Sort(sortedFlows);
			// The maxFlow point is added only when it lies above every flow so far; an equal or
			// smaller maxFlow adds nothing.
			if(maxFlow > sortedFlows[sortedFlows.Length-1])
			{
				flowCollection.Add(maxFlow);
				//	At no flow conditions (max flow has not been added), no efficiency is present,
				//	add 0.
				efficiencyCollection.Add(0);
			}

			//Sort the arrays ... easy kid stuff! 
			double[] DischargeCurveFlow= flowCollection.ToArray();
			double[] DischargeCurveEfficiency = efficiencyCollection.ToArray();
			Array.Sort(DischargeCurveFlow,DischargeCurveEfficiency);

			// Refilling the out collections leaves them in sorted order for callers.
			flowCollection.Clear();
			efficiencyCollection.Clear();
			flowCollection.AddRange(DischargeCurveFlow);
			efficiencyCollection.AddRange(DischargeCurveEfficiency);

		}
    	
	}

}
