/*
 * Element-table menu command listed at position 13 of ElementTablesMenu, after the pump and pump
 * battery entries in the same group. A click calls the inherited ExecuteCommand with 10 and the
 * document type cast to int.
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
   [Guid("0CA8ABE7-CD43-4f1a-8D49-9559E9EFD2D5")]
   [ComVisible(true)]
   [ProgId("Syrofen.Ixtavan.ArcGIS.UI.ElementTablesPumpStationCommand")]
   public class ElementTablesPumpStationCommand : ParentCommandBase
   {
      #region Constructors

      /// <summary>
      /// Sets the bitmap and caption keys by string and flags the command as needing a project.
      /// </summary>
      public ElementTablesPumpStationCommand()
      {
         this.SetBitmap("idahopumpstation");
         this.SetCaptionKey("MenuItemPalettePumpStation");
         this.RequiresProject = true;
      }

      #endregion

      #region Public Methods

      public override void OnClick()
      {
         // The document type is IxtavanPumpStation, not a generic pump station member.
         this.ExecuteCommand(10, 
            (int) DocumentTypes.IxtavanPumpStation);
      }
      #endregion
   }
}
