/*
 * Turns a hydropneumatic tank's hydraulic grade at every time step into pressure, liquid volume,
 * gas volume or percent full. GetValuesOverTime reads the grades from the scenario's results
 * reader. Pressure needs only the tank's base elevation, while the three volume fields build a
 * GasLawModelHydropneumaticTank from the scenario's alternative data, read in cubic feet and feet,
 * and ask it for the liquid volume at each grade. The tank model is rebuilt on every call of the
 * volume helpers. The rest of the class builds tank models and works with level–diameter curve
 * geometry: frustum volumes under an elevation, a secant solve for gas volume, and reading that
 * curve in sorted order.
 */
namespace Syrofen.Calculations.Pressure.Domain {
    using System;
	using System.Globalization;

	using Syrofen.Calculations.Pressure.NumericalEngine;
	using Syrofen.Calculations.Pressure.ResultsReader;
	using Syrofen.Domain;
	using Syrofen.Domain.ModelingObjects.Water;
	using Syrofen.Support.Units;

	public sealed partial class WaterHydroTankRecordDataBroker : WaterResultRecordDataBrokerBase {
		public WaterHydroTankRecordDataBroker(IResultDataConnection resultDataConnection)
								: base(resultDataConnection, "IdahoHydroTankResults") {}

		/// <summary>
		/// Each of the four fields returns one entry per grade the reader holds for the tank.
		/// Anything unmatched falls back to NaNDoubleArray for the scenario.
		/// </summary>
		public sealed override Array GetValuesOverTime(int elementID,
                                                       int scenarioID,
                                                       string fieldTypeName) {
            PressureResultsReader reader = WaterDataConnection.OutputReader(scenarioID, elementID);
			if(reader != null) {
				if(reader.TankIDExists(elementID.ToString(CultureInfo.InvariantCulture))) {
					if(fieldTypeName.Equals(WaterResultFields.IdahoHydroTankResults_HydroTankCalculatedGasVolume)) {
						double[] heads = reader.GetHydraulicGradesForAllTimeSteps(elementID.ToString());
						return GetGasVolume(elementID, scenarioID, heads);
					} else if(fieldTypeName.Equals(
                        WaterResultFields.IdahoHydroTankResults_HydroTankCalculatedPressure)) {
							// The factor is the one GetIsoPressureOverTime names psiPerFoot,
							// scaled by the reader's liquid specific gravity. With a gravity of
							// 1.0, a grade of 150 over a base of 100 gives 50 × 0.4335 ≈ 21.68.
							double density =
								reader.LiquidSpecificGravity*0.43352750395833334;
							double baseElevation =
								GetBaseElevation(elementID, scenarioID);
							double[] results =
								reader.GetHydraulicGradesForAllTimeSteps(
									elementID.ToString());
                            // The array from the reader is overwritten in place with pressures and
                            // then returned.
                            for(int i=0; i<results.Length; ++i) {
                                results[i] = (results[i] - baseElevation)*density;
                            }
							return results;
					} else if(fieldTypeName.Equals(WaterResultFields.IdahoHydroTankResults_HydroTankCalculatedLiquidVolume)) {
						double[] heads = reader.GetHydraulicGradesForAllTimeSteps(elementID.ToString());
						return GetLiquidVolume(elementID, scenarioID, heads);
					} else if(fieldTypeName.Equals(
                        WaterResultFields.IdahoHydroTankResults_HydroTankCalculatedPercentFull)) {
						double[] heads =
							reader.GetHydraulicGradesForAllTimeSteps(
								elementID.ToString());
						return GetPercentFull(elementID, scenarioID, heads);
					}
					// A known tank with an unmatched field gets a NaN array rather than an
					// exception.
					return NaNDoubleArray(scenarioID);
				}
			}
            return NaNDoubleArray(scenarioID);
        }

		/// <summary>
		/// Reads the constant-area settings in feet-based units so that they match the other tank
		/// inputs, which are also in feet.
		/// </summary>
		// The tank's liquid and gas volumes at each hydraulic grade follow the gas law from its
		// physical data (hydropneumatic tanks are no element of this water schema, so the field
		// names of the tank's size and initial state are the physical alternative's own).
		private GasLawModelHydropneumaticTank GetTank(int elementID, int scenarioID)
		{
			// Volumes are read in cubic feet and the base elevation and initial grade in feet, so
			// every input to the model shares one unit system. The scenario is looked up again
			// inside GetBaseElevation.
			IScenario scenario = (IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
			int physicalAlternativeID = scenario.AlternativeID(4);
			int initialSettingsAlternativeID = scenario.AlternativeID(21);
			return GetGasLawModelHydropneumaticTank(elementID, physicalAlternativeID, initialSettingsAlternativeID,
				GetPhysicalValue(elementID, physicalAlternativeID, "Physical_HydroTankVolume", UnitConversionManager.UnitIndex.CubicFeet),
				GetPhysicalValue(elementID, physicalAlternativeID, "Physical_HydroTankInitialLiquidVolume", UnitConversionManager.UnitIndex.CubicFeet),
				GetBaseElevation(elementID, scenarioID),
				GetPhysicalValue(elementID, physicalAlternativeID, "Physical_HydroTankInitialHydraulicGrade", UnitConversionManager.UnitIndex.Feet));
		}

		private double GetPhysicalValue(int elementID, int physicalAlternativeID, string fieldName, UnitConversionManager.UnitIndex unit)
		{
			IUnitizedField field = WaterDataConnection.DomainDataSet.FieldManager.AlternativeField(fieldName, 4, 302, physicalAlternativeID) as IUnitizedField;
			// Setting WorkingUnitIndex before GetDoubleValue makes the value come back in the unit
			// asked for.
			field.WorkingUnitIndex = unit;
			return field.GetDoubleValue(elementID);
		}

		/// <summary>
		/// The tank's base is its node elevation in feet, read from the same alternative GetTank
		/// uses. It is the zero of the pressure head and one of the model's inputs.
		/// </summary>
		private double GetBaseElevation(int elementID, int scenarioID)
		{
			IScenario scenario = (IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
			return GetPhysicalValue(elementID, scenario.AlternativeID(4), "Physical_NodeElevation", UnitConversionManager.UnitIndex.Feet);
		}

		private double[] GetLiquidVolume(int elementID, int scenarioID, double[] heads)
		{
			GasLawModelHydropneumaticTank tank = GetTank(elementID, scenarioID);
			double[] volumes = new double[heads.Length];
			// One model answers every head, so the array matches the reader's time steps one to
			// one.
			for (int i = 0; i < heads.Length; i++)
				volumes[i] = tank.GetVolumeForElevation(heads[i]);
			return volumes;
		}

		private double[] GetGasVolume(int elementID, int scenarioID, double[] heads)
		{
			GasLawModelHydropneumaticTank tank = GetTank(elementID, scenarioID);
			double[] volumes = new double[heads.Length];
			// Gas fills what liquid does not: with a total of 120 ft³ and 30 ft³ of liquid at some
			// head, the gas volume is 90.
			for (int i = 0; i < heads.Length; i++)
				volumes[i] = tank.TotalTankVolume - tank.GetVolumeForElevation(heads[i]);
			return volumes;
		}

		private double[] GetPercentFull(int elementID, int scenarioID, double[] heads)
		{
			GasLawModelHydropneumaticTank tank = GetTank(elementID, scenarioID);
			double[] percents = new double[heads.Length];
			// Liquid over total, times 100, so 30 of 120 gives 25. A total volume of zero gives
			// NaN or infinity by double division.
			for (int i = 0; i < heads.Length; i++)
				percents[i] = tank.GetVolumeForElevation(heads[i]) / tank.TotalTankVolume * 100.0;
			return percents;
		}

		/// <summary>
		/// Builds the constant-area form of the tank. On top of the shared volumes and elevations,
		/// it reads the effective volume in cubic feet and the RENDATIA on and off settings in
		/// feet, each set to its unit before it is read.
		/// </summary>
		private ConstantAreaHydropneumaticTank GetConstantAreaHydropneumaticTank(int elementID,
																					int physicalAlternativeID,
																					double totalTankVolume,
																					double initialLiquidVolume,
																					double baseElevation,
																					double initialElevation) {
			IUnitizedField effectiveVolumeField =
				WaterDataConnection.DomainDataSet.FieldManager.
					AlternativeField(
                        WaterFunctionalFields.ConstAreaApproxType_EffectiveVolume,
                                     4,
                                     302,
                                     physicalAlternativeID) as IUnitizedField;
			effectiveVolumeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeet;
			double effectiveVolume = effectiveVolumeField.GetDoubleValue(elementID);

			IUnitizedField rendatiaOnField =
				WaterDataConnection.DomainDataSet.FieldManager.
					AlternativeField(
                        WaterFunctionalFields.ConstAreaApproxType_RENDATIAOn,
                                     4,
                                     302,
                                     physicalAlternativeID) as IUnitizedField;
			rendatiaOnField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
			double rendatiaOn = rendatiaOnField.GetDoubleValue(elementID);

			IUnitizedField rendatiaOffField =
				WaterDataConnection.DomainDataSet.FieldManager.
					AlternativeField(
                        WaterFunctionalFields.ConstAreaApproxType_RENDATIAOff,
                                     4,
                                     302,
                                     physicalAlternativeID) as IUnitizedField;
			rendatiaOffField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
			double rendatiaOff = rendatiaOffField.GetDoubleValue(elementID);

			return new ConstantAreaHydropneumaticTank(totalTankVolume,
														initialLiquidVolume,
														baseElevation,
														initialElevation,
														effectiveVolume,
														rendatiaOn,
														rendatiaOff);
		}

		/// <summary>
		/// The gas-law form needs one input beyond the shared four, the atmospheric pressure head,
		/// read in feet from the physical alternative.
		/// </summary>
		private GasLawModelHydropneumaticTank GetGasLawModelHydropneumaticTank(int elementID,
																				int physicalAlternativeID,
																				int intialSettingsAlternativeID,
																				double totalTankVolume,
																				double initialLiquidVolume,
																				double baseElevation,
																				double initialElevation) {
			IUnitizedField atmosphericPressureHeadField =
				WaterDataConnection.DomainDataSet.FieldManager.
					AlternativeField(
                        WaterFunctionalFields.
                            GasLawModelType_AtmosphericPressureHead,
                                     4,
                                     302,
                                     physicalAlternativeID) as IUnitizedField;
			atmosphericPressureHeadField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
			double atmosphericPressureHead = atmosphericPressureHeadField.
																GetDoubleValue(elementID);

			return new GasLawModelHydropneumaticTank(totalTankVolume,
													initialLiquidVolume,
													baseElevation,
													initialElevation,
													atmosphericPressureHead);
		}

		/// <summary>
		/// Sums the tank volume below an elevation from a curve of ascending levels and diameters,
		/// treating each pair of points as a frustum with volume (A1 + A2 + √(A1·A2))·h/3. The
		/// volume starts at the first level, not at zero. An elevation below it gives 0, and one
		/// above the last level gives the whole curve.
		/// </summary>
		private double GetVariableElevationTankVolumeUnderElevation(double[] levels,
																	double[] diameters,
																	double elevation) {
			double totalVolume = 0.0;

            int i = 0;
			if(0 < levels.Length) {
                double currentLevel, currentDiameter;
				double previousLevel = 0.0;
				double previousDiameter = 0.0;
				do {
					currentLevel = levels[i];
					currentDiameter = diameters[i];

					if(currentLevel <= elevation) {
						if(i > 0) {
							// For equal diameters the frustum is a cylinder: diameter 2 (area π)
							// over 3 ft gives (π + π + π)·3/3 = 3π ≈ 9.42.
							double previousArea = previousDiameter*Math.PI*previousDiameter*0.25;
							double currentArea = currentDiameter*Math.PI*currentDiameter*0.25;

							totalVolume +=
								(Math.Sqrt(currentArea*previousArea)
									+(currentArea + previousArea))*
										(currentLevel - previousLevel)/3.0;
						}
						previousLevel = currentLevel;
						previousDiameter = currentDiameter;
					} else {
						// The first point above the elevation cuts its segment, and the diameter
						// at the cut is interpolated linearly. Levels 0 and 10 with diameters 2
						// and 4 give a diameter of 3 at elevation 5, and only that partial frustum
						// is added before the loop ends.
						if(i > 0) {
							double heightDifference = currentLevel - previousLevel;
							// A segment less than 0.00001 high is skipped, which keeps the
							// interpolation's division away from zero.
							if(Math.Abs(heightDifference) > 0.00001) {
								double partialHeight = elevation - previousLevel;
								double partialDiameter = ((currentDiameter - previousDiameter)*partialHeight)/
														heightDifference + previousDiameter;
								double previousArea = previousDiameter*Math.PI*previousDiameter*0.25;
								double partialArea = partialDiameter*Math.PI*partialDiameter*0.25;

								totalVolume +=
									(Math.Sqrt(partialArea*previousArea)
										+(partialArea + previousArea))*
											partialHeight/3.0;
							}
						}
						break;
					}

					++i;
				}while(i < levels.Length);
			}

			return totalVolume;
		}

		/// <summary>
		/// Solves for the gas volume with a secant iteration on level. It finds the level at which
		/// gas volume^exponent × (atmospheric + RENDATIA − level) equals the gas-law constant. Both
		/// levels and diameters must be non-empty and sorted ascending.
		/// </summary>
		private double NewtonMethodAirVolume(double atmosphericPressure,
											double tankVolume,
											double[] levels,
											double[] diameters,
											double gasLawExponent,
											double gasLawConstant,
											double dipTubBottom,
											double rendatia,
											double dipTubeDiameter) {
			double dh, hl, f, df, fch;
			double maxLevel = levels[levels.Length - 1];
			double minLevel = levels[0];
			// The secant search starts at the middle of the curve's range with a first step of a
			// tenth of the range, so levels 0 to 20 start at 10 with a step of 2.
			dh = (minLevel + maxLevel)*0.5;
			hl = (maxLevel - minLevel)/10.0;
			// Gas volume at a level is the tank volume, less the liquid below that level, less a
			// cylinder of dipTubeDiameter from that level up to the top level.
			f = tankVolume -
				GetVariableElevationTankVolumeUnderElevation(levels,
																diameters,
																dh) -
				(maxLevel-dh)*Math.PI*dipTubeDiameter*dipTubeDiameter*0.25;

			double p0plua = atmosphericPressure + rendatia;
			fch = (Math.Pow(f, gasLawExponent)*(p0plua - dh)) - gasLawConstant;
			int iteration = 0;
			double error = 10.0;
			// The loop stops once a step moves the level by 0.01 or less, or after 20 iterations.
			// Either way, the gas volume at the last level is returned.
			while (Math.Abs(error) > 0.01) {
				double h = hl + dh;
				f = tankVolume -
					GetVariableElevationTankVolumeUnderElevation(levels,
																	diameters,
																	h) -
                                        (maxLevel - h)*Math.PI*dipTubeDiameter*dipTubeDiameter*0.25;
				df = (Math.Pow(f, gasLawExponent)*(p0plua - h)) - gasLawConstant;
				// Secant step: the next step is −f(h) times the last step, divided by the change
				// in f, with fch holding f at the previous level.
				hl = - df/((df - fch)/hl);
				error = h - dh;
				fch = df;
				dh = h;
				++iteration;
                if(iteration >= 20) {
                    break;
                }
			}

			return (tankVolume -
						GetVariableElevationTankVolumeUnderElevation(levels,
																		diameters,
																		dh) -
						(maxLevel - dh)*Math.PI*dipTubeDiameter*dipTubeDiameter*0.25);
		}

		/// <summary>
		/// The same frustum sum as GetVariableElevationTankVolumeUnderElevation with no cutoff, so
		/// it gives the volume of the whole curve from its first level to its last. diameters is
		/// only read.
		/// </summary>
		private double GetHydroPneumaticTankVolume(double[] levels, [System.Runtime.InteropServices.Out] double[] diameters) {
            int i = 0;
            double currentDiameter;
			double totalVolume = 0.0;
			if(0 < levels.Length) {
                double currentLevel, previousLevel = 0.0, previousDiameter = 0.0;
                do {
                    currentLevel = levels[i];
                    currentDiameter = diameters[i];

                    if (i > 0) {
                        double previousArea = previousDiameter * Math.PI * previousDiameter * 0.25;
                        double currentArea = currentDiameter * Math.PI * currentDiameter * 0.25;

                        totalVolume +=
                            (Math.Sqrt(currentArea * previousArea)
                                + (currentArea + previousArea)) *
                                    (currentLevel - previousLevel) / 3.0;
                    }

                    previousLevel = currentLevel;
                    previousDiameter = currentDiameter;
                    ++i;
                } while (i < levels.Length);
			}

            return totalVolume;
        }

        /// <summary>
        /// Reads the level curve stored on the element for the scenario's alternative, each row
        /// giving a liquid level and an equivalent diameter in feet. An empty curve yields two
        /// empty arrays.
        /// </summary>
        private void GetHydroPneumaticTankVariableElevationCurve(int elementID,
                                                            int scenarioID,
                                                            out double[] levels,
                                                            out double[] diameters) {
            IScenario resultScenario = ResultDataConnection.DomainDataSet.ScenarioManager.
												                        Element(scenarioID) as IScenario;

            int resultScenarioAlternativeId = resultScenario.AlternativeID(50);
            ICollectionFieldListManager collectionField = 
                WaterDataConnection.DomainDataSet.FieldManager.
                    AlternativeField(WaterFunctionalFields.VariableLevelCurve,
                                     50,
                                     302,
                                     resultScenarioAlternativeId).
                                        GetValue(elementID) as ICollectionFieldListManager;

            IUnitizedField levelField = collectionField.Field(
                    WaterFunctionalFields.VariableLevelCurve_LiquidLevel) as IUnitizedField;
            IUnitizedField diameterField = collectionField.Field(
                    WaterFunctionalFields.VariableLevelCurve_EquivalentDiameter) as IUnitizedField;

            levelField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            diameterField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

            levels = new double[collectionField.Count];
            diameters = new double[collectionField.Count];

            int i = 0;
            if(0 < collectionField.Count) {
                do {
                    levels[i] = levelField.GetDoubleValue(i);
                    diameters[i] = diameterField.GetDoubleValue(i);
                    ++i;
                } while(i < collectionField.Count);
            }
            // Array.Sort with two arrays orders the levels and moves each diameter with its level.
            // This gives the ascending order the volume and secant helpers need.
            Array.Sort(levels, diameters);
        }
	}
}
