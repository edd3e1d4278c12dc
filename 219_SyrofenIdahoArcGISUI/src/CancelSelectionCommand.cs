/*
 * A hidden shortcut-menu item that, when clicked, raises the static PickToolBase.Cancel flag.
 * SelectToolCommand shows it in the single-pick popup and reads that flag after the popup returns
 * to decide whether to cancel; the command does no cancelling itself.
 */
using System;

using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Framework;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;

namespace Syrofen.Idaho.ArcGIS.UI
{
    [Guid("B8F71A75-C613-440c-86DC-34A2FF24C502")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.CancelSelectionCommand")]
    [ComVisible(true)]
    public class CancelSelectionCommand : ParentCommandBase
	{
        /// <summary>
        /// Constructor
        /// </summary>
        public CancelSelectionCommand()
        {
            this.SetCaption("Cancel");
            m_bEnabled = true;
        }

        /// <summary>
        /// Hide this command from the command list
        /// </summary>
        public override bool Public
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// OnClick
        /// </summary>
        public override void OnClick()
        {
            // The static flag is shared by all pick tools and is read back in
            // SelectToolCommand.OnContextMenu.
            PickToolBase.Cancel = true;
        }
	}
}
