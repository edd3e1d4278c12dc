/*
 * A menu command that starts the energy costs tool through the base ExecuteCommand. It is flagged
 * as requiring a project.
 */
using System;
using System.Runtime.InteropServices;

using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;


namespace Syrofen.Idaho.ArcGIS.UI
{
		[ComVisible(true)]
		[ProgId("Syrofen.Idaho.ArcGIS.UI.EnergyCostsCommand")]
		[Guid("EB4213BC-D387-4523-AE39-F917116B342F")]
	public class EnergyCostsCommand : ParentCommandBase
	{
		#region Constructors (1) 

		public EnergyCostsCommand() : base()
		{
			SetBitmap(resources.Bitmaps.ENERGYCOSTS);
			SetCaptionKey(UIText.PRODUCT_WATERGEMS_ANALYSIS_ENERGY_COSTS);
            // RequiresProject is set once here and never changed by this class.
            RequiresProject = true;
		}

		#endregion Constructors 

		#region Public methods (1) 

		/// <summary>
		/// Summary description for EnergyCostsCommand.
		/// </summary>
		public override void OnClick()
		{
			// Only the menu id is passed, and the result is discarded.
			base.ExecuteCommand((int)ElementMenuItemGUIDs.ANALYSIS_ENERGYCOST);
		}

		#endregion Public methods 
	}
}
