using System;
using System.Runtime.InteropServices;

using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{

    /// <summary>
    /// ChangeRuptureDiskCommand.
    /// </summary>
	[Guid("170CFA4B-B8DC-4f87-9A19-A3A87C255BFF")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.ChangeRuptureDiskCommand")]
	[ComVisible(true)]
	public class ChangeRuptureDiskCommand : ChangeNodeCommand
    {
        /// <summary>
        /// ChangeRuptureDiskCommand
        /// </summary>
        public ChangeRuptureDiskCommand()
            : base( (int)ElementTypes.Devices.RuptureDisk, "RuptureDisk" )
        {
        }
    }
}
