namespace Syrofen.Calculations.HHSolver.Domain
{
    /// <summary>
    /// Unassigned is -1, and the members that follow run on from 1.
    /// </summary>
    public enum RunoffNetworkType
    {
        Unassigned = -1,
        Scs = 1,
        Rational,
        Other,
        // The tag of a catchment's own storm event request (087).
        Catchment,
        // The tags of the storm-sewer modified rational, EPA SWMM and RTK catchment loaders' (090) storm event requests.
        StormSewer = 90001, EpaSwmm5 = 90002, RTKCatchment = 90003
    }
}
