/*
 * Names the project's lifecycle phase: idle, opening, closing or switching.
 */
namespace Syrofen.Framework.EditorModel
{
    public enum ProjectStatus
    {
        None,
        Opening,
        Closing,
        Switching
    }
}
