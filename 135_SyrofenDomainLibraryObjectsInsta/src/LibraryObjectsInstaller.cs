using System;
using System.Collections;
using System.Configuration;
using System.Configuration.Install;
using System.IO;

namespace Syrofen.Domain.LibraryObjects.Install
{
	/// <summary>
	/// Installs the engineering libraries that the installer files beside the installed assembly
	/// (Context parameter "assemblypath") name, with the data folder as the libraries' base path,
	/// into the library registry that the program opens; uninstalling takes them out again.
	/// </summary>
	public class LibraryObjectsInstaller : Installer
	{
		private const string InstallerFilePattern = "Syrofen.Domain.LibraryObjects.Install.*.xml";

		private readonly string dataDir;

		public LibraryObjectsInstaller(string dataDir)
		{
			this.dataDir = dataDir;
		}

		public override void Install(IDictionary stateSaver)
		{
			base.Install(stateSaver);

			EngineeringLibraryRegistrar registrar = new EngineeringLibraryRegistrar();
			OpenService();
			try
			{
				foreach (string installerFile in InstallerFiles())
				{
					registrar.Install(installerFile, dataDir);
				}
			}
			finally
			{
				EngineeringLibraryService.Close();
			}
		}

		public override void Uninstall(IDictionary savedState)
		{
			base.Uninstall(savedState);

			EngineeringLibraryRegistrar registrar = new EngineeringLibraryRegistrar();
			OpenService();
			try
			{
				foreach (string installerFile in InstallerFiles())
				{
					registrar.Uninstall(installerFile, dataDir);
				}
			}
			finally
			{
				EngineeringLibraryService.Close();
			}
		}

		private string[] InstallerFiles()
		{
			string assemblyFolder = Path.GetDirectoryName(Path.GetFullPath(Context.Parameters["assemblypath"]));
			return Directory.GetFiles(assemblyFolder, InstallerFilePattern);
		}

		/// <summary>
		/// The registry is of the kind the program's "DomainDataSource.ConnectionType" setting
		/// names, as the program opens it; without the setting the service keeps its default.
		/// </summary>
		private static void OpenService()
		{
			string connectionType = ConfigurationManager.AppSettings["DomainDataSource.ConnectionType"];
			if (!string.IsNullOrEmpty(connectionType))
			{
				EngineeringLibraryService.ConnectionType = (ConnectionType)Enum.Parse(typeof(ConnectionType), connectionType);
			}

			EngineeringLibraryService.Open();
		}
	}
}
