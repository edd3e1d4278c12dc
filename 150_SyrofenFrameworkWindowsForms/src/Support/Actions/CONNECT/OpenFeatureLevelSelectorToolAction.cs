using System;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using System.Windows.Forms;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Support;
using Syrofen.LicensingFacade;


namespace Syrofen.Framework.Windows.Forms.Support.Actions.CONNECT
{
	/// <summary>
	/// Opens the FeatureLevelSelectorTool Dialog.
	/// </summary>
	public class OpenFeatureLevelSelectorToolAction : ActionBase<bool, IQueryApplicationState>
	{
		/// <summary>
		/// Initializes an instance of the <see cref="OpenFeatureLevelSelectorToolAction"/> class.
		/// </summary>
		/// <param name="queryApplicationState">The state of the application.</param>
        /// <param name="ownerWindow">The owner window.</param>
		public OpenFeatureLevelSelectorToolAction( IQueryApplicationState queryApplicationState , IWin32Window ownerWindow ) 
			: base( "OpenFLSTool", queryApplicationState )
		{
            OwnerWindow = ownerWindow;
		}

        private IWin32Window OwnerWindow { get; }

        #region ActionBase<ExecuteReturnType,queryApplicationStateType> Implmentation
        /// <summary>
        /// This method is called from Execute().  Shows the FeatureLevelSelectorTool Dialog and returns a bool
        /// indicating whether the feature level was changed.
        /// </summary>
        /// <param name="queryApplicationState">The input given to the outer execute function.</param>
        /// <returns>
        /// Boolean indicating whether to mark the project as modified due to changes in this action.
        /// </returns>
        protected override bool ExecuteImpl( IQueryApplicationState queryApplicationState )
		{
			IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			ILicensedFeatureSet licensedFeatureSet = applicationModel.LicensedFeatureSet;
			License activeLicense = licensedFeatureSet.GetActiveLicense();

            // Without an active licence the feature level cannot be changed, so the user is warned
            // and nothing is altered.
            if ( activeLicense == null )
            {                
                MessageBoxLibrary.ShowWarning( OwnerWindow, 
                    TextManager.Current["LicenseManagementNotAvailable"], 
                    applicationModel.Description.Label );
                return false;
            }

            // A temporary licence is refused before the checked-out test, each with its own
            // message.
            if (activeLicense.IsTemporaryLicense)
            {                
                MessageBoxLibrary.ShowWarning(OwnerWindow,
                    TextManager.Current["hfwf_UnableToChangeFeatureLevel_TemporaryLicense"],
                    applicationModel.Description.Label);
                return false;
            }

			// A checked-out feature set blocks the change as well.
			if ( licensedFeatureSet.IsCheckedOut )
			{
				MessageBoxLibrary.ShowWarning(OwnerWindow,
					TextManager.Current["hfwf_UnableToChangeFeatureLevel"], 
					applicationModel.Description.Label );
                return false;
			}

			// The licence's own window owner is cleared; the parent window is instead passed as a
			// handle to ChangeFeatureLevel.
			licensedFeatureSet.GetActiveLicense().WindowOwner = IntPtr.Zero;
			string featureString = licensedFeatureSet.GetActiveLicense().DefaultFeatureString;
			// The default string is cleared before the dialog so that the value read back
			// afterwards comes from the dialog, not the old setting.
			licensedFeatureSet.GetActiveLicense().DefaultFeatureString = null; 
			// Handle.ToInt32 assumes the handle value fits in 32 bits.
			licensedFeatureSet.GetActiveLicense().ChangeFeatureLevel( OwnerWindow.Handle.ToInt32() );
			string updatedFeatureString = licensedFeatureSet.GetActiveLicense().DefaultFeatureString;

			// A change is detected only by comparing the old and new strings; choosing the same
			// level reports no change.
			bool isFeatureStringChanged = featureString != updatedFeatureString;
			if ( isFeatureStringChanged )
			{
				// The new value is written back to make it the default, and the user is told a
				// restart is needed.
				licensedFeatureSet.GetActiveLicense().DefaultFeatureString = updatedFeatureString;

				string readableFeatureStringType = licensedFeatureSet.GetActiveLicense().ReadableFeatureStringType;
				MessageBoxLibrary.ShowWarning(OwnerWindow,
					TextManager.Current["hfwf_ChangeFeatureLevelRestartRequired", readableFeatureStringType],
					applicationModel.Description.Label );
			}

            return isFeatureStringChanged;
		}
		#endregion ActionBase<bool, IQueryApplicationState> Implmentation
	}
}
