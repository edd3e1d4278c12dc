using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Syrofen.Support.Library
{
	/// <summary>
	/// Where the program keeps its files (per machine, per user, roaming, documents), each under a
	/// company folder, and the version that the Syrofen.Version assembly beside it carries.
	/// </summary>
	public static class ApplicationLibrary
	{
		private const string DEFAULT_COMPANY_DIRECTORY = "Bentley";
		private const string VERSION_ASSEMBLY_FILE = "Syrofen.Version.dll";

		private static string s_applicationRuntimePath = AppDomain.CurrentDomain.BaseDirectory;

		/// <summary>
		/// The folder the program's files are installed in.
		/// </summary>
		public static string ApplicationRuntimePath
		{
			get { return s_applicationRuntimePath; }
			set { s_applicationRuntimePath = value; }
		}

		public static string GetCommonApplicationDataPath(string subPath, bool create)
		{
			return GetCommonApplicationDataPath(subPath, create, DEFAULT_COMPANY_DIRECTORY);
		}

		public static string GetCommonApplicationDataPath(string subPath, bool create, string companyDirectoryName)
		{
			return DataPath(Environment.SpecialFolder.CommonApplicationData, subPath, create, companyDirectoryName);
		}

		public static string GetLocalApplicationDataPath(string subPath, bool create)
		{
			return GetLocalApplicationDataPath(subPath, create, DEFAULT_COMPANY_DIRECTORY);
		}

		public static string GetLocalApplicationDataPath(string subPath, bool create, string companyDirectoryName)
		{
			return DataPath(Environment.SpecialFolder.LocalApplicationData, subPath, create, companyDirectoryName);
		}

		public static string GetApplicationDataPath(string subPath, bool create, string companyDirectoryName)
		{
			return DataPath(Environment.SpecialFolder.ApplicationData, subPath, create, companyDirectoryName);
		}

		public static string GetUserDocumentsDataPath(string subPath, bool create, string companyDirectoryName)
		{
			return DataPath(Environment.SpecialFolder.MyDocuments, subPath, create, companyDirectoryName);
		}

		/// <summary>
		/// The build number of the file's version, followed by its private part when asked.
		/// </summary>
		public static string GetBuildNumber(string fileName, bool includePrivatePart)
		{
			FileVersionInfo info = FileVersionInfo.GetVersionInfo(fileName);
			return includePrivatePart ? info.FileBuildPart + "." + info.FilePrivatePart : info.FileBuildPart.ToString();
		}

		/// <summary>
		/// The version and file date of the Syrofen.Version assembly in the runtime folder; false when
		/// it is not there.
		/// </summary>
		public static bool GetSyrofenVersionDllVersionAndDate(out Version version, out DateTime date)
		{
			version = null;
			date = DateTime.MinValue;

			string path = Path.Combine(ApplicationRuntimePath ?? string.Empty, VERSION_ASSEMBLY_FILE);
			if (!File.Exists(path))
				return false;

			version = AssemblyName.GetAssemblyName(path).Version;
			date = File.GetLastWriteTime(path);
			return true;
		}

		/// <summary>
		/// The special folder, then the company folder, then the sub path (either may be empty);
		/// created when asked.
		/// </summary>
		private static string DataPath(Environment.SpecialFolder folder, string subPath, bool create, string companyDirectoryName)
		{
			string path = Environment.GetFolderPath(folder);
			if (!string.IsNullOrEmpty(companyDirectoryName))
				path = Path.Combine(path, companyDirectoryName);
			if (!string.IsNullOrEmpty(subPath))
				path = Path.Combine(path, subPath);
			if (create && !Directory.Exists(path))
				Directory.CreateDirectory(path);
			return path;
		}
	}
}
