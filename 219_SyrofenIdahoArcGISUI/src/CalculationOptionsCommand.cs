/*
 * A menu command that shows the calculation options docking window. After the base click handling,
 * it asks the shared docking window manager for it.
 */
using System;
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;
using WaterResources= Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
		[ComVisible(true)]
		[ProgId("Syrofen.Idaho.ArcGIS.UI.CalculationOptionsCommand")]
		[Guid("805CF6D7-3A03-4583-9511-88BB7762D8B8")]
	public class CalculationOptionsCommand : ParentCommandBase
	{
		#region Constructors (1) 

		public CalculationOptionsCommand() : base()
		{
			SetBitmap(resources.Bitmaps.CALCULATIONOPTIONS);
			SetCaptionKey(UIText.PRODUCT_WATERGEMS_ANALYSIS_CALCULATION_OPTIONS);
		}

		#endregion Constructors 

		#region Public methods (1) 

		public override void OnClick()
		{
			base.OnClick();

			// This command does not set RequiresProject, unlike Compute or Validate.
			DockingWindowManager manager = DockingWindowManager.GetInstance();

			if (manager != null)
			{
				// The window is identified by its feature tracking id and the CalculationOptions
				// docking type. If the manager is null, nothing opens.
				manager.ShowDockingWindow( FeatureTrackingGUIDs.AnalysisCalculationOptions, DockingManagerType.CalculationOptions);
			}
		}

		#endregion Public methods 
	}
}
