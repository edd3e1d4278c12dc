/*
 * Defines a COM-registered ArcGIS command that, on click, passes the ValveCharacteristicCollection
 * descriptor cast to int to the inherited ExecuteCommand; ComponentsMenu lists it at position 12.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// The ProgId must equal the ID string ComponentsMenu uses at position 12, or that entry no
    /// longer points here.
    /// </summary>
    [Guid("CC4FF21E-2A75-4145-8F1A-8E936D2D7C46")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.ValveCharacteristicsCommand")]
    [ComVisible(true)]
    public class ValveCharacteristicsCommand : ParentCommandBase
    {
        #region Constructors

        public ValveCharacteristicsCommand()
        {
            SetBitmap("valvecharacteristics");
            SetCaptionKey("ComponentsValveCharacteristics");

            RequiresProject = true;
        }

        #endregion

        #region Overridden Methods

        public override void OnClick()
        {
            ExecuteCommand((int)Syrofen.Domain.WaterGEMS.Modeling.DomainModelCollectionDescriptor.ValveCharacteristicCollection);
        }

        #endregion
    }
}
