using System;

namespace Syrofen.ConnectClientIntegration
{
	/// <summary>
	/// Reads a project's information from the native client. ExecuteService is a thread procedure;
	/// its results are read after the thread ends.
	/// </summary>
	internal class ProjectInfoService
	{
		private Guid m_projectID;
		private string m_culture;
		private ProjectInformation m_projectInfo = null;
		private bool m_isSuccessful = false;

		public ProjectInfoService(Guid projectID, string culture)
		{
			m_projectID = projectID;
			m_culture = culture;
		}

		/// <summary>
		/// The project; null unless the look-up succeeded and found it.
		/// </summary>
		public ProjectInformation ProjectInfo
		{
			get { return m_projectInfo; }
		}

		public bool IsSuccessful
		{
			get { return m_isSuccessful; }
		}

		public unsafe void ExecuteService()
		{
			void* dataBuffer = null;
			Guid projectID = m_projectID;
			try
			{
				int callStatus;
				fixed (char* culture = m_culture)
				{
					callStatus = ConnectClientHelperLibrary.CCApi_GetProjectInfo(&projectID, culture, &dataBuffer);
				}
				if (0 != callStatus)
				{
					ConnectClientHelperLibrary.TraceLibraryWriteLine("ProjectInfoService::ExecuteService()", callStatus);
					return;
				}
				if (dataBuffer != null)
					m_projectInfo = ConnectClientHelperLibrary.GetProjectInformation(dataBuffer);
				m_isSuccessful = true;
			}
			catch (Exception exception)
			{
				ConnectClientHelperLibrary.TraceLibraryWriteLine(this, "ProjectInfoService::ExecuteService(). Exception occurred", exception);
			}
			finally
			{
				if (dataBuffer != null)
					ConnectClientHelperLibrary.CCApi_DataBufferFree(dataBuffer);
			}
		}
	}
}
