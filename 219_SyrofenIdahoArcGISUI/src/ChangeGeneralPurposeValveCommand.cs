using System;
using System.Runtime.InteropServices;

using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{

    /// <summary>
    /// ChangeGeneralPurposeValveCommand.
    /// </summary>
	[Guid("E8AF8153-78A9-466c-ACFC-2C1597D289F3")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.ChangeGeneralPurposeValveCommand")]
	[ComVisible(true)]
    public class ChangeGeneralPurposeValveCommand : ChangeNodeCommand
    {
        /// <summary>
        /// ChangeGeneralPurposeValveCommand
        /// </summary>
        public ChangeGeneralPurposeValveCommand()
            : base( (int)ElementTypes.Devices.GeneralPurposeValve , "GeneralPurposeValve" )
        {
        }
    }
}
