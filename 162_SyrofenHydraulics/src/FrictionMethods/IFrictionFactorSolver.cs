/*
 * Declares a solver that links friction factor, roughness and Reynolds number. SwameeJain
 * implements it, and its FlowConstant returns 14.8 for FullCircular or closed sections and 12.0
 * otherwise.
 */
namespace Syrofen.Hydraulics.FrictionMethods
{
    ///~Friction Factor solver to compute the reynolds and friction factor equation~///
    public interface IFrictionFactorSolver
    {
        double SolveForFrictionFactor(double RoughnessCoefficient,
                                      double HydraulicRadius,
                                      double ReynoldsNumber);

        double SolveForRoughnessCoefficient(double FrictionFactor,
                                            double HydraulicRadius,
                                            double ReynoldsNumber);

        /// <summary>
        /// Turns flow state into the Reynolds number the other two methods take.
        /// </summary>
        double SolveForReynoldsNumber(double aVelocity,
                                      double aHydraulicRadius,
                                      double aKinematicViscosity);

        double FlowConstant();
    }
}
