namespace Syrofen.StormSewer.Application
{
    /// <summary>
    /// Written from its caller (the conduit catalog class editor action): the tab page id an
    /// editor form hands back when no particular tab page is to be selected afterwards.
    /// </summary>
    public static class StormSewerEditorFormModel
    {
        public const int UndefinedTabPageID = -1;
    }
}
