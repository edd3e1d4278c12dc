using System;
using System.Runtime.InteropServices;

using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{

    /// <summary>
    /// ChangePumpBatteryCommand.
    /// </summary>
	[Guid("093560C2-1D27-4dbc-8963-434296F018E5")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.ChangePumpBatteryCommand")]
	[ComVisible(true)]
    public class ChangePumpBatteryCommand : ChangeNodeCommand
    {
        /// <summary>
        /// ChangePumpBatteryCommand
        /// </summary>
        public ChangePumpBatteryCommand()
            : base( (int)ElementTypes.Devices.PumpBattery, "PumpBattery" )
        {
        }
    }
}
