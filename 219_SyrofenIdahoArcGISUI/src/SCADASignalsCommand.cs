/*
 * Defines a COM-registered ArcGIS command that, on click, passes the ScadaAlertCollection
 * descriptor cast to int to the inherited ExecuteCommand; ComponentsMenu lists it at position 2.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// The ProgId must equal the ID string ComponentsMenu uses at position 2.
    /// </summary>
    [Guid("97FFB4B5-C873-4D14-B550-C3A009FA3372")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.SCADASignalsCommand")]
    [ComVisible(true)]
    public class SCADASignalsCommand : ParentCommandBase
    {
        #region Constructors

        public SCADASignalsCommand()
        {
            SetBitmap("scadasignal");
            SetCaptionKey("ComponentsSCADASignal");

            RequiresProject = true;
        }

        #endregion

        #region Overridden Methods

		public override void OnClick()
        {
            ExecuteCommand((int)Syrofen.Domain.WaterGEMS.Modeling.DomainModelCollectionDescriptor.ScadaAlertCollection);
        }

        #endregion
    }
}
