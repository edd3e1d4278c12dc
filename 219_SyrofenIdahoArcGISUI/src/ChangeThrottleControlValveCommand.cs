using System;
using System.Runtime.InteropServices;

using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{

    /// <summary>
    /// ChangeThrottleControlValveCommand.
    /// </summary>
	[Guid("9B196570-771B-42b0-9327-536C6BC3D281")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.ChangeThrottleControlValveCommand")]
	[ComVisible(true)]
    public class ChangeThrottleControlValveCommand : ChangeNodeCommand
    {
        /// <summary>
        /// ChangeThrottleControlValveCommand
        /// </summary>
        public ChangeThrottleControlValveCommand()
            : base( (int)ElementTypes.Devices.ThrottleControlValve, "ThrottleControlValve" )
        {
        }
    }
}
