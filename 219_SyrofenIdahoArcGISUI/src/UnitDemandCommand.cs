/*
 * Defines a COM-registered ArcGIS command that, on click, passes the UnitHydrographCollection
 * descriptor cast to int to the inherited ExecuteCommand; ComponentsMenu lists it at position 6.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// The ProgId must equal the ID string ComponentsMenu uses at position 6.
    /// </summary>
    [Guid("E749EFC3-763A-4b72-9156-52602AF437BF")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.UnitDemandCommand")]
    [ComVisible(true)]
    public class UnitDemandCommand : ParentCommandBase
    {
        #region Constructors

        public UnitDemandCommand()
        {
            SetBitmap("unitdemand");
            SetCaptionKey("AnalysisUnitDemands");

            RequiresProject = true;
        }

        #endregion

        #region Overridden Methods

        public override void OnClick()
        {
            ExecuteCommand((int)Syrofen.Domain.WaterGEMS.Modeling.DomainModelCollectionDescriptor.UnitHydrographCollection);
        }

        #endregion
    }
}
