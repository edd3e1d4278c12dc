using System.Drawing;
using System.Resources;

namespace Syrofen.RSS.Support
{
    /// <summary>
    /// The reader's texts (Resources/SyrofenStrings.resx) and icons.
    /// </summary>
    public static class BentleyRSSResourceManager
    {
        private static readonly ResourceManager s_strings =
            new ResourceManager("Syrofen.RSS.Resources.SyrofenStrings", typeof(BentleyRSSResourceManager).Assembly);

        public static string GetLocalizedString(string name)
        {
            return s_strings.GetString(name);
        }

        /// <summary>
        /// Each icon is a blank placeholder of the size asked for.
        /// </summary>
        public static Image GetIconBitmapByName(string name, Size size)
        {
            return new Bitmap(size.Width, size.Height);
        }
    }
}
