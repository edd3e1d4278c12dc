namespace Syrofen.StormSewerProduct.EditorModel.Components.DTM
{
    /// <summary>
    /// Indices of the DTM list's small icons, in the order the DTM docking control adds them:
    /// a terrain model, the active one, and one whose settings or data are not valid.
    /// </summary>
    public enum ListViewIconSet
    {
        Default = 0,
        DefaultActive = 1,
        Error = 2
    }
}
