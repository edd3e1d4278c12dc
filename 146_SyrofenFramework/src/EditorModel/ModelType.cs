namespace Syrofen.Framework.EditorModel
{
    /// <summary>
    /// Element type ids that editor models over no one element type pass to their base. 0 is no
    /// domain, support or modeling element type, so such a model reacts to no element change
    /// notification of one type.
    /// </summary>
    public enum ModelType
    {
        SelectableTableEditorModel = 0
    }
}
