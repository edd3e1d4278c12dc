using System;
using System.Runtime.InteropServices;

using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{

    /// <summary>
    /// ChangeReservoirCommand.
    /// </summary>
	[Guid("A72BC2C7-6936-4cc6-8B03-E4C89114CC41")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.ChangeReservoirCommand")]
	[ComVisible(true)]
    public class ChangeReservoirCommand : ChangeNodeCommand
    {
        /// <summary>
        /// ChangeReservoirCommand
        /// </summary>
        public ChangeReservoirCommand()
            : base( (int)ElementTypes.ModelObjects.PressureReservoir, "Reservoir" )
        {
        }
    }
}
