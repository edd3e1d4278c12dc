namespace Syrofen.SewerGEMS.Calculations.Validation
{
    /// <summary>
    /// Written for the SewerGEMS validation (declared nowhere in the first commit): the calculation
    /// type its notifications are raised for. SteadyState is 0, the type the other validators
    /// (Garvivik.Validation) pass as a literal 0.
    /// </summary>
    public enum CalculationType
    {
        SteadyState = 0
    }
}
