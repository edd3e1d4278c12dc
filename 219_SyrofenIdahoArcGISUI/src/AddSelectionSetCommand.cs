/*
 * A COM-visible ArcMap command whose behaviour comes entirely from AddSelSetBase; the class adds
 * only its own COM identity and a parameterless constructor that passes straight to the base.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using ESRI.ArcGIS.ArcMapUI;
using Syrofen.Support.User;
using Syrofen.Support.Support;

using Syrofen.Framework.Application;

using Syrofen.ArcGIS.UI;
using Syrofen.ArcGIS;

namespace Syrofen.Idaho.ArcGIS.UI
{
    [Guid("B55C9546-538E-4d49-9C14-5568F753E849")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.AddSelectionSetCommand")]
    [ComVisible(true)]
    public class AddSelectionSetCommand : AddSelSetBase
	{
        #region Constructors

        public AddSelectionSetCommand() : base() { }

        #endregion //Constructors
	}
}
