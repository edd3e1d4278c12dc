/*
 * Side of a Jingle session that created a content item; Initiator is 0.
 */
namespace Bentley.Collaboration.Core.Models.JingleModels
{
    public enum CreatorType
    {
        Initiator = 0,
        Responder = 1
    }
}
