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
        EndSection
    }
}
