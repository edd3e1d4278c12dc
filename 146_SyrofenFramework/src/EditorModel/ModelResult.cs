namespace Syrofen.Framework.EditorModel
{
    /// <summary>
    /// What an editor model's Commit gives back: 0 when nothing went wrong, as the other tree
    /// models return.
    /// </summary>
    public enum ModelResult
    {
        NoErrors = 0
    }
}
