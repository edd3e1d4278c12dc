namespace Syrofen.Calculations.HHSolver
{
    /// <summary>
    /// The flag value that marks a truncated or misplaced hydrograph when hydrographs are added.
    /// </summary>
    public static class NetworkMagicNumbers
    {
        public const int NEGATIVE_ONE = -1;
    }

    /// <summary>
    /// The number of hydrograph slots read at once.
    /// </summary>
    public static class CoreMagicNumbers
    {
        public const int ONE = 1;
    }
}
