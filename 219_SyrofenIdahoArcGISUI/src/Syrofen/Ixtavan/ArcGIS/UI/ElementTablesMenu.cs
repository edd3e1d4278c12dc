/*
 * Builds the 33-entry element tables submenu. The constructor passes a localized title and the
 * item count to InitializeFields, and ArcGIS then calls GetItemInfo for each position from 0 to
 * 32, reading back the ProgId to show there and whether that item starts a new group. Each ID
 * string must equal the ProgId attribute on the matching command class, so renaming a class or its
 * ProgId without changing the string here breaks that entry. The order on screen follows the case
 * numbers, not the order of the files.
 */
namespace Syrofen.Ixtavan.ArcGIS.UI
{
   using System.Runtime.InteropServices;

   using ESRI.ArcGIS.SystemUI;

   using Syrofen.ArcGIS.UI;
   using Syrofen.Support.Support;

   /// <summary>
   /// Summary description for ElementTablesMenu.
   /// </summary>
   [Guid("AF8D4F5B-33D9-4bed-8678-DEAC3DB9C0AC")]
   [ComVisible(true)]
   [ProgId("Syrofen.Ixtavan.ArcGIS.UI.ElementTablesMenu")]
   public class ElementTablesMenu : ParentMenuBase
   {
      #region Constructors

      public ElementTablesMenu()
      {
         // The count 33 must equal the number of cases in GetItemInfo. Adding an entry means
         // raising it and appending a case 33; removing one means renumbering the cases after it
         // so positions stay contiguous.
         base.InitializeFields(TextManager.Current["ElementTablesMenu"], 33);
      }

      #endregion

      #region Public Methods

      /// <summary>
      /// pos is zero-based, and itemDef is filled in place rather than returned.
      /// </summary>
      public override void GetItemInfo(int pos, IItemDef itemDef)
      {
         // A pos outside 0 to 32 matches no case, so itemDef keeps whatever values it already had.
         switch (pos)
         {
            // Group is false on the first entry, so the two report commands share the opening
            // group.
            case 0:
               itemDef.ID = "Syrofen.Ixtavan.ArcGIS.UI.ElementTablesFireFlowReportCommand";
               itemDef.Group = false;
               break;
            case 1:
               itemDef.ID = "Syrofen.Ixtavan.ArcGIS.UI.ElementTablesFlushingReportCommand";
               itemDef.Group = false;
               break;
            case 2:
               itemDef.ID = "Syrofen.Ixtavan.ArcGIS.UI.ElementTablesPipeCommand";
               // Setting Group to true makes this item begin a new group, so ArcGIS draws a
               // separator above the pipe entry, between the two reports and the pipe commands.
               // Twelve of the 33 entries set this flag.
               itemDef.Group = true;
               break;
            case 3:
               itemDef.ID = "Syrofen.Ixtavan.ArcGIS.UI.ElementTablesLateralCommand";
               itemDef.Group = false;
               break;
            case 4:
               itemDef.ID = "Syrofen.Ixtavan.ArcGIS.UI.ElementTablesJunctionCommand";
               // The junction begins a new group after the pipe and lateral pair.
               itemDef.Group = true;
               break;
            case 5:
               itemDef.ID = "Syrofen.Ixtavan.ArcGIS.UI.ElementTablesHydrantCommand";
               itemDef.Group = false;
               break;
            case 6:
               itemDef.ID = "Syrofen.Ixtavan.ArcGIS.UI.ElementTablesTankCommand";
               itemDef.Group = true;
               break;
            case 7:
               itemDef.ID = "Syrofen.Ixtavan.ArcGIS.UI.ElementTablesReservoirCommand";
               itemDef.Group = false;
               break;
            case 8:
               itemDef.ID = "Syrofen.Ixtavan.ArcGIS.UI.ElementTablesCustomerNodeCommand";
               // Positions 8, 9 and 10 each set Group, so each of these three items sits alone
               // between separators.
               itemDef.Group = true;
               break;
            case 9:
               itemDef.ID = "Syrofen.Ixtavan.ArcGIS.UI.ElementTablesTapCommand";
               itemDef.Group = true;
               break;
            case 10:
               itemDef.ID = "Syrofen.Ixtavan.ArcGIS.UI.ElementTablesSCADAElementCommand";
               itemDef.Group = true;
               break;
            case 11:
               itemDef.ID = "Syrofen.Ixtavan.ArcGIS.UI.ElementTablesPumpCommand";
               // The pump starts a group that also holds the entries at positions 12 and 13.
               itemDef.Group = true;
               break;
            case 12:
               itemDef.ID = "Syrofen.Ixtavan.ArcGIS.UI.ElementTablesPumpBatteryCommand";
               itemDef.Group = false;
               break;
            case 13:
               itemDef.ID = "Syrofen.Ixtavan.ArcGIS.UI.ElementTablesPumpStationCommand";
               itemDef.Group = false;
               break;
            case 14:
               itemDef.ID = "Syrofen.Ixtavan.ArcGIS.UI.ElementTablesTurbineCommand";
               itemDef.Group = true;
               break;
            case 15:
               itemDef.ID = "Syrofen.Ixtavan.ArcGIS.UI.ElementTablesPressureReducingValveCommand";
               // This entry opens the valve group that runs through position 20; the entry at 21
               // starts another group.
               itemDef.Group = true;
               break;
            case 16:
               itemDef.ID = "Syrofen.Ixtavan.ArcGIS.UI.ElementTablesPressureSustainingValveCommand";
               itemDef.Group = false;
               break;
            case 17:
               itemDef.ID = "Syrofen.Ixtavan.ArcGIS.UI.ElementTablesPressureBreakerValveCommand";
               itemDef.Group = false;
               break;
            case 18:
               itemDef.ID = "Syrofen.Ixtavan.ArcGIS.UI.ElementTablesFlowControlValveCommand";
               itemDef.Group = false;
               break;
            case 19:
               itemDef.ID = "Syrofen.Ixtavan.ArcGIS.UI.ElementTablesThrottleControlValveCommand";
               itemDef.Group = false;
               break;
            case 20:
               itemDef.ID = "Syrofen.Ixtavan.ArcGIS.UI.ElementTablesGeneralPurposeValveCommand";
               itemDef.Group = false;
               break;
            case 21:
               itemDef.ID = "Syrofen.Ixtavan.ArcGIS.UI.ElementTablesIsolationValveCommand";
               itemDef.Group = true;
               break;
            case 22:
               itemDef.ID = "Syrofen.Ixtavan.ArcGIS.UI.ElementTablesSpotElevationCommand";
               itemDef.Group = true;
               break;
            case 23:
               itemDef.ID = "Syrofen.Ixtavan.ArcGIS.UI.ElementTablesPeriodicHeadFlowCommand";
               // Position 23 is the last entry to set Group, so positions 24 to 32 form one group
               // below it.
               itemDef.Group = true;
               break;
            case 24:
               itemDef.ID = "Syrofen.Ixtavan.ArcGIS.UI.ElementTablesAirValveCommand";
               itemDef.Group = false;
               break;
            case 25:
               itemDef.ID = "Syrofen.Ixtavan.ArcGIS.UI.ElementTablesHydropneumaticTankCommand";
               itemDef.Group = false;
               break;
            case 26:
               itemDef.ID = "Syrofen.Ixtavan.ArcGIS.UI.ElementTablesSurgeValveCommand";
               itemDef.Group = false;
               break;
            case 27:
               itemDef.ID = "Syrofen.Ixtavan.ArcGIS.UI.ElementTablesCheckValveCommand";
               itemDef.Group = false;
               break;
            case 28:
               itemDef.ID = "Syrofen.Ixtavan.ArcGIS.UI.ElementTablesRuptureDiskCommand";
               itemDef.Group = false;
               break;
            case 29:
               itemDef.ID = "Syrofen.Ixtavan.ArcGIS.UI.ElementTablesDischargeToAtmosphereCommand";
               itemDef.Group = false;
               break;
            case 30:
               itemDef.ID = "Syrofen.Ixtavan.ArcGIS.UI.ElementTablesOrificeBetweenPipesCommand";
               itemDef.Group = false;
               break;
            case 31:
               itemDef.ID = "Syrofen.Ixtavan.ArcGIS.UI.ElementTablesValveWithLinearAreaChangeCommand";
               itemDef.Group = false;
               break;
            // The highest case, 32, is the count passed to InitializeFields minus one.
            case 32:
               itemDef.ID = "Syrofen.Ixtavan.ArcGIS.UI.ElementTablesSurgeTankCommand";
               itemDef.Group = false;
               break;
         }
      }
      #endregion
   }
}
