/*
 * Derives control valve results that the pressure engine does not report directly: a headloss
 * coefficient, a discharge coefficient and a relative closure percentage for each time step. All
 * three start from CalculateHeadlossCoefficientsForAllTimeSteps, which combines the link's
 * headlosses, flows and diameter from the results reader. The discharge coefficient inverts that
 * value, and relative closure looks it up on the valve's characteristics curve built by the base
 * class. Unknown fields, a missing reader or a link absent from the results return a NaN array.
 */
using System;
using System.Globalization;
using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Calculations.Pressure.NumericalEngine;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Calculations.Pressure.Domain
{
	public sealed class WaterControlValveResultsDataBroker : WaterValveCharacteristicsDataBroker
	{
		public WaterControlValveResultsDataBroker(IResultDataConnection resultDataConnection)
			: base(resultDataConnection, "IdahoControlValveResults")
		{
		}
		public sealed override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
		{
			PressureResultsReader reader = WaterDataConnection.OutputReader(scenarioID, elementID);
			if (reader != null)
			{
				if (reader.LinkIDExists(elementID.ToString()))
				{
					if (fieldTypeName.Equals("IdahoControlValveResults_CalculatedHeadlossSetting"))
					{
						return
							CalculateHeadlossCoefficientsForAllTimeSteps(reader, elementID,
																		 scenarioID,
																		 reader.GetLinkDiameter(
																		  elementID.
																			ToString()));
					}
					if (fieldTypeName.Equals("IdahoControlValveResults_CalculatedDischargeCoefficientSetting"))
					{
						double diameter = reader.GetLinkDiameter(elementID.ToString());
						double[] headlossCoefficients = CalculateHeadlossCoefficientsForAllTimeSteps(reader, elementID,
																		 scenarioID,
																		 diameter);
						double[] dischargeCoefficients = new double[headlossCoefficients.Length];

						for(int j=0; j < headlossCoefficients.Length; j++)
						{
							// The discharge coefficient is sqrt((D/12)^4 * CV_CONVERSION_FACTOR /
							// C). With D = 12 and C = 79.46 that is sqrt(39.69314 / 79.46), about
							// 0.707. For a nonzero diameter, a step whose coefficient is 0 divides
							// by zero and gives positive infinity.
							dischargeCoefficients[j] =
								Math.Pow((Math.Pow(diameter/12d, 4) * CV_CONVERSION_FACTOR)/ headlossCoefficients[j], 0.5);
						}
						return dischargeCoefficients;
					}
					if (fieldTypeName.Equals("IdahoControlValveResults_CalculatedRelativeClosure"))
					{
						IScenario scenario =(IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
						scenario.AlternativeID((int)AlternativeType.DemandAlternative);
						double specificGravity = reader.LiquidSpecificGravity;
						double diameter = reader.GetLinkDiameter(elementID.ToString(CultureInfo.InvariantCulture));
						ValveCharacteristicsCurve characteristicsCurve =
							GetValveCharacteristicsCurve(scenario, elementID, (float)diameter);
						// Statuses and coefficients are indexed together by step j in the loop
						// below.
						double[] statuses =
							reader.GetStatusesForAllTimeSteps(elementID.ToString(CultureInfo.InvariantCulture));
						double[] headlossCoefficients =
							CalculateHeadlossCoefficientsForAllTimeSteps(reader, elementID, scenarioID, diameter);
						double[] relativeClosures = new double[headlossCoefficients.Length];
						for (int j = 0; j < headlossCoefficients.Length; j++)
						{
							// A step whose reported status equals 2 is set to 100 percent closure
							// without consulting the curve. Other steps take the curve's closure
							// fraction for the diameter and coefficient, scaled by 100.
							if (statuses[j] == 2)
							{
								relativeClosures[j] = 100;
							}
							else
							{
								double relativeClosureValue =
									characteristicsCurve.GetRelativeClosureFor(diameter, headlossCoefficients[j]) * 100;
								relativeClosures[j] = relativeClosureValue;
							}
						}
						return relativeClosures;
					}
					return NaNDoubleArray(scenarioID);
				}
			}
			return NaNDoubleArray(scenarioID);
		}

		// The engine reports this valve's setting as a headloss (minor loss) coefficient.
		protected sealed override bool UseMinorLossCoefficient(IScenario scenario, int elementID) {
			return true;
		}

		/// <summary>
		/// Asks the domain data set for the element's own type, which selects the field set the
		/// base class reads valve properties from.
		/// </summary>
		protected sealed override int GetDomainElementType(int elementID)
		{
			return WaterDataConnection.DomainDataSet.DomainElementTypeID(elementID);
		}

		private double CalculateHeadlossCoefficient(PressureResultsReader reader, int elementID, int scenarioID, int timeStepInSeconds, double diameter)
		{
			double headloss = 0;
			double C = 0;
			double flow;

			headloss = reader.GetHeadloss(elementID.ToString(), timeStepInSeconds);
			flow = reader.GetFlow(elementID.ToString(), timeStepInSeconds) / GPMperCFS;

			if (Math.Abs(flow) > 0 && headloss > 0)
			{
				double intermediate = Math.Pow(((float)diameter/12d), 4) * headloss;
				C = intermediate / (Math.Pow((float)flow, 2) * 0.02517);
			}

			return C;
		}

		private double CalculateDischargeCoefficient(PressureResultsReader reader, int elementID, int scenarioID, int timeStepInSeconds, double diameter)
		{
			double discharge;
			double headloss = CalculateHeadlossCoefficient(reader, elementID,
															scenarioID,
															timeStepInSeconds, diameter);

			discharge = Math.Pow((Math.Pow((float)diameter / 12d, 4) * CV_CONVERSION_FACTOR) / (float)headloss, 0.5);
			return discharge;
		}

		/// <summary>
		/// For each step, C = (D/12)^4 * headloss / ((flow / GPMperCFS)^2 * 0.02517), and C stays 0
		/// when the flow is zero or the headloss is not positive. For D = 12, headloss 2 and flow
		/// equal to GPMperCFS this gives 1 * 2 / (1 * 0.02517), about 79.46.
		/// </summary>
		private double[] CalculateHeadlossCoefficientsForAllTimeSteps(PressureResultsReader reader, int elementID, int scenarioID, double diameter)
		{
			int j;
			double[] headlosses;
			double[] flows;
			double[] coefficients;
			double intermediate;
			double flow;

			headlosses = reader.GetHeadlossesForAllTimeSteps(elementID.ToString());
			flows = reader.GetFlowsForAllTimeSteps(elementID.ToString());
			coefficients = new double[headlosses.Length];

			for (j = 0; j < coefficients.Length; ++j)
			{
				coefficients[j] = 0;
				if (Math.Abs(flows[j]) > 0 && headlosses[j] > 0)
				{
					intermediate = Math.Pow(((float)diameter/12d), 4) * headlosses[j];
					// Diameter and flow are narrowed to float before squaring, so the results
					// carry float precision.
					flow = (float)flows[j];
					coefficients[j] = intermediate / (Math.Pow(flow / GPMperCFS, 2) * 0.02517);
				}
			}

			return coefficients;
		}

		/// <summary>
		/// Names the physical alternative field from which GetValveCharacteristicsCurve reads the
		/// fully open discharge coefficient.
		/// </summary>
		protected sealed override string FullyOpenDischargeCoefficientFieldName
		{
			get
			{
				return "Physical_CVDischargeCoefficientFullyOpen";
			}
		}
	}
}
