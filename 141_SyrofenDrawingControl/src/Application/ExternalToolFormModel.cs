/*
 * Runs the external tools dialog and launches a configured tool. The list editor is reached
 * through a user control model that is built on first use and wraps the application's external
 * tool manager. Ok commits that editor, marks the current project as changed and then lets the
 * base class finish. A launch looks the tool up by index in the same manager, resolves its command
 * to a local file, and starts a process with its arguments and initial directory expanded for the
 * current project.
 */
using System;
using System.Diagnostics;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Library;

namespace Syrofen.Drawing.Control.Application
{
	public class ExternalToolFormModel : SyrofenFormModel
	{
		private ExternalToolListViewUserControlModel m_ExternalToolUserControlModel = null;
		public ExternalToolFormModel(IApplicationModel aapplicationModel)
			: base("ExternalToolFormModel", aapplicationModel)
		{
		}

		public override void Ok()
		{
			// Commit runs before base.Ok so the edited tool list is already in the manager when
			// the dialog closes.
			ExternalToolUserControlModel.ExternalToolListViewEditorModel.Commit();
			((ProjectBase)DomainApplicationModel.ProjectManager.CurrentProject).MakeDirty();

			base.Ok();
		}

		public void NotifyExternalToolsChanged()
		{
			ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ExternalToolsChanged, DomainApplicationModel.ProjectManager.CurrentProject); 
		}

		public virtual void HandleExternalToolClick(int elementIndex)
		{
			Process proc = new Process();

			// Feature use is recorded before the try block, so it is logged even when the launch
			// then fails.
			LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsExecuteExternalTool);

			try
			{
				ExternalToolElement externalToolElement = (ExternalToolElement)((Syrofen.Framework.Application.DomainApplicationModel)ApplicationModel).ExternalToolManager.ElementAt(elementIndex);
				string commandString = externalToolElement.Command;

				IFileProxy fileProxy = null;
				
				// If no proxy comes back, no process is started and no error is reported.
				fileProxy = FileProxyFactory.CreateAndDeserialize(commandString, true, true);
					
				if (fileProxy != null)
				{
					Syrofen.Drawing.Control.Support.ExternalToolArgumentHelper toolArgumentHelper = new Syrofen.Drawing.Control.Support.ExternalToolArgumentHelper(DomainApplicationModel.ProjectManager.CurrentProject);
					string arg = toolArgumentHelper.GetExternalToolArguments(externalToolElement.Arguments);
					string initialDirectory = toolArgumentHelper.GetExternalToolArguments(externalToolElement.InitialDirectory);

					proc.StartInfo.FileName = fileProxy.LocalFileName;
					proc.StartInfo.Arguments = arg;
					proc.StartInfo.WorkingDirectory = initialDirectory;
					proc.Start();
				}
			}
				
			catch (Exception ex)
			{
				// Any failure, from a bad index to a failed process start, is traced at Caution
				// level and swallowed, so callers never see an exception.
				TraceLibrary.WriteLine(HmTraceLevel.Caution, this, "HandleExternalToolClick", ex);
			}
		}

		public override string HelpId
		{
			get
			{
				return "9018";
			}
		}

		public ExternalToolListViewUserControlModel ExternalToolUserControlModel
		{
			get
			{
				// The user control model is created on first access and reused after that, so
				// every caller works with the same editor model.
				if (m_ExternalToolUserControlModel == null)
					m_ExternalToolUserControlModel = new ExternalToolListViewUserControlModel("ExternalToolListViewUserControlModel", DomainApplicationModel, ExternalToolElementManager);

				return m_ExternalToolUserControlModel;
			}
		}

		public ExternalToolElementManager ExternalToolElementManager
		{
			get
			{
				return ((Syrofen.Framework.Application.DomainApplicationModel)ApplicationModel).ExternalToolManager;
			}
		}


	}
}
