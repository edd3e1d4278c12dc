namespace Syrofen.SQLite {
    /// <summary>
    /// Called while the database is locked by another connection; return true to wait and try
    /// again, false to give up with SQLITE_BUSY.
    /// </summary>
    public delegate bool BusyHandlerDelegate(object context, int busyCounter);
}
