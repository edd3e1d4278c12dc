/*
 * Adds channel reach figures to both the level pool routing and mass balance outputs. One store
 * call sets all six values.
 */
namespace Syrofen.Calculations.HHSolver
{
    /// <summary>
    /// Interface for Modified Puls Output.
    /// </summary>
    public interface IModifiedPulsOutput : ILevelPoolRoutingOutput, ILevelPoolMassBalanceOutput
    {
        int SectionCount { get; }
        double ChannelLength { get; }
        double SectionLength { get; }
        double TravelTime { get; }
        double WeightedFlow { get; }
        double OverflowElevation { get; }

        /// <summary>
        /// channelLength comes first here, but SectionCount is listed first among the properties.
        /// Match arguments by name.
        /// </summary>
        void StoreModifiedPulsResults(double channelLength, int sectionCount, double sectionLength, double travelTime, double weightedFlow, double overflowElevation);

    }
}
