/*
 * Defines a COM-registered ArcGIS command that, on click, passes the PumpCurveCollection
 * descriptor cast to int to the inherited ExecuteCommand; ComponentsMenu lists it at position 7.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// The ProgId must equal the ID string ComponentsMenu uses at position 7.
    /// </summary>
    [Guid("3E20A3E3-5A6F-465c-A70B-DBA712D75B34")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.PumpCurvesCommand")]
    [ComVisible(true)]
    public class PumpCurvesCommand : ParentCommandBase
    {
        #region Constructors

        public PumpCurvesCommand()
        {
            SetBitmap("pumpcurve");
            SetCaptionKey("AnalysisPumpCurveDefinitions");

            RequiresProject = true;
        }

        #endregion

        #region Overridden Methods

		public override void OnClick()
        {
            ExecuteCommand((int)Syrofen.Domain.WaterGEMS.Modeling.DomainModelCollectionDescriptor.PumpCurveCollection);
        }

        #endregion
    }
}
