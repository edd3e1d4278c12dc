/*
 * Turns a fixed-step cumulative rainfall curve into per-step rainfall and runoff depths for a
 * catchment's pervious part, its connected impervious part and their area-weighted mix.
 * ComputeRunoffDepth(tSCS) samples the curve at each step and prepares any SCS curve-number
 * methods. It then walks the steps in order, calling the per-step ComputeRunoffDepth (pervious
 * loss, then ComputeImperviousRunoffDepth) and then ComputeRunoffWtd. The per-step methods share
 * state through the Last* properties and the running impervious total Rai, so step Qi needs step
 * Qi-1 already written into the same output. The curve comes from the constructor or, when none is
 * given, from the catchment's local storm event or the engine's global rainfall.
 */
using System;
using System.Linq;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Units;
using Syrofen.Calculations.HHSolver.Output.Hydrology.Runoff;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydrology.RunoffDepth
{
    public class RunoffDepthCalculator : IRunoffDepthCalculator
    {
        //strong pointer to rainfall curve that should be retrieved or passed in.
        IFixedStepRainfallCurve m_rainfallCurve;

        /// <summary>
        /// With no curve passed, the curve is looked up through RainfallCurve each time it is read
        /// rather than fixed here.
        /// </summary>
        public RunoffDepthCalculator(ICatchmentRunoff pervious, ICatchmentImperviousRunoff impervious) :
            this(pervious, impervious, null)
        {
        }

        /// <summary>
        /// A non-null rainfallCurve overrides both the local storm event and the global rainfall
        /// for every run of this instance.
        /// </summary>
        public RunoffDepthCalculator(ICatchmentRunoff pervious, ICatchmentImperviousRunoff impervious, IFixedStepRainfallCurve rainfallCurve)
        {

            this.PerviousRunoff = pervious;
            this.ImperviousRunoff = impervious;
            this.m_rainfallCurve = rainfallCurve;            

            this.Rai = 0.0;
        }

        public IRunoffDepthOutput ComputeRunoffDepth(double tSCS)
        {
            // RainfallCurve is resolved again on each read, so with no curve passed in, every use
            // below goes through the local or global lookup.
            double rainfallCurveStart = this.RainfallCurve.Start;
            double rainfallCurveIncrement = this.RainfallCurve.Increment;
            double rainfallCurveEnd = this.RainfallCurve.End;

            // The curve's x unit is looked up by index; step times are built in seconds and
            // converted back to this unit before each interpolation.
            Unit xUnit = UnitConversionManager.Current.UnitAt(this.RainfallCurve.XUnitIndex);
            double startTimeInSeconds = Unit.Seconds.ConvertFrom(rainfallCurveStart, xUnit);

            //If calculating for the SCS Unit Hyd Method, use provided increment.
            if (!double.IsNaN(tSCS))
            {
                // The SCS increment is converted with the curve's own x unit, so it must be given
                // in those units. The output below is labelled with this increment and the
                // curve's own start and end.
                rainfallCurveIncrement = tSCS;
            }
            // Pass NaN for tSCS to keep the curve's own increment; any other value replaces it,
            // read in the curve's x unit.
            double incrementInSeconds = Unit.Seconds.ConvertFrom(rainfallCurveIncrement, xUnit);
            double endTimeInSeconds = Unit.Seconds.ConvertFrom(rainfallCurveEnd, xUnit);

            // Determine size of result arrays from intervals.
            int nIntervalSize = MathLibrary.GetRowCount(startTimeInSeconds, incrementInSeconds, endTimeInSeconds, 0);

            // The output arrays are sized by the row count from start, increment and end in
            // seconds, so every array index below runs from 0 to nIntervalSize - 1.
            IRunoffDepthOutput results = new RunoffDepthOutput(
                this.RainfallCurve.Start, rainfallCurveIncrement, this.RainfallCurve.End, nIntervalSize);

            double tde = rainfallCurveStart;

            for (int Qi = 0; Qi < nIntervalSize; Qi++)
            {
                // Each step time is start plus Qi whole increments in seconds rather than a
                // running sum. For example, start 0 and increment 10 give Qi 3 at 30 seconds.
                double tsec = startTimeInSeconds + Qi * incrementInSeconds;
                tde = xUnit.ConvertFrom(tsec, Unit.Seconds);
                results.RainfallDepth[Qi] = this.RainfallCurve.InterpolateValueAt(tde, InterpolationOptionType.NoExtrapolation);
            }

            // The as cast yields null for any method that is not SCS curve number, and ComputeMaxS
            // then does nothing. So only SCS methods are prepared, once per run, before any step
            // uses them.
            ComputeMaxS(results, this.PerviousRunoff.InfiltrationMethod as IScsCnInfiltrationMethod);

            if (this.ImperviousRunoff != null)
            {
                ComputeMaxS(results, this.ImperviousRunoff.ImperviousInfiltrationMethod as IScsCnInfiltrationMethod);
            }

            // tde is reset so the loop test sees the curve start on the first pass.
            tde = rainfallCurveStart;

            // The test reads tde from the previous pass, so the step landing on the end time still
            // runs. For example, start 0, end 60, increment 10: the pass with tde 50 goes on,
            // computes the step at 60, and the next test stops.
            for (int Qi = 0; tde < rainfallCurveEnd && Qi < results.PerviousIncrementalRunoffDepth.Length; Qi++) 
            {
                double tsec = startTimeInSeconds + Qi * incrementInSeconds;
                tde = xUnit.ConvertFrom(tsec, Unit.Seconds);
                // Same interpolation as RainfallDepth[Qi] above; this is the cumulative depth
                // handed to the per-step method.
                double accumulativeRainfallDepth = this.RainfallCurve.InterpolateValueAt(tde, InterpolationOptionType.NoExtrapolation);

                // This must run before ComputeRunoffWtd, which reads the pervious and impervious
                // incremental depths this call writes for Qi.
                ComputeRunoffDepth(results, Qi, rainfallCurveIncrement, accumulativeRainfallDepth);

                ComputeRunoffWtd(results, Qi, results.PerviousIncrementalRunoffDepth[Qi],
                    results.ImperviousConnectedIncrementalRunoffDepth[Qi]);
            }
            
            return results;
        }

        /// <summary>
        /// Steps must be fed in order from 0: each step takes its previous depths from index Qi-1
        /// of results. pfract is the cumulative rainfall at this step; increment is passed to the
        /// loss methods unchanged. It returns false, writing nothing, when Qi is past the end of
        /// the arrays.
        /// </summary>
        public bool ComputeRunoffDepth(IRunoffDepthOutput results, int Qi, double increment, double pfract)
        {
            if (Qi >= results.RainfallDepth.Length)
            {
                return false;
            }

            if (Qi == 0)
            {
                // Step 0 starts a new run: Rai is zeroed and the previous values are read from
                // index 0 itself.
                this.Rai = 0.0;
                this.LastRainfallDepth = results.RainfallDepthAccumulative[Qi];
                this.LastPerviousRunoffDepth = results.PerviousAccumulativeRunoffDepth[Qi];
                this.LastImperviousRunoffDepth = results.ImperviousConnectedAccumulativeRunoffDepth[Qi];
            }
            else
            {
                this.LastRainfallDepth = results.RainfallDepthAccumulative[Qi - 1];
                this.LastPerviousRunoffDepth = results.PerviousAccumulativeRunoffDepth[Qi - 1];
                this.LastImperviousRunoffDepth = results.ImperviousConnectedAccumulativeRunoffDepth[Qi - 1];
            }

            double accumulativeRainfallDepth = pfract;
            // Incremental rainfall is this step's cumulative depth minus the previous step's
            // cumulative depth.
            double incrementalRainfallDepth = accumulativeRainfallDepth - this.LastRainfallDepth;
            double incrementalPerviousDepth = 0.0;
            double accumulativePerviousDepth = 0.0;

            switch (this.PerviousRunoff.InfiltrationMethod.LossMethod)
            {
                case LossMethodTypeEnum.Horton:
                    {
                        // Horton: the method's Compute result is taken from this step's rainfall,
                        // and any negative excess is clamped to zero. For example, 0.5 of rain
                        // with 0.3 from Compute gives 0.2 of runoff.
                        incrementalPerviousDepth = incrementalRainfallDepth - this.PerviousRunoff.InfiltrationMethod.Compute(Double.NaN, increment);

                        if (incrementalPerviousDepth < 0.0)
                        {
                            incrementalPerviousDepth = 0.0;
                        }
                        accumulativePerviousDepth = (this.LastPerviousRunoffDepth + incrementalPerviousDepth);
                        break;
                    }
                case LossMethodTypeEnum.GreenAndAmpt:
                    {
                        // Here Compute takes the step's rainfall and its result is used directly
                        // as incremental runoff, then added to the running pervious total; the
                        // HEC1, CONTIN5 and CONTIN20 cases do the same.
                        incrementalPerviousDepth = this.PerviousRunoff.InfiltrationMethod.Compute(incrementalRainfallDepth, increment);
                        accumulativePerviousDepth = (this.LastPerviousRunoffDepth + incrementalPerviousDepth);
                        break;
                    }
                case LossMethodTypeEnum.ScsCurveNumber:
                    {
                        // SCS is the one cumulative case: Compute takes cumulative rainfall and
                        // returns cumulative runoff, and the step's runoff is the difference from
                        // the previous total, with no clamp.
                        accumulativePerviousDepth = this.PerviousRunoff.InfiltrationMethod.Compute(accumulativeRainfallDepth, increment);
                        incrementalPerviousDepth = accumulativePerviousDepth - this.LastPerviousRunoffDepth;
                        break;
                    }
                case LossMethodTypeEnum.INFILTRATION_HEC1_CN_LM:
                    {
                        incrementalPerviousDepth = this.PerviousRunoff.InfiltrationMethod.Compute(incrementalRainfallDepth, increment);
                        accumulativePerviousDepth = (this.LastPerviousRunoffDepth + incrementalPerviousDepth);
                        break;
                    }
                case LossMethodTypeEnum.InitialAndRate:
                    {
                        // Initial-and-rate, like the default case, passes all of the step's
                        // rainfall through as pervious runoff.
                        incrementalPerviousDepth = incrementalRainfallDepth;
                        accumulativePerviousDepth = (this.LastPerviousRunoffDepth + incrementalPerviousDepth);
                        break;
                    }
                case LossMethodTypeEnum.INFILTRATION_CONTIN5_CN_LM:
                    {
                        incrementalPerviousDepth = this.PerviousRunoff.InfiltrationMethod.Compute(incrementalRainfallDepth, increment);
                        accumulativePerviousDepth = (this.LastPerviousRunoffDepth + incrementalPerviousDepth);
                        break;
                    }
                case LossMethodTypeEnum.INFILTRATION_CONTIN20_CN_LM:
                    {
                        incrementalPerviousDepth = this.PerviousRunoff.InfiltrationMethod.Compute(incrementalRainfallDepth, increment);
                        accumulativePerviousDepth = (this.LastPerviousRunoffDepth + incrementalPerviousDepth);
                        break;
                    }
                default:
                    {
                        incrementalPerviousDepth = incrementalRainfallDepth;
                        accumulativePerviousDepth = (this.LastPerviousRunoffDepth + incrementalPerviousDepth);
                        break;
                    }
            }

            results.RainfallDepthIncremental[Qi] = incrementalRainfallDepth;
            results.RainfallDepthAccumulative[Qi] = accumulativeRainfallDepth;
            results.PerviousAccumulativeRunoffDepth[Qi] = accumulativePerviousDepth;
            results.PerviousIncrementalRunoffDepth[Qi] = incrementalPerviousDepth;

            // Impervious depths are written for the same Qi, using the cumulative and incremental
            // rainfall worked out above.
            this.ComputeImperviousRunoffDepth(results, Qi, increment, accumulativeRainfallDepth, incrementalRainfallDepth);

            return true;
        }

        public double ComputeRunoffWtd(IRunoffDepthOutput results, int Qi, double Rip, double Rii)
        {
            // Out-of-range steps return 0 and leave the arrays untouched.
            if (Qi >= results.RainfallDepth.Length)
            {
                return 0.0;
            }

            results.WeightedIncrementalRunoffDepth[Qi] = 0.0;

            // Atot is the pervious plus impervious area, so the weights add to 1. For example,
            // pervious 8 and impervious 2 give 0.8 * Rip + 0.2 * Rii. With no area at all the
            // weighted depth stays 0.
            double Atot = this.PerviousRunoff.PerviousArea;

            if (this.ImperviousRunoff != null && this.ImperviousRunoff.UseImperviousArea)
            {
                Atot += this.ImperviousRunoff.ImperviousArea;
            }

            if (Atot > 0.0)
            {
                // The impervious weight uses ImperviousArea whenever an impervious part exists.
                double aArea = 0.0;

                if (this.ImperviousRunoff != null)
                {
                    aArea = this.ImperviousRunoff.ImperviousArea;
                }

                double Rt = ((Rip * (this.PerviousRunoff.PerviousArea / Atot)) + (Rii * (aArea / Atot)));

                results.WeightedIncrementalRunoffDepth[Qi] = Rt;
            }

            return results.WeightedIncrementalRunoffDepth[Qi];
        }

        /// <summary>
        /// Rai is the running impervious total. It is zeroed in the constructor and at step 0 of
        /// each run, so a second run on the same instance starts from zero.
        /// </summary>
        private void ComputeImperviousRunoffDepth(IRunoffDepthOutput results, int Qi, double increment, double Pa, double Pi)
        {
            // Rti starts at zero and is recomputed from Rai after the branch below, so its value
            // inside the branch only feeds the Horton running total.
            double Rti = 0.0;

            if (this.ImperviousRunoff != null && this.ImperviousRunoff.UseImperviousArea)
            {
                int ikflag = 0;
                
                // While cumulative rainfall is below the depression storage, the step is flagged
                // and the impervious total is held at zero.
                if (this.ImperviousRunoff.UseDepressionStorage && Pa < this.ImperviousRunoff.DepressionStorage)
                {
                    ikflag = -1;
                }

                if (ikflag == -1)
                {
                    Rai = 0.0;
                }
                else
                {
                    // Compute gets the cumulative rainfall; how its result is used depends on the
                    // loss method below.
                    double Fai = ImperviousRunoff.Compute(Pa, increment);

                    if (ImperviousRunoff.ImperviousInfiltrationMethod.LossMethod == LossMethodTypeEnum.Horton)
                    {
                        // Horton on impervious: the step's rainfall minus Fai, clamped at zero, is
                        // added to the running total Rai.
                        Rti = Pi - Fai;
                        if (Rti < 0.0)
                        {
                            Rti = 0.0;
                        }
                        Rai += Rti;
                    }
                    else if (ImperviousRunoff.ImperviousInfiltrationMethod.LossMethod == LossMethodTypeEnum.ScsCurveNumber)
                    {
                        // SCS on impervious: Fai is already cumulative, so it replaces Rai. For
                        // any other loss method Rai keeps its previous value.
                        Rai = Fai;
                    }
                }
            }

            // The incremental impervious depth is the change in the cumulative total since the
            // last step, clamped at zero, so a drop in Rai, such as the reset under depression
            // storage, yields zero.
            Rti = Rai - this.LastImperviousRunoffDepth; 
            if (Rti < 0.0)
            {
                Rti = 0.0;
            }

            results.ImperviousConnectedAccumulativeRunoffDepth[Qi] = Rai; 
            results.ImperviousConnectedIncrementalRunoffDepth[Qi] = Rti;
        }
        
        /// <summary>
        /// The results argument is not read here; only the SCS method's own ComputeMaxS is called.
        /// </summary>
        private void ComputeMaxS(IRunoffDepthOutput results, IScsCnInfiltrationMethod input)
        {
            if (input != null)
            {
                input.ComputeMaxS();
            }
        }

        private IFixedStepRainfallCurve GetGlobalRainfall()
        {
            // Global rainfall is read from the current engine's storm event builder; the as cast
            // returns null when that curve is not fixed-step.
            IRainfallCurve rainfall = Engine.Current.StormEventBuilder.GlobalRainfall.Rainfall;

            IFixedStepRainfallCurve fixedRainfall = rainfall as IFixedStepRainfallCurve;

            return fixedRainfall;
        }
        
        /// <summary>
        /// Required: the run reads its infiltration method, area and rainfall source.
        /// </summary>
        private ICatchmentRunoff PerviousRunoff { get; set; }

        /// <summary>
        /// May be null; every impervious use checks for that first.
        /// </summary>
        private ICatchmentImperviousRunoff ImperviousRunoff { get; set; }

        private IFixedStepRainfallCurve RainfallCurve 
        {
            get 
            {
                if (this.m_rainfallCurve==null)
                {
                    if (this.PerviousRunoff.IsLocalRainfall)
                    {
                        // A local storm event whose rainfall is not a fixed-step curve also gives
                        // null through the as cast.
                        return this.PerviousRunoff.LocalStormEvent.Rainfall as IFixedStepRainfallCurve;
                    }
                    else
                    {
                        return GetGlobalRainfall();
                    }
                }
                else
                {
                    return m_rainfallCurve;
                }
            } 
        }

        /// <summary>
        /// The Last* values hold step Qi-1's cumulative depths, set at the start of each per-step
        /// call and read by both the pervious switch and ComputeImperviousRunoffDepth.
        /// </summary>
        private double LastRainfallDepth { get; set; }

        private double LastPerviousRunoffDepth { get; set; }

        private double LastImperviousRunoffDepth { get; set; }

        private double Rai { get; set; }
    }
}
