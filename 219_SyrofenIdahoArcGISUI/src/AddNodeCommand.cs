/*
 * A hidden shortcut-menu item that puts the current multiple-pick picker into add mode. The picker
 * comes from the application manager's layout controller, through its feature manager, and is cast
 * to IArcGISMultiplePick. OnClick writes AddSelection to its SelectionMode, and Checked reads the
 * same property back, so the item shows checked exactly while that mode is set. RemoveNodeCommand
 * writes RemoveSelection to the same property, so clicking either item unchecks the other.
 */
using System;

using System.Windows.Forms;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Framework;

using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
    [Guid("49C98B85-F0CD-488d-BE2E-2734C7395DB4")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.AddNodeCommand")]
    [ComVisible(true)]
    public class AddNodeCommand : ParentCommandBase
	{
        /// <summary>
        /// constructor
        /// </summary>
        public AddNodeCommand()
        {
            this.SetCaption("Add");
            // Marks the item enabled from construction; unlike the report commands, it sets no
            // RequiresProject flag.
            m_bEnabled = true;
        }

        /// <summary>
        /// Hide this command from the command list
        /// </summary>
        public override bool Public
        {
            get
            {
                // Returning false keeps the command out of the command list; SelectToolCommand
                // adds it to its multiple-pick shortcut menu by ProgId instead.
                return false;
            }
        }

        /// <summary>
        /// Checked
        /// </summary>
        public override bool Checked
        {
            get
            {
                // Both casts expect a multiple-pick feature manager and picker; SelectToolCommand
                // offers this item only when CurrentPicker.IsMultiPick is true.
                ArcGISFeatureManager featureManager = (ArcGISFeatureManager)ApplicationManagerBase.GetInstance().LayoutController.FeatureManager;
                IArcGISMultiplePick picker = (IArcGISMultiplePick)featureManager.CurrentPicker;

                if (picker.SelectionMode == MultiPickSelectionMode.AddSelection)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// OnClick
        /// </summary>
        public override void OnClick()
        {
            ArcGISFeatureManager featureManager = (ArcGISFeatureManager)ApplicationManagerBase.GetInstance().LayoutController.FeatureManager;
            IArcGISMultiplePick picker = (IArcGISMultiplePick)featureManager.CurrentPicker;
            // Writing the mode is the whole effect; Checked reflects it the next time the menu
            // state is read.
            picker.SelectionMode = MultiPickSelectionMode.AddSelection;
        }
    }
}
