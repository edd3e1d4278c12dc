/*
 * Imports presentation settings from an XML file through the UI adapter's helper, then tells the
 * project manager that the current project changed. The file comes from the constructor, or from
 * PromptForPresentationSettingsFileName when that name is blank or points to no existing file. The
 * base prompt only returns the stored name, so a missing file means nothing is imported unless a
 * subclass overrides it. Outside test runs, an animation form is shown during the import and the
 * helper's exceptions are shown in a message box. The result is the helper's return value, or
 * false when no usable file exists or the import threw.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support.Actions;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Drawing.Domain;



namespace Syrofen.Drawing.Control.Support.Actions.File.Import
{
	public class ImportPresentationSettingsAction : UIActionBase<bool, IQueryGraphicalApplicationState>
	{
		string m_animationFormTaskText;
		string m_fileName;
		/// <summary>
		/// Null when built with a file name, otherwise the caller's choice; it is only passed
		/// through to the prompt.
		/// </summary>
		bool? m_fromLocalFile;
		
		public ImportPresentationSettingsAction(IQueryGraphicalApplicationState queryApplicationState, string animationFormTaskText, string fileName) : 
				this(queryApplicationState, animationFormTaskText, fileName, null)
		{
		}

		public ImportPresentationSettingsAction(IQueryGraphicalApplicationState queryApplicationState, string animationFormTaskText, bool fromLocalFile) : 
				this(queryApplicationState, animationFormTaskText, null, fromLocalFile)
		{
		}

		private ImportPresentationSettingsAction(IQueryGraphicalApplicationState queryApplicationState, string animationFormTaskText, string fileName, bool? fromLocalFile) 
				: base("ImportPresentationSettingsAction", queryApplicationState, 
				TextManager.Current["FileImportSettings"], TextManager.Current["FileImportSettings"], 
				(System.Drawing.Icon)GraphicResourceManager.Current["blankicon"])
		{
			m_animationFormTaskText = animationFormTaskText;
			m_fileName = fileName;
			m_fromLocalFile = fromLocalFile;
		}


		protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
		{
			bool returnVal = false;
			IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			applicationModel.LicensedFeatureSet.IgnoreFeatureTrackingMark();
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				// Prompts only when the stored name is blank or the file is missing on disk.
				if (StringLibrary.IsBlank(FileName) || !System.IO.File.Exists(FileName))
				{
					// The prompt's result replaces the stored name, so it persists for later
					// executions of this same instance.
					FileName = PromptForPresentationSettingsFileName(FromLocalFile);
				}
				
				// Checked again because the prompt may return a blank or missing path; in that
				// case nothing runs and false is returned.
				if (!StringLibrary.IsBlank(FileName) && System.IO.File.Exists(FileName))
				{
					if (!TestUnitPermission.IsTestUnitRunning())
					{
						AnimationFormManager.Current.StartAnimation(AnimationFormTaskText, applicationModel.UserInterface.OwnerWindow);
					}
					try
					{

						IPresentationSettingsHelper presentationSettingsHelper = 
							queryApplicationState.QueryUIAdapter<IGraphicalUIAdapter>().PresentationSettingsHelper;

						try
						{	
							// If this throws, returnVal stays false; the exception is shown only
							// outside test runs.
							returnVal = presentationSettingsHelper.ImportPresentationSettingsXml(FileName);
						}
						catch (Exception exception)
						{
							if (!TestUnitPermission.IsTestUnitRunning())
							{
								MessageBoxLibrary.ShowException(applicationModel.UserInterface.OwnerWindow as IWin32Window, exception, applicationModel.Description.Label, this);
							}
						}

						// Runs even after a failed import, because the inner catch swallows the
						// exception.
						queryApplicationState.QueryProjectManager<ProjectManagerBase>().NotifyCurrentProjectChanged();

						
					}
					finally
					{
						// Matches StartAnimation, which is also called only outside test runs.
						if (!TestUnitPermission.IsTestUnitRunning())
						{
							AnimationFormManager.Current.StopAnimation();
						}
					}
				}

			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
			return returnVal;
		}

		/// <summary>
		/// Returns the stored name unchanged, so by default the second existence check fails again
		/// for a missing file.
		/// </summary>
		protected virtual string PromptForPresentationSettingsFileName(bool? fromLocalFile)
		{
			return FileName;
		}

		protected override Guid FeatureTrackingMark
		{
			get { return Guid.Empty; }
		}

        
		string AnimationFormTaskText
		{
			get { return m_animationFormTaskText; }
		}

		string FileName
		{
			get { return m_fileName; }
			set { m_fileName = value; }
		}

		bool? FromLocalFile
		{
			get { return m_fromLocalFile; }
		}
	}
}
