/*
 * A menu command that runs the calculation summary tool through the base ExecuteCommand. It passes
 * the parent form surrogate as the owner window.
 */
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;
using System;
using System.Runtime.InteropServices;

using System.Windows.Forms;

namespace Syrofen.Idaho.ArcGIS.UI
{
		[ComVisible(true)]
		[ProgId("Syrofen.Idaho.ArcGIS.UI.CalculationSummaryCommand")]
		[Guid("030476C8-183C-4457-B594-C453D08A47B0")]
  public class CalculationSummaryCommand : ParentCommandBase
  {
	#region Constructors

		public CalculationSummaryCommand() : base()
		{
			SetBitmap(resources.Bitmaps.DETAILEDSUMMARY);
			SetCaptionKey(UIText.PRODUCT_WATERGEMS_CALCULATIONSUMMARY);
         // The feature tracking id is registered at construction, rather than passed when the
         // window opens as the docking-window commands do.
         SetFeatureTrackingGuid(FeatureTrackingGUIDs.AnalysisCalculationSummary);
         RequiresProject = true;
		}
	#endregion

		#region Public methods (1)
        public override void OnClick()
        {
           base.OnClick();

           IApplicationManager appManager = ApplicationManagerBase.GetInstance();
           // ParentFormSurrogate is used directly as an IWin32Window, so whatever the tool shows
           // is owned by it.
           IWin32Window window = appManager.ParentFormSurrogate;
           
           // The result of ExecuteCommand is ignored here.
           base.ExecuteCommand((int)ElementMenuItemGUIDs.ANALYSIS_CALCULATIONSUMMARY, window);
        }

		#endregion Public methods
  }
}
