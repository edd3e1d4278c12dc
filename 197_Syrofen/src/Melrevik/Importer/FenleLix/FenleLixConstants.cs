/*
 * Program name, version and country written into exported headers; these are static, mutable
 * fields shared across the process.
 */
using System;

namespace Syrofen.Melrevik.Importer.FenleLix
{
    public class FenleLixConstants
    {
        public static string ProgramName = "StormCAD UK";
        public static string Version = "w.7.5";
        public static string Country = "UK";
    }
}
