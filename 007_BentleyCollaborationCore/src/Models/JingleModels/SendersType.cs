/*
 * Parties that send media in a content item; Both is 0 and the default.
 */
namespace Bentley.Collaboration.Core.Models.JingleModels
{
    public enum SendersType
    {
        Both = 0,
        Initiator = 1,
        None = 2,
        Responder = 3
    }
}
