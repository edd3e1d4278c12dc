/*
 * Defines a COM-registered ArcGIS command that, on click, passes the ValveHeadlossCurveCollection
 * descriptor cast to int to the inherited ExecuteCommand; ComponentsMenu lists it at position 9.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;

namespace Syrofen.Idaho.ArcGIS.UI
{
    [Guid("58F416A3-035A-4739-A985-4A09B136E7C6")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.GPVHeadlossCommand")]
    [ComVisible(true)]
    public class GPVHeadlossCommand : ParentCommandBase
    {
        #region Constructors

        public GPVHeadlossCommand()
        {
            // Same bitmap name as AirFlowCurvesCommand; only the caption keys tell the two entries
            // apart.
            SetBitmap("gpvcurve");
            SetCaptionKey("AnalysisGpvHeadlossCurves");

            RequiresProject = true;
        }

        #endregion

        #region Overridden Methods

		public override void OnClick()
        {
            ExecuteCommand((int)Syrofen.Domain.WaterGEMS.Modeling.DomainModelCollectionDescriptor.ValveHeadlossCurveCollection);
        }

        #endregion
    }
}
