namespace Syrofen.Calculations.HHSolver
{
    /// <summary>
    /// Interface for Modified Puls Output.
    /// </summary>
    public interface IModifiedPulsReachRoutingOutput : IReachRoutingOutput
    {
        /// <summary>
        /// infiltrationMethod is an integer code, as in IInfiltrationOutput.
        /// </summary>
        void StoreInfiltrationResults(int infiltrationMethod, double infiltration, double otherLosses);
    }
}
