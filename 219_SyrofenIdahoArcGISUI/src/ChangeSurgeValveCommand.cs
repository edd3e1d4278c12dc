using System;
using System.Runtime.InteropServices;

using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{

    /// <summary>
    /// ChangeSurgeValveCommand.
    /// </summary>
	[Guid("CFDC8AF2-90AE-46e5-BB30-2FFDDFC6962A")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.ChangeSurgeValveCommand")]
	[ComVisible(true)]
    public class ChangeSurgeValveCommand : ChangeNodeCommand
    {
        /// <summary>
        /// ChangeSurgeValveCommand
        /// </summary>
        public ChangeSurgeValveCommand()
            : base( (int)ElementTypes.Devices.SurgeValve, "SurgeValve" )
        {
        }
    }
}
