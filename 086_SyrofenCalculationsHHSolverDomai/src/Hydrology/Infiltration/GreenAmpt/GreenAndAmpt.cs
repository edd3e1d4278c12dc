/*
 * Computes Green-Ampt rainfall excess one step at a time, keeping the total infiltration in the
 * base class and the ponding state between calls, so steps must come in time order on one
 * instance. Each Compute call compares the step's rainfall rate with the infiltration capacity
 * before and after absorbing the rain. It then either infiltrates all of the rain or solves F −
 * Sf·ln(1+F/Sf) = Ks·t by bisection, with this class serving as the solver's function.
 */
using System;
using Syrofen.Calculations.HHSolver.Domain.Hydrology.Infiltration.Solver;

namespace Syrofen.Calculations.HHSolver.Domain.Hydrology.Infiltration.GreenAmpt
{
    public class GreenAndAmpt : InfiltrationBase, IFunction
    {
        #region "Constructor"
        public GreenAndAmpt(double ia, double timeIncrement, double ks, double psi, double md)
            : base(ia, timeIncrement)
        {
            Ks = ks;
            Psi = psi;
            Theta0 = 0;
            // ThetaS is set last because the Psi and Theta0 setters recompute Sf while Md is still
            // zero; only this setter leaves Md equal to md and Sf equal to psi·md.
            ThetaS = md;

            m_time = 0;
            m_pondTime = 0;
            m_isPonded = false;
            m_totalRainfallDepth = 0;
        }
        #endregion

        #region "Methods"
        public double Compute(double incP)
        {
            // This is an upper bound of the current total plus 1.1×incP for the bisection bracket.
            // It is not a running total.
            m_totalRainfallDepth = TotalInfiltration + 1.1 * incP;
            // Rainfall rate for the step; for example, incP 0.5 over a step of 0.25 gives P = 2.
            double P = incP / TimeIncrement;

            double runoff = 0;

            // Capacity is Ks·(Sf/F+1), so Ks 0.5, Sf 2 and F 1 give 1.5. A zero total returns 0,
            // which the condition-2 test accepts as if the current rate were unlimited.
            double currentRate = InfiltrationRate(TotalInfiltration);
            double rateAfterRain = InfiltrationRate(TotalInfiltration + incP);

            m_time += TimeIncrement;
            //Condition 1: When rainfall depth is smaller than afterRain rate, all precepitation will be infiltrated
            //             According to Chin 6.24
            if (P <= rateAfterRain)
            {
                TotalInfiltration += incP;
                m_isPonded = false;
                runoff = 0;
            }
            else
            {
                double Fj=0;
                //Condition 2:When rainfall depth is larger than afterRain rate but smaller than current rate
                //            According to Chin 6.25
                if (P > rateAfterRain && (P < currentRate || currentRate == 0))
                {
                    // Total infiltration at which the capacity equals P, found by solving
                    // Ks·(Sf/F+1) = P for F.
                    double Fpond = AccumulatedInfiltrationBaseOnInfiltrationRate(P);
                    m_pondTime = TimeBasedOnAccumulatedInfiltration(Fpond);
                    Fpond = Fpond - TotalInfiltration;
                    // Fpond/P is the time the rain needs to reach ponding inside this step. The
                    // remainder, tpart, is added to the Green-Ampt time of the ponding total.
                    double tpart = TimeIncrement - Fpond / P;
                    m_pondTime += tpart;
                    m_isPonded = true;

                }
                //Condition 3: When rainfall depth is larger than current rate
                //             According to Chin 6.26
                else if (P >= currentRate)
                {
                    if (!m_isPonded)
                    {
                        // On newly entering ponding, the pond clock starts at the time that
                        // matches the current total; after that it gains a full step on each
                        // ponded call.
                        m_pondTime = TimeBasedOnAccumulatedInfiltration(TotalInfiltration);
                        m_isPonded = true;
                    }
                    m_pondTime += TimeIncrement;

                }
                // The ponded F comes from solving F − Sf·ln(1+F/Sf) = Ks·t between the current
                // total and the current total plus 1.1×incP.
                Fj = AccumulatedInfiltrationBasedOnTime(m_pondTime) - TotalInfiltration;
                runoff = incP - Fj;

                TotalInfiltration += Fj;
            }

            return runoff;
        }

        /// <summary>
        /// Left side of the Green-Ampt relation; for example, Sf 2 and F 2 give 2 − 2·ln 2 ≈ 0.614.
        /// </summary>
        public double SolveForY(double x)
        {
            double F = x;
            return F - Sf * Math.Log((1 + F / Sf), Math.E);
        }
        #endregion

        #region "Boilerplate Properties"
        public double Ks
        {
            get { return m_ks; }
            set { m_ks = value; }
        }

        public double Md
        {
            get { return m_md; }
        }

        public double Psi
        {
            get { return m_psi; }
            set
            {
                m_psi = value;
                m_sf = Psi * Md;
            }
        }

        public double Sf
        {
            get { return m_sf; }
        }

        public double Theta0
        {
            get { return m_theta0; }
            set
            {
                m_theta0 = value;
                m_md = ThetaS - Theta0;
                m_sf = Md * Psi;
            }
        }

        public double ThetaS
        {
            get { return m_thetaS; }
            set
            {
                m_thetaS = value;
                m_md = ThetaS - Theta0;
                m_sf = Md * Psi;
            }
        }
        #endregion

        #region "Private Methods"
        private double AccumulatedInfiltrationBasedOnTime(double time)
        {
            //equation 6.21
            double C = Ks * time;
            // A new solver is built on each call because a solver does not reset its counter or
            // error. It runs up to 100 trials with a tolerance of 0.001 on Ks·t, bracketed from
            // the current total to the bound set in Compute.
            BisectionSolverMethod bisection = new BisectionSolverMethod(this, 100, 0.001, m_totalRainfallDepth, TotalInfiltration);
            return bisection.Solve(C);
        }

        private double AccumulatedInfiltrationBaseOnInfiltrationRate(double infiltrationRate)
        {
            // Inverse of the capacity formula; the rate must exceed Ks for the result to be
            // positive.
            return Ks * Sf / (infiltrationRate - Ks);
        }

        private double InfiltrationRate(double F)
        {
            if (!(F == 0))
            {
                return Ks * (Sf / F + 1);
            }
            else
                return 0;
        }

        private double TimeBasedOnAccumulatedInfiltration(double totInf)
        {
            // Time for Green-Ampt infiltration to reach totInf, which is SolveForY divided by Ks.
            return 1 / Ks * (totInf - Sf * Math.Log((1 + totInf / Sf), Math.E));
        }
        #endregion

        #region "Private and Public Variables"
        private bool m_isPonded;
        private double m_ks;
        private double m_md;
        private double m_pondTime;
        private double m_psi;
        private double m_sf;
        private double m_theta0;
        private double m_thetaS;
        private double m_time;
        private double m_totalRainfallDepth;
        #endregion
    }
}
