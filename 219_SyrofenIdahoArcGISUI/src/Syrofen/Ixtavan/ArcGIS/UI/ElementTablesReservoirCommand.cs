/*
 * Element-table menu command for DocumentTypes.Reservoir, at position 7 of ElementTablesMenu.
 * Clicking it passes 10 and the enum value, cast to int, to the inherited ExecuteCommand.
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
   [Guid("4A09C615-07C4-4319-A04A-C1DDFECF430D")]
   [ComVisible(true)]
   [ProgId("Syrofen.Ixtavan.ArcGIS.UI.ElementTablesReservoirCommand")]
   public class ElementTablesReservoirCommand : ParentCommandBase
   {
      #region Constructors

      /// <summary>
      /// Sets the bitmap and caption keys and flags the command as needing a project.
      /// </summary>
      public ElementTablesReservoirCommand()
      {
         this.SetBitmap("reservoir");
         this.SetCaptionKey("MenuItemPaletteReservoir");
         this.RequiresProject = true;
      }

      #endregion

      #region Public Methods

      public override void OnClick()
      {
         this.ExecuteCommand(10, 
            (int) DocumentTypes.Reservoir);
      }
      #endregion
   }
}
