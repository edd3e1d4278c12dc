// Stand-in for the Windows Registry Editor, only its import: "regedit /s file.reg" reads a .reg
// file (REGEDIT4 or version 5.00) and writes its keys and values into the registry (under Mono,
// Mono's own registry). Takes [key], [-key], "name"="text", @="text", "name"=dword:hex and
// "name"=-.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using Microsoft.Win32;

namespace Regedit
{
    /// <summary>
    /// Only dword: data and quoted strings are told apart here, so typed data such as hex: or
    /// hex(2): reaches the last branch and is stored as its own text in a string value, unlike the
    /// Registry Editor, which writes such values as binary or other typed data.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            // Switches such as /s are passed over; the argument naming an existing file is the import.
            string file = Array.Find(args, File.Exists);
            if (file == null)
                return 1;

            RegistryKey key = null;
            foreach (string rawLine in File.ReadAllLines(file))
            {
                string line = rawLine.Trim();
                if (line.Length == 0 || line.StartsWith(";") || line == "REGEDIT4" || line.StartsWith("Windows Registry Editor"))
                    continue;

                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    if (key != null) key.Close();
                    key = null;
                    string path = line.Substring(1, line.Length - 2);
                    bool delete = path.StartsWith("-");
                    if (delete) path = path.Substring(1);
                    int slash = path.IndexOf('\\');
                    RegistryKey root = Root(slash < 0 ? path : path.Substring(0, slash));
                    string subKey = slash < 0 ? string.Empty : path.Substring(slash + 1);
                    if (delete)
                        root.DeleteSubKeyTree(subKey, false);
                    else
                        key = subKey.Length == 0 ? root : root.CreateSubKey(subKey);
                    continue;
                }

                if (key == null)
                    continue;
                int index = 0;
                string name = line.StartsWith("@") ? string.Empty : ReadQuoted(line, ref index);
                string data = line.Substring(line.IndexOf('=', index) + 1).Trim();
                if (data == "-")
                    key.DeleteValue(name, false);
                else if (data.StartsWith("dword:", StringComparison.OrdinalIgnoreCase))
                    key.SetValue(name, unchecked((int)uint.Parse(data.Substring(6), NumberStyles.HexNumber, CultureInfo.InvariantCulture)), RegistryValueKind.DWord);
                else
                {
                    int start = 0;
                    key.SetValue(name, ReadQuoted(data, ref start), RegistryValueKind.String);
                }
            }
            if (key != null) key.Close();
            return 0;
        }

        static RegistryKey Root(string name)
        {
            switch (name.ToUpperInvariant())
            {
                case "HKEY_LOCAL_MACHINE": return Registry.LocalMachine;
                case "HKEY_CURRENT_USER": return Registry.CurrentUser;
                case "HKEY_CLASSES_ROOT": return Registry.ClassesRoot;
                case "HKEY_USERS": return Registry.Users;
                case "HKEY_CURRENT_CONFIG": return Registry.CurrentConfig;
                default: throw new ArgumentException("Unknown registry root: " + name);
            }
        }

        /// <summary>Reads the quoted text that starts at or after index, undoing \\ and \" escapes.</summary>
        static string ReadQuoted(string text, ref int index)
        {
            var value = new StringBuilder();
            int i = text.IndexOf('"', index) + 1;
            for (; i < text.Length && text[i] != '"'; i++)
            {
                if (text[i] == '\\' && i + 1 < text.Length)
                    i++;
                value.Append(text[i]);
            }
            index = i + 1;
            return value.ToString();
        }
    }
}
