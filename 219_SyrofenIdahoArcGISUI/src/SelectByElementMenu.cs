/*
 * Builds the ArcGIS select-by-element menu. The constructor reads the menu caption from
 * TextManager and passes it with the popup item count to the base class. ArcGIS then calls
 * GetItemInfo for each position, and it fills the item definition with the full type name of the
 * command class for that element and with whether the item opens a new group. The menu runs no
 * selection itself; each named command does that in its own OnClick. The switch handles 31
 * positions, 11 of which start a group.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.Support.Support;
using ESRI.ArcGIS.SystemUI;


namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// Like the commands it lists, the menu is registered with COM so ArcGIS can create it by Guid
    /// or ProgId.
    /// </summary>
    [ComVisible(true),
    Guid("7DC7963A-BDCE-461b-B140-D2230B492A01"),
    ProgId("Syrofen.Idaho.ArcGIS.UI.SelectByElementMenu")]
    public class SelectByElementMenu:ParentMenuBase
    {
        #region Constructor

        public SelectByElementMenu()
            : base()
        {
            //set mle values 
            string caption = TextManager.Current["SelectByElementMenu"];
            // The second argument is the popup item count from
            // ElementMenuPopupCount.SelectByElement; it has to agree with the positions handled in
            // GetItemInfo, or entries are either missing or left unfilled.
            this.InitializeFields(caption, (int)ElementMenuPopupCount.SelectByElement, string.Empty);           
        }

        #endregion Constructor

        #region Override Methods

        /// <summary>
        /// Each ID is a command's Type.FullName, and every command listed in this set declares a
        /// ProgId equal to that name, so ArcGIS resolves the entry to that COM class. Setting Group
        /// to true makes the item start a new group on the menu.
        /// </summary>
        public override void GetItemInfo(int pos, IItemDef itemDef)
        {           
            // The int is cast to ElementMenuItemPosition with no range check; a value with no
            // matching case falls through the switch and leaves itemDef as it was passed in.
            switch ((ElementMenuItemPosition)pos)
            {
                // Group is read per position, so a separator comes before an item whose Group is
                // true wherever its position falls in the menu; the order of cases in this switch
                // does not matter.
                case ElementMenuItemPosition.Pipe:
                   itemDef.ID = typeof(SelectByElementPipeCommand).FullName;
                   itemDef.Group = false;
                   break;
                case ElementMenuItemPosition.Lateral:
                   itemDef.ID = typeof(SelectByElementLateralCommand).FullName;
                   itemDef.Group = false;
                   break;
                // The PressureJunction position maps to SelectByElementJunctionCommand, which
                // sends ElementMenuItemType.Junction. Position names and item type names belong to
                // separate enums and need not match.
                case ElementMenuItemPosition.PressureJunction:
                   itemDef.ID = typeof(SelectByElementJunctionCommand).FullName;
                   itemDef.Group = true;
                   break;
                case ElementMenuItemPosition.Hydrant:
                   itemDef.ID = typeof(SelectByElementHydrantCommand).FullName;
                   itemDef.Group = false;
                   break;
                case ElementMenuItemPosition.Tank:
                   itemDef.ID = typeof(SelectByElementTankCommand).FullName;
                   itemDef.Group = true;
                   break;
                case ElementMenuItemPosition.Reservoir:
                   itemDef.ID = typeof(SelectByElementReservoirCommand).FullName;
                   itemDef.Group = false;
                   break;
                case ElementMenuItemPosition.CustomerNode:
                   itemDef.ID = typeof(SelectByElementCustomerNodeCommand).FullName;
                   itemDef.Group = true;
                   break;
                case ElementMenuItemPosition.Tap:
                   itemDef.ID = typeof(SelectByElementTapCommand).FullName;
                   itemDef.Group = true;
                   break;
                case ElementMenuItemPosition.SCADAElement:
                   itemDef.ID = typeof(SelectByElementSCADAElementCommand).FullName;
                   itemDef.Group = true;
                   break;
                // The VSP position opens SelectByElementPumpCommand, whose click sends
                // ElementMenuItemType.Pump.
                case ElementMenuItemPosition.VSP:
                   itemDef.ID = typeof(SelectByElementPumpCommand).FullName;
                   itemDef.Group = true;
                   break;
                // VSPBattery maps to SelectByElementPumpBatteryCommand, which sends
                // ElementMenuItemType.VSPBattery.
                case ElementMenuItemPosition.VSPBattery:
                   itemDef.ID = typeof(SelectByElementPumpBatteryCommand).FullName;
                   itemDef.Group = false;
                   break;
                // The PumpStation position maps to the command that sends
                // ElementMenuItemType.IdahoPumpStation.
                case ElementMenuItemPosition.PumpStation:
                   itemDef.ID = typeof(SelectByElementPumpStationCommand).FullName;
                   itemDef.Group = false;
                   break;
                case ElementMenuItemPosition.Turbine:
                   itemDef.ID = typeof(SelectByElementTurbineCommand).FullName;
                   itemDef.Group = true;
                   break;
                case ElementMenuItemPosition.PRV:
                   itemDef.ID = typeof(SelectByElementPressureReducingValveCommand).FullName;
                   itemDef.Group = true;
                   break;
                case ElementMenuItemPosition.PSV:
                   itemDef.ID = typeof(SelectByElementPressureSustainingValveCommand).FullName;
                   itemDef.Group = false;
                   break;
                case ElementMenuItemPosition.PBV:
                   itemDef.ID = typeof(SelectByElementPressureBreakerValveCommand).FullName;
                   itemDef.Group = false;
                   break;
                case ElementMenuItemPosition.FCV:
                   itemDef.ID = typeof(SelectByElementFlowControlValveCommand).FullName;
                   itemDef.Group = false;
                   break;
                case ElementMenuItemPosition.TCV:
                   itemDef.ID = typeof(SelectByElementThrottleControlValveCommand).FullName;
                   itemDef.Group = false;
                   break;
                case ElementMenuItemPosition.GPV:
                   itemDef.ID = typeof(SelectByElementGeneralPurposeValveCommand).FullName;
                   itemDef.Group = false;
                   break;
                // The isolation valve entry starts a new group, and SpotElevation and
                // PeriodicHeadFlow after it each start a group as well.
                case ElementMenuItemPosition.IsolationValve:
                   itemDef.ID = typeof(SelectByElementIsolationValveCommand).FullName;
                   itemDef.Group = true;
                   break;
                case ElementMenuItemPosition.SpotElevation:
                   itemDef.ID = typeof(SelectByElementSpotElevationCommand).FullName;
                   itemDef.Group = true;
                   break;
                case ElementMenuItemPosition.PeriodicHeadFlow:
                   itemDef.ID = typeof(SelectByElementPeriodicHeadFlowCommand).FullName;
                   itemDef.Group = true;
                   break;
                case ElementMenuItemPosition.AirValve:
                   itemDef.ID = typeof(SelectByElementAirValveCommand).FullName;
                   itemDef.Group = false;
                   break;
                // HydropneumaticTank maps to the command that sends
                // ElementMenuItemType.HydropneumaticTankID.
                case ElementMenuItemPosition.HydropneumaticTank:
                   itemDef.ID = typeof(SelectByElementHydropneumaticTankCommand).FullName;
                   itemDef.Group = false;
                   break;
                case ElementMenuItemPosition.SurgeValve:
                   itemDef.ID = typeof(SelectByElementSurgeValveCommand).FullName;
                   itemDef.Group = false;
                   break;
                case ElementMenuItemPosition.CheckValve:
                   itemDef.ID = typeof(SelectByElementCheckValveCommand).FullName;
                   itemDef.Group = false;
                   break;
                case ElementMenuItemPosition.RuptureDisk:
                   itemDef.ID = typeof(SelectByElementRuptureDiskCommand).FullName;
                   itemDef.Group = false;
                   break;
                case ElementMenuItemPosition.DischargeToAtmosphere:
                   itemDef.ID = typeof(SelectByElementDischargeToAtmosphereCommand).FullName;
                   itemDef.Group = false;
                   break;
                case ElementMenuItemPosition.OrificeBetweenPipes:
                   itemDef.ID = typeof(SelectByElementOrificeBetweenPipesCommand).FullName;
                   itemDef.Group = false;
                   break;
                case ElementMenuItemPosition.ValveWithLinearAreaChange:
                   itemDef.ID = typeof(SelectByElementValveWithLinearAreaChangeCommand).FullName;
                   itemDef.Group = false;
                   break;
                // SurgeTank is the last handled position; adding an element needs a new case here
                // and a matching change to the popup count.
                case ElementMenuItemPosition.SurgeTank:
                   itemDef.ID = typeof(SelectByElementSurgeTankCommand).FullName;
                   itemDef.Group = false;
                   break;
            }
        }
        #endregion Override Methods
    }
}
