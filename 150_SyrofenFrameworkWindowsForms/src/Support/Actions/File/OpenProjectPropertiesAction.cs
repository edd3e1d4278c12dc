using System;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using System.Windows.Forms;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Windows.Forms.Support.Actions.File
{
	/// <summary>
	/// Opens the <see cref="ProjectPropertiesEditorForm"/>.
	/// </summary>
	public class OpenProjectPropertiesAction : FeatureTrackingActionBase<bool, IQueryApplicationState>
	{
		/// <summary>
		/// Initializes an instance of the <see cref="OpenProjectPropertiesAction"/> class.
		/// </summary>
		/// <param name="queryApplicationState">The state of the application.</param>
		public OpenProjectPropertiesAction( IQueryApplicationState queryApplicationState ) 
			: base( "OpenProjectPropertiesAction", queryApplicationState )
		{
		}

		#region ActionBase<IApplicationModel,bool> Implmentation
		/// <summary>
		/// This method is called from Execute().  Shows the ProjectPropertiesForm and returns a bool
		/// indicating whether the dialog was closed with OK.
		/// </summary>
		/// <param name="queryApplicationState">The input given to the outer execute function.</param>
		/// 
		/// <returns>
		/// Boolean indicating whether to mark the project as modified due to changes in this action.
		/// </returns>
		protected override bool ExecuteImpl( IQueryApplicationState queryApplicationState )
		{
			IProjectApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IProjectApplicationModel>();

			// Usage is recorded before any project data is read, so the mark is set even if a
			// later step throws.
			applicationModel.LicensedFeatureSet.FeatureTrackingMark( FeatureTrackingMark );

			IProject project = queryApplicationState.QueryCurrentProject<IProject>();

			ProjectPropertiesFormModel projectPropertiesFormModel = new ProjectPropertiesFormModel( applicationModel, 
				project.Options, project.UndoManager );

			string fullPath = applicationModel.ProjectManager.CurrentProject.FullPath;
			// The cast assumes every current project implements IProjectWiseAwareProject; any
			// other project type throws here.
			if ( ( (IProjectWiseAwareProject)project ).InProjectWise )
			{
				// For a project held in ProjectWise, the document specification replaces the local
				// file path shown in the form.
				fullPath = ( (IProjectWiseAwareProject)project ).ProjectWiseDocumentSpecification.ToString();
			}

			SyrofenForm projectPropertiesForm =
				new ProjectPropertiesEditorForm( projectPropertiesFormModel, fullPath, "35050" );

			// Only an OK close reports a change, so cancelling never marks the project as
			// modified.
			return FormLibrary.ShowDialog( projectPropertiesForm, applicationModel.UserInterface.OwnerWindow, true ) == DialogResult.OK;
		}
		#endregion ActionBase<IApplicationModel,bool> Implmentation

		/// <summary>
		/// Returns the feature tracking GUID for this action.
		/// </summary>
		protected override Guid FeatureTrackingMark
		{
			get { return FeatureTrackingGUIDs.FileProjectProperties; }
		}
	}
}
