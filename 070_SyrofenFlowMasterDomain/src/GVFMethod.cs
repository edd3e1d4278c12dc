namespace Syrofen.FlowMaster.Domain
{
    /// <summary>
    /// Specifies the GVF method that the <see cref="ISteadyStateGVF"/> element will perform its calculations with.
    /// </summary>
    public enum GVFMethod
    {
        /// <summary>
        /// This method can be used either upstream or downstream and
        /// it requires the theoretical depth for subcritical or supercritical slopes(provided by the user)
        /// initial condition (for instance normal or critical depth). This is also known as the direct integration method.
        /// </summary>
        DirectStepMethod,

        /// <summary>
        /// This method can be used either upstream or downstream, and requires a water
        /// surface elevation provided by the user as an initial condition.
        /// </summary>
        StandardStepMethod

    }
}
