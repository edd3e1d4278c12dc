namespace Syrofen.StormSewer
{
    /// <summary>
    /// Inlet kinds for the HEC-22 method. UK kerb and grating types start at 100.
    /// </summary>
    public enum Hec22InletType
    {
        Combination = 0,
        Curb = 1,
        Ditch = 2,
        Grate = 3,
        Slot = 4,
        GenericInletType = 5,
        DepthCapturedFlowType = 6,
        KerbUK = 100,
        GratingUK = 101,
        // No inlet type chosen yet, which the inlet library's editor (InletLibraryElementEditorModel)
        // shows the curb and grate fields for.
        None = -1,
    }
}
