namespace Syrofen.Domain.ModelingObjects
{
    /// <summary>
    /// Names of modeling fields that every data set holds, read through ToString() as the field's name
    /// (the batch morph tool of 217 reads the element geometry and a selection set's element ids by them).
    /// </summary>
    public enum WellKnownModelingFieldName
    {
        HMIGeometry,
        SelectionSetElementIDs
    }
}
