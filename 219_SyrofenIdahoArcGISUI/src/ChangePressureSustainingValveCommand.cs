using System;
using System.Runtime.InteropServices;

using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{

    /// <summary>
    /// ChangePressureSustainingValveCommand.
    /// </summary>
	[Guid("A04AAC5D-6D5A-4d2d-BCB6-033851451E8A")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.ChangePressureSustainingValveCommand")]
	[ComVisible(true)]
	public class ChangePressureSustainingValveCommand : ChangeNodeCommand
    {
        /// <summary>
        /// ChangePressureSustainingValveCommand
        /// </summary>
        public ChangePressureSustainingValveCommand()
            : base( (int)ElementTypes.Devices.PressureSustainingValve, "PressureSustainingValve" )
        {
        }
    }
}
