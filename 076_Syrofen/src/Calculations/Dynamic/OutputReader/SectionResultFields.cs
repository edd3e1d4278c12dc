namespace Syrofen.Calculations.Dynamic.OutputReader
{
    public enum SectionResultFields
    {
        /// <summary>
        /// The order sets the underlying values, so members should only be added at the end.
        /// </summary>
        Elevation,
	    /// Flow indicates the cumulative flow of a pipe at this time and place. 
	    /// Multiple backflow may happen in a short time for moving boundary.
	    /// Negative flow indicates a backflow direction opposite to the pipe's
	    /// flow direction in the network file. These phenomena are true at this time.
        Flow,
        Velocity,
        DynamicStatus,
        FlowWidth,
        FlowArea,
        ElementSpecificValue,
        TractiveStress,
        HydraulicRadius,
        IsTractiveStressExceeded,
        IsTractiveStressEverExceeded
    }
}
