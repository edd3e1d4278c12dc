/*
 * Defines a COM-registered ArcGIS command, placed last in SelneroCloudServicesMenu, that opens the
 * project options by taking the UIActionFactory from the application model and executing its
 * GetOpenCONNECTProjectOptionsAction.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Windows.Forms.Support.Actions;

namespace Syrofen.Idaho.ArcGIS.UI
{
    [Guid("1560EF08-9856-43C9-B3A1-B86B01D6F021")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.CONNECTEDProjectOptions")]
    [ComVisible(true)]
    public class CONNECTEDProjectOptions : ParentCommandBase
    {
        #region Constructors

        public CONNECTEDProjectOptions()
        {
            SetCaptionKey("CONNECTProjectOptionsMenu");
            SetBitmap(@"trackchangesoptions");

            RequiresProject = true;
            // Sets the cloud-services requirement next to the project requirement, as
            // DisassociateProject, PersonalPortal and ProjectPortal also do.
            RequiresBentleyCloudServices = true;
        }

        #endregion

        #region Overridden Methods

        public override void OnClick()
        {
            var appMgr = ApplicationManagerBase.GetInstance();
            appMgr.ApplicationModel.GetActionFactory<UIActionFactory>().GetOpenCONNECTProjectOptionsAction().Execute();
        }

        #endregion
    }
}
