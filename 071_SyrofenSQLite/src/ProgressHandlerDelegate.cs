namespace Syrofen.SQLite {
    /// <summary>
    /// Called now and then during a long step; return true to interrupt it.
    /// </summary>
    public delegate bool ProgressHandlerDelegate(object context);
}
