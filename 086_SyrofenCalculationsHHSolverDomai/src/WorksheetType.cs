namespace Syrofen.Calculations.HHSolver.Domain
{
    /// <summary>
    /// Kinds of design worksheet, numbered from 0 in this order; IWorksheetFileSection selects its
    /// readers by this value.
    /// </summary>
    public enum WorksheetType
    {
        FirstFlush = 0,
        MinimumDrainTime,
        PondEstimatedStorage,
		OverlayHydrographs,
        RationalMethodQPeak,
        SCSCNVolume,
        TR55GraphicalPeakAndStorage,
        TR55TabularHydrograph,
        // Other names the H&H solver (085) uses.
        PeakFlowEstimatedStorage = PondEstimatedStorage, TabularHydrograph = TR55TabularHydrograph, ScsCnVolume = SCSCNVolume,
        GraphicalPeakAndStorage = TR55GraphicalPeakAndStorage, FirstFlushVolume = FirstFlush, EstimatedStorage = OverlayHydrographs,
        // Other names the H&H results reader (089) uses.
        OverlayHydrograph = OverlayHydrographs, Scs_CnVolume = SCSCNVolume,
        Tr55GraphicalPeakAndStorage = TR55GraphicalPeakAndStorage,
        Tr55TabularHydrograph = TR55TabularHydrograph
    }
}
