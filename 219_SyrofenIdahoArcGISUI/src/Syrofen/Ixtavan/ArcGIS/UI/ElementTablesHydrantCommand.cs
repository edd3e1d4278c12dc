/*
 * Element-table menu command at position 5 of ElementTablesMenu. Its click passes 10 and
 * DocumentTypes.FireHydrant, cast to int, to the inherited ExecuteCommand.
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
   [Guid("A40FEE98-01A4-42a0-9894-B59F5186A2F8")]
   [ComVisible(true)]
   [ProgId("Syrofen.Ixtavan.ArcGIS.UI.ElementTablesHydrantCommand")]
   public class ElementTablesHydrantCommand : ParentCommandBase
   {
      #region Constructors

      /// <summary>
      /// Sets the bitmap and caption keys and flags the command as needing a project.
      /// </summary>
      public ElementTablesHydrantCommand()
      {
         this.SetBitmap("hydrant");
         this.SetCaptionKey("MenuItemPaletteHydrant");
         this.RequiresProject = true;
      }

      #endregion

      #region Public Methods

      public override void OnClick()
      {
         this.ExecuteCommand(10, 
            (int) DocumentTypes.FireHydrant);
      }
      #endregion
   }
}
