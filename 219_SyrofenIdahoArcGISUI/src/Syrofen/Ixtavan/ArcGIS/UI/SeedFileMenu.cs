/*
 * Three-item submenu titled by the FileSeed text. Its first two entries are commands, and the
 * third is the ProgId of SeedProjectWiseMenu, whose own items show beneath it.
 */
namespace Syrofen.Ixtavan.ArcGIS.UI
{
   using System.Runtime.InteropServices;

   using ESRI.ArcGIS.SystemUI;

   using Syrofen.ArcGIS.UI;
   using Syrofen.Support.Support;

   /// <summary>
   /// Summary description for SeedFileMenu.
   /// </summary>
   [Guid("B068297C-B252-4dad-849B-EBFD236C6DE2")]
   [ComVisible(true)]
   [ProgId("Syrofen.Ixtavan.ArcGIS.UI.SeedFileMenu")]
   public class SeedFileMenu : ParentMenuBase
   {
      #region Constructors

      public SeedFileMenu()
      {
         // The count 3 matches the positions 0 through 2 handled in GetItemInfo.
         base.InitializeFields(TextManager.Current["FileSeed"], 3);
      }

      #endregion

      #region Public Methods

      public override void GetItemInfo(int pos, IItemDef itemDef)
      {
         switch (pos)
         {
            case 0:
               itemDef.ID = "Syrofen.Ixtavan.ArcGIS.UI.NewFromSeedCommand";
               itemDef.Group = false;
               break;
            case 1:
               itemDef.ID = "Syrofen.Ixtavan.ArcGIS.UI.SaveToSeedCommand";
               itemDef.Group = false;
               break;
            case 2:
               // This names a menu class, not a command; the string must equal that class's ProgId
               // attribute.
               itemDef.ID = "Syrofen.Ixtavan.ArcGIS.UI.SeedProjectWiseMenu";
               itemDef.Group = false;
               break;
         }
      }
      #endregion
   }
}
