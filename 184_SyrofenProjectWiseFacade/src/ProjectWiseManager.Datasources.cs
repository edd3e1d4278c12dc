using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Syrofen.ProjectWiseFacade
{
	/// <summary>
	/// The rest of ProjectWiseManager: the client API's start and end, the datasources and the
	/// objects made on them.
	/// </summary>
	public partial class ProjectWiseManager
	{
		/// <summary>
		/// The datasource of that name; null when the server has none.
		/// </summary>
		public Datasource DatasourceNamed(string apstringName)
		{
			Initialize();
			Datasource ldatasource = LookupDatasource(apstringName);
			if (ldatasource == null && ServerHasDatasource(apstringName))
			{
				ldatasource = IndexDatasource(CreateDatasource(apstringName));
			}
			return ldatasource;
		}

		/// <summary>
		/// A document on the named datasource, or on the default datasource when the name is null.
		/// </summary>
		public Document NewDocument(string apstringDatasource)
		{
			return new Document(DatasourceFor(apstringDatasource));
		}

		public ClientProject NewClientProject()
		{
			return NewClientProject(null);
		}

		public ClientProject NewClientProject(string apstringDatasource)
		{
			return new ClientProject(this, DatasourceFor(apstringDatasource));
		}

		/// <summary>
		/// The project whose master document the server's client handed to this program: a working
		/// copy with the given extension named on the command line. Null when there is none.
		/// </summary>
		public ClientProject PartnerClientProject(string apstringExtension)
		{
			string lstringTempDirectory = MakeStandardPathString(TempDirectory);
			string[] larrayArguments = Environment.GetCommandLineArgs();
			for (int liArgument = 1; liArgument < larrayArguments.Length; liArgument++)
			{
				string lstringPath = Path.GetFullPath(larrayArguments[liArgument]);
				if (!lstringPath.EndsWith(apstringExtension, StringComparison.OrdinalIgnoreCase) ||
					!lstringPath.StartsWith(lstringTempDirectory, StringComparison.OrdinalIgnoreCase) ||
					!Path.GetFileName(Path.GetDirectoryName(lstringPath)).StartsWith("dms"))
				{
					continue;
				}

				LocalProjectWisePath llocalPath = new LocalProjectWisePath(lstringPath);
				Datasource ldatasource = DatasourceNamed(llocalPath.DatasourceName);
				if (ldatasource != null && ldatasource.EnsureIsOpen())
				{
					ClientProject lclientProject = new ClientProject(this, ldatasource);
					if (lclientProject.OpenWorkingCopy(llocalPath.FolderId, llocalPath.FileName))
					{
						return lclientProject;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Whether the named document is in the folder.
		/// </summary>
		/// <param name="apstringDatasource">Datasource; null for the default one.</param>
		/// <param name="apstringFolder">Folder name path.</param>
		/// <param name="apstringDocument">Document name, file name or description.</param>
		/// <param name="asearchtype">Which of the three the document is looked up by.</param>
		/// <param name="aboolAllowLogin">If false, a datasource that is not open answers false
		/// without a login.</param>
		public bool Exists(string apstringDatasource, string apstringFolder, string apstringDocument, PWSearchType asearchtype, bool aboolAllowLogin)
		{
			Datasource ldatasource = apstringDatasource == null ? DefaultDatasource : DatasourceNamed(apstringDatasource);
			if (ldatasource == null || (!ldatasource.IsOpen && (!aboolAllowLogin || !ldatasource.EnsureIsOpen())))
			{
				return false;
			}

			PushActiveDatasource();
			try
			{
				ActiveDatasource = ldatasource;
				switch (asearchtype)
				{
					case PWSearchType.ByFileName:
						return ProjectWiseLibrary.ExistsForFileName(apstringFolder, apstringDocument);
					case PWSearchType.ByFileDescription:
						return ProjectWiseLibrary.ExistsForFileDescription(apstringFolder, apstringDocument);
					default:
						return ProjectWiseLibrary.Exists(apstringFolder, apstringDocument);
				}
			}
			finally
			{
				PopActiveDatasource();
			}
		}

		/// <summary>
		/// The folder with that GUID on the active datasource; -1 when there is none.
		/// </summary>
		public unsafe int FolderIdForFolderGUID(Guid aguid)
		{
			return ProjectWiseLibrary.FolderIdForFolderGUID((_GUID*)&aguid);
		}

		/// <summary>
		/// Lets the user choose the default datasource from those of the server.
		/// </summary>
		public void ChangeDefaultDatasourceInteractive()
		{
			Initialize();
			string lstringDefault = DefaultDatasource == null ? null : DefaultDatasource.Name;
			using (ChooseDatasourceForm lform = new ChooseDatasourceForm(lstringDefault))
			{
				if (lform.ShowDialog() == DialogResult.OK && lform.SelectedDatasource != null)
				{
					DefaultDatasource = DatasourceNamed(lform.SelectedDatasource);
				}
			}
		}

		/// <summary>
		/// Logs out of every open datasource.
		/// </summary>
		public void Logout()
		{
			foreach (Datasource ldatasource in m_phashtableDatasource.Values)
			{
				ldatasource.Logout();
			}
			if (m_pdatasourceDefault != null)
			{
				m_pdatasourceDefault.Logout();
			}
			m_pdatasourceActive = null;
		}

		public void Uninitialize()
		{
			Logout();
			if (m_boolProjectWiseApiInitialized)
			{
				PInvoke.aaApi_Uninitialize();
				m_boolProjectWiseApiInitialized = false;
			}
		}

		/// <summary>
		/// True when the server's client library starts.
		/// </summary>
		private bool FindProjectWiseAvailable()
		{
			return PInvoke.aaApi_Initialize();
		}

		/// <summary>
		/// Starts the client API once, with the temporary directory as the working directory of its
		/// copies. Throws a ProjectWiseException when the server is not available.
		/// </summary>
		private void Initialize()
		{
			if (m_boolProjectWiseApiInitialized)
			{
				return;
			}
			if (!PInvoke.aaApi_Initialize())
			{
				throw ProjectWiseLibrary.NewNotAvailableException();
			}

			UnmanagedString lpstringTempDirectory = new UnmanagedString(m_pstringTempDirectory);
			PInvoke.aaApi_SetWorkingDirectory(lpstringTempDirectory.ToLPCTSTR());
			lpstringTempDirectory.Dispose();
			m_boolProjectWiseApiInitialized = true;
		}

		/// <summary>
		/// Makes the datasource the one the client API acts on.
		/// </summary>
		/// <param name="apdatasource">The datasource; null leaves none active here.</param>
		/// <param name="aboolEnsureIsOpen">Whether a closed datasource is logged in first.</param>
		private void SetActiveDatasource(Datasource apdatasource, bool aboolEnsureIsOpen)
		{
			if (aboolEnsureIsOpen && apdatasource != null)
			{
				apdatasource.EnsureIsOpen();
			}
			m_pdatasourceActive = apdatasource;
			if (apdatasource != null && apdatasource.IsOpen)
			{
				PInvoke.aaApi_ActivateDatasource(apdatasource.Handle);
			}
		}

		/// <summary>
		/// The full path with a closing separator, so paths can be compared as prefixes.
		/// </summary>
		private static string MakeStandardPathString(string apstringPath)
		{
			string lstringPath = Path.GetFullPath(apstringPath);
			if (!lstringPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
			{
				lstringPath += Path.DirectorySeparatorChar;
			}
			return lstringPath;
		}

		private static int aaApi_GetGUISetting(int aiSetting)
		{
			return PInvoke.aaApi_GetGUISetting(aiSetting);
		}

		/// <summary>
		/// The default datasource for a null name, else the named one; throws when the server has no
		/// datasource of that name.
		/// </summary>
		private Datasource DatasourceFor(string apstringName)
		{
			if (apstringName == null)
			{
				EnsureDefaultDatasource();
				return DefaultDatasource;
			}

			Datasource ldatasource = DatasourceNamed(apstringName);
			if (ldatasource == null)
			{
				string lstringMessage = ProjectWiseLibrary.TextManagerValue("DatasourceNotFound", new string[] { apstringName });
				throw new ProjectWiseException(lstringMessage, lstringMessage, (int)ServerError.NoSuchDatasource, null);
			}
			return ldatasource;
		}

		private bool ServerHasDatasource(string apstringName)
		{
			int liCount = PInvoke.aaApi_SelectDatasources();
			for (int liDatasource = 0; liDatasource < liCount; liDatasource++)
			{
				if (String.Compare(Marshal.PtrToStringUni(PInvoke.aaApi_GetDatasourceFullName(liDatasource)), apstringName, true) == 0)
				{
					return true;
				}
			}
			return false;
		}
	}
}
