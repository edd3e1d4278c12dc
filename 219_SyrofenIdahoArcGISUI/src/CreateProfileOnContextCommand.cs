/*
 * Context-menu command that starts a profile from the current selection. OnClick fills a new
 * HmIDCollection from the current project's selection and passes it as the argument of the
 * ProfileLinksAndNodes command, so the profile request receives every selected ID, links and nodes
 * alike.
 */
using System;
using System.Runtime.InteropServices;

using Syrofen.Framework.Application;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// Summary description for CreateProfileOnContextCommand.
    /// </summary>
	[Guid("ADC0B0C8-D130-4a29-8051-415514D2AA06")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.CreateProfileOnContextCommand")]
	[ComVisible(true)]
	public class CreateProfileOnContextCommand : ParentCommandBase
    {
        public CreateProfileOnContextCommand()
        {
             // Set the caption
			SetCaptionKey("hid.CreateProfile");
			
			//Only works with a valid project
			RequiresProject = true;
        }
        
        public override void OnClick()
		{
            IApplicationManager m_appManger = ApplicationManagerBase.GetInstance();
			IArcGISSelection m_pSelection = m_appManger.CurrentProject.Selection;
			
			HmIDCollection ids = new HmIDCollection();
			m_pSelection.GetSelectedHmIDCollection(ids);

			ExecuteCommand((int)CommandType.ProfileLinksAndNodes, ids);
        }
    }
}
