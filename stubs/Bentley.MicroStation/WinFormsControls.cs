// Stand-in for the CAD host's (MicroStation's) WinForms helpers
// (Bentley.MicroStation.WinForms.Controls): the host's named icons are not here, so an icon is a
// blank (transparent) placeholder of the asked size.
using System.Drawing;

namespace Bentley.MicroStation.WinForms.Controls
{
    public static class MSWinFormUtilities
    {
        public static Bitmap GetMSIconFromNameAsBitmap(string iconName, Size size)
        {
            return new Bitmap(size.Width, size.Height);
        }
    }
}
