/*
 * Defines a COM-visible command that sets a bitmap and caption key. When clicked, it forwards the
 * code pair (39, 1) to the inherited ExecuteCommand.
 */
using System;
using System.Windows.Forms;
using ESRI.ArcGIS.ADF;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Framework;
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.Support;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// QuickStartLessons command.
    /// </summary>
    [ComVisible(true), Guid("77F74E4B-9339-4ff5-8C45-CCA5987D011B"), ProgId("Syrofen.Idaho.ArcGIS.UI.QuickStartLessonsCommand")]

    public class QuickStartLessonsCommand : ParentCommandBase
    {
        #region Constructors
        
        public QuickStartLessonsCommand()
        {
            SetBitmap("wizard");
            SetCaptionKey("HelpQuickStartLessons");
        }

        #endregion

        #region Methods

        /// <summary>
        /// Executed when clicked
        /// </summary>
        public override void OnClick()
        {
            // HelpMenu shows this at position 1, where it begins a group of its own.
            ExecuteCommand(39, 1);
        }

        #endregion
    }
}
