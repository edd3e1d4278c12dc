using System;
using System.Runtime.InteropServices;

using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{

    /// <summary>
    /// ChangeTurbineCommand.
    /// </summary>
	[Guid("B7575351-C5A2-4b14-AE0C-3FD49B143B1F")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.ChangeTurbineCommand")]
	[ComVisible(true)]
	public class ChangeTurbineCommand : ChangeNodeCommand
    {
        /// <summary>
        /// ChangeTurbineCommand
        /// </summary>
		public ChangeTurbineCommand()
			: base( (int)ElementTypes.Devices.Turbine, "Turbine" )
        {
        }
    }
}
