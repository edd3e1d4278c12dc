/*
 * ICE candidate types, numbered alphabetically from 0 to 3.
 */
namespace Bentley.Collaboration.Core.Models.JingleModels
{
    public enum CandidateItemType
    {
        Host = 0,
        Prflx = 1,
        Relay = 2,
        Srflx = 3
    }
}
