/*
 * Element-table menu command for DocumentTypes.Pump, at position 11 of ElementTablesMenu, where it
 * opens a group. A click passes 10 and that member's integer value to ExecuteCommand.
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
   [Guid("FFAA8304-6EE0-4801-8EC3-E7EECAFEFDAC")]
   [ComVisible(true)]
   [ProgId("Syrofen.Ixtavan.ArcGIS.UI.ElementTablesPumpCommand")]
   public class ElementTablesPumpCommand : ParentCommandBase
   {
      #region Constructors

      /// <summary>
      /// Sets the bitmap and caption keys and flags the command as needing a project.
      /// </summary>
      public ElementTablesPumpCommand()
      {
         this.SetBitmap("pump");
         this.SetCaptionKey("MenuItemPalettePump");
         this.RequiresProject = true;
      }

      #endregion

      #region Public Methods

      public override void OnClick()
      {
         this.ExecuteCommand(10, (int) DocumentTypes.Pump);
      }
      #endregion
   }
}
