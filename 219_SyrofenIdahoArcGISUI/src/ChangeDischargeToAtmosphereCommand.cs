using System;
using System.Runtime.InteropServices;

using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{

    /// <summary>
    /// ChangeDischargeToAtmosphereCommand.
    /// </summary>
	[Guid("BB02A8CE-E0CB-4268-B4B9-C3C739859055")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.ChangeDischargeToAtmosphereCommand")]
	[ComVisible(true)]
	public class ChangeDischargeToAtmosphereCommand : ChangeNodeCommand
    {
        /// <summary>
        /// ChangeDischargeToAtmosphereCommand
        /// </summary>
        public ChangeDischargeToAtmosphereCommand()
            : base( (int)ElementTypes.Devices.DischargeAtmosphere, "DischargeToAtmosphere" )
        {
        }
    }
}
