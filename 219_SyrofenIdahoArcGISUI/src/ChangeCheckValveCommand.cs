using System;
using System.Runtime.InteropServices;

using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{

    /// <summary>
    /// ChangeCheckValveCommand.
    /// </summary>
	[Guid("199BC0E6-52F1-4c83-A6D6-0EAB8494CD79")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.ChangeCheckValveCommand")]
	[ComVisible(true)]
	public class ChangeCheckValveCommand : ChangeNodeCommand
    {
        /// <summary>
        /// ChangeCheckValveCommand
        /// </summary>
        public ChangeCheckValveCommand()
            : base( (int)ElementTypes.Devices.CheckValve, "CheckValve" )
        {
        }
    }
}
