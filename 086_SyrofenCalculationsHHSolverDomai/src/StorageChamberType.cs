namespace Syrofen.Calculations.HHSolver.Domain {
    /// <summary>
    /// Shapes of storage chamber cross section.
    /// </summary>
    public enum StorageChamberType {
        Circular = 0,
        Box,
        LevelWidth,
        PipeArch,
        VolumerPerLength,
        // Other names the H&H solver (085) uses.
        Arch = PipeArch, VolumePerUnitLength = VolumerPerLength
    }
}
