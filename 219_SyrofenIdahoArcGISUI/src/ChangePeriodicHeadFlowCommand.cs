/*
 * Selects the periodic head-flow model object type as the node placed by the link sketch tool,
 * using ChangeNodeCommand for state and checked display.
 */
using System;
using System.Runtime.InteropServices;

using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{

    /// <summary>
    /// ChangePeriodicHeadFlowCommand.
    /// </summary>
	[Guid("564EB985-2076-4ed5-AD01-9FEEEAEE8E95")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.ChangePeriodicHeadFlowCommand")]
	[ComVisible(true)]
	public class ChangePeriodicHeadFlowCommand : ChangeNodeCommand
    {
		public ChangePeriodicHeadFlowCommand()
			: base( (int)ElementTypes.ModelObjects.PeriodicHeadFlow, "PeriodicHeadFlow" )
        {
        }
    }
}
