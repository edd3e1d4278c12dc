/*
 * Element-table menu command for DocumentTypes.Junction, at position 4 of ElementTablesMenu, where
 * it begins a group. A click calls the inherited ExecuteCommand with 10 and that member cast to
 * int.
 */
namespace Syrofen.Ixtavan.ArcGIS.UI
{
   using System;
   using System.Runtime.InteropServices;

   using Syrofen.ArcGIS.UI;
   using Syrofen.Drawing.Domain;

   using Microsoft.Win32;

   /// <summary>
   /// Parent Menu Bar Menu Button
   /// </summary>
   [Guid("64B1FD88-D6A4-4e64-A875-9AF8BB581739")]
   [ComVisible(true)]
   [ProgId("Syrofen.Ixtavan.ArcGIS.UI.ElementTablesJunctionCommand")]
   public class ElementTablesJunctionCommand : ParentCommandBase
   {
      #region Constructors

      /// <summary>
      /// Sets the bitmap and caption keys and marks the command as needing a project.
      /// </summary>
      public ElementTablesJunctionCommand()
      {
         this.SetBitmap("pressurejunction");
         this.SetCaptionKey("MenuItemPalettePressureJunction");
         this.RequiresProject = true;
      }

      #endregion

      #region Public Methods

      public override void OnClick()
      {
         this.ExecuteCommand(10, 
            (int) DocumentTypes.Junction);
      }
      #endregion
   }
}
