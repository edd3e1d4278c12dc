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
        IsTractiveStressEverExceeded,
        // Section results 077's brokers read: a link's basic flow (to which a weir's
        // flow is added) and the flow read at the time of a section's peak flow are its flow; a node's head (less the
        // node's elevation, its pressure head) and the total head the storage results take as the water level are
        // its water elevation. The others this layout does not hold: numbered far past every version's last field,
        // so the reader's field check answers NaN (0 for an int) without reading the file.
        FlowVolume = Flow, Discharge_Out = Flow, Head = Elevation, TotalHeadResult = Elevation,
        Depth = 77002, OvertoppingWeirFlow = 77003, OverToppingFlow = 77004, PermanentStatusBits = 77007, OverTopFlow = 77008
    }
}
