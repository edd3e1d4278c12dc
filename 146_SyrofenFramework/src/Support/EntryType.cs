/*
 * Kinds of entry: trace, assembly or exception, numbered 0 to 2.
 */
namespace Syrofen.Framework.Support
{
    public enum EntryType
    {
        TRACE,
        ASSEMBLY,
        EXCEPTION
    }
}
