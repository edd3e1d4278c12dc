namespace Syrofen.Calculations.Dynamic.OutputReader
{
    //SectionPositions  
    public enum SectionPositions
    {
        /// <summary>
        /// Start, middle and end sections of a pipe, numbered 0, 1 and 2 in that order.
        /// </summary>
        StartSection,
        MiddleSection,
        EndSection,
        // Positions 077's brokers name that are none of the three above: the reader takes the
        // start section for a position it does not know.
        Total = 77001, BaseHeadLoss = 77002
    }
}
