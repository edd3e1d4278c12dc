namespace Syrofen.StormSewer.Application
{
    /// <summary>
    /// The tab page id an editor form hands back when no particular tab page is to be selected
    /// afterwards (used by the conduit catalog class editor action).
    /// </summary>
    public static class StormSewerEditorFormModel
    {
        public const int UndefinedTabPageID = -1;
    }
}
