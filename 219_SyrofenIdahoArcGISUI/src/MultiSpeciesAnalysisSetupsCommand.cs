/*
 * Defines a COM-registered ArcGIS command that, on click, passes the
 * MultiSpeciesWaterQualitySimulationCollection descriptor cast to int to the inherited
 * ExecuteCommand; ComponentsMenu lists it at position 11.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.Domain.WaterGEMS.Modeling;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// The ProgId matches the ID at position 11 in ComponentsMenu; changing one requires changing
    /// the other.
    /// </summary>
    [Guid("371B7102-CC5E-432E-9525-FA1C9BEDFCFA")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.MultiSpeciesAnalysisSetupsCommand")]
    [ComVisible(true)]
    public class MultiSpeciesAnalysisSetupsCommand : ParentCommandBase
    {
        #region Constructors

        public MultiSpeciesAnalysisSetupsCommand()
        {
            SetBitmap("multispecies");
            SetCaptionKey("ComponentsMSXSetup");

            RequiresProject = true;
        }

        #endregion

        #region Overridden Methods

		public override void OnClick()
        {
            ExecuteCommand((int)DomainModelCollectionDescriptor.MultiSpeciesWaterQualitySimulationCollection);
        }

        #endregion
    }
}
