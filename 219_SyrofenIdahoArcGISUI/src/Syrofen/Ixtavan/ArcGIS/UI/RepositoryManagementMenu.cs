/*
 * Two-item submenu whose title comes from TextManager. ArcGIS asks GetItemInfo for each position
 * and gets back the ProgId strings of the create and update repository commands.
 */
namespace Syrofen.Ixtavan.ArcGIS.UI
{
   using System.Runtime.InteropServices;

   using ESRI.ArcGIS.SystemUI;

   using Syrofen.ArcGIS.UI;
   using Syrofen.Support.Support;

   using Microsoft.Win32;

   /// <summary>
   /// Summary description for RepositoryManagementMenu.
   /// </summary>
   [Guid("6E82CAFE-ED70-49DE-9A20-E328B77E6AAC")]
   [ComVisible(true)]
   [ProgId("Syrofen.Ixtavan.ArcGIS.UI.RepositoryManagementMenu")]
   public class RepositoryManagementMenu : ParentMenuBase
   {
      #region Constructors

      public RepositoryManagementMenu()
      {
         // The count 2 must match the cases in GetItemInfo, which cover positions 0 and 1.
         base.InitializeFields(TextManager.Current["FileRepositoryManagement"], 2);
      }

      #endregion

      #region Public Methods

      public override void GetItemInfo(int pos, IItemDef itemDef)
      {
         // Any other position leaves itemDef untouched.
         switch (pos)
         {
            case 0:
               itemDef.ID = "Syrofen.Ixtavan.ArcGIS.UI.CreateRepositoryCommand";
               itemDef.Group = false;
               break;
            case 1:
               itemDef.ID = "Syrofen.Ixtavan.ArcGIS.UI.UpdateRepositoryCommand";
               itemDef.Group = false;
               break;
         }
      }
      #endregion
   }
}
