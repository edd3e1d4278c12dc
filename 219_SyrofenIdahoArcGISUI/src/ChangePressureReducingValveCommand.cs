using System;
using System.Runtime.InteropServices;

using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{

    /// <summary>
    /// ChangePressureReducingValveCommand.
    /// </summary>
	[Guid("882AEC26-23FF-4bb7-BD6F-53F245F6A0F1")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.ChangePressureReducingValveCommand")]
	[ComVisible(true)]
	public class ChangePressureReducingValveCommand : ChangeNodeCommand
    {
        /// <summary>
        /// ChangePressureReducingValveCommand
        /// </summary>
        public ChangePressureReducingValveCommand()
            : base( (int)ElementTypes.Devices.PressureReducingValve, "PressureReducingValve" )
        {
        }
    }
}
