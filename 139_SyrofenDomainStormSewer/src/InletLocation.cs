namespace Syrofen.Domain.StormSewer
{
    /// <summary>
    /// Inlet placement: on a grade or in a sag.
    /// </summary>
    public enum InletLocation
    {
        OnGrade = 0,
        InSag = 1,
        // Another name the storm-sewer longitudinal slope (139) uses: an inlet on grade.
        OffGrade = OnGrade,
    }
}
