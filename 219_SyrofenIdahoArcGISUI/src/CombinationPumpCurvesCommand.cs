/*
 * A menu command that shows the combination pump curves docking window. It asks the shared docking
 * window manager for the window registered under the CombinationPumpCurve type.
 */
using System;
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;
using WaterResources= Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
		[ComVisible(true)]
		[ProgId("Syrofen.Idaho.ArcGIS.UI.CombinationPumpCurvesCommand")]
		[Guid("66AFC5FA-11D9-42df-B6F7-A0A638427FC8")]
	public class CombinationPumpCurvesCommand : ParentCommandBase
	{
		#region Constructors (1) 

		public CombinationPumpCurvesCommand() : base()
		{
			SetBitmap(resources.Bitmaps.COMBINATIONPUMPCURVES);
			SetCaptionKey(UIText.PRODUCT_WATERGEMS_ANALYSIS_COMBINATION_PUMP_CURVES);
		}

		#endregion Constructors 

		#region Public methods (1) 

		/// <summary>
		/// Unlike most commands in this set, OnClick goes straight to the docking manager without
		/// running base.OnClick first.
		/// </summary>
		public override void OnClick()
		{
			DockingWindowManager manager = DockingWindowManager.GetInstance();

			if (manager != null)
			{
				// If GetInstance returns null, the click does nothing.
				manager.ShowDockingWindow( FeatureTrackingGUIDs.AnalysisCombPumpCurves, DockingManagerType.CombinationPumpCurve);
			}
		}

		#endregion Public methods 
	}
}
