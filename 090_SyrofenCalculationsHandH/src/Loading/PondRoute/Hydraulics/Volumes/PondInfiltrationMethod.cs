namespace Syrofen.Calculations.HandH.Loading.PondRoute.Hydraulics.Volumes
{
    /// <summary>
    /// The stored codes of a pond's infiltration method (the Physical alternative's PondInfiltrationMethod field), as
    /// the pond route volume loaders read them: 0 a constant flow, 1 an average rate (a linear function of the wetted
    /// area), 2 none (the codes 087's volume loaders map to the same methods).
    /// </summary>
    public enum PondInfiltrationMethod
    {
        Constant = 0,
        AverageLinearFunction = 1,
        No = 2
    }
}
