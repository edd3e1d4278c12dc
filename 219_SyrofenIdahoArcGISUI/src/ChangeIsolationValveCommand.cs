using System;
using System.Runtime.InteropServices;

using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{

    /// <summary>
    /// ChangeIsolationValveCommand.
    /// </summary>
	[Guid("C7CFCA6E-0225-4347-A730-BD11E58589E9")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.ChangeIsolationValveCommand")]
	[ComVisible(true)]
	public class ChangeIsolationValveCommand : ChangeNodeCommand
    {
        /// <summary>
        /// ChangeIsolationValveCommand
        /// </summary>
		public ChangeIsolationValveCommand()
			: base( (int)ElementTypes.Devices.IsolationValve, "IsolationValve" )
        {
        }
    }
}
