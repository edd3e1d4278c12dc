/*
 * Asks the user to confirm, then has the layout controller synchronize the current graphical
 * project with the database while reporting to a progress indicator. The prompt is skipped under a
 * test unit or when there is no user interface, and the work then goes ahead as if confirmed.
 * Failures are shown to the user and not rethrown. The indicator is finished and the cursor reset
 * after every confirmed attempt.
 */
using System;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support.Actions;
using Syrofen.Framework.Application;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Support;

namespace Syrofen.Drawing.Control.Support.Actions.Drawing
{
	public class SynchronizeDrawingAction : UIActionBase<bool, IQueryGraphicalApplicationState>
	{
		/// <summary>
		/// Handed to the layout controller during synchronization and told Done in the finally
		/// block, whether or not the sync succeeded.
		/// </summary>
		IProgressIndicator m_progressIndicator;

		/// <summary>
		/// Without an indicator, a NullProgressIndicator is used, so ExecuteImpl can call it
		/// without null checks.
		/// </summary>
		public SynchronizeDrawingAction(IQueryGraphicalApplicationState queryApplicationState) :
			this(queryApplicationState, new NullProgressIndicator())
		{
		}

		public SynchronizeDrawingAction(IQueryGraphicalApplicationState queryApplicationState, IProgressIndicator progressIndicator)
			: base("SynchronizeDrawingAction", queryApplicationState, TextManager.Current["ToolsSynchronizeDrawing"], 
			TextManager.Current["ToolsSynchronizeDrawing"], (System.Drawing.Icon)GraphicResourceManager.Current["syncdrawing"])
		{
			m_progressIndicator = progressIndicator;
		}

		protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
		{
			IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			applicationModel.LicensedFeatureSet.IgnoreFeatureTrackingMark();
			// Starts as Yes so that, under a test unit or with no user interface, synchronization
			// proceeds without asking.
			DialogResult dialogResult = DialogResult.Yes;

			if ((TestUnitPermission.IsTestUnitRunning() == false) && (applicationModel.UserInterface != null))
			{
				dialogResult = MessageBoxLibrary.ShowQuestion(applicationModel.UserInterface.OwnerWindow as IWin32Window, TextManager.Current["SynchronizeDrawingQuestion"], 
					applicationModel.Description.Label);
			}
			// Processes queued window messages so the area behind the closed dialog can repaint
			// before the blocking synchronization starts.
			System.Windows.Forms.Application.DoEvents();
			if (dialogResult == DialogResult.Yes)
			{
				Cursor.Current = Cursors.WaitCursor;
				try
				{
					LayoutControllerBase layoutController = queryApplicationState.QueryLayoutController<LayoutControllerBase>();
					IGraphicalProject graphicalProject = queryApplicationState.QueryCurrentProject<IGraphicalProject>();

					layoutController.SynchronizeWithDatabase(graphicalProject, ProgressIndicator);
				}
				catch (Exception exception)
				{
					// The exception is shown and swallowed, so the action still returns true.
					base.ShowException(applicationModel, exception);
				}
				finally
				{
					ProgressIndicator.Done();
					Cursor.Current = Cursors.Default;
				}
			}
			// True is returned even when the user declined or synchronization threw.
			return true;
		}

		protected override Guid FeatureTrackingMark
		{
			get { return Guid.Empty; }
		}
		
		IProgressIndicator ProgressIndicator
		{
			get { return m_progressIndicator; }
		}
	}
}
