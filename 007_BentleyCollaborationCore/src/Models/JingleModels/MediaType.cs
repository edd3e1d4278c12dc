/*
 * Top-level media types, numbered alphabetically from Application at 0 to Video at 8.
 */
namespace Bentley.Collaboration.Core.Models.JingleModels
{
    public enum MediaType
    {
        Application = 0,
        Audio = 1,
        Example = 2,
        Image = 3,
        Message = 4,
        Model = 5,
        Multipart = 6,
        Text = 7,
        Video = 8
    }
}
