namespace Syrofen.Calculations.HHSolver.Domain
{
    /// <summary>
    /// Tells interpolation whether to extrapolate past the table range.
    /// </summary>
    public enum InterpolationOptionType
    {
        NoExtrapolation = 0,
        Extrapolate = 1,
        // Another name the XY series uses: interpolate only, holding the end values outside the range.
        InterpolateOnly = NoExtrapolation
    }
}
