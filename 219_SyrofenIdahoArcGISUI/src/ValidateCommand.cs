/*
 * A menu command that runs the validation tool through the base ExecuteCommand and reads its
 * result as a completion flag. Any exception is shown in a warning box. Only a completed
 * validation leads on to the user notifications window.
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
    #region ValidateCommand
		[ComVisible(true)]
		[ProgId("Syrofen.Idaho.ArcGIS.UI.ValidateCommand")]
		[Guid("32131C3B-9190-4b09-AB59-61CAD972AD1D")]
    public class ValidateCommand : ParentCommandBase
    {
        #region Constructors

        public ValidateCommand()
            : base()
        {
            SetBitmap(resources.Bitmaps.VALIDATE);
            SetCaptionKey(UIText.PRODUCT_WATERGEMS_ANALYSIS_VALIDATE);
            // RequiresProject is set once at construction.
            RequiresProject = true;
        }
        #endregion

        #region Public methods (1)
        /// <summary>
        /// Summary description for ValidateCommand
        /// </summary>

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        public override void OnClick()
        {
            // The flag starts false, so when an exception is caught, the notifications step is
            // skipped.
            bool RunComplete = false;
            try
            {
                // The object returned by ExecuteCommand is cast to bool inside the try. A null or
                // non-bool result therefore throws there and ends in the same warning box as an
                // engine error. For example, true opens notifications, while false ends the click
                // with no message.
                RunComplete = (bool)base.ExecuteCommand((int)ElementMenuItemGUIDs.ANALYSIS_VALIDATE);
            }
            catch (Exception ex)
            {
                // The exception message is the body and the localized engine error string is the
                // title. Only an OK button is offered, and the click continues after the box
                // closes.
                MessageBox.Show(ex.Message, 
                    TextManager.Current[GlobalErrorMessages.ENGINE_ERROR], 
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Warning);
            }

            if (RunComplete)
            {
                DockingWindowManager manager = DockingWindowManager.GetInstance();
                // Notifications are shown only after a completed validation and only when a
                // docking manager exists.
                if (manager != null)
                {
                    manager.ShowUserNotifications();
                }
            }
        }
        #endregion
    }
    #endregion

}
