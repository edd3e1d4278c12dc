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
        Screen = 1,
        // The panel's names: the audio call's media is produced by both sides, the shared screen
        // is displayed.
        Produce = Audio,
        Display = Screen
    }
}
