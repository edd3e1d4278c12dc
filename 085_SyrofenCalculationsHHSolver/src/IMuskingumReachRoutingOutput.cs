/*
 * Extends reach routing output with Muskingum settings: the K value per subreach, the number of
 * subreaches, and two integer bounds xUpper and xLower.
 */
namespace Syrofen.Calculations.HHSolver
{
    public interface IMuskingumReachRoutingOutput : IReachRoutingOutput
    {
        void StoreMuskingumResults(double perSubreachK,
                                   int numberSubreaches,
                                   int xUpper,
                                   int xLower);

    }
}
