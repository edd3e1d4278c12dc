using System;
using System.Runtime.InteropServices;

using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.ArcGIS.UI;

namespace Syrofen.Idaho.ArcGIS.UI
{

	/// <summary>
	/// Summary description for DoneLinkCommand.
	/// </summary>
	[Guid("F0C7460B-F12F-491a-860E-966E765626E3")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.DoneLinkCommand")]
	[ComVisible(true)]
    public class DoneLinkCommand : ParentCommandBase
    {
		#region Construction

		// --------------------------------------------------------------------
		/// <summary>
		/// Default constructor
		/// </summary>
		public DoneLinkCommand()
		{
			// This caption is a literal and does not come from TextManager.
			SetCaption( "Finish Sketch" );
		}
		#endregion
		#region Properties
		public override bool Public
		{
			get
			{
				// it is only accessible from invisably toolbar
				return false;
			}
		}
		public override bool Enabled
		{
			get
			{
				// Finishing is disabled while bending, so a link cannot be ended in bend mode.
				return !LinkToolBase.Bending;
			}
		}
		#endregion
		#region Methods
		// -----------------------------------------------------------
		public override void OnClick()
		{
			// End new link command
			LinkToolBase.EndLink();
		} 
		#endregion
	}
}
