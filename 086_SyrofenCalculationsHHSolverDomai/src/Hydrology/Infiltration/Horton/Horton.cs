/*
 * Computes runoff one step at a time with Horton infiltration, where the cumulative capacity
 * follows F(t) = fc·t + (fo−fc)/k·(1−e^(−k·t)). Two clocks are kept: the actual time, which every
 * call advances by one increment, and an infiltration time on the curve. The infiltration time
 * advances a full step when rain exceeds capacity, is re-solved by secant root finding when rain
 * falls below capacity, and holds still on dry steps. In capacity-limited steps, excess rain first
 * fills the initial abstraction, and an optional cap on total infiltration sends all later rain to
 * runoff.
 */
using System;
using Syrofen.Support.NumericalMethods.RootFinding;

namespace Syrofen.Calculations.HHSolver.Domain.Hydrology.Infiltration.Horton
{
    public class Horton : InfiltrationBase
    {

        #region "ProtectedMembers"
        private double _fc;
        private double _CumulativeInfiltration;

        private double _fo;
        private double _k;

        private double _ActualTime;
        private double _InfiltrationTime;

        /// <summary>
        /// _FStart is the curve value at the start of the step and _FEnd the value one increment
        /// later; their difference is the step's capacity.
        /// </summary>
        private double _FStart;
        private double _FEnd;

        private double _MaxInfiltrationVolume;
        /// <summary>
        /// Once this flag is set, every later step with rain returns its whole depth as runoff.
        /// </summary>
        private bool _MaxInfiltrationVolumeExceeded;

        private CumulativeInfiltrationFromTimeFunction _CumulativeInfiltrationFunction;

        #endregion

        #region "Constants"
        /// <summary>
        /// Secant tolerance of one second, expressed in hours.
        /// </summary>
        private const double ONE_SECOND_IN_HOURS= 1.0 / 3600.0;
        #endregion
        #region "Constructors"
        public Horton(double ia, double timeIncrement,
                      double fo, double fc, double k, double maxVol)
            : base(ia, timeIncrement)
        {
            _fc = fc;
            _fo = fo;
            _k = k;
            _MaxInfiltrationVolume = maxVol;
            ResetCalcs();
        }
        #endregion

        #region "Horton Class Method Helpers"
        /// <summary>
        /// Restores the start-of-event state by zeroing both clocks and the infiltration and
        /// clearing the cap and abstraction flags. Ia is not restored, so any abstraction already
        /// consumed stays consumed.
        /// </summary>
        public void ResetCalcs()
        {
            _ActualTime = 0;
            _InfiltrationTime = 0;
            _CumulativeInfiltration = 0;
            IaExceeded = false;
            InitializeHortonFunction();
            _FStart = 0;
            _MaxInfiltrationVolumeExceeded = false;
        }
        private void InitializeHortonFunction()
        {
            _CumulativeInfiltrationFunction = new CumulativeInfiltrationFromTimeFunction(_fc, _fo, _k);
        }
        #endregion

        #region "The Algorithm"
        public double Compute(double incP)
        {
            return
                ComputeAllResults(incP).RunoffDepth;
        }

        public InfiltrationResults ComputeAllResults(double incP)
        {
            var results = new InfiltrationResults();
            results.TimeInHours = _ActualTime;
            results.InfiltrationTime = _InfiltrationTime;

            // Capacity is read from the infiltration clock, not the actual clock, so dry steps do
            // not use it up.
            ComputeEndInfiltration();
            double deltaF = _FEnd - _FStart;
            //No rainfall depth, so no loss is serviced
            if (incP == 0)
            {
                results.TotalInfiltration = _CumulativeInfiltration;
                results.CurrentInfiltrationRate = 0;
                results.RunoffDepth = 0;
                // Only actual time moves here; the infiltration clock and _FStart stay put, so
                // capacity resumes where it stopped when rain returns.
                _ActualTime += TimeIncrement;
            }
            else if (_MaxInfiltrationVolumeExceeded)
            {
                results.TotalInfiltration = _CumulativeInfiltration;
                results.CurrentInfiltrationRate = 0;
                // The cap was reached earlier, so all rain runs off without passing through the
                // initial abstraction.
                results.RunoffDepth = incP;
                _ActualTime += TimeIncrement;
            }
            else if (MaxInfiltrationVolumeExceededDuringTimeStep(deltaF, incP))
            {
                _MaxInfiltrationVolumeExceeded = true;

                // This is the part of the step that fits under the cap. For example, with a cap of
                // 2.0, 1.9 infiltrated so far, and 0.3 added, inf is the remaining 0.1.
                double inf = _MaxInfiltrationVolume - _CumulativeInfiltration;
                _CumulativeInfiltration = _MaxInfiltrationVolume;
                results.TotalInfiltration = _CumulativeInfiltration;
                _InfiltrationTime = double.NaN;
                results.InfiltrationTime = _InfiltrationTime;
                results.CurrentInfiltrationRate = (inf) / TimeIncrement;
                results.RunoffDepth = incP - inf;

                _ActualTime += TimeIncrement;

            }
            else if (incP > deltaF)
            {
                // In a capacity-limited step, the full capacity deltaF infiltrates and the excess
                // goes through ComputeRunoffDepth; for example, capacity 0.3 and rain 0.5 leave
                // 0.2 before abstraction.
                _CumulativeInfiltration += deltaF;
                results.TotalInfiltration = _CumulativeInfiltration;
                results.RunoffDepth = ComputeRunoffDepth(incP, deltaF);
                results.CurrentInfiltrationRate = deltaF / TimeIncrement;
                // The whole step was spent on the curve, so both clocks advance and the next step
                // starts from _FEnd.
                AdvanceBasedOnTime();
                _FStart = _FEnd;
            }
            else
            {
                // Rain below capacity infiltrates entirely. The infiltration clock is then solved
                // back from the new total, so it moves less than a full increment.
                _CumulativeInfiltration += incP;
                results.TotalInfiltration = _CumulativeInfiltration;
                results.CurrentInfiltrationRate = incP / TimeIncrement;
                results.RunoffDepth = 0;
                AdvanceBasedOnTotalInfiltrated();
                _FStart = _CumulativeInfiltration;
            }
            return results;
        }
        #endregion

        #region "Computation Helpers"
        private void ComputeEndInfiltration()
        {
            _FEnd = _CumulativeInfiltrationFunction.ComputeTotalInfiltrationAtTime(_InfiltrationTime + TimeIncrement);
        }

        /// <summary>
        /// Excess fills the remaining initial abstraction first, and Ia shrinks as it fills. For
        /// example, Ia 0.2 with excess 0.5 gives 0.3 of runoff and Ia 0; excess 0.1 instead gives
        /// no runoff and leaves Ia at 0.1.
        /// </summary>
        private double ComputeRunoffDepth(double rainfallDepth, double infiltrationDepth)
        {
            double actualRunoff = rainfallDepth - infiltrationDepth;
            if (IaExceeded)
                return actualRunoff;
            else if (actualRunoff >= Ia)
            {
                IaExceeded = true;
                double newDepth = actualRunoff - Ia;
                Ia = 0;
                return newDepth;
            }
            else
            {
                Ia -= actualRunoff;
                return 0;
            }
        }

        private bool MaxInfiltrationVolumeExceededDuringTimeStep(double deltaF, double incP)
        {
            if (_MaxInfiltrationVolume == 0 || Double.IsNaN(_MaxInfiltrationVolume))
                return false;
            // A cap of 0 or NaN means no limit. Otherwise the depth that would actually
            // infiltrate, the smaller of rain and capacity, is tested against the cap, and
            // reaching the cap exactly counts as exceeding it.
            if (incP >= deltaF)
            {
                return (deltaF + _CumulativeInfiltration >= _MaxInfiltrationVolume);
            }
            else
            {
                return (incP + _CumulativeInfiltration >= _MaxInfiltrationVolume);
            }
        }

        private void AdvanceBasedOnTime()
        {
            _ActualTime += TimeIncrement;
            _InfiltrationTime += TimeIncrement;
        }

        private void AdvanceBasedOnTotalInfiltrated()
        {
            ComputeInfiltrationTimeBasedOnTotalInfiltration();
            _ActualTime += TimeIncrement;
        }

        private void ComputeInfiltrationTimeBasedOnTotalInfiltration()
        {
            _CumulativeInfiltrationFunction.SetCurrentTotalInfiltration(_CumulativeInfiltration);
            ZeroBracket z = new ZeroBracket(_CumulativeInfiltrationFunction);
            // The bracket runs from zero to one step past the current infiltration time. The curve
            // there equals _FEnd, which is at least the new total because incP ≤ deltaF.
            z.AssignMinMax(0, (_InfiltrationTime + TimeIncrement));
            _InfiltrationTime = RootFindSecant.Instance.Solve(z,ONE_SECOND_IN_HOURS);
        }

        #endregion

        #region "Cumulative Infiltration Function"
        /// <summary>
        /// The residual _CurrentF − F(t), whose zero is the infiltration time matching a cumulative
        /// depth; SetCurrentTotalInfiltration must be called before each solve.
        /// </summary>
        private class CumulativeInfiltrationFromTimeFunction : IOneDimensionalFunction
        {
            #region "Constructors"
            public CumulativeInfiltrationFromTimeFunction(double fc, double fo, double k)
            {
                _fc = fc;
                _fo = fo;
                _k = k;
            }
            #endregion

            #region "Class Members"
            private double _CurrentF = 0;
            private double _fc;
            private double _fo;
            private double _k;


            public void SetCurrentTotalInfiltration(double val)
            {
                _CurrentF = val;
            }

            public double FGivenX(double time)
            {
                return _CurrentF - ComputeTotalInfiltrationAtTime(time);
            }
            public double ComputeTotalInfiltrationAtTime(double time)
            {
                // Example: fc 0.5, fo 3, k 2 at t = 1 gives 0.5 + 1.25·(1 − e^−2) ≈ 0.5 +
                // 1.25·0.8647 ≈ 1.58.
                return _fc * time + (_fo - _fc) / _k * (1 - Math.Exp(-_k * time));
            }
            #endregion
        }
        #endregion
    }
}
