/*
 * Maps a freshly reserved temporary path to the path actually used.
 */
namespace Syrofen.Domain.DataExchange.DesignSync.Support
{
    internal delegate string GetTempFileNameDelegate(string fileName);
}
