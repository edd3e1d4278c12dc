using System;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using System.Windows.Forms;
using Syrofen.Support.User;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Support;


namespace Syrofen.Framework.Windows.Forms.Support.Actions.CONNECT
{
	/// <summary>
	/// Shows the CONNECT project association prompt.
	/// </summary>
	public class OpenCONNECTProjectOptionsAction : FeatureTrackingActionBase<bool, IQueryApplicationState>
	{
		/// <summary>
		/// Initializes an instance of the <see cref="OpenCONNECTProjectOptionsAction"/> class.
		/// </summary>
		/// <param name="queryApplicationState">The state of the application.</param>
		public OpenCONNECTProjectOptionsAction( IQueryApplicationState queryApplicationState ) 
			: base( "OpenCONNECTProjectOptionsAction", queryApplicationState )
		{
		}

		#region ActionBase<IApplicationModel,bool> Implmentation
		/// <summary>
		/// This method is called from Execute().  Shows the CONNECT project association prompt and returns a bool
		/// indicating whether the prompt was shown.
		/// </summary>
		/// <param name="queryApplicationState">The input given to the outer execute function.</param>
		/// 
		/// <returns>
		/// Boolean indicating whether to mark the project as modified due to changes in this action.
		/// </returns>
		protected override bool ExecuteImpl( IQueryApplicationState queryApplicationState )
		{
			IDomainApplicationModel applicationModel = 
				queryApplicationState.QueryApplicationModel<IDomainApplicationModel>();

			//Check if BentleyCloudServices feature is available
			if ( applicationModel.LicensedFeatureSet.IsBentleyCloudServicesAvailable() == false )
			{
				applicationModel.LicensedFeatureSet.IgnoreFeatureTrackingMark();
				// Returning false here tells the caller nothing changed, because no prompt was
				// shown.
				return false;
			}

			// The mark is recorded only after the licence check passes, so usage is counted only
			// when the prompt can appear.
			applicationModel.LicensedFeatureSet.FeatureTrackingMark( FeatureTrackingMark );

			IWin32Window ownerWindow = applicationModel.UserInterface.OwnerWindow as IWin32Window;           

            // The prompt goes through the stored-response message box, keyed by
            // PromptKey.CONNECTProjectAssociation, with the user options passed in.
            MessageBoxLibrary.ShowCONNECTStoredResponseMessageBox(
                PromptKey.CONNECTProjectAssociation,
                DialogResult.OK,
                ownerWindow,
                TextManager.Current["CONNECTProjectAssociationPrompt"],                
                applicationModel.Description.Label,
                MessageBoxButtons.OK,
                MessageBoxIcon.Information,
                MessageBoxDefaultButton.Button1,
                applicationModel.Description.HelpFile,
                "81230",
                applicationModel.UserOptions,
                false);


			// True is returned whenever the licence allows the prompt, whatever the user does in
			// it.
			return true;

		}
		#endregion ActionBase<IApplicationModel,bool> Implmentation

		/// <summary>
		/// Returns the feature tracking GUID for this action.
		/// </summary>
		protected override Guid FeatureTrackingMark
		{
			get { return FeatureTrackingGUIDs.BentleyCloudServices_ProjectOptions; }
		}
	}
}
