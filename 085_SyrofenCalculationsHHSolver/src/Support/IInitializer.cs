/*
 * Contract for objects with a parameterless Initialize method.
 */
namespace Syrofen.Calculations.HHSolver.Support
{
    public interface IInitializer
    {
        void Initialize();
    }
}
