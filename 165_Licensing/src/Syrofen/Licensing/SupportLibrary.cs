/*
 * Provides two static registry probes: one tests whether a named subkey can be opened under a key,
 * and the other tests whether a value name is present on a key.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace Syrofen.Licensing
{
    public class SupportLibrary
    {
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool RegistryKeyExists(RegistryKey rootKey, string keyName)
        {
            RegistryKey pTestKey = null;
            pTestKey = null;
            // OpenSubKey opens read-only and returns null when the subkey is absent; an opened
            // handle is closed at once because only its existence is reported.
            pTestKey = rootKey.OpenSubKey(keyName);
            if (pTestKey != null)
            {
                pTestKey.Close();
                return true;
            }
            else
            {
                return false;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool RegistryValueExists(RegistryKey rootKey, string valueName)
        {
            int i = 0;
            string[] keyValueNames = null;
            keyValueNames = rootKey.GetValueNames();
            i = 0;
            while (i < keyValueNames.Length)
            {
                // A match needs String.Compare to return 0, which is a case-sensitive culture
                // comparison; a key with no values skips the loop and returns false.
                if (String.Compare(keyValueNames[i], valueName) == 0)
                {
                    return true;
                }
                i = i + 1;
            }
            return false;
        }

        public SupportLibrary()
        {
        }
    }
}
