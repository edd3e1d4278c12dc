using System;
using System.Runtime.InteropServices;

using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{

    // --------------------------------------------------------------------
    /// <summary>
    /// ChangeHydrantCommand.
    /// </summary>
	[Guid("5DAEA702-D39B-4ddc-ACD8-6BF97A5153DD")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.ChangeHydrantCommand")]
	[ComVisible(true)]
	public class ChangeHydrantCommand : ChangeNodeCommand
    {
        /// <summary>
        /// ChangeHydrantCommand
        /// </summary>
        public ChangeHydrantCommand()
            : base( (int)ElementTypes.Devices.Hydrant, "Hydrant" )
        {
        }
    }
}
