using System;
using System.Runtime.InteropServices;

using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.ArcGIS.UI;

namespace Syrofen.Idaho.ArcGIS.UI
{

	/// <summary>
	/// Summary description for ChangePipeCommand.
	/// </summary>
	[Guid("A19A68D1-4F99-4df5-931D-10E490A33FF4")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.ChangePipeCommand")]
	[ComVisible(true)]
	public class ChangePipeCommand : ChangeLinkCommand
    {
        /// <summary>
        /// ChangePipeCommand
        /// </summary>
        public ChangePipeCommand()
            : base( (int)ElementTypes.ModelObjects.PipeType, (int)ElementTypes.ModelObjects.DemandNode, "Pipe" )
        {
        }
    }
}
