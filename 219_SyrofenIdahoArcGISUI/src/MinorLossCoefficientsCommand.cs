/*
 * Defines a COM-registered ArcGIS command that, on click, passes the
 * MinorLossCoefficientCollection descriptor cast to int to the inherited ExecuteCommand;
 * ComponentsMenu lists it at position 8.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;

namespace Syrofen.Idaho.ArcGIS.UI
{
    [Guid("740BFA79-3ECA-43e4-A3F8-F0407D5A5694")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.MinorLossCoefficientsCommand")]
    [ComVisible(true)]
    public class MinorLossCoefficientsCommand : ParentCommandBase
    {
        #region Constructors

        public MinorLossCoefficientsCommand()
        {
            SetBitmap("minorloss");
            SetCaptionKey("ComponentsMinorLoss");

            RequiresProject = true;
        }

        #endregion

        #region Overridden Methods

		public override void OnClick()
        {
            // This descriptor enum lives in Support.Support.ObjectModel, not the modeling
            // namespace most siblings use; of these commands only TimeSeriesCommand shares it.
            ExecuteCommand((int)Syrofen.Support.Support.ObjectModel.DomainModelCollectionDescriptor.MinorLossCoefficientCollection);
        }

        #endregion
    }
}
