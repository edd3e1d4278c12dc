/*
 * Pending subscription ask on a contact; None is -1, so an unset field reads as Subscribe.
 */
namespace Bentley.Collaboration.Core.Models
{
    public enum AskType
    {
        None = -1,
        Subscribe = 0,
        Unsubscribe = 1
    }
}
