/*
 * A menu command that starts the pressure zone manager tool through the base ExecuteCommand, using
 * its analysis menu id. It is flagged as requiring a project.
 */
using System;
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;
using WaterResources = Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
		[ComVisible(true)]
		[ProgId("Syrofen.Idaho.ArcGIS.UI.PressureZoneManagerCommand")]
		[Guid("C479298F-B2E8-4cd7-B77A-B2EF84C4FDE2")]
	public class PressureZoneManagerCommand : ParentCommandBase
	{
		#region Constructors (1) 

		public PressureZoneManagerCommand() : base()
		{
			SetBitmap(resources.Bitmaps.PRESSUREZONEBUILDER);
			SetCaptionKey(UIText.PRODUCT_WATERGEMS_ANALYSIS_PRESSURE_ZONE_MANAGER);
			// RequiresProject is set once here and never changed by this class.
			RequiresProject = true;
		}

		#endregion Constructors 

		#region Public methods (1) 

		/// <summary>
		/// Summary description for PressureZoneManagerCommand.
		/// </summary>
		public override void OnClick()
		{
			// No base.OnClick call comes first, and the return value of ExecuteCommand is not
			// used.
			base.ExecuteCommand((int)ElementMenuItemGUIDs.ANALYSIS_PRESSUREZONEMANAGER);

		}

		#endregion Public methods 
	}
}
