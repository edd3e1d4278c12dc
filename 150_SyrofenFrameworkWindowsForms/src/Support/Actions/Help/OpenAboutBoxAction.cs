using System;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;

namespace Syrofen.Framework.Windows.Forms.Support.Actions.Help
{
	/// <summary>
	/// Instances of this class will open the About Box form.
	/// </summary>
	public class OpenAboutBoxAction : FeatureTrackingActionBase<bool, IQueryApplicationState>
	{
		/// <summary>
		/// Initializes an instance of <see cref="OpenAboutBoxAction"/> using the specified queryAppState.
		/// </summary>
		/// <param name="queryApplicationState">The state of the application.</param>
		public OpenAboutBoxAction( IQueryApplicationState queryApplicationState ) 
			: base( "OpenAboutBoxAction", queryApplicationState )
		{
		}

		#region ActionBase<bool,IApplicationModel> Method Implementation
		/// <summary>
		/// This method is called from Execute().  Shows the About Box and returns a bool
		/// indicating whether the dialog was closed with OK.
		/// </summary>
		/// <param name="queryApplicationState">The input given to the outer execute function.</param>
		/// 
		/// <returns>
		/// Boolean indicating whether to mark the project as modified due to changes in this action.
		/// </returns>
		protected override bool ExecuteImpl( IQueryApplicationState queryApplicationState )
		{
			IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();

			// Usage is recorded before the dialog opens, so it is counted even if the user
			// cancels.
			applicationModel.LicensedFeatureSet.FeatureTrackingMark( FeatureTrackingMark );

			// The wait cursor covers the time spent building the About box form.
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;    			
			
			SyrofenForm aboutBoxForm = new AboutBoxFormXM( new AboutBoxFormModel( applicationModel ) );

			// The result is true only when the dialog closes with OK; any other result counts as
			// no change.
			return FormLibrary.ShowDialog( aboutBoxForm, applicationModel.UserInterface.OwnerWindow, true ) == DialogResult.OK;
		}
		#endregion ActionBase<bool,IApplicationModel> Method Implementation

		/// <summary>
		/// Returns the feature tracking GUID for this action.
		/// </summary>
		protected override Guid FeatureTrackingMark
		{
			get { return FeatureTrackingGUIDs.HelpHelpAbout; }
		}
	}
}
