/*
 * Static helpers about the running host and this assembly: which AutoCAD product line is
 * installed, read from the machine registry, version thresholds, the folder this DLL was loaded
 * from, mapping a product-name string to BentleyProductNameEnum, and adding that folder to the
 * live TRUSTEDPATHS system variable. ACADLibrary and HLoader call these, and none keep state
 * between calls.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Syrofen.Arx.Managed
{
    public static class Library
    {
        /// <summary>
        /// Adds assembly folder to trusted path. Works only for AutoCAD 2014 and Civil3d 2014.
        /// </summary>
        /// <remarks>
        /// Older versions of AutoCAD\civil3d does not implement protection alert against external assemblies.
        /// </remarks>
        public static void SetTrustedPath()
        {
            // Civil3d is skipped here; on that host ChangeActiveProfile instead writes the folder
            // into the copied profile's registry TRUSTEDPATHS value.
            if (GetAutoCADProductName() == ACADProductNameEnum.Civil3d)
            {
                return;
            }

            if (IsAcad2014OrHigher)
            {
                SetTrustedPath(AssemblyDirectory);
            }
        }

        /// <summary>
        ///  Gets the AutoCAD various product lines like AutoCAD, AutoCAD MAP 3D, AutoCAD MEP or civil3d.
        /// </summary>
        /// <returns></returns>
        public static ACADProductNameEnum GetAutoCADProductName()
        {
            // The host's machine product key under HKEY_LOCAL_MACHINE must hold a ProductId value,
            // and only its ending decides the result, e.g. an id ending in 001 gives AutoCAD. A
            // missing key or value, or any other ending, gives Other.
            string productRegistryKeyName = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.MachineRegistryProductRootKey;
            RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(productRegistryKeyName);
            ACADProductNameEnum AutoCADProduct = ACADProductNameEnum.Other;
            if (registryKey != null)
            {
                object value = registryKey.GetValue(PRODUCT_ID_KEY);
                if (value != null)
                {
                    string productID = value.ToString();
                    if (productID.EndsWith("000"))
                    {
                        AutoCADProduct = ACADProductNameEnum.Civil3d;
                    }
                    else if (productID.EndsWith("001"))
                    {
                        AutoCADProduct = ACADProductNameEnum.AutoCAD;
                    }
                    else if (productID.EndsWith("002"))
                    {
                        AutoCADProduct = ACADProductNameEnum.MAP;
                    }
                    else if (productID.EndsWith("006"))
                    {
                        AutoCADProduct = ACADProductNameEnum.MEP;
                    }
                }
            }
            return AutoCADProduct;
        }

        /// <summary>
        /// Gets the product name
        /// </summary>
        public static BentleyProductNameEnum GetBentleyProductName(string bentleyProductName)
        {
            // Matching is case-insensitive against seven fixed names; null or any other string
            // returns Other.
            if (string.Compare(bentleyProductName, "CivilStorm", true) == 0)
            {
                return BentleyProductNameEnum.CivilStorm;
            }
            if (string.Compare(bentleyProductName, "HAMMER", true) == 0)
            {
                return BentleyProductNameEnum.HAMMER;
            }
            if (string.Compare(bentleyProductName, "SewerCAD", true) == 0)
            {
                return BentleyProductNameEnum.SewerCAD;
            }
            if (string.Compare(bentleyProductName, "SewerGEMS", true) == 0)
            {
                return BentleyProductNameEnum.SewerGEMS;
            }
            if (string.Compare(bentleyProductName, "StormCAD", true) == 0)
            {
                return BentleyProductNameEnum.StormCAD;
            }
            if (string.Compare(bentleyProductName, "WaterCAD", true) == 0)
            {
                return BentleyProductNameEnum.WaterCAD;
            }
            if (string.Compare(bentleyProductName, "WaterGEMs", true) == 0)
            {
                return BentleyProductNameEnum.WaterGEMs;
            }
            return BentleyProductNameEnum.Other;
        }

        public static string AssemblyDirectory
        {
            get
            {
                // CodeBase is a file URI; UriBuilder.Path keeps escapes such as %20, so unescaping
                // turns them back into spaces before the folder part is taken.
                UriBuilder uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
                return Path.GetDirectoryName(Uri.UnescapeDataString(uri.Path));
            }
        }

        public static bool IsAcad2015OrHigher
        {
            get
            {
                // Compares the host's Application.Version with 20.0, so a 19.1 host returns false
                // and a 24.1 host returns true.
                Version AutoCAD2015BuildVersion = new Version("20.0.0.0");
                return Autodesk.AutoCAD.ApplicationServices.Core.Application.Version >= AutoCAD2015BuildVersion;
            }
        }

        #region Private Methods

        private static void SetTrustedPath(string assemblyDirectory)
        {
            // The separator is added before the containment test but is only written when the
            // folder is absent: "C:\A" becomes "C:\A;C:\Plug", an empty value becomes "C:\Plug",
            // and a folder already present (case-insensitive substring) leaves the variable
            // untouched.
            string str = Autodesk.AutoCAD.ApplicationServices.Core.Application.GetSystemVariable(TRUSTED_PATHS).ToString();
            if (str.Length > 0)
            {
                str = str + ";";
            }
            if (!str.ToLower().Contains(assemblyDirectory.ToLower()))
            {
                str = str + assemblyDirectory;
                Autodesk.AutoCAD.ApplicationServices.Core.Application.SetSystemVariable(TRUSTED_PATHS, str);
            }
        }

        private static bool IsAcad2014OrHigher
        {
            get
            {
                Version AutoCAD2014BuildVersion = new Version("19.1.0.0");
                return Autodesk.AutoCAD.ApplicationServices.Core.Application.Version >= AutoCAD2014BuildVersion;
            }
        }

        #endregion

        #region Private members
        private const string TRUSTED_PATHS = "TRUSTEDPATHS";
        private const string PRODUCT_ID_KEY = "ProductId";
        #endregion
    }
}
