/*
 * Ribbon command that starts a configured external program for the current project. Execute first
 * records a feature-tracking mark. It then resolves the tool's command through FileProxyFactory to
 * a local file name, and expands the tool's argument and initial-directory templates against the
 * current project. Finally it starts the process with those values. Any exception on this path
 * goes to the trace log instead of propagating. CanExecute requires the lock state to allow the
 * command and a project to be open.
 */
using System;
using System.Diagnostics;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Support.Library;
using Syrofen.ProjectWiseFacade;
using Syrofen.Drawing.Domain;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.Tools
{
	/// <summary>
	/// Ribbon Command for Tools menu External Tool item
	/// </summary>
	public class ExternalToolCommand : RibbonCommandBase
	{
		/// <summary>
		/// Ribbon Command for Tools menu External Tool item
		/// </summary>
		/// <param name="commandName"></param>
		/// <param name="parentFormUIModel"></param>
		/// <param name="externalTool"></param>
		public ExternalToolCommand(string commandName, SyrofenParentFormUIModelBase parentFormUIModel, ExternalToolElement externalTool)
			: base(commandName, parentFormUIModel)
		{
			ExternalTool = externalTool;
		}

		/// <summary>
		/// Is Command Enabled
		/// </summary>
		/// <param name="parameter"></param>
		/// <returns></returns>
		public override bool CanExecute(object parameter)
		{
			return CanExecuteForLockState(CommandName) && IsCurrentProjectOpen;
		}

		/// <summary>
		/// Execute the command
		/// </summary>
		/// <param name="parameter"></param>
		public override void Execute(object parameter)
		{
			Process p = new Process();
			// The mark is recorded before the try block, so it counts every attempt, including
			// ones that fail to resolve or start.
			ParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsExecuteExternalTool);

			try
			{
				IFileProxy pwCommandLine = FileProxyFactory.CreateAndDeserialize(ExternalTool.Command, 
					true, true);

				// A null proxy means nothing starts and nothing is logged.
				if (pwCommandLine != null)
				{
					ExternalToolArgumentHelper externalToolArchiveHelper = new ExternalToolArgumentHelper(DomainApplicationModel.ProjectManager.CurrentProject);
					string arguments = externalToolArchiveHelper.GetExternalToolArguments(ExternalTool.Arguments);
					string initialDirectory = externalToolArchiveHelper.GetExternalToolArguments(ExternalTool.InitialDirectory);

					p.StartInfo.FileName = pwCommandLine.LocalFileName;
					p.StartInfo.Arguments = arguments;
					p.StartInfo.WorkingDirectory = initialDirectory;
					p.Start();
				}
			}
			catch (Exception ex)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Release, this, "HandleExternalToolClick", ex);
			}
		}

		private ExternalToolElement ExternalTool { get; set; }
	}
}
