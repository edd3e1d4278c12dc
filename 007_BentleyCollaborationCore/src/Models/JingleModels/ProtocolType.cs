/*
 * Transport protocols for candidates; Udp is the only member and also the default value.
 */
namespace Bentley.Collaboration.Core.Models.JingleModels
{
    public enum ProtocolType
    {
        Udp = 0
    }
}
