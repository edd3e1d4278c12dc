/*
 * A menu command that starts the energy aggregation tool through the base ExecuteCommand. It is
 * flagged as requiring a project.
 */
using System;
using System.Runtime.InteropServices;

using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;


namespace Syrofen.Idaho.ArcGIS.UI
{
		[ComVisible(true)]
		[ProgId("Syrofen.Idaho.ArcGIS.UI.EnergyAggregationCommand")]
		[Guid("A5787B37-C80F-4192-A3FD-78FF40FDB40E")]
	public class EnergyAggregationCommand : ParentCommandBase
	{
		#region Constructors (1) 

		/// <summary>
		/// No explicit : base() appears here, but C# still calls the base parameterless constructor
		/// before this body runs, so SetBitmap finds the base ready.
		/// </summary>
		public EnergyAggregationCommand() 
		{
			SetBitmap(resources.Bitmaps.ENERGYAGGREGATION);
			SetCaptionKey(UIText.PRODUCT_WATERGEMS_ANALYSIS_ENERGY_AGGREGATION);
            RequiresProject = true;
		}

		#endregion Constructors 

		#region Public methods (1) 

		/// <summary>
		/// Summary description for EnergyAggregationCommand.
		/// </summary>
		public override void OnClick()
		{
			// The enum id is cast to int, and the tool's return value is not used.
			base.ExecuteCommand((int)ElementMenuItemGUIDs.ANALYSIS_ENERGYAGGREGATION);
		}

		#endregion Public methods 
	}
}
