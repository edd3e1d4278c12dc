namespace Syrofen.SQLite {
    /// <summary>
    /// Opaque native prepared-statement handle; only pointers to it are ever held.
    /// </summary>
    internal struct sqlite3_stmt
    {
    }
}
