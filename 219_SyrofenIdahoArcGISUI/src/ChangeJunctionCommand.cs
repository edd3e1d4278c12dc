using System;
using System.Runtime.InteropServices;

using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{

    /// <summary>
    /// ChangeJunctionCommand.
    /// </summary>
	[Guid("E456B80F-ECEF-4770-B4D3-55AC264B71F1")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.ChangeJunctionCommand")]
	[ComVisible(true)]
	public class ChangeJunctionCommand : ChangeNodeCommand
    {
        /// <summary>
        /// ChangeJunctionCommand
        /// </summary>
        public ChangeJunctionCommand()
            : base( (int)ElementTypes.ModelObjects.DemandNode, "Junction" )
        {
        }
    }
}
