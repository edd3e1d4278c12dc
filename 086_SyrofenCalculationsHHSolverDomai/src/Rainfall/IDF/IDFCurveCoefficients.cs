namespace Syrofen.Calculations.HHSolver.Domain.Rainfall.IDF
{
    /// <summary>
    /// Coefficient set for the supported IDF equations; each storm group type reads only the
    /// coefficients it needs.
    /// </summary>
    public class IDFCurveCoefficients : IIDFCurveCoefficients
    {
        /// <summary>
        /// Starts with a = 10 and every other equation coefficient at 0.5; the UK values start at
        /// zero.
        /// </summary>
        public IDFCurveCoefficients()
        {
            //Set defaults
            a = 10.0;
            b = 0.5;
            c = 0.5;
            d = 0.5;
            n = 0.5;
            m = 0.5; 
        }

        #region IIDFCurveCoefficients Members

        /// <summary>
        /// The a coefficient of the IDF equation.
        /// </summary>
        public double a { get; set; }

        /// <summary>
        /// The b coefficient of the IDF equation.
        /// </summary>
        public double b { get; set; }

        /// <summary>
        /// The c coefficient of the IDF equation.
        /// </summary>
        public double c { get; set; }

        /// <summary>
        /// The d coefficient of the IDF equation.
        /// </summary>
        public double d { get; set; }

        /// <summary>
        /// The n coefficient of the IDF equation.
        /// </summary>
        public double n { get; set; }

        /// <summary>
        /// The m coefficient of the IDF equation.
        /// </summary>
        public double m { get; set; }

        /// <summary>
        /// A value of 0 selects the southern standard location in the Wallingford method.
        /// </summary>
        public int UKStandardLocation { get; set; }
        public double R { get; set; }
        /// <summary>
        /// Stored in feet and converted to millimetres before use.
        /// </summary>
        public double M560 { get; set; }

        /// <summary>
        /// C, d1, d2, d3, e and f are used only by the UK estimate, which works in millimetres.
        /// </summary>
        public double C { get; set; }
        public double d1 { get; set; }
        public double d2 { get; set; }
        public double d3 { get; set; }
        public double e { get; set; }
        public double f { get; set; }
        #endregion
    }
}
