/*
 * One rational calculation row. It keeps frequency and tag text, peak flow, adjusted and weighted
 * C, intensity, maximum flow, inflow and pond volumes, three IDF coefficients e, b and d with a
 * UseCoeff switch, an IDF rainfall series and a StormMatch integer.
 */
namespace Syrofen.Calculations.HHSolver.Support
{
    using Syrofen.Calculations.HHSolver.Domain;

    public struct RationalCalc
    {
        public string Freq;
        public string Tag;
        public double Qp;
        public double Cadj;
        public double Cwt;
        public double i;
        public double Qmax;
        public double VolIN;
        public double VolPond;
        public int UseCoeff;
        public double eCoeff;
        public double bCoeff;
        public double dCoeff;
        public IIDFRainfallTimeSeries IDFRainfall;
        public int StormMatch;
    }
}
