namespace Syrofen.Calculations.HHSolver.Domain
{
    /// <summary>
    /// Kinds of network node; NONE is the last member.
    /// </summary>
    public enum NodeType
    {
        JCT,
        AREA,
        HYG,
        POND,
        E_Q,
        E_T,
        NONE
    }
}
