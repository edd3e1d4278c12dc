using System;
using System.Runtime.InteropServices;

using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{

    /// <summary>
    /// ChangePumpCommand.
    /// </summary>
	[Guid("7F89CF17-4048-463e-8D6F-3CBCF4758808")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.ChangePumpCommand")]
	[ComVisible(true)]
	public class ChangePumpCommand : ChangeNodeCommand
    {
        /// <summary>
        /// ChangePumpCommand
        /// </summary>
        public ChangePumpCommand()
            : base( (int)ElementTypes.Devices.PumpStation, "Pump" )
        {
        }
    }
}
