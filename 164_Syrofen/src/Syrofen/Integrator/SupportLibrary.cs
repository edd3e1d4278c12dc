using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

using IWshRuntimeLibrary;
using File = System.IO.File;

namespace Syrofen.Integrator
{
	/// <summary>
	/// Shared helpers of the integrators: shortcuts (each one made is listed in the shortcut file so
	/// that RemoveLinks can take them away again), folders, registry look-ups and debug messages.
	/// </summary>
	public sealed class SupportLibrary
	{
		private static string s_iniFilename = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Integrator.ini");
		private static bool s_debug = false;

		private SupportLibrary()
		{
		}

		/// <summary>
		/// Sets the file that lists the shortcuts made; a relative name is taken from the working folder.
		/// </summary>
		public static void SetIniFilename(string filename)
		{
			s_iniFilename = Path.GetFullPath(filename);
		}

		public static void SetDebug()
		{
			s_debug = true;
		}

		/// <summary>
		/// Writes the message to the trace listeners once /DEBUG has been given.
		/// </summary>
		public static void DebugMessage(string message)
		{
			if (s_debug)
				Trace.WriteLine(message, "Integrator");
		}

		public static void CreateDirectory(string path)
		{
			if (!Directory.Exists(path))
				Directory.CreateDirectory(path);
		}

		/// <summary>
		/// Whether the file can be written: an existing file is opened for writing, else a file is
		/// made and removed again in its nearest existing folder.
		/// </summary>
		public static bool IsAuthorizedForWrite(string path)
		{
			try
			{
				string fullPath = Path.GetFullPath(path);
				if (File.Exists(fullPath))
				{
					using (File.Open(fullPath, FileMode.Open, FileAccess.Write)) { }
					return true;
				}
				string folder = Path.GetDirectoryName(fullPath);
				while (!Directory.Exists(folder))
					folder = Path.GetDirectoryName(folder);
				string probe = Path.Combine(folder, Path.GetRandomFileName());
				using (File.Create(probe)) { }
				File.Delete(probe);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Makes the shortcut linkFolder\linkName.lnk and adds it to the shortcut file.
		/// </summary>
		public static void CreateLink(string linkFolder, string linkName, string targetPath, string arguments, string workingDirectory, string iconLocation)
		{
			CreateDirectory(linkFolder);
			string linkPath = Path.Combine(linkFolder, linkName + ".lnk");

			WshShell shell = new WshShell();
			IWshShortcut link = (IWshShortcut)shell.CreateShortcut(linkPath);
			link.TargetPath = targetPath;
			link.Arguments = arguments;
			link.WorkingDirectory = workingDirectory;
			link.IconLocation = iconLocation;
			link.Save();

			List<string> links = ReadLinks();
			if (!links.Contains(linkPath))
			{
				links.Add(linkPath);
				WriteLinks(links);
			}
			DebugMessage("CreateLink() " + linkPath);
		}

		public static void DeleteLink(string linkFolder, string linkName)
		{
			string linkPath = Path.Combine(linkFolder, linkName + ".lnk");
			if (File.Exists(linkPath))
			{
				File.Delete(linkPath);
				DebugMessage("DeleteLink() " + linkPath);
			}
		}

		/// <summary>
		/// Deletes every shortcut listed in the shortcut file, then the file.
		/// </summary>
		public static void RemoveLinks()
		{
			foreach (string linkPath in ReadLinks())
			{
				if (File.Exists(linkPath))
					File.Delete(linkPath);
				DebugMessage("RemoveLinks() " + linkPath);
			}
			if (File.Exists(s_iniFilename))
				File.Delete(s_iniFilename);
		}

		public static bool SubKeyExists(string subKeyName, RegistryKey parentKey)
		{
			using (RegistryKey subKey = parentKey.OpenSubKey(subKeyName))
			{
				return subKey != null;
			}
		}

		public static bool ValueExists(string valueName, RegistryKey key)
		{
			return key != null && Array.IndexOf(key.GetValueNames(), valueName) >= 0;
		}

		private static List<string> ReadLinks()
		{
			var links = new List<string>();
			if (File.Exists(s_iniFilename))
			{
				foreach (string line in File.ReadAllLines(s_iniFilename))
				{
					if (line.Length > 0 && !line.StartsWith("["))
						links.Add(line);
				}
			}
			return links;
		}

		private static void WriteLinks(List<string> links)
		{
			links.Insert(0, "[Shortcuts]");
			File.WriteAllLines(s_iniFilename, links.ToArray());
		}
	}
}
