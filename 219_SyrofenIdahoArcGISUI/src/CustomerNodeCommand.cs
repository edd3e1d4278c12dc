/*
 * Node placement tool for customer nodes. The base receives the customer node type, and the
 * constructor sets the bitmap, caption key, feature tracking identifier and the customer node
 * cursor from the cursor factory.
 */
using System;
using System.Runtime.InteropServices;

using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{

    /// <summary>
    /// CustomerNodeCommand.
    /// </summary>
	[Guid("E5FD7BB7-FDAA-48F4-9BFE-CE850E3ED86D")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.CustomerNodeCommand")]
	[ComVisible(true)]
	public class CustomerNodeCommand : IdahoNodeToolBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CustomerNodeCommand() :
			base((int)ElementTypes.ModelObjects.CustomerNode)
		{
			SetBitmap("customer");
			SetCaptionKey("CustomerNode");
			SetFeatureTrackingGuid(FeatureTrackingGUIDs.ToolsLayoutCustomer);

			m_pCursor = m_pCursorFactory.CustomerNode;
		}
    }
}
