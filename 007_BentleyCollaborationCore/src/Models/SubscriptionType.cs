/*
 * Roster subscription states, numbered 0 to 4; None is 0 and the default.
 */
namespace Bentley.Collaboration.Core.Models
{
    public enum SubscriptionType
    {
        None = 0,
        To = 1,
        From = 2,
        Both = 3,
        Remove = 4
    }
}
