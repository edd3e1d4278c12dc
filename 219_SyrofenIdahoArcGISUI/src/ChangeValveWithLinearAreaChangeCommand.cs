using System;
using System.Runtime.InteropServices;

using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{

    /// <summary>
    /// ChangeValveWithLinearAreaChangeCommand.
    /// </summary>
	[Guid("E2CD0D96-2E60-4030-8691-EA06F6AD6A11")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.ChangeValveWithLinearAreaChangeCommand")]
	[ComVisible(true)]
	public class ChangeValveWithLinearAreaChangeCommand : ChangeNodeCommand
    {
        /// <summary>
        /// ChangeValveWithLinearAreaChangeCommand
        /// </summary>
		public ChangeValveWithLinearAreaChangeCommand()
			: base( (int)ElementTypes.Devices.LinearResistanceValve, "ValveWithLinearAreaChange" )
        {
        }
    }
}
