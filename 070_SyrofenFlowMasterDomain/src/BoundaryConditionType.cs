namespace Syrofen.FlowMaster.Domain
{
    /// <summary>
    /// Specifies the boundary condition type.
    /// </summary>
    public enum BoundaryConditionType
    {
        /// <summary>
        /// Specifies that the tailwater object uses a critical depth boundary condition.
        /// This is a steady-state boundary condition.
        /// </summary>
        CriticalDepth,
        /// <summary>
        /// Specifies that the tailwater object uses a user-defined tailwater elevation.
        /// </summary>
        UserDefinedElevation,
        /// <summary>
        /// Specifies that the tailwater object uses a normal depth boundary condition.
        /// This is a steady-state boundary condition.
        /// </summary>
        NormalDepth,
        /// <summary>
        /// Specifies that the tailwater object uses a time-dependent elevation lookup table to
        /// determine the downstream boundary condition.
        /// </summary>
        TimeDepth
    }
}
