/*
 * Selects the orifice-between-pipes device type as the node for the link sketch tool; the state
 * handling and checked display come from ChangeNodeCommand.
 */
using System;
using System.Runtime.InteropServices;

using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{

    /// <summary>
    /// ChangeOrificeBetweenPipesCommand.
    /// </summary>
	[Guid("35CC316A-AB37-42d9-96D5-0E8445721EC1")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.ChangeOrificeBetweenPipesCommand")]
	[ComVisible(true)]
	public class ChangeOrificeBetweenPipesCommand : ChangeNodeCommand
    {
        public ChangeOrificeBetweenPipesCommand()
            : base( (int)ElementTypes.Devices.OrificePipes, "OrificeBetweenPipes" )
        {
        }
    }
}
