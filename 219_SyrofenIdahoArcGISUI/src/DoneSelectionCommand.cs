/*
 * A hidden shortcut-menu item that raises the static PickToolBase.Done flag. SelectToolCommand
 * lists it first in the multiple-pick popup, before the add and remove items. After the popup
 * returns, SelectToolCommand checks the flag to finish the selection.
 */
using System;

using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Framework;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;

namespace Syrofen.Idaho.ArcGIS.UI
{
    [Guid("69385967-4AEB-4c4a-A2DF-08D4FC2A7863")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.DoneSelectionCommand")]
    [ComVisible(true)]
    public class DoneSelectionCommand : ParentCommandBase
	{
        /// <summary>
        /// Constructor
        /// </summary>
        public DoneSelectionCommand()
        {
            this.SetCaption("Done");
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
            // This only sets the flag; the finishing work runs in SelectToolCommand through
            // DoneSelection.
            PickToolBase.Done = true;
        }
	}
}
