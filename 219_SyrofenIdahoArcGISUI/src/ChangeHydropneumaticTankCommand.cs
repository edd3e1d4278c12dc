using System;
using System.Runtime.InteropServices;

using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{

    /// <summary>
    /// ChangeHydropneumaticTankCommand.
    /// </summary>
	[Guid("EE72FFCD-48E6-4074-B324-16F9A6DE1CD8")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.ChangeHydropneumaticTankCommand")]
	[ComVisible(true)]
	public class ChangeHydropneumaticTankCommand : ChangeNodeCommand
    {
        /// <summary>
        /// ChangeHydropneumaticTankCommand
        /// </summary>
        public ChangeHydropneumaticTankCommand()
            : base( (int)ElementTypes.Devices.HydropneumaticTank, "HydropneumaticTank" )
        {
        }
    }
}
