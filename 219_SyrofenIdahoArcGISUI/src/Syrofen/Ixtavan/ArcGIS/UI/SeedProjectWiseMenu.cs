/*
 * Two-item submenu, nested under SeedFileMenu, that lists the ProjectWise new-from-seed and
 * save-to-seed commands by ProgId. Its title comes from TextManager under the projectWiseMenu key.
 */
namespace Syrofen.Ixtavan.ArcGIS.UI
{
   using System.Runtime.InteropServices;

   using ESRI.ArcGIS.SystemUI;

   using Syrofen.ArcGIS.UI;
   using Syrofen.Support.Support;

   /// <summary>
   /// Summary description for SeedProjectWiseMenu.
   /// </summary>
   [Guid("2700FA73-6613-4505-BC05-752A1772D576")]
   [ComVisible(true)]
   [ProgId("Syrofen.Ixtavan.ArcGIS.UI.SeedProjectWiseMenu")]
   public class SeedProjectWiseMenu : ParentMenuBase
   {
      #region Constructors

      public SeedProjectWiseMenu()
      {
         // The count 2 matches positions 0 and 1 below.
         base.InitializeFields(TextManager.Current["projectWiseMenu"], 2);
      }

      #endregion

      #region Public Methods

      public override void GetItemInfo(int pos, IItemDef itemDef)
      {
         switch (pos)
         {
            case 0:
               itemDef.ID = "Syrofen.Ixtavan.ArcGIS.UI.ProjectWiseNewFromSeedCommand";
               itemDef.Group = false;
               break;
            case 1:
               // This string must match the ProgId attribute on ProjectWiseSaveToSeedCommand
               // exactly.
               itemDef.ID = "Syrofen.Ixtavan.ArcGIS.UI.ProjectWiseSaveToSeedCommand";
               itemDef.Group = false;
               break;
         }
      }
      #endregion
   }
}
