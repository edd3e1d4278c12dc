/*
 * Plain settable holder for a pond's infiltration method choice and its rate parameters. It does
 * no calculation and has no defaults beyond the types' zero values.
 */
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Network.Nodes
{
    public class PondInfiltration : IPondInfiltration
    {
        public PondInfiltration()
        { }

        public InfiltrationMethodEnum InfiltrationMethod { get; set; }

        public double ConstantInfiltration { get; set; }
        
        public double AverageInfiltration { get; set; }

        public double InfiltrationRate { get; set; }

        public double KExponent { get; set; }
    }
}
