namespace Syrofen.Domain.StormSewer
{
    /// <summary>
    /// Inlet placement: on a grade or in a sag.
    /// </summary>
    public enum InletLocation
    {
        OnGrade = 0,
        InSag = 1,
        Bype = 2,
        SideLeft = 3,
        Through = 4,
        // An inlet at a node, which 108's inlet result brokers let report its efficiency whatever its type.
        Node = 108001
    }
}
