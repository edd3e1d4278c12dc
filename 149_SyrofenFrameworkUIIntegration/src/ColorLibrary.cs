namespace Syrofen.Framework.UI.Integration
{
    /// <summary>
    /// Converts the ribbon's WPF colours for the WinForms title bar and border.
    /// </summary>
    internal static class ColorLibrary
    {
        internal static System.Drawing.Color FromColor(System.Windows.Media.Color color)
        {
            return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
        }
    }
}
