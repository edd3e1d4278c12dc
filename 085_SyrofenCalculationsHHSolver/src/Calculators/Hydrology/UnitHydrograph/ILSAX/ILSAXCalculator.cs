/*
 * Computes a catchment's ILSAX runoff hydrograph and stores it. CalculateImpl loads the rainfall,
 * turns it into intensity, and gets Horton loss parameters from a soil calculator chosen by the
 * cover definition type. It passes all of these in one ILSAXArguments to an
 * ExcessSubareaCalculator for each subarea present. The supplementary area's excess is computed
 * first so that it can feed the pervious subarea as added rainfall. The subarea hydrographs are
 * summed with Add and copied into a flow array from which the peak, its time and the volume are
 * set before storing.
 */
using Syrofen.Calculations.HHSolver.Calculators.Support.Hydrology.UnitHydrograph.ILSAX;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Calculations.HHSolver.Output.Hydrology.ILSAX;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydrology.UnitHydrograph.ILSAX
{
    /// <summary>
    /// A catchment by the ILSAX method: an impervious subarea and a pervious subarea (with the
    /// supplementary impervious area that drains onto it) each lose their depression storage, the
    /// pervious one also its Horton infiltration for the soil and moisture condition, and the
    /// excesses are routed over each subarea's time of concentration and added up.
    /// </summary>
    public class ILSAXCalculator : HydrologyCalculatorBase
    {
        /// <summary>
        /// Used only for the supplementary area, whose size is read in hectares; the other areas
        /// come from their getters already in square feet.
        /// </summary>
        private const double SquareFeetPerHectare = 107639.104;
        private const double MillimetersPerInch = 25.4;

        protected override ICatchment PrepForCalcHYG(IDataHeader header, CalcDataType InputData)
        {
            return Engine.Current.DataReader.GetDataLoader(header).ReadData() as IILSAXCatchment;
        }

        protected override void CalculateImpl(IDataHeader header, ICatchment catchment, CalcDataType h)
        {
            IILSAXCatchment ilsax = (IILSAXCatchment)catchment;

            h.P = 1.0;
            Engine.Current.StormEventBuilder.LoadRainfall(catchment.IsLocalRainfall, catchment.LocalStormEvent, h);
            IFixedStepRainfallCurve rainfall = catchment.IsLocalRainfall
                ? catchment.LocalStormEvent.Rainfall as IFixedStepRainfallCurve
                : Engine.Current.StormEventBuilder.GlobalRainfall.Rainfall as IFixedStepRainfallCurve;
            IFixedStepRainfallCurve intensity = Domain.Library.Rainfall.RainfallCurveLibrary.TranslateCurveToIntensity(rainfall);

            SoilTypeCalculatorBase soil = ilsax.PerviousCoverDefinitionType == ILSAXPerviousCoverDefinitionTypeEnum.UserDefined
                ? new UserDefinedSoilTypeCalculator()
                : new StandardSoilTypeCalculator();
            ILSAXHortonLossResults horton = soil.Compute(new ILSAXInfiltrationComputeArguments(0, ilsax.SoilType,
                ilsax.MoistureCondition, ilsax.UserDefinedPerviousCover));

            double step = intensity.Increment;
            // Every subarea shares this step and this Horton result; the simulation duration is
            // converted from the engine's seconds into hours to match the step.
            ILSAXArguments args = new ILSAXArguments(0, step,
                Unit.Hours.ConvertFrom(Engine.Current.EngineConfiguration.CalculationSettings.SimulationDuration, Unit.Seconds),
                intensity, horton);

            ITimeSeries total = new TimeSeries(0, 0);
            // A missing subarea adds nothing; if both subareas are missing, total stays empty, the
            // loop below never runs, and Qp stays zero with TP unset.
            if (ilsax.ImperviousSubarea != null)
            {
                ISubarea impervious = ilsax.ImperviousSubarea;
                total = Add(total, new ExcessSubareaCalculator(impervious, impervious.GetAreaSquareFeet(),
                    impervious.GetDepressionStorageInches(), impervious.GetTimeOfConcentrationHours(), false, null).Compute(args));
            }

            IILSAXPerviousAndSupplementalSubarea pervious = ilsax.PerviousAndSupplementalSubarea;
            if (pervious != null)
            {
                double[] times, rain;
                intensity.ToArray(out times, out rain);
                double perviousArea = pervious.GetAreaSquareFeet();
                double supplementalArea = pervious.GetSupplementalAreaHectares() * SquareFeetPerHectare;

                double[] added = null;
                // The supplementary excess is computed without infiltration (pervious false) and
                // then rescaled from its own area to the pervious area so that its volume is kept:
                // 1000 square feet at 2 in/hr draining onto 4000 square feet adds 0.5 in/hr.
                if (supplementalArea > 0 && perviousArea > 0)
                {
                    added = new ExcessSubareaCalculator(pervious, supplementalArea,
                        pervious.GetSupplementalDepressionStorageMillimeters() / MillimetersPerInch,
                        pervious.GetSupplementalTimeOfConcentrationHours(), false, null).ExcessIntensity(rain, step, args);
                    for (int i = 0; i < added.Length; i++)
                        added[i] *= supplementalArea / perviousArea;
                }
                total = Add(total, new ExcessSubareaCalculator(pervious, perviousArea,
                    pervious.GetDepressionStorageMillimeters() / MillimetersPerInch,
                    pervious.GetTimeOfConcentrationHours(), true, added).Compute(args));
            }

            // Q[0] and Q[1] are left at zero and flow i goes to Q[i + 2], so nHYGpts counts one
            // more point than total holds.
            double[] Q = new double[total.Count + 2];
            h.tHYGstart = Unit.Seconds.ConvertFrom(intensity.Start, Unit.Hours);
            h.tHYGstep = Unit.Seconds.ConvertFrom(step, Unit.Hours);
            h.nHYGpts = total.Count + 1;
            h.Qp = 0.0;
            for (int i = 0; i < total.Count; i++)
            {
                Q[i + 2] = total[i].Flow;
                // The strict comparison keeps the first of several equal peaks; TP uses the same
                // (i + 1) step offset that Compute gives each point, here in seconds.
                if (Q[i + 2] > h.Qp)
                {
                    h.Qp = Q[i + 2];
                    h.TP = h.tHYGstart + (i + 1) * h.tHYGstep;
                }
            }
            h.QpH = h.Qp;
            HydrographLibrary.GetHYGvolume(Q, h);

            StoreCatchmentHydrograph(header, h, Q);
        }

        /// <summary>
        /// Adds two hydrographs that share a start and step, point by point.
        /// </summary>
        private static ITimeSeries Add(ITimeSeries a, ITimeSeries b)
        {
            // Times come from the longer series, and points past the shorter one's end add zero;
            // because total starts empty, the first call simply copies b.
            ITimeSeries longer = a.Count >= b.Count ? a : b;
            ITimeSeries shorter = a.Count >= b.Count ? b : a;
            ITimeSeries sum = new TimeSeries(0, 0);
            for (int i = 0; i < longer.Count; i++)
                sum.Add(longer[i].Time, longer[i].Flow + (i < shorter.Count ? shorter[i].Flow : 0.0));
            return sum;
        }
    }
}
