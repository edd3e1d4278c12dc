/*
 * Ribbon command that builds and runs the XML-generated report action for the current graphical
 * project, showing a wait cursor while it runs. Execute gets the graphical action factory from the
 * application model. It passes the factory the drawing's metafile callback and the graphable
 * element type IDs from the parent form model, then runs the returned action. CanExecute enables
 * the command only when the lock state allows it and a project is open.
 */
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Control.Support.Actions;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Support.User;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.Reports
{
	/// <summary>
	/// Ribbon Command for the Report menu
	/// </summary>
	public class CustomReportCommand : RibbonCommandBase
	{
		/// <summary>
		/// Ribbon Command for the Report menu
		/// </summary>
		/// <param name="parentFormUIModel"></param>
		public CustomReportCommand(SyrofenParentFormUIModelBase parentFormUIModel)
			: base("ReportXMLGenerated", parentFormUIModel)
		{
		}

		/// <summary>
		/// Execute the command
		/// </summary>
		/// <param name="parameter"></param>
		public override void Execute(object parameter)
		{
            try
            {
                // The finally block puts the default cursor back, so the cursor is restored even
                // when the action throws.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                // This requires the current project to be an IGraphicalProject and the parent form
                // model to be a GraphicalParentFormUIModelBase. Otherwise graphicalProject is null
                // and the Drawing access throws, or the cast on the next statement throws.
                var graphicalProject = DomainApplicationModel.ProjectManager.CurrentProject as IGraphicalProject;
				GraphicalActionFactory actionFactory = ParentFormUIModel.ApplicationModel.GetActionFactory<GraphicalActionFactory>();
                Syrofen.Framework.Support.Actions.IAction<bool> action = actionFactory.GetXMLGeneratedReportAction(graphicalProject.Drawing.GetMetafileFromBoundsCallback,
                    ((GraphicalParentFormUIModelBase)ParentFormUIModel).GetGraphableElementTypeIDs());
			    action.Execute();
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
            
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
	}
}
