/*
 * Defines a COM-registered ArcGIS command that, on click, opens the personal portal through the
 * application's ActionFactory, handing the action the parent form's UI model as its message
 * handler.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Support.Actions;

namespace Syrofen.Idaho.ArcGIS.UI
{
    [Guid("A2D692D7-2B6C-49E4-A2F1-1038F8DA66A1")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.PersonalPortal")]
    [ComVisible(true)]
    public class PersonalPortal : ParentCommandBase
    {
        #region Constructors

        public PersonalPortal()
        {
            SetCaptionKey("CONNECTPersonalPortalMenu");
            SetBitmap(@"connectpersonalportal");

            RequiresProject = true;
            RequiresBentleyCloudServices = true;
        }

        #endregion

        #region Overridden Methods

        public override void OnClick()
        {
            var appMgr = ApplicationManagerBase.GetInstance();
            // The as-cast yields null when the parent form UI model does not implement
            // IMessageHandler, and that null is passed on to the action unchanged.
            var parent = appMgr.ParentFormSurrogate.ParentFormUIModel as Support.User.IMessageHandler;

            appMgr.ApplicationModel.GetActionFactory<ActionFactory>().GetOpenPersonalPortalAction(parent).Execute();
        }

        #endregion
    }
}
