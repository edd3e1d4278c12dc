// Stand-in for the CAD host's (AutoCAD's) application API (acmgd.dll): its partial menus (the
// customization files loaded beside the main one) and the menu macro that its ribbon items carry.
using System;
using System.Collections.Generic;
using System.IO;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public static class Application
    {
        // The partial menus the host has loaded (the product's menu load command loads them).
        private static readonly List<string> s_partialMenus = new List<string>();

        /// <summary>Unloads a partial menu by its file; false when it is not loaded.</summary>
        public static bool UnloadPartialMenu(string fileName)
        {
            int index = IndexOfMenu(fileName);
            if (index < 0)
            {
                return false;
            }
            s_partialMenus.RemoveAt(index);
            return true;
        }

        private static int IndexOfMenu(string fileName)
        {
            string full = Path.GetFullPath(fileName);
            return s_partialMenus.FindIndex(m => string.Equals(m, full, StringComparison.OrdinalIgnoreCase));
        }
    }
}

namespace Autodesk.AutoCAD.Internal.Windows
{
    /// <summary>The menu macro behind a ribbon item of the customization file.</summary>
    public class RibbonMenuMacro
    {
        public string ElementID { get; set; }

        public string Command { get; set; }
    }
}
