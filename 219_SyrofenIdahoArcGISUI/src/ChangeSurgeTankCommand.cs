using System;
using System.Runtime.InteropServices;

using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{

	/// <summary>
	/// Summary description for ChangeSurgeTankCommand.
	/// </summary>
	[Guid("DE07CD16-1ADF-42f1-B3E5-D3AC809617C1")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.ChangeSurgeTankCommand")]
	[ComVisible(true)]
	public class ChangeSurgeTankCommand : ChangeNodeCommand
    {
        /// <summary>
        /// ChangeSurgeTankCommand
        /// </summary>
        public ChangeSurgeTankCommand()
            : base( (int)ElementTypes.Devices.SurgeTank, "SurgeTank" )
        {
        }
    }
}
