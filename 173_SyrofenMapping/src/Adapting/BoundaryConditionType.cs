namespace Syrofen.Mapping.Adapting
{
    /// <summary>
    /// Values of a junction's or reservoir's boundary condition field that the query parameter
    /// choices tell apart: a constant head node is no start for a path to the nearest source.
    /// </summary>
    public enum BoundaryConditionType
    {
        ConstantHead = 1
    }
}
