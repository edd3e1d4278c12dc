using System;
using System.Runtime.InteropServices;


namespace Syrofen.ConnectClientIntegration
{
	/// <summary>
	/// Contains methods to show the recommendation service UI.
	/// </summary>
	public class RecommendationSerivce : IDisposable
	{
		/// <summary>
		/// Class constructor.
		/// </summary>
		public RecommendationSerivce()
		{
		}
		/// <summary>
		/// Cleanup of managed resources.
		/// </summary>
		private void Cleanup()
		{
		}
		/// <summary>
		/// Initializes the RunProjectChooser API.
		/// </summary>
		/// <param name="productID">Product ID to track analytics</param>
		/// <param name="projectID">UID of the project to load.</param>
		/// <param name="parentWindowHandle">Parent window handle.</param>
		/// <param name="culture">Culture of the localized string to display (e.g. en-US)</param>
		/// <param name="windowTitle">The Window Title to be displayed in the new process.</param>
		/// <param name="prompt">The prompt message to be displayed in the new process.</param>
		/// <returns>Boolean indicating success/failed.</returns>
		public bool RunProjectChooser(int productID, Guid projectID, IntPtr parentWindowHandle, string culture, string windowTitle, string prompt, ref ProjectInformation projectInformation)
		{
			// Each call makes its own service object, so results from one run never mix with
			// another's.
			System.Threading.Thread m_RunProjectChooserThread;
			RunProjectChooserService m_RunProjectChooserService = new RunProjectChooserService(productID, projectID, parentWindowHandle, culture, windowTitle, prompt);
			//
			m_RunProjectChooserThread = new System.Threading.Thread(new System.Threading.ThreadStart(m_RunProjectChooserService.ExecuteService));
			// The apartment state can only be set before Start, and ExecuteService runs in STA.
			m_RunProjectChooserThread.SetApartmentState(System.Threading.ApartmentState.STA);
			// A new thread does not inherit the caller's culture, so it is copied here for the
			// service's localized text.
			m_RunProjectChooserThread.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
			m_RunProjectChooserThread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
			//
			m_RunProjectChooserThread.Start();
			// Join blocks the caller until the service ends, so the call is synchronous even
			// though it uses a separate thread.
			m_RunProjectChooserThread.Join();
			// ProjectInfo and IsSuccessful are read only after Join, when the worker thread no
			// longer writes them.
			projectInformation = m_RunProjectChooserService.ProjectInfo;
			return m_RunProjectChooserService.IsSuccessful;
		} // RunProjectChooser()
		/// <summary>
		/// Initializes the ProjectInfo API.
		/// </summary>
		/// <param name="projectID">UID of the project to load.</param>
		/// <param name="culture">Culture of the localized string to display (e.g. en-US)</param>
		/// <returns>Boolean indicating success/failed.</returns>
		public bool GetProjectInfo(Guid projectID, string culture, ref ProjectInformation projectInformation)
		{
			// Same pattern as RunProjectChooser: one service per call, an STA thread with the
			// caller's culture, and Join before the results are read.
			System.Threading.Thread m_ProjectInfoThread;
			ProjectInfoService m_ProjectInfoService = new ProjectInfoService(projectID, culture);
			//
			m_ProjectInfoThread = new System.Threading.Thread(new System.Threading.ThreadStart(m_ProjectInfoService.ExecuteService));
			m_ProjectInfoThread.SetApartmentState(System.Threading.ApartmentState.STA);
			m_ProjectInfoThread.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
			m_ProjectInfoThread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
			//
			m_ProjectInfoThread.Start();
			m_ProjectInfoThread.Join();
			projectInformation = m_ProjectInfoService.ProjectInfo;
			return m_ProjectInfoService.IsSuccessful;
		} // GetProjectInfo()
		/// <summary>
		/// Cleanup function.
		/// </summary>
		protected virtual void Dispose ( bool disposing )
		{
			// There is no separate unmanaged cleanup here, so the false path does nothing.
			if ( disposing )
				Cleanup();
		} // Dispose ()
		/// <summary>
		/// Dispose the global object.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}	// Dispose ()
	} // END class RecommendationSerivce
} // END namespace Syrofen.ConnectClientIntegration
