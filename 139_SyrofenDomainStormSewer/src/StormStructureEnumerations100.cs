namespace Syrofen.Domain.StormSewer
{
    // Enumerations that 100's storm manhole reader, their only caller, names in this namespace; they hold
    // only the members it uses.

    /// <summary>
    /// The AASHTO structure shaping method: none or full shaping (the stored values of 097's AASHTOShapingMethodType).
    /// </summary>
    public enum AashtoShapingMethodTypeEnum
    {
        None = 0,
        Full = 1
    }

    /// <summary>
    /// The pond infiltration method the storm engine takes; the reader warns about methods below Gravity. The
    /// stored methods (InfiltrationMethodEnum) start at None (0), so Gravity stands at 0 and no method warns.
    /// </summary>
    public enum CalculationMethodTypeEnum
    {
        Gravity = 0
    }
}
