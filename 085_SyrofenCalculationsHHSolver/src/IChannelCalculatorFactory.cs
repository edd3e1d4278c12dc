/*
 * Extends header-based calculator creation with a factory for channel section calculators, each
 * tied to a uid and a channel.
 */
using Syrofen.Calculations.HHSolver.Domain;


namespace Syrofen.Calculations.HHSolver
{
    public interface IChannelCalculatorFactory : ICalculatorFactory
    {
        IChannelSectionCalculator NewSectionCalculator(object uid, IChannel channel);
    }
}
