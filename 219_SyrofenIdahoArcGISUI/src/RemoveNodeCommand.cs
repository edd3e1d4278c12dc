/*
 * A hidden shortcut-menu item that puts the current multiple-pick picker into remove mode. It
 * reaches the picker through the application manager's layout controller and feature manager. On
 * click it writes RemoveSelection to SelectionMode, and it reports itself checked while that value
 * is in place. AddNodeCommand uses the same SelectionMode property with the AddSelection value, so
 * at most one of the two shows checked at a time.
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
    [Guid("CD4F4F0E-B2A7-4636-9251-761CA273733E")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.RemoveNodeCommand")]
    [ComVisible(true)]
    public class RemoveNodeCommand : ParentCommandBase
	{
        /// <summary>
        /// Constructor
        /// </summary>
		public RemoveNodeCommand()
		{
            this.SetCaption("Remove");
            m_bEnabled = true;
        }

        /// <summary>
        /// Hide this command from the command list
        /// </summary>
        public override bool Public
        {
            get
            {
                // Returning false keeps it out of the command list; SelectToolCommand adds it to
                // the multiple-pick popup by its ProgId.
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
                ArcGISFeatureManager featureManager = (ArcGISFeatureManager)ApplicationManagerBase.GetInstance().LayoutController.FeatureManager;
                // The cast expects a multiple-pick picker, which holds because SelectToolCommand
                // adds this item only when IsMultiPick is true.
                IArcGISMultiplePick picker = (IArcGISMultiplePick)featureManager.CurrentPicker;

                if (picker.SelectionMode == MultiPickSelectionMode.RemoveSelection)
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
            // Writing the mode is the whole effect; Checked reflects it on the next menu refresh.
            picker.SelectionMode = MultiPickSelectionMode.RemoveSelection;
        }
    }
}
