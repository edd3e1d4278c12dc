namespace Bentley.Collaboration.Core.Models
{
    /// <summary>
    /// The Name attribute gives the wire names "audio" and "screen".
    /// </summary>
    public enum IceLinkMediaType
    {
        [Matrix.Attributes.Name("audio")]
        Audio = 0,
        [Matrix.Attributes.Name("screen")]
        Screen = 1
    }
}
