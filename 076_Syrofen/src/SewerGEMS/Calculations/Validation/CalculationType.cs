namespace Syrofen.SewerGEMS.Calculations.Validation
{
    /// <summary>
    /// The calculation type the SewerGEMS validation raises its notifications for. SteadyState is 0,
    /// the type the other validators (Garvivik.Validation) pass as a literal 0.
    /// The SewerGEMS Manning input creator also takes from it the roughness kind it writes for a
    /// pressure pipe. Manning (0) and Manning with a loss coefficient (1000) are the codes the
    /// conduit roughness already writes (ManningNumberInputCreatorBase); the codes of the other
    /// friction methods are this build's own (the solver is outside the tree), one thousand apart
    /// and clear of the curve point counts.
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
