/*
 * Defines a COM-registered ArcGIS command whose click handler hands the PDDCurveCollection
 * descriptor, cast to int, to the inherited ExecuteCommand; it sits at position 5 of
 * ComponentsMenu.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;

namespace Syrofen.Idaho.ArcGIS.UI
{
    [Guid("6AE083D3-1F17-4048-BECA-1FE0ACB887BA")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.PressureDependentDemandCommand")]
    [ComVisible(true)]
    public class PressureDependentDemandCommand : ParentCommandBase
    {
        #region Constructors

        public PressureDependentDemandCommand()
        {
            // Bitmap and caption names are plain strings, so a mistyped name shows up only at run
            // time, not when compiling.
            SetBitmap("pddcurve");
            SetCaptionKey("AnalysisPDDCurves");

            RequiresProject = true;
        }

        #endregion

        #region Overridden Methods

		public override void OnClick()
        {
            ExecuteCommand((int)Syrofen.Domain.WaterGEMS.Modeling.DomainModelCollectionDescriptor.PDDCurveCollection);
        }

        #endregion
    }
}
