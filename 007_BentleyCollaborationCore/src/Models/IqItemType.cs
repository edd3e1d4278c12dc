/*
 * Kind of an IQ stanza: get, set, result or error, numbered 0 to 3.
 */
namespace Bentley.Collaboration.Core.Models
{
    public enum IqItemType
    {
        Get = 0,
        Set = 1,
        Result = 2,
        Error = 3
    }
}
