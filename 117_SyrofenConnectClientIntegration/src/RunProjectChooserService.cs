/*
 * Runs the native project chooser on a thread and keeps its result for the caller to read after
 * the thread ends. ExecuteService passes the stored arguments to CCApi_RunProjectChooser, turns a
 * returned buffer into a ProjectInformation and frees the buffer; failures are traced, not thrown.
 */
using System;

namespace Syrofen.ConnectClientIntegration
{
	/// <summary>
	/// Runs the project chooser of the native client. ExecuteService is a thread procedure; its
	/// results are read after the thread ends.
	/// </summary>
	internal class RunProjectChooserService
	{
		private int m_productID;
		private Guid m_projectID;
		private IntPtr m_parentWindowHandle;
		private string m_culture;
		private string m_windowTitle;
		private string m_prompt;
		private ProjectInformation m_projectInfo = null;
		private bool m_isSuccessful = false;

		public RunProjectChooserService(int productID, Guid projectID, IntPtr parentWindowHandle, string culture, string windowTitle, string prompt)
		{
			m_productID = productID;
			m_projectID = projectID;
			m_parentWindowHandle = parentWindowHandle;
			m_culture = culture;
			m_windowTitle = windowTitle;
			m_prompt = prompt;
		}

		/// <summary>
		/// The chosen project; null unless the chooser succeeded and returned one.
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
			// The native call takes the id's address, so a local copy is passed and the field
			// stays as given.
			Guid projectID = m_projectID;
			try
			{
				int callStatus;
				// The three strings are pinned, so their pointers stay valid only inside this
				// block.
				fixed (char* culture = m_culture, windowTitle = m_windowTitle, prompt = m_prompt)
				{
					callStatus = ConnectClientHelperLibrary.CCApi_RunProjectChooser(m_productID, &projectID, m_parentWindowHandle, culture, windowTitle, prompt, &dataBuffer);
				}
				// A nonzero status is traced and leaves IsSuccessful false; finally still frees
				// any returned buffer.
				if (0 != callStatus)
				{
					ConnectClientHelperLibrary.TraceLibraryWriteLine("RunProjectChooserService::ExecuteService()", callStatus);
					return;
				}
				// A zero status with no buffer still counts as success, with ProjectInfo left
				// null.
				if (dataBuffer != null)
					m_projectInfo = ConnectClientHelperLibrary.GetProjectInformation(dataBuffer);
				m_isSuccessful = true;
			}
			catch (Exception exception)
			{
				ConnectClientHelperLibrary.TraceLibraryWriteLine(this, "RunProjectChooserService::ExecuteService(). Exception occurred", exception);
			}
			finally
			{
				if (dataBuffer != null)
					ConnectClientHelperLibrary.CCApi_DataBufferFree(dataBuffer);
			}
		}
	}
}
