using System;
using System.Runtime.InteropServices;

using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{

    /// <summary>
    /// ChangeFlowControlValveCommand.
    /// </summary>
	[Guid("D5BAE77B-E15B-4bfb-9053-99FBE749E378")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.ChangeFlowControlValveCommand")]
	[ComVisible(true)]
	public class ChangeFlowControlValveCommand : ChangeNodeCommand
    {
        /// <summary>
        /// ChangeFlowControlValveCommand
        /// </summary>
		public ChangeFlowControlValveCommand()
			: base( ( (int)ElementTypes.Devices.FlowControlValve ), "FlowControlValve" )
        {
        }
    }
}
