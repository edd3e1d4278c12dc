/*
 * Reads an optional single "-p:<name>" argument, checks the name against a fixed set, and launches
 * an external feature-level selector tool whose path comes from an initialized license object.
 * Main passes either the accepted name or null to StartFeatureLevelSelectorFor. That method builds
 * the license from a ProductRelease and starts the tool, adding product-specific arguments only
 * when a name was given. It returns 0 once the tool is started and 1 when initialization fails or
 * the path is empty.
 */
using System;
using System.Linq;
using Syrofen.LicensingFacade;
using Syrofen.Support.Support;
using System.Windows.Forms;
using Syrofen.Support.User;
using System.Diagnostics;

namespace Syrofen.FeatureLevelSelectorRunner
{
    /// <summary>
    /// IsValidProduct and GetProductIdFor both switch on these constants, so a new name needs a
    /// case in each.
    /// </summary>
    public struct ProductNames
    {
        public const string SEWERGEMS = "SewerGEMS";
        public const string CIVILSTORM = "CivilStorm";
        public const string SEWERCAD = "SewerCAD";
        public const string STORMCAD = "StormCAD";
        public const string WATERGEMS = "WaterGEMS";
        public const string WATERCAD = "WaterCAD";
        public const string HAMMER = "HAMMER";
        public const string PONDPACK = "PondPack";
    }

    class Program
    {
        static int Main(string[] args)
        {
            if (args.Any() && args.Length == 1)
            {
                // For "-p:X:Y" the split yields three parts and only s[1] is read, so trailing
                // segments are ignored.
                var s = args[0].Split(':');
                // The length check covers a bare "-p" with no colon; the switch comparison is
                // case-sensitive.
                if (s[0] == "-p" && s.Length > 1 && IsValidProduct(s[1]))
                {
                    return StartFeatureLevelSelectorFor(s[1]);
                }
            }

            // Every other argument shape, including an unknown name, lands here; the result of
            // this call is discarded and Main returns 0.
            StartFeatureLevelSelectorFor(null);
            return 0;
        }

        private static bool IsValidProduct(string product)
        {
            switch (product)
            {
                case ProductNames.SEWERGEMS:
                case ProductNames.CIVILSTORM:
                case ProductNames.SEWERCAD:
                case ProductNames.STORMCAD:
                case ProductNames.PONDPACK:
                case ProductNames.WATERGEMS:
                case ProductNames.WATERCAD:
                case ProductNames.HAMMER:
                    return true;
                default:
                    return false;
            }
        }

        private static int StartFeatureLevelSelectorFor(string product)
        {
            // With a null product the id lookup takes its default case; the using block disposes
            // the license on every return path.
            using (var license = License.Default(GetProductRelease(product), IntPtr.Zero, null, String.Empty))
            {
                if (license.Initialize())
                {
                    var path = license.GetFeatureLevelSelectorToolPath();

                    if (!String.IsNullOrEmpty(path))
                    {
                        var arguments = String.Empty;
                        if (!String.IsNullOrEmpty(product))
                        {
                            // The handle is fixed at 0, and the id is the same number used to
                            // build the license.
                            arguments = String.Format("-handle:{0} -id:{1}", 0, GetProductIdFor(product));
                        }
                        Process.Start(path, arguments);

                        return 0;
                    }

                    // Reached only when initialization succeeded but no path came back; execution
                    // then falls through to return 1.
                    MessageBox.Show(TextManager.Current["flsNotFound"], TextManager.Current["flsNotFoundTitle"], MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }

            return 1;
        }

        private static ProductRelease GetProductRelease(string product)
        {
            return new ProductRelease(GetProductIdFor(product), "10.02.00.00");
        }

        /// <summary>
        /// Null or unmatched names take the default case.
        /// </summary>
        private static int GetProductIdFor(string product)
        {
            switch (product)
            {
                case ProductNames.SEWERGEMS: return 1244;
                case ProductNames.CIVILSTORM: return 1207;
                case ProductNames.SEWERCAD: return 1243;
                case ProductNames.STORMCAD: return 1246;
                case ProductNames.PONDPACK: return 1233;
                case ProductNames.WATERGEMS: return 1249;
                case ProductNames.WATERCAD: return 1248;
                case ProductNames.HAMMER: return 1225;
                default: return 1000;
            }
        }
    }
}
