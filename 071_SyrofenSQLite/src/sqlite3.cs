namespace Syrofen.SQLite {
    /// <summary>
    /// Opaque native database handle; only pointers to it are ever held.
    /// </summary>
    internal struct sqlite3
    {
    }
}
