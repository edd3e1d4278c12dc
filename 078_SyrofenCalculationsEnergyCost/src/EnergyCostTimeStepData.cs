/*
 * Computes one pump time step's water power, wire power, energy use and cost, and keeps running
 * totals across steps. SetDataForTimeStep stores the step inputs, prices the step through the
 * pattern calculator over the increment that ends at the given time, then adds the step into the
 * cumulative properties. Most per-step values are derived properties, recomputed from the stored
 * inputs on each read, so they reflect only the latest step. Totals and the power peak persist
 * across calls, so one instance accumulates one run.
 */
using System;
using Syrofen.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;


namespace Syrofen.Calculations.EnergyCost
{
    public class EnergyCostTimeStepData
    {
        #region Fields
        const double POUNDS_PER_CUBIC_FOOT_TO_KILOWATT_CONVERSION_FACTOR = 0.001355598;
        const double LIQUID_SPECIFIC_WEIGHT_POUNDS_PER_CUBIC_FOOT = 62.42796057;
        EnergyPricePatternCalculator _PatternCalculator;
        double _LiquidSpecificGravity;
        #endregion

        #region Constructors
        /// <summary>
        /// The specific gravity scales the liquid weight factor used for water power, and the
        /// pattern calculator supplies the price for each increment.
        /// </summary>
        public EnergyCostTimeStepData(double liquidSpecificGravity, EnergyPricePatternCalculator patternCalcer)
        {
            _LiquidSpecificGravity = liquidSpecificGravity;
            _PatternCalculator = patternCalcer;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Fields are assigned before pricing and accumulation because both read the derived
        /// properties. TimeInSeconds is set here too, so the increment start and end times follow
        /// the given step time.
        /// </summary>
        public void SetDataForTimeStep(int energyPriceID, double timeDelta, double timeStepInSeconds, double dischargeInCfs, double head, double speed, int pumpStatus, double pumpEfficiency, double motorEff)
        {
            TimeInSeconds = timeStepInSeconds;
            TimeDelta = timeDelta;
            DischargeInCFS = dischargeInCfs;
            Head = head;
            Speed = speed;
            PumpStatus = pumpStatus;
            CalculatedPumpEfficiency = pumpEfficiency;
            MotorEfficiency = motorEff;

            // Pricing runs before CumulateVals because the total cost adds the
            // IncrementalEnergyCost that is set here.
            ComputeEnergyPriceAndCostForTimeStep(energyPriceID);
            CumulateVals();
        }


        private void ComputeEnergyPriceAndCostForTimeStep(int energyPriceID)
        {
            // For example, TimeInSeconds 7200 with TimeDelta 3600 averages the pattern for this
            // price id between 3600 and 7200.
            EnergyPrice = _PatternCalculator.GetAveragePatternMultiplierBetweenTimes(energyPriceID, CurrentIncrementStartTime, CurrentIncrementEndTime);
            IncrementalEnergyCost = EnergyPrice * IncrementalEnergyUsed;
            // A zero increment volume divides by 1, so the cost per unit volume then equals the
            // step cost.
            CostPerUnitVolume = IncrementalEnergyCost / (IncrementalVolume == 0 ? 1 : IncrementalVolume);
        }

        private void CumulateVals()
        {
            CumulativeVolumePumped += IncrementalVolume;
            CumulativeEnergyUsed += IncrementalEnergyUsed;
            // Status 0 is the only state that adds time and water power. Other status values still
            // add volume, but their energy and cost come out as zero because ResultPumpEfficiency
            // is 0.
            if (PumpStatus == 0)
            {
                CumulativeTime += TimeDelta;
                CumulativeWaterPower += TimeDelta * WaterPowerInKwh;

                if (!double.IsNaN(ResultPumpEfficiency)) //If eff is bad, then the rest of these vals will be NaN, which will screw up the overall calc
                {
                    CumulativePumpEfficiency += TimeDelta * ResultPumpEfficiency;
                    CumulativeWireToWaterEfficiency += TimeDelta * WireToWaterEfficiency;
                }
            }
            CumulativeEnergyCost += IncrementalEnergyCost;

            // A NaN wire power fails this comparison and is never a peak. Because of >=, a later
            // step that equals the peak moves PeakTime to that step. PowerPeak starts at 0, so the
            // first step with non-negative wire power sets it.
            if (WirePower >= PowerPeak)
            {
                PowerPeak = WirePower;
                PeakTime = TimeInSeconds;
            }   
        }
        #endregion

        #region Properties
        public double TimeInSeconds { get; private set; }

        public double TimeDelta { get; private set; }

        public double DischargeInCFS { get; private set; }

        public double Head { get; private set; }

        public double Speed { get; private set; }

        public int PumpStatus { get; private set; }

        public double MotorEfficiency { get; private set; }

        private double CalculatedPumpEfficiency { get; set; }

        public bool CalculatedPumpEfficiencyIsNearZero
        {
            get
            {
                // Exactly 0 and negative values do not count as near zero; only values strictly
                // between 0 and 0.01, such as 0.005, do.
                return CalculatedPumpEfficiency < 0.01 && CalculatedPumpEfficiency > 0;
            }
        }
        

        public double ResultPumpEfficiency
        {
            get
            {
                // A stopped step (nonzero status) or a zero-speed step reports 0 rather than the
                // calculated value, which makes its wire power and energy zero.
                if (PumpStatus != 0 || 
                    Speed == 0)
                {
                    return 0.0;
                }
                if (CalculatedPumpEfficiencyIsNearZero)
                {
                    // NaN here flows through WireToWaterEfficiency and WirePower, so
                    // IncrementalEnergyUsed falls back to 0 and CumulateVals skips the efficiency
                    // sums.
                    return double.NaN;
                }
                return CalculatedPumpEfficiency;
            }
        }

        public double IncrementalVolume
        {
            get
            {
                // This is discharge times the step length; for example, 2 × 1800 = 3600.
                return DischargeInCFS * TimeDelta;
            }
        }

        private double LIQUID_SPECIFIC_WEIGHT_KILOWATT
        {
            get
            {
                // The fixed factor scales linearly with the specific gravity given to the
                // constructor; a gravity of 1.0 uses it unchanged.
                return 0.08462721849277086 * _LiquidSpecificGravity;
            }
        }
        
        public double IncrementalEnergyUsed
        {
            get
            {
                // For example, a wire power of 13.89 over a TimeDelta of 1800 gives 13.89 × 1800 /
                // 3600 ≈ 6.94.
                double val = (WirePower * TimeDelta) / (3600);//Convert timeDelta to kilowatt-hours
                if (!double.IsNaN(val))
                {
                    return val;
                }
                // A NaN wire power counts as no energy, so one bad step does not turn the energy
                // and cost totals into NaN.
                return 0;
            }
        }

        public double IncrementalEnergyCost { get; set;}

        public double CumulativeTime { get; private set; }

        public double CumulativeWaterPower { get; private set; }

        public double CumulativePumpEfficiency { get; set; }

        public double CumulativeEnergyUsed { get; private set; }

        public double CumulativeWireToWaterEfficiency { get; set; }

        public double CumulativeVolumePumped { get; set; }

        public double CumulativeEnergyCost { get; set; }

        public int CurrentIncrementStartTime 
        { 
            get
            {
                // The cast to int truncates; for example, 7200.6 − 3600 = 3600.6 becomes 3600, and
                // the end time 7200.6 becomes 7200.
                return (int)(TimeInSeconds - TimeDelta);
            }
        }

        public int CurrentIncrementEndTime
        {
            get
            {
                return (int)(TimeInSeconds);
            }
        }

        public double WaterPowerInKwh
        {
            get
            {
                // A negative product, for example from a negative head, is clamped to 0, which
                // then makes WirePower 0.
                return Math.Max(0, Head * DischargeInCFS * LIQUID_SPECIFIC_WEIGHT_KILOWATT);
            }
        }

        public double WireToWaterEfficiency
        {
            get
            {
                return ResultPumpEfficiency * MotorEfficiency;
            }
        }

        public double WirePower
        {
            get
            {
                if (double.IsNaN(WireToWaterEfficiency))
                {
                    return double.NaN;
                }
                // Zero water power or zero efficiency returns 0 instead of dividing. For example,
                // a water power of 10 with efficiencies 0.8 and 0.9 gives 10 / 0.72 ≈ 13.89.
                if (WaterPowerInKwh != 0 && WireToWaterEfficiency != 0)
                    return WaterPowerInKwh / WireToWaterEfficiency;
                return 0;
            }
        }

        public double EnergyPrice
        {
            get;
            private set;
        }

        public double CostPerUnitVolume { get; set; }

        public double PowerPeak
        {
            get;
            private set;
        }

        public double PeakTime
        {
            get;
            private set;
        }

        public double PowerPeakCost { get; set; }
        #endregion
    }
}
