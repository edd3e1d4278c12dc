/*
 * Two modes are numbered from 1, so Scaled is 2 and the default value 0 matches neither.
 */
namespace Syrofen.Drawing.UI.Integration.Support
{
    public enum FitToPageType
    {
        FitToPage = 1,
        Scaled
    }
}
