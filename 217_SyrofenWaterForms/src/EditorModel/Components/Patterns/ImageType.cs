namespace Syrofen.Water.Forms.EditorModel.Components.Patterns
{
    /// <summary>
    /// Image indexes of the pattern tree, named by the valve and category root node models. The
    /// tree (PatternTreeViewEditorModel.GetIndexOfExpandedImage) keeps
    /// index 7 as both the valve image and the pattern image the other category roots show.
    /// </summary>
    public enum ImageType
    {
        Pattern = 7,
        Valve = 7,
    }
}
