using System;
using System.Runtime.InteropServices;

using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{

    /// <summary>
    /// ChangeTankCommand.
    /// </summary>
	[Guid("3718A2BB-2E2A-48d3-BAA5-70A2E9A5DC3C")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.ChangeTankCommand")]
	[ComVisible(true)]
	public class ChangeTankCommand : ChangeNodeCommand
    {
        /// <summary>
        /// ChangeTankCommand
        /// </summary>
        public ChangeTankCommand()
            : base( (int)ElementTypes.Devices.Tank, "Tank" )
        {
        }
    }
}
