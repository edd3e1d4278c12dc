/*
 * Reports exceptions that nothing else handled, whether they arrive through the AppDomain and
 * Windows Forms events it subscribes to or through direct calls. It subscribes to those events
 * only when constructed with the install flag. For each exception it writes to the application log
 * and then writes a temporary Exception.log next to it with the stack trace and loaded modules. It
 * then attempts a minidump in the same folder and shows a blocking crash dialog before deleting
 * the temporary log. Dispose removes the event handlers only when the constructor installed them.
 */
namespace Syrofen.Framework.Windows.Forms.Application
{
	using System;
	using System.Diagnostics;
	using System.Globalization;
	using System.IO;
	using System.Security.Permissions;
	using System.Threading;
	using System.Windows.Forms;

	using Syrofen.Framework.Application;
	using Syrofen.Framework.Support;
	using Syrofen.Support.Library;
	using Syrofen.Support.Support;

	using Syrofen.Framework.Library;

	/// <summary>
	/// Control model to handle unhandled exceptions.
	/// </summary>
	public class UnhandledExceptionHandlerModel : IDisposable
	{
		/// <summary>
		/// Handlers are subscribed here at most once and only when the flag is set; Dispose relies
		/// on the same flag to unsubscribe.
		/// </summary>
		public UnhandledExceptionHandlerModel(bool aboolInstallHandlers, SyrofenLog alog, IWin32Window aiwwOwner, IApplicationDescription adescription)
		{
			m_boolInstallHandlers    = aboolInstallHandlers;
			m_syrofenlog             = alog;
			m_iwin32windowOwner      = aiwwOwner;
			m_iapplicationdescription = adescription;

			if (m_boolInstallHandlers)
			{
				InstallHandlers();
			}
		}

		public string Label
		{
            get
            {
                // The application label fills the localized error title, which the Mono branch of
                // ShowDialog uses as the message box caption.
                return TextManager.Current["hfwfa.error.ApplicationDescriptionInternalError", new string[] { m_iapplicationdescription.Label }];
            }
		}
		
		public Exception LastException
		{
			get
			{
				return m_exceptionLast;
			}

			protected set
			{
				m_exceptionLast = value;
			}
		}

		public string LogFilePath
		{
			get { return SyrofenLog.Path; }
		}

		public string Message
		{
			get 
			{
				System.Text.StringBuilder stringBuilderMessage = new System.Text.StringBuilder();
                // Company name and phone from the application description fill the localized text,
                // so the description and its CompanyInformation must be non-null here.
                stringBuilderMessage.Append(TextManager.Current["hfwfa.error.AnInternalSoftwareErrorHasOccurredCompanyNameCompanyPhone",
                    new string[] { m_iapplicationdescription.CompanyInformation.CompanyName, m_iapplicationdescription.CompanyInformation.CompanyPhone }]);
				return stringBuilderMessage.ToString();
			} 
		}

		/// <summary>
		/// Opens the log folder: cmd runs explorer on its current directory, which is set to the
		/// directory holding the log file.
		/// </summary>
		public virtual void BrowseLog()
		{
			Process processBrowseLog = new Process();

			processBrowseLog.StartInfo.Arguments              = "/c explorer .";
			processBrowseLog.StartInfo.CreateNoWindow         = true;
			processBrowseLog.StartInfo.ErrorDialog            = false;
			processBrowseLog.StartInfo.FileName               = "cmd.exe";
			processBrowseLog.StartInfo.UseShellExecute        = false;
			processBrowseLog.StartInfo.WindowStyle            = ProcessWindowStyle.Normal;
			processBrowseLog.StartInfo.WorkingDirectory       = LogFileDirectory;

			processBrowseLog.Start();
		}

		public void Dispose()
		{
			if (m_boolInstallHandlers)
			{
				UninstallHandlers();
			}
		}

		/// <summary>
		/// This method is public because it needs to be called from print engineering
		/// reports.
		/// </summary>
		/// <param name="aexception"></param>
		public virtual void HandleUnhandledException(Exception aexception)
		{
			// Stored first so that ShowDialog can read the error message in its Mono branch.
			m_exceptionLast = aexception;

			// Log the exception in the SyrofenLog (csv) 
			LogExceptionCsv(SyrofenLog, aexception);

			// Create the exception log file and log the exception
			m_oneTimeExceptionLog = new LogFile(Path.Combine(LogFileDirectory, "Exception.log"), false);

			// The exception header and stack trace come first, then the list of modules loaded in
			// the current process.
			LogException(m_oneTimeExceptionLog, aexception);
			LogModules(m_oneTimeExceptionLog);

			// catch exceptions from minidump writing to prevent crash from crash handler
			const string defaultDumpFileName = "minidump.dmp";
			MinidumpWriter.TryWriteDump(Path.Combine(LogFileDirectory, defaultDumpFileName), MinidumpType.WithHandleData);

			// Blocks until the dialog closes; the crash script receives the temporary log's path,
			// so the file is deleted only after this returns.
			ShowDialog();

			// cleanup and log file operations
			File.Delete(m_oneTimeExceptionLog.Path);
			m_oneTimeExceptionLog.Dispose();
			m_oneTimeExceptionLog = null;
		}

		private void LogExceptionCsv(SyrofenLog syrofenLog, Exception aexception)
		{
			syrofenLog.WriteException(aexception);
		}

		protected virtual void InstallHandlers()
		{
			// Covers exceptions on any thread of the AppDomain as well as those that Windows Forms
			// routes to Application.ThreadException.
			AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(HandleUnhandledException);
			System.Windows.Forms.Application.ThreadException +=  new ThreadExceptionEventHandler(HandleUnhandledThreadException);
		}

		protected virtual void UninstallHandlers()
		{
			// Removing a new delegate instance works because delegates compare equal by target and
			// method, so this detaches the instances added in InstallHandlers.
			System.Windows.Forms.Application.ThreadException -= new ThreadExceptionEventHandler(HandleUnhandledThreadException);
			AppDomain.CurrentDomain.UnhandledException -= new UnhandledExceptionEventHandler(HandleUnhandledException);
		}

		protected virtual void HandleUnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			if (e.ExceptionObject is Exception)
			{
				HandleUnhandledException((Exception)e.ExceptionObject);
			}
			else
			{
				// A thrown object that is not an Exception, which the runtime allows from other
				// languages, is wrapped in an Exception whose message is its type name and text,
				// so it follows the same report path.
				HandleUnhandledException(new Exception(e.ExceptionObject.GetType().FullName + " " + e.ExceptionObject.ToString()));
			}
		}

		protected virtual void HandleUnhandledThreadException(object sender, System.Threading.ThreadExceptionEventArgs t)
		{
			HandleUnhandledException(t.Exception);
		}

		protected virtual void ShowDialog()
		{
			// Mono has no HTML application host (mshta, a Windows program) to run the crash
			// script: the message, the error and the log it is kept in are shown in a message box.
			if (Type.GetType("Mono.Runtime") != null)
			{
				MessageBox.Show(Message + Environment.NewLine + Environment.NewLine + m_exceptionLast.Message + Environment.NewLine + Environment.NewLine + LogFilePath, Label, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// On Windows, mshta from the system directory runs the crash script with the script
			// path and the temporary log path as two quoted arguments; WaitForExit keeps the
			// handler blocked until the user closes it.
			Process p = new Process();
			
			p.StartInfo.FileName = Path.Combine(System.Environment.SystemDirectory, "mshta.exe");
			p.StartInfo.Arguments = "\"" + m_iapplicationdescription.CrashHandlerScriptFile + "\" \"" + m_oneTimeExceptionLog.Path + "\"";
			p.StartInfo.UseShellExecute = true;

			p.Start();
			p.WaitForExit();
			p.Close();
		}

		protected virtual void LogException(ILog alog, Exception aexception)
		{
			// Only the outer exception's type, message and stack trace are written; inner
			// exceptions are not included.
			alog.WriteTimeStampLine(aexception.GetType().FullName + ": " + aexception.Message);
			alog.WriteLine(string.Empty);
			alog.WriteLine(aexception.StackTrace);
		}

		protected SyrofenLog SyrofenLog
		{
			get { return m_syrofenlog; }
		}

		protected IWin32Window OwnerWindow
		{
			get { return m_iwin32windowOwner; }
		}

		private void LogModules(ILog log)
		{
			// Module lines are gathered in an invariant-culture string writer and appended as one
			// block, followed by a blank line.
			StringWriter moduleTextWriter = new StringWriter(CultureInfo.InvariantCulture);

			ProcessLibrary.ListLoadedModules(moduleTextWriter);
			log.Write(moduleTextWriter.ToString());
			log.WriteLine(string.Empty);
		}

		private string LogFileDirectory
		{
			// This is the directory of SyrofenLog.Path; Exception.log, the minidump and BrowseLog
			// all use it.
			get { return Path.GetDirectoryName(LogFilePath); }
		}

		private bool						        m_boolInstallHandlers;
		private IApplicationDescription		        m_iapplicationdescription;
		private Exception					        m_exceptionLast = null;

		private SyrofenLog					        m_syrofenlog;
		private IWin32Window				        m_iwin32windowOwner;
		private LogFile						        m_oneTimeExceptionLog;
	}
}
