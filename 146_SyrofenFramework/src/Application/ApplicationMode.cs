/*
 * Three start modes, Run, Show and ShowDialog, valued 0, 1 and 2.
 */
namespace Syrofen.Framework.Application
{
    public enum ApplicationMode
    {
        Run,
        Show,
        ShowDialog,
    }
}
