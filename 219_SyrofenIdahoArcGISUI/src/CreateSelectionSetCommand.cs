using System;
using System.Runtime.InteropServices;

namespace Syrofen.Idaho.ArcGIS.UI
{

    /// <summary>
    /// Summary description for CreateSelectionSetCommand.
    /// </summary>
	[Guid("C788F47B-951C-4e08-8619-582A68E6FBCE")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.CreateSelectionSetCommand")]
	[ComVisible(true)]
    public class CreateSelectionSetCommand : Syrofen.ArcGIS.UI.CreateSelSetBase
    {
        /// <summary>
        /// CreateSelectionSetCommand
        /// </summary>
        public CreateSelectionSetCommand()
			:base()
        {
        }
    }
}
