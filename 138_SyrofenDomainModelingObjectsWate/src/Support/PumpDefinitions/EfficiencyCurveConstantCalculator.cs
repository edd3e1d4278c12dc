using System;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions
{
	/// <summary>
	/// Draws a flat line of the constant efficiency from minFlow to maxFlow.
	/// </summary>
	public class EfficiencyCurveConstantCalculator : EfficiencyCurveCalculatorBase
	{
		public EfficiencyCurveConstantCalculator(ISupportElementManager pumpDefinitionManager) : base(pumpDefinitionManager) {}

		/// <summary>
		/// The efficiency does not depend on flow or speed; only the stored value for the id is
		/// returned.
		/// </summary>
		protected override double ComputePumpCurveEfficiencyImp(int id, double minFlow, double maxFlow, double relativeSpeed, double flow)
		{
			IUnitizedField efficiencyField = PumpDefinitionManager.SupportElementField("ConstantEfficiencyType_PumpEfficiency") as IUnitizedField;
			efficiencyField.WorkingUnitIndex = UnitConversionManager.UnitIndex.PercentPercent;
			return efficiencyField.GetDoubleValue(id);
		}

		protected override bool ComputeImpl(int id, double minFlow, double maxFlow)
		{
			IUnitizedField efficiencyField = PumpDefinitionManager.SupportElementField("ConstantEfficiencyType_PumpEfficiency") as IUnitizedField;
			efficiencyField.WorkingUnitIndex = UnitConversionManager.UnitIndex.PercentPercent;
			// Flow is unused by the constant case, so 0.0 is passed.
			return ComputeImpl(id, minFlow , maxFlow, efficiencyField.GetDoubleValue(id),0.0);
		}

		/// <summary>
		/// Always succeeds and always writes exactly two points, regardless of the flow argument.
		/// </summary>
		protected override bool ComputeImpl(int id, double minFlow, double maxFlow, double constantEfficiency,double adjustedFlow)
		{
			FlowField= new EfficiencyFlowGraphField(2);
			EfficiencyField= new EfficiencyGraphField(2);
            
			FlowField.SetValue(1,minFlow);
			EfficiencyField.SetValue(1,constantEfficiency);
			FlowField.SetValue(2,maxFlow);
			EfficiencyField.SetValue(2,constantEfficiency);	

			double[] flow = new double[2]{minFlow,maxFlow};
			double[] efficiency = new double[2]{constantEfficiency,constantEfficiency};
			FlowField.SetValues(Syrofen.Support.Support.SetValuesOperation.Set,flow);
			EfficiencyField.SetValues(Syrofen.Support.Support.SetValuesOperation.Set,efficiency);	
			return true;
		}
	
	}

}
