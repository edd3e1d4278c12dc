/*
 * Message kinds; Normal is -1, so an unset field reads as Error, value 0.
 */
namespace Bentley.Collaboration.Core.Models
{
    public enum MessageItemType
    {
        Normal = -1,
        Error = 0,
        Chat = 1,
        GroupChat = 2,
        Headline = 3
    }
}
