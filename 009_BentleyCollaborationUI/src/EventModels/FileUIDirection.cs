/*
 * Direction of a file transfer; Incoming is 0, so it is the default value.
 */
namespace Bentley.Collaboration.UI.EventModels
{
    public enum FileUIDirection
    {   
        Incoming,
        Outgoing
    }
}
