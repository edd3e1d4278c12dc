using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver
{
    /// <summary>
    /// Computes runoff depth in two forms: one overload builds a new output from tSCS, while the
    /// other fills a given output at index Qi and returns a bool. ComputeRunoffWtd returns a double
    /// from Rip and Rii at index Qi.
    /// </summary>
    public interface IRunoffDepthCalculator
    {
        IRunoffDepthOutput ComputeRunoffDepth(double tSCS);
        bool ComputeRunoffDepth(IRunoffDepthOutput results,int Qi,double increment,double pfract);
        double ComputeRunoffWtd(IRunoffDepthOutput results,int Qi,double Rip,double Rii);
    }

}
