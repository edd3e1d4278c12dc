/*
 * A menu command that opens the fire flow results table. It runs the base click handling and then
 * calls the base ExecuteCommand with the results table menu id.
 */
using System;
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;
using WaterResources = Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
		[ComVisible(true)]
		[ProgId("Syrofen.Idaho.ArcGIS.UI.FireFlowResultsTableCommand")]
		[Guid("2F5DFF5B-D57D-4144-A11C-AF7F24627026")]
	public class FireFlowResultsTableCommand : ParentCommandBase
	{
		#region Constructors (1) 

		public FireFlowResultsTableCommand() : base()
		{
			SetBitmap(resources.Bitmaps.FLEXTABLE);
			SetCaptionKey(UIText.PRODUCT_WATERGEMS_ANALYSIS_FIRE_FLOW_RESULTS_TABLE);
			RequiresProject = true;
		}

		#endregion Constructors 

		#region Public methods (1) 

		public override void OnClick()
		{
			// Base click handling runs first, unlike the other ExecuteCommand-based commands here,
			// which call ExecuteCommand directly.
			base.OnClick();

			// The return value of ExecuteCommand is ignored.
			base.ExecuteCommand((int)ElementMenuItemGUIDs.ANALYSIS_FFRESULTSTABLE);

		}

		#endregion Public methods 
	}
}
