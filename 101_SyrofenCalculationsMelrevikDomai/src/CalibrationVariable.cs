namespace Syrofen.Calculations.Melrevik.Domain
{
    /// <summary>
    /// Slots of a GVF outfall's System array that the storm numeric engine, their only caller, reads after a
    /// run. A storm run (084's GVFNetwork) keeps the outfall's system time, the carry time the
    /// rainfall intensity is taken at, in slot 3 (beside CA in 0, intensity in 4 and flow in 6).
    /// </summary>
    public static class CalibrationVariable
    {
        public const int CartimeOut = 3;
    }
}
