/*
 * Element-table menu command for DocumentTypes.GeneralPurposeValve, listed at position 20 of
 * ElementTablesMenu. A click calls the inherited ExecuteCommand with 10 and that enum member cast
 * to int.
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
   [Guid("8F1DB5CB-052B-46fa-83EF-F5C87DE8A311")]
   [ComVisible(true)]
   [ProgId("Syrofen.Ixtavan.ArcGIS.UI.ElementTablesGeneralPurposeValveCommand")]
   public class ElementTablesGeneralPurposeValveCommand : ParentCommandBase
   {
      #region Constructors

      /// <summary>
      /// Sets the bitmap and caption keys and marks the command as needing a project before it
      /// runs.
      /// </summary>
      public ElementTablesGeneralPurposeValveCommand()
      {
         this.SetBitmap("gpv");
         this.SetCaptionKey("MenuItemPaletteGeneralPurposeValve");
         this.RequiresProject = true;
      }

      #endregion

      #region Public Methods

      public override void OnClick()
      {
         this.ExecuteCommand(10, 
            (int) DocumentTypes.GeneralPurposeValve);
      }
      #endregion
   }
}
