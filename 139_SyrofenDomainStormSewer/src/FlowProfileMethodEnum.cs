namespace Syrofen.Domain.StormSewer
{
    /// <summary>
    /// The gradually varied flow engine's flow profile method (the calculation option
    /// "FlowProfileMethod"); with the standard method the number of profile steps applies.
    /// </summary>
    public enum FlowProfileMethodEnum
    {
        Standard = 0
    }
}
