/*
 * Prepares an AutoCAD-based host for a named add-on product. On Civil3d hosts it derives a
 * per-product profile name, creates that profile in the current user's registry by copying the
 * active profile when it is missing, and switches to it. LoadApplication then extends the ACAD
 * support search path and queues the product's run and menu-load commands. Commands for the host
 * are built as AutoLISP expressions or command strings and passed to the native ads_queueexpr
 * export; only the partial-menu unload calls the managed API directly. The static ProductName, set
 * by the caller first, feeds the menu file path and GetProductShortName.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Syrofen.Arx.Managed
{
    public static class ACADLibrary
    {
        /// <summary>
        /// Besides 64-bit processes, this undecorated export also serves 32-bit hosts that are
        /// neither Civil3d nor version 20 or later.
        /// </summary>
        [DllImport("accore.dll", EntryPoint = "ads_queueexpr", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        private static extern int ads_queueexpr(byte[] command);

        /// <summary>
        /// Same function bound by its decorated export name, used only by 32-bit processes on
        /// Civil3d or version 20+ hosts.
        /// </summary>
        [DllImport("accore.dll", EntryPoint = "?ads_queueexpr@@YAHPB_W@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern int ads_queueexpr32(byte[] command);

        /// <summary>
        /// Does nothing on hosts other than Civil3d. The copy is made only when the key is missing,
        /// so an existing profile of that name is reused with whatever settings it already holds.
        /// Example: "WaterCAD" with current profile "ACAD.CUIX&lt;&lt;C3D_ENU&gt;&gt;" targets and
        /// switches to "WaterCAD V8i - ENU".
        /// </summary>
        public static void ChangeActiveProfile(string BentleyProductName)
        {
            ACADProductNameEnum ACADProductName = Library.GetAutoCADProductName();
            if (ACADProductName != ACADProductNameEnum.Civil3d)
            {
                return;
            }
            string BentleyProfileName = GetProfileName(BentleyProductName, ACADProductName);
            if (!IsProfileExists(BentleyProductName, ACADProductName, BentleyProfileName))
            {
                CopyFromExisitingProfile(BentleyProductName, ACADProductName, BentleyProfileName);
            }
            ExecuteChangeProfileCommand(BentleyProfileName);
        }

        /// <summary>
        /// Maps the stored ProductName to its four-letter code; while ProductName is null or
        /// unrecognised, GetBentleyProductName returns Other and this returns an empty string.
        /// </summary>
        public static string GetProductShortName()
        {
            return GetBenteyProductShortName(Library.GetBentleyProductName(ProductName));
        }

        /// <summary>
        /// Shared static state: HLoader sets it to the typed product name before
        /// ChangeActiveProfile and LoadApplication run, and GetMenuFileName uses it as a folder
        /// name.
        /// </summary>
        public static string ProductName
        {
            get { return m_productName; }
            set { m_productName = value; }
        }

        #region Private methods

        private static bool IsProfileExists(string BentleyProductName, ACADProductNameEnum ACADProductName, string BentleyProfileName)
        {
            // Only the presence of HKEY_CURRENT_USER\<UserRegistryProductRootKey>\Profiles\<name>
            // is tested; its values are not inspected.
            string profileRegistryKeyName = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.UserRegistryProductRootKey + "\\" + PROFILE_KEY + "\\" + BentleyProfileName;
            if (Registry.CurrentUser.OpenSubKey(profileRegistryKeyName) == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The new profile starts as a full copy of whichever profile CProfile names right now, so
        /// it inherits the user's current settings. CreateSubKey opens the destination writable
        /// whether or not it exists, and the copy runs before AppendTrustedPaths so the copied
        /// TRUSTEDPATHS value is extended rather than overwritten by the copy.
        /// </summary>
        private static void CopyFromExisitingProfile(string BentleyProductName, ACADProductNameEnum ACADProductName, string BentleyProfileName)
        {
            /// Get the current active AutoCAD\Civil 3d profile
            string activeProfile = Autodesk.AutoCAD.ApplicationServices.Core.Application.GetSystemVariable(ACAD_PROFILE_SYSTEM_VARIABLE) as string;
            string productRootKey = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.UserRegistryProductRootKey;
            string existingProfileName = Autodesk.AutoCAD.ApplicationServices.Core.Application.GetSystemVariable(ACAD_PROFILE_SYSTEM_VARIABLE) as string;
            string destProfileName = BentleyProfileName;
            /// Source profile
            RegistryKey registryKeySrc = Registry.CurrentUser.OpenSubKey(productRootKey + "\\" + PROFILE_KEY + "\\" + activeProfile);
            /// Destination profile
            RegistryKey registryKeyDest = Registry.CurrentUser.CreateSubKey(productRootKey + "\\" + PROFILE_KEY + "\\" + destProfileName);
            registryKeySrc.CopyTo(registryKeyDest);
            AppendTrustedPaths(registryKeyDest);
        }

        /// <summary>
        /// Edits the TRUSTEDPATHS value stored in the new profile's registry key, not the live
        /// system variable that Library.SetTrustedPath changes.
        /// </summary>
        private static void AppendTrustedPaths(RegistryKey registryKeyDest)
        {
            RegistryKey registryKeyVariables = registryKeyDest.CreateSubKey(ACAD_PROFILE_VARIABLES_KEY_NAME);
            string folder = Library.AssemblyDirectory;
            // A missing Variables key is created and a missing TRUSTEDPATHS value is treated as
            // empty.
            string trustedPaths = registryKeyVariables.GetValue(ACAD_PROFILE_TRUSTEDPATHS_NAME, string.Empty).ToString();
            if (trustedPaths.IndexOf(folder, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return;
            }
            // The containment test above is a case-insensitive substring search over the whole
            // value. A separator goes only between entries: "C:\A" plus folder "C:\Plug" gives
            // "C:\A;C:\Plug", "C:\A;" gets no second semicolon, and an empty value becomes just
            // the folder.
            if (trustedPaths.Length > 0 && !trustedPaths.EndsWith(";"))
            {
                trustedPaths += ";";
            }
            registryKeyVariables.SetValue(ACAD_PROFILE_TRUSTEDPATHS_NAME, trustedPaths + folder);
        }

        /// <summary>
        /// On Civil3d the name is built from the product and the current locale; on any other host
        /// the active profile name is returned, which is the profile
        /// AppendInstallationPathToSearchPath then edits.
        /// </summary>
        private static string GetProfileName(string BentleyProductName, ACADProductNameEnum ACADProductName)
        {
            if (ACADProductName == ACADProductNameEnum.Civil3d)
            {
                return GetBentleyCivil3dProfileName(BentleyProductName);
            }
            else
            {
                return Autodesk.AutoCAD.ApplicationServices.Core.Application.GetSystemVariable(ACAD_PROFILE_SYSTEM_VARIABLE) as string;
            }
        }

        private static string GetBentleyCivil3dProfileName(string BentleyProductName)
        {
            // ACAD.CUIX<<C3D_ENU>>
            string profileName = Autodesk.AutoCAD.ApplicationServices.Core.Application.GetSystemVariable(ACAD_PROFILE_SYSTEM_VARIABLE) as string;
            // Example: "WaterCAD" with locale "ENU" yields "WaterCAD V8i - ENU"; the middle part
            // is the fixed PRODUCT_PROFILE_VERION constant.
            string locale = GetLocaleFromCurrentCivil3dProfileName();
            // First Argument is Bentley product name like CivilStorm, HAMMER, SewerCAD, SewerGEMs, StormCAD, WaterCAD
            // Seconf Argument must be Profile Version which is product dependent (V8i)
            //Third argument is locale like ENU, KOR
            // Example 'CUIx for AutoCAD Civil 3D V8i - ENU'
            return string.Format("{0} {1} - {2}", BentleyProductName, PRODUCT_PROFILE_VERION, locale);
        }

        private static string GetLocaleFromCurrentCivil3dProfileName()
        {
            string profileName = Autodesk.AutoCAD.ApplicationServices.Core.Application.GetSystemVariable(ACAD_PROFILE_SYSTEM_VARIABLE) as string;
            // The locale is the text between "<<C3D_" and the first ">>". Tracing
            // "ACAD.CUIX<<C3D_ENU>>": "<<C3D_" starts at 9, so prefixIndex is 15; ">>" starts at
            // 18, so the second value is the length 18 - 15 = 3 and Substring(15, 3) gives "ENU".
            int prefixIndex = profileName.IndexOf("<<C3D_", StringComparison.OrdinalIgnoreCase) + 6;
            int suffixIndex = profileName.IndexOf(">>", StringComparison.OrdinalIgnoreCase) - prefixIndex;
            return profileName.Substring(prefixIndex, suffixIndex);
        }

        /// <summary>
        /// Depth-first copy: values keep their registry kind and overwrite same-named destination
        /// values, then each subkey is created in the destination and filled recursively. Source
        /// subkeys are opened read-only and disposed once their subtree is copied.
        /// </summary>
        private static void CopyTo(this RegistryKey src, RegistryKey dst)
        {
            /// Copy values
            foreach (string valueName in src.GetValueNames())
            {
                dst.SetValue(valueName, src.GetValue(valueName), src.GetValueKind(valueName));
            }
            // For each sub key create a new key in the destination and call Copy()
            foreach (string subKeyName in src.GetSubKeyNames())
            {
                using (RegistryKey srcNewSourceKey = src.OpenSubKey(subKeyName, false))
                {
                    RegistryKey destNew = dst.CreateSubKey(subKeyName);
                    CopyTo(srcNewSourceKey, destNew);
                }
            }
        }

        private static void ExecuteChangeProfileCommand(string BentleyProfileName)
        {
            // Escapes for an AutoLISP string literal. Backslashes are doubled before quotes get
            // theirs, so the backslashes added for quotes are not doubled again: a\b"c becomes
            // a\\b\"c.
            string escapedProfileName = BentleyProfileName.Replace("\\", "\\\\").Replace("\"", "\\\"");
            Execute_ads_queueexpr("(vl-load-com)" +
                                  " (vla-put-ActiveProfile" +
                                  " (vla-get-Profiles" +
                                  " (vla-get-Preferences" +
                                  " (vlax-get-acad-object))) \"" + escapedProfileName + "\") ");
        }

        /// <summary>
        /// Loads Bentley product AutoCAD application.
        /// </summary>
        /// <param name="BentleyProductName"></param>
        public static void LoadApplication(string BentleyProductName)
        {
            // An unrecognised name stops here, before anything is queued; the three steps below
            // queue their expressions in this order.
            BentleyProductNameEnum BentleyProductNameEnum = Library.GetBentleyProductName(BentleyProductName);
            if (BentleyProductNameEnum == BentleyProductNameEnum.Other)
            {
                return;
            }
            // First append Bentley Product installation path to AutoCAD Search path
            AppendInstallationPathToSearchPath(BentleyProductName);
            // load AutoCAD applicatiom for specified Bentley Product
            ExecuteApplicationRunCommand(BentleyProductNameEnum);
            // Load Application Menu
            ExecuteApplicationMenuLoadCommand(BentleyProductNameEnum);
        }

        /// <summary>
        /// Uses the same profile name as ChangeActiveProfile, so on Civil3d it opens the derived
        /// profile's General key writable and on other hosts the active one. The registry value
        /// only decides whether the folder is already listed; the change itself is made in the
        /// session through SETENV.
        /// </summary>
        private static void AppendInstallationPathToSearchPath(string BentleyProductName)
        {
            ACADProductNameEnum ACADProductName = Library.GetAutoCADProductName();
            string ProfileName = GetProfileName(BentleyProductName, ACADProductName);
            string registryKeyStr = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.UserRegistryProductRootKey;
            RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(registryKeyStr + "\\" + PROFILE_KEY + "\\" + ProfileName + "\\" + ACAD_PROFILE_GENERAL_KEY_NAME, true);
            object searchPathObj = registryKey.GetValue(ACAD_PROFILE_SEARCHPATH_NAME, null);
            /// If ACAD key is not found create one with empty value
            if (searchPathObj == null)
            {
                // A missing value is created as an empty expandable string and read back, so the
                // substring test below always has a string to search.
                registryKey.SetValue(ACAD_PROFILE_SEARCHPATH_NAME, string.Empty, RegistryValueKind.ExpandString);
                searchPathObj = registryKey.GetValue(ACAD_PROFILE_SEARCHPATH_NAME);
            }
            string searchPaths = searchPathObj.ToString();
            string folder = Library.AssemblyDirectory;
            if (searchPaths.IndexOf(folder, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                /// Assembly directory already existing in the search path.
                return;
            }
            // Doubled for the AutoLISP literal, e.g. C:\Prog\X is written as C:\\Prog\\X; the
            // expression appends ";" and that folder to the current ACAD environment value.
            folder = folder.Replace("\\", "\\\\");
            Execute_ads_queueexpr("(SETENV \"ACAD\" (STRCAT (GETENV \"ACAD\") \";\" \"" + folder + "\"))");
        }

        private static void ExecuteApplicationRunCommand(BentleyProductNameEnum BentleyProduct)
        {
            // The queued text is a bare command name made of the short code plus "RUN", e.g.
            // "WTRCRUN" for WaterCAD; nothing is queued for an empty code.
            string BentteyShortProductName = GetBenteyProductShortName(BentleyProduct);
            if (string.Empty == BentteyShortProductName) return;
            Execute_ads_queueexpr(BentteyShortProductName + "RUN");
        }

        private static void ExecuteApplicationMenuLoadCommand(BentleyProductNameEnum BentleyProduct)
        {
            // The product's partial menu is unloaded by file path before its menu-load command is
            // queued, even ahead of the short-name check below.
            Autodesk.AutoCAD.ApplicationServices.Application.UnloadPartialMenu(GetMenuFileName(BentleyProduct));

            string BentteyShortProductName = GetBenteyProductShortName(BentleyProduct);
            if (string.Empty == BentteyShortProductName)
            {
                return;
            }
            const string CONNECT_SIGNIN_CMD = "_InitializeCONNECTClientRibbonSignIn";
            const string TRACK_CHANGES_CMD = "InitializeTrackChangesButton";
            // For HAMMER this queues (command "_HAMRMenuLoad"
            // "_InitializeCONNECTClientRibbonSignIn" "_HAMRInitializeTrackChangesButton"); the
            // sign-in command is the same for every product.
            ExecuteMultipleCommands(new string[] { "_" + BentteyShortProductName + "MenuLoad", CONNECT_SIGNIN_CMD, "_" + BentteyShortProductName + TRACK_CHANGES_CMD });
        }

        private static string GetMenuFileName(BentleyProductNameEnum bentleyProduct)
        {
            string BentteyShortProductName = GetBenteyProductShortName(bentleyProduct);
            string applicationDataFolder = System.Environment.GetEnvironmentVariable("LocalAppData");
            // AutoCAD and Civil 3d are using same menu resource files.
            int AappVersion = Autodesk.AutoCAD.ApplicationServices.Core.Application.Version.Major;
            int AppMinorVersion = Autodesk.AutoCAD.ApplicationServices.Core.Application.Version.Minor;
            // Major and minor versions are appended as plain integers, so with ProductName
            // "WaterCAD" and host version 24.1 the file is WTRC241.cuix in the WaterCAD\8 folder
            // under LocalAppData.
            return Path.Combine(applicationDataFolder, "Bentley", ProductName, "8", BentteyShortProductName + AappVersion + AppMinorVersion + ".cuix");
        }

        private static string GetBenteyProductShortName(BentleyProductNameEnum BentleyProduct)
        {
            // Seven recognised values map to four-letter codes; Other, or any value not listed,
            // returns an empty string, which callers test to skip queuing commands.
            switch (BentleyProduct)
            {
                case BentleyProductNameEnum.CivilStorm:
                    {
                        return "CSDW";
                    }
                case BentleyProductNameEnum.HAMMER:
                    {
                        return "HAMR";
                    }
                case BentleyProductNameEnum.SewerCAD:
                    {
                        return "SWRC";
                    }
                case BentleyProductNameEnum.SewerGEMS:
                    {
                        return "SWRG";
                    }
                case BentleyProductNameEnum.StormCAD:
                    {
                        return "STMC";
                    }
                case BentleyProductNameEnum.WaterCAD:
                    {
                        return "WTRC";
                    }
                case BentleyProductNameEnum.WaterGEMs:
                    {
                        return "WTRG";
                    }
                default:
                    {
                        return string.Empty;
                    }
            }
        }

        private static void ExecuteMultipleCommands(string[] cmds)
        {
            // Each name is appended as a space plus the quoted name, with no escaping, so {"A",
            // "B"} yields (command "A" "B") and an empty array yields (command).
            string cmd = string.Empty;
            foreach (string s in cmds)
            {
                cmd = string.Format("{0} \"{1}\"", cmd, s);
            }
            Execute_ads_queueexpr(string.Format("(command{0})", cmd));
        }

        /// <summary>
        /// Sends the expression as UTF-16 bytes, ended by a NUL, as the host reads a C string.
        /// 64-bit hosts always use the undecorated export.
        /// </summary>
        private static void Execute_ads_queueexpr(string cmd)
        {
            // UnicodeEncoding with default settings encodes little-endian and GetBytes adds no
            // byte order mark, so the text starts at byte 0. An IntPtr.Size of 4 below means a
            // 32-bit process, the only case that can pick the decorated export.
            cmd += "\0";
            UnicodeEncoding unicodeEncoding = new UnicodeEncoding();
            /// Civil3d 2D 32 bit ADSQueueExpr function is not exported
            ACADProductNameEnum ACADProductName = Library.GetAutoCADProductName();
            if (System.IntPtr.Size == 4)
            {
                if (ACADProductName == ACADProductNameEnum.Civil3d || Library.IsAcad2015OrHigher)
                {
                    ads_queueexpr32(unicodeEncoding.GetBytes(cmd));
                    return;
                }
            }
            ads_queueexpr(unicodeEncoding.GetBytes(cmd));
        }
        #endregion
        #region Private members

        /// <summary>
        /// Backing field for ProductName; null until HLoader.preLoad sets it.
        /// </summary>
        private static string m_productName;
        private const string PROFILE_KEY = "Profiles";
        private const string PRODUCT_PROFILE_VERION = "V8i";
        private const string ACAD_PROFILE_SYSTEM_VARIABLE = "CProfile";
        private const string ACAD_PROFILE_VARIABLES_KEY_NAME = "Variables";
        private const string ACAD_PROFILE_TRUSTEDPATHS_NAME = "TRUSTEDPATHS";
        private const string ACAD_PROFILE_GENERAL_KEY_NAME = "General";
        private const string ACAD_PROFILE_SEARCHPATH_NAME = "ACAD";
        #endregion
    }
}
