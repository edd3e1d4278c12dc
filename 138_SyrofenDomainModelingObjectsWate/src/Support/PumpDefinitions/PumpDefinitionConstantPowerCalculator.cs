/*
 * Builds a constant-power pump curve, in which head times flow stays fixed. ComputePumpCurveImpl
 * reads the pump power in horsepower, and the liquid specific gravity from the active scenario's
 * calculation options. ComputeCoefficients then sets a = 0 and c = -1, with b derived from the
 * power and the specific weight, and the base class samples Q = b/H over the requested heads.
 * Curve computation fails when the options record is missing or when either input is not positive.
 */
using System.Data;

using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions;
using Syrofen.Domain;

namespace Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions
{
	public class PumpDefinitionConstantPowerCalculator : PumpDefinitionCalculatorBase, IPumpDefinitionConstantPowerCalculator
	{
		public PumpDefinitionConstantPowerCalculator(ISupportElementManager pumpDefinitionManager): base(pumpDefinitionManager)
		{
		}

		public double ConstantPower	{get {return m_doubleConstantPower;}			set {m_doubleConstantPower=value;}}
		public double SpecificGravity {get {return m_doubleSpecificGravity;} set {m_doubleSpecificGravity = value;}}

		/// <summary>
		/// Reads the power in whatever working unit the field currently has, since only its sign
		/// matters here.
		/// </summary>
		protected override bool Validate(int id)
		{
			IUnitizedField fieldPumpPower = (IUnitizedField)PumpDefinitionManager.SupportElementField("ConstantPowerType_PumpPower");
			return fieldPumpPower.GetDoubleValue(id) > 0;
		}

		protected override bool ComputePumpCurveImpl(int id,  bool invert, ICollectionFieldListManager cflm)
		{
			// The default head range is 10 to 300, which gives an increment of 1.45 at 200 points.
			return ComputePumpCurveImpl(id, invert, 10, 300, cflm);
		}

		protected override bool ComputePumpCurveImpl(int id,  bool invert, double minHead, double maxHead, ICollectionFieldListManager cflm)
		{
			bool success = false;

			int scenarioID = PumpDefinitionManager.DomainDataSet.ScenarioManager.ActiveScenarioID;
			IScenario scenario = (IScenario)PumpDefinitionManager.DomainDataSet.ScenarioManager.Element(scenarioID);
			int calcOptionsID = scenario.CalculationOptionsID(scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord"));
			ICalculationOptionsManager optionsManager = PumpDefinitionManager.DomainDataSet.ScenarioManager.CalculationOptionsManager(scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord"));
			// Without a calculation options record for the active engine, success stays false.
			if(optionsManager.Exists(calcOptionsID))
			{
				ICalculationOptions options = (ICalculationOptions)optionsManager.Element(calcOptionsID);
				IField fieldSpecGravity = options.CalculationOptionsField("EpaNetEngine_LiquidSpecificGravity");
				double doubleSpecGravity = ((IUnitizedField)fieldSpecGravity).GetDoubleValue(calcOptionsID);

				IUnitizedField fieldPumpPower = (IUnitizedField)PumpDefinitionManager.SupportElementField("ConstantPowerType_PumpPower");
				// Power is read in horsepower before the coefficient b is built from it.
				fieldPumpPower.WorkingUnitIndex = UnitConversionManager.UnitIndex.Horsepower;
				double doublePumpPower = fieldPumpPower.GetDoubleValue(id);

			
				ConstantPower = doublePumpPower;
				SpecificGravity = doubleSpecGravity;

				if(ConstantPower > 0 && SpecificGravity > 0)
				{
					ComputeCoefficients();
					if(CoefficientsComputed)
					{
						success = ComputeGenericPumpCurve(minHead, maxHead, (maxHead - minHead)/NumberOfPoints, NumberOfPoints, invert);
					}
				}
				else
				{
					success = false;
				}
			}
			
			return success;
		}


		/// <summary>
		/// ComputeACoefficient.
		/// </summary>
		protected override void ComputeACoefficient()
		{
			a = 0; 
		}

		/// <summary>
		/// ComputeBCoefficient.
		/// </summary>
		protected override void ComputeBCoefficient()
		{
			// Multiplying by 550 converts horsepower to foot-pounds per second, so b equals flow
			// times head in ft³/s·ft. For example, 10 hp and specific gravity 1 give b ≈
			// 5500/62.45 ≈ 88.1, so at 100 ft the flow is about 0.88 ft³/s.
			b = ConstantPower * ConstantPowerCoefficientBConstantMultiplier / ComputeSpecificWeight();
		}

		/// <summary>
		/// ComputeCCoefficient.
		/// </summary>
		protected override void ComputeCCoefficient()
		{
			// With c = -1 and a = 0, ComputeQatH reduces to Q = b/H.
			c = -1;
		}

		protected override double ComputeMaximumFlow(int id)
		{
			IField fieldType = PumpDefinitionManager.SupportElementField("PumpEfficiencyType");
			PumpEfficiencyTypeEnum type = (PumpEfficiencyTypeEnum)fieldType.GetValue(id);

			// The constant and multiple-point types use the last stored curve flow, which is the
			// flow at the lowest head unless the curve was inverted. The best-efficiency type
			// returns the user value in ft³/s when its flag is set; otherwise, and for other
			// types, the result is 0.
			switch(type)
			{
				case PumpEfficiencyTypeEnum.ConstantEfficiencyType:
				case PumpEfficiencyTypeEnum.MultipleEfficiencyPointsType:
					return FlowField.GetFlow()[FlowField.GetFlow().Length-1];
				case PumpEfficiencyTypeEnum.BestEfficiencyPointType:
					IField fieldHasUserDefinedPeakEfficiencyMaxFlow = PumpDefinitionManager.SupportElementField("IdahoPumpDefinition_HasUserDefinedBestEfficiencyMaxFlow");
					if((bool)fieldHasUserDefinedPeakEfficiencyMaxFlow.GetValue(id))
					{
						IUnitizedField fieldUserDefinedPeakEfficiencyMaxFlow = (IUnitizedField)PumpDefinitionManager.SupportElementField("IdahoPumpDefinition_UserDefinedBestEfficiencyMaxFlow");
						fieldUserDefinedPeakEfficiencyMaxFlow.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

						return fieldUserDefinedPeakEfficiencyMaxFlow.GetDoubleValue(id);
					}
					break;
			}
			return 0;
		}
		

		private double ComputeSpecificWeight()
		{
			// Gives the weight density of the liquid in lbf/ft³.
			return SpecificGravity * SpecificWeightOfWaterAt4DegressCelsiusInPoundsperCubicFoot;
		}

		private double ConstantPowerCoefficientBConstantMultiplier
		{
			get
			{
				return 550;
			}
		}

		private double SpecificWeightOfWaterAt4DegressCelsiusInPoundsperCubicFoot
		{
			get
			{
				// The 9810 N/m³ figure is converted to about 62.45 lbf/ft³ once and then cached.
				if(!m_boolSpecificWeightOfWaterAt4DegressCelsiusInPoundsperCubicFootConverted)
				{
					m_doubleSpecificWeightOfWaterAt4DegressCelsiusInPoundsperCubicFoot = Unit.PoundsForcePerCubicFoot.ConvertFrom(
						SpecificWeightOfWaterAt4DegressCelsiusInNperCubicMeters, Unit.NewtonsPerCubicMeter);
					m_boolSpecificWeightOfWaterAt4DegressCelsiusInPoundsperCubicFootConverted = true;
				}
				return m_doubleSpecificWeightOfWaterAt4DegressCelsiusInPoundsperCubicFoot;
			}
		}

		
		private double SpecificWeightOfWaterAt4DegressCelsiusInNperCubicMeters
		{
			get
			{
				return 9810;
			}
		}

		private double m_doubleSpecificGravity;
			
		private double m_doubleSpecificWeightOfWaterAt4DegressCelsiusInPoundsperCubicFoot;
		private bool m_boolSpecificWeightOfWaterAt4DegressCelsiusInPoundsperCubicFootConverted = false;

		private double m_doubleConstantPower;
	}
}
