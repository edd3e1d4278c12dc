/*
 * Defines a COM-registered ArcGIS command whose click handler casts the
 * GeneralPerformanceCurveCollection descriptor to int and hands it to the inherited
 * ExecuteCommand; ComponentsMenu lists it at position 13.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;

namespace Syrofen.Idaho.ArcGIS.UI
{
    [Guid("5532F857-EE92-4d73-BD87-936C9B25EC5C")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.AirFlowCurvesCommand")]
    [ComVisible(true)]
    public class AirFlowCurvesCommand : ParentCommandBase
    {
        #region Constructors

        public AirFlowCurvesCommand()
        {
            // Shares the bitmap name "gpvcurve" with GPVHeadlossCommand, while the caption keys of
            // the two commands differ.
            SetBitmap("gpvcurve");
            SetCaptionKey("ComponentsAirFlowCurves");

            RequiresProject = true;
        }

        #endregion

        #region Overridden Methods

		public override void OnClick()
        {
            ExecuteCommand((int)Syrofen.Domain.WaterGEMS.Modeling.DomainModelCollectionDescriptor.GeneralPerformanceCurveCollection);
        }

        #endregion
    }
}
