/*
 * Jingle session actions, numbered 0 to 14 in alphabetical order rather than the order a session
 * uses them, so SessionInitiate is 9 and SessionTerminate is 10.
 */
namespace Bentley.Collaboration.Core.Models.JingleModels
{
    public enum ActionType
    {
        ContentAccept = 0,
        ContentAdd = 1,
        ContentModify = 2,
        ContentReject = 3,
        ContentRemove = 4,
        DescriptionInfo = 5,
        SecurityInfo = 6,
        SessionAccept = 7,
        SessionInfo = 8,
        SessionInitiate = 9,
        SessionTerminate = 10,
        TransportAccept = 11,
        TransportInfo = 12,
        TransportReject = 13,
        TransportReplace = 14
    }
}
