using System;
using System.Runtime.InteropServices;

using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{

    /// <summary>
    /// ChangeTapCommand.
    /// </summary>
	[Guid("2DAB5446-92E6-436C-9CEF-1CC25F05F62A")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.ChangeTapCommand")]
	[ComVisible(true)]
    	public class ChangeTapCommand : ChangeNodeCommand
    {
        /// <summary>
        /// ChangeTapCommand
        /// </summary>
        public ChangeTapCommand()
            : base( (int)ElementTypes.ModelObjects.DrawTap, "Tap" )
        {
        }
    }
}
