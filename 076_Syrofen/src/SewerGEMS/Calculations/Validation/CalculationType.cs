namespace Syrofen.SewerGEMS.Calculations.Validation
{
    /// <summary>
    /// Written for the SewerGEMS validation (declared nowhere in the first commit): the calculation
    /// type its notifications are raised for. SteadyState is 0, the type the other validators
    /// (Garvivik.Validation) pass as a literal 0.
    /// The SewerGEMS Manning input creator also takes from it the roughness kind it writes for a
    /// pressure pipe. Manning (0) and Manning with a loss coefficient (1000) are the codes the
    /// conduit roughness already writes (ManningNumberInputCreatorBase); the codes of the other
    /// friction methods are not known from the first commit (the solver is outside the tree) and
    /// are this build's own, one thousand apart and clear of the curve point counts.
    /// </summary>
    public enum CalculationType
    {
        SteadyState = 0,
        Manning = 0,
        ManningWithLossCoeff = 1000,
        HazenWilliams = 2000,
        HazenWilliamsWithLossCoeff = 3000,
        DarcyWeisbachVelocity = 4000,
        DarcyWeisbachVelocityWithLossCoeff = 5000,
        KuttersFlow = 6000,
        KuttersFlowWithLossCoeff = 7000
    }
}
