/*
 * A menu command that runs the compute tool through the base ExecuteCommand and reads its result
 * as a completion flag. Any exception is shown to the user in a warning box. Only when the run
 * reports completion does it then open the user notifications window.
 */
using System;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;

using System.Windows.Forms;
using Syrofen.Support.Package;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
    #region ComputeCommand
	
		[ComVisible(true)]
		[ProgId("Syrofen.Idaho.ArcGIS.UI.ComputeCommand")]
		[Guid("77815BAA-02F3-4aa3-856E-C39FE6295A8E")]
  public class ComputeCommand : ParentCommandBase
  {
    #region Constructors

		public ComputeCommand() : base()
		{
			SetBitmap(resources.Bitmaps.COMPUTE);
			SetCaptionKey(UIText.PRODUCT_WATERGEMS_ANALYSIS_COMPUTE);
            // RequiresProject is fixed at construction.
            RequiresProject = true;
		}
    #endregion

	#region Public methods (1) 

    /// <summary>
    /// Summary description for ComputeCommand.
    /// </summary>
    [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
    public override void OnClick()
    {
        // The flag starts false, so a thrown exception leaves it false and notifications are
        // skipped.
        bool RunComplete = false;
        try
        {
            // The object returned by ExecuteCommand is cast to bool. A null or non-bool result
            // makes the cast throw inside the try, so it is reported like an engine error. For
            // example, a returned true leads on to notifications, and a returned false ends the
            // click quietly.
            RunComplete = (bool)base.ExecuteCommand((int)ElementMenuItemGUIDs.ANALYSIS_COMPUTE);
        }
        catch (Exception ex)
        {
            // The exception's own message is the box text. The title is the localized engine error
            // string, and the click continues after the box is closed.
            MessageBox.Show(ex.Message, 
                TextManager.Current[GlobalErrorMessages.ENGINE_ERROR], 
                MessageBoxButtons.OK, 
                MessageBoxIcon.Warning);
        }

        if (RunComplete)
        {
            DockingWindowManager manager = DockingWindowManager.GetInstance();
            if (manager != null)
            {
                // Notifications open only after a completed run and only when a docking manager
                // exists.
                manager.ShowUserNotifications();
            }
        }
    }

  #endregion
  }

    #endregion
}
