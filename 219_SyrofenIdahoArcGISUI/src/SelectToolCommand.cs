/*
 * A selection tool whose right-click menu lets the user finish or cancel a pick in progress.
 * OnContextMenu builds a shortcut menu at runtime from hidden commands, chosen by whether the
 * current picker is a multiple pick, and shows it. It then reads the static PickToolBase.Cancel or
 * Done flag that those commands set. AddNodeProgId hands the base tool the ProgId of
 * AddNodeCommand.
 */
using System;

using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Framework;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;

namespace Syrofen.Idaho.ArcGIS.UI
{
    [Guid("3EEBB077-ECF5-4eff-B1E4-7FECEEAA105C")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.SelectToolCommand")]
    [ComVisible(true)]
    public class SelectToolCommand : PickToolBase
	{
        /// <summary>
        /// Constructor
        /// </summary>
        public SelectToolCommand()
        {
        }

        /// <summary>
        /// OnContextMenu
        /// </summary>
        /// <param name="x">x</param>
        /// <param name="y">y</param>
        /// <returns>false if not handled</returns>
        public override bool OnContextMenu(int x, int y)
        {
            // While m_InUse is false the method returns false, reporting the right-click as not
            // handled.
            bool bRet = false;
            // Type.Missing is passed for the optional position argument of each ICommandBar.Add
            // call.
            object defaultValue = Type.Missing;
            if (m_InUse)
            {
                ICommandBar commandBarPopup = null;

                IApplicationManager hmApp = ApplicationManagerBase.GetInstance();
                IApplication app = hmApp.Application;
                IDocument doc = app.Document;
                ArcGISFeatureManager layoutCont = (ArcGISFeatureManager)hmApp.LayoutController.FeatureManager;

                // Single-pick mode offers only Cancel; multiple-pick mode offers Done, Add and
                // Remove.
                if( false == layoutCont.CurrentPicker.IsMultiPick )
                {
                    // A shortcut bar is created each time the menu is shown, and the command is
                    // added to it by ProgId string.
                    commandBarPopup = doc.CommandBars.Create("CancelSelection", ESRI.ArcGIS.SystemUI.esriCmdBarType.esriCmdBarTypeShortcutMenu);
                    if (null != commandBarPopup)
                    {
                        ESRI.ArcGIS.esriSystem.UID cmdUID = null;
                        cmdUID = new ESRI.ArcGIS.esriSystem.UIDClass();
                        cmdUID.Value = "Syrofen.Idaho.ArcGIS.UI.CancelSelectionCommand";
                        commandBarPopup.Add(cmdUID, ref defaultValue);
                        // The flag is read right after Popup returns, so the item clicked in the
                        // menu must have set it by then.
                        commandBarPopup.Popup(0, 0);
                        if (Syrofen.ArcGIS.UI.PickToolBase.Cancel)
                        {
                            CancelSelection();
                        }
                    }
                }
                else
                {
                    IArcGISMultiplePick mulPicker = (IArcGISMultiplePick)layoutCont.CurrentPicker;                        
                    commandBarPopup = doc.CommandBars.Create("DoneSelection", ESRI.ArcGIS.SystemUI.esriCmdBarType.esriCmdBarTypeShortcutMenu);
                    if (null != commandBarPopup)
                    {
                        ESRI.ArcGIS.esriSystem.UID cmdUID = null;
                        cmdUID = new ESRI.ArcGIS.esriSystem.UIDClass();
                        cmdUID.Value = "Syrofen.Idaho.ArcGIS.UI.DoneSelectionCommand";
                        // Items appear in the order they are added: Done, then Add, then Remove.
                        commandBarPopup.Add(cmdUID, ref defaultValue);

                        cmdUID = new ESRI.ArcGIS.esriSystem.UIDClass();
                        cmdUID.Value = "Syrofen.Idaho.ArcGIS.UI.AddNodeCommand";
                        commandBarPopup.Add(cmdUID, ref defaultValue);

                        cmdUID = new ESRI.ArcGIS.esriSystem.UIDClass();
                        cmdUID.Value = "Syrofen.Idaho.ArcGIS.UI.RemoveNodeCommand";
                        commandBarPopup.Add(cmdUID, ref defaultValue);

                        commandBarPopup.Popup(0, 0);
                        if (Syrofen.ArcGIS.UI.PickToolBase.Done)
                        {
                            // DoneSelection comes from the base tool and completes the multiple
                            // pick.
                            DoneSelection();
                        }
                    }
                }       
                // Any right-click while the tool is in use counts as handled, whether or not a
                // menu item was chosen.
                bRet = true;
            }

            return bRet;
        }

        /// <summary>
        /// Add Node Prog Id
        /// </summary>
        protected override string AddNodeProgId
        {
            // This string must match the ProgId attribute on AddNodeCommand, because it is
            // resolved only as text.
            get { return "Syrofen.Idaho.ArcGIS.UI.AddNodeCommand"; }
        }
	}
}
