/*
 * Selects the air valve device type as the node placed by the link sketch tool; ChangeNodeCommand
 * stores the type and supplies the checked and click behaviour.
 */
using System;
using System.Runtime.InteropServices;

using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{

    /// <summary>
    /// ChangeAirValveCommand.
    /// </summary>
	[Guid("98E7BF8B-EA02-4695-8C7D-8D6E9953FEFC")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.ChangeAirValveCommand")]
	[ComVisible(true)]
	public class ChangeAirValveCommand : ChangeNodeCommand
    {
        public ChangeAirValveCommand()
            : base( (int)ElementTypes.Devices.AirValve, "AirValve" )
        {
        }
    }
}
