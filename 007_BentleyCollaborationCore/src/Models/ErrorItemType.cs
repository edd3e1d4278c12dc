/*
 * Stanza error types: cancel, continue, modify, auth or wait, numbered 0 to 4.
 */
namespace Bentley.Collaboration.Core.Models
{
    public enum ErrorItemType
    {
        Cancel = 0,
        Continue = 1,
        Modify = 2,
        Auth = 3,
        Wait = 4
    }
}
