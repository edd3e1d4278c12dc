/*
 * The COM-visible ArcMap tool for placing air valve nodes. Its constructor hands the air valve
 * element type to IdahoNodeToolBase, then sets the bitmap, caption key, feature tracking id and
 * cursor the tool uses.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Syrofen.Drawing.Domain;

using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;

using Syrofen.ArcGIS.UI;
using Syrofen.ArcGIS;

using ESRI.ArcGIS.Carto;

namespace Syrofen.Idaho.ArcGIS.UI
{
    [Guid("8F3A2EB5-6B66-479d-9095-548E9B308A18")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.AirValveCommand")]
    [ComVisible(true)]
    public class AirValveCommand : IdahoNodeToolBase
    {
        #region Constructors

        /// <summary>
        /// Places air valve nodes; the base tool is given the air valve element type.
        /// </summary>
        public AirValveCommand()
            : base((int)ElementTypes.Devices.AirValve)
        {
            // Set core parameters
            base.SetBitmap("airvalve");
            base.SetCaptionKey("AirValve");
            base.SetFeatureTrackingGuid(FeatureTrackingGUIDs.ToolsLayoutAirValve);

            // The base constructor has already run at this point, so the cursor factory field it
            // may set up can be read here.
            m_pCursor = m_pCursorFactory.AirValve;
        }
        #endregion //Constructors
    }
}
