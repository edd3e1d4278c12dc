using System;
using System.Runtime.InteropServices;

using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{

    /// <summary>
    /// ChangePressureBreakerValveCommand.
    /// </summary>
	[Guid("5D32EA86-F929-4c94-810F-8F7C78E2F0F1")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.ChangePressureBreakerValveCommand")]
	[ComVisible(true)]
	public class ChangePressureBreakerValveCommand : ChangeNodeCommand
    {
        /// <summary>
        /// ChangePressureBreakerValveCommand
        /// </summary>
        public ChangePressureBreakerValveCommand()
            : base( (int)ElementTypes.Devices.PressureBreakerValve, "PressureBreakerValve" )
        {
        }
    }
}
