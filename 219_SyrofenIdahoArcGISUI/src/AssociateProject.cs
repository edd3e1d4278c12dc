/*
 * A menu command that runs the associate-project action. The constructor sets its caption, icon
 * and requirement flags. On click, it collects the owner window handle and a message handler from
 * the application manager and passes both to an action from the application's ActionFactory, which
 * runs at once.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.ArcGIS.ArcMapUI;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Idaho.ArcGIS.UI
{
    #region Bentley CONNECT Menu Commands

    #region Associate Project

    /// <summary>
    /// Summary description for AssociateProject.
    /// </summary>
    [ComVisible( true )]
    [ProgId( "Syrofen.Idaho.ArcGIS.UI.AssociateProject" )]
    [Guid( "F24F2DCE-E301-4BE7-B085-CA2DC88821F4" )]
    public class AssociateProject : ParentCommandBase
    {
        public AssociateProject()
            : base()
        {
            SetCaptionKey( UIText.CONNECT_ASSOCIATE_PROJECT );
            SetBitmap( resources.Bitmaps.CONNECTASSOCIATEPROJECT );
            // Both requirement flags are set once at construction and are not changed anywhere in
            // this class.
            RequiresProject = true;
            RequiresBentleyCloudServices = true;
        }

        public override void OnClick()
        {
            IApplicationManager manager = ApplicationManagerBase.GetInstance();
            // The owner window is cast to IWin32Window so that its native Handle can be passed to
            // the action. An object that does not implement the interface would make this cast
            // throw.
            IWin32Window form = (IWin32Window)manager.ApplicationModel.UserInterface.OwnerWindow;
            // The parent form's UI model acts as the message handler that the action reports
            // through.
            IMessageHandler messageHandler = manager.ParentFormSurrogate.ParentFormUIModel;

            // The action is created and executed in one chain, and nothing is kept afterwards. A
            // new action is built on each click.
            manager.ApplicationModel.GetActionFactory<ActionFactory>()
                .GetAssociateProjectAction( true, form.Handle, messageHandler ).Execute();
        }
    }

    #endregion

    #endregion
}
