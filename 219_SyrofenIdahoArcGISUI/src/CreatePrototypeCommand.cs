using System;
using System.Runtime.InteropServices;

namespace Syrofen.Idaho.ArcGIS.UI
{

    /// <summary>
    /// Summary description for CreatePrototypeCommand.
    /// </summary>
	[Guid("DA3D3D56-AA10-4b50-B307-70AD37EB1B76")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.CreatePrototypeCommand")]
	[ComVisible(true)]
	public class CreatePrototypeCommand : Syrofen.ArcGIS.UI.CreatePrototypeCommandBase
    {
        /// <summary>
        /// CreatePrototypeCommand
        /// </summary>
        public CreatePrototypeCommand()
           : base()
        {
        }
    }
}
