using System;
using System.Runtime.InteropServices;

using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{

    /// <summary>
    /// ChangeCustomerCommand.
    /// </summary>
	[Guid("CA70E052-1BDE-4BDC-B42D-3687E08546FD")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.ChangeCustomerCommand")]
	[ComVisible(true)]
	public class ChangeCustomerCommand : ChangeNodeCommand
    {
        /// <summary>
        /// ChangeCustomerCommand
        /// </summary>
		public ChangeCustomerCommand()
			: base( (int)ElementTypes.ModelObjects.CustomerNode, "Customer" )
        {
        }
    }
}
