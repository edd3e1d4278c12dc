/*
 * Element-table menu command for DocumentTypes.RuptureDisk, listed at position 28 of
 * ElementTablesMenu. A click calls the inherited ExecuteCommand with 10 and that member cast to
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
   [Guid("1B227659-535F-4b72-B165-73E65192F58E")]
   [ComVisible(true)]
   [ProgId("Syrofen.Ixtavan.ArcGIS.UI.ElementTablesRuptureDiskCommand")]
   public class ElementTablesRuptureDiskCommand : ParentCommandBase
   {
      #region Constructors

      /// <summary>
      /// Sets the bitmap and caption keys by string and marks the command as needing a project.
      /// </summary>
      public ElementTablesRuptureDiskCommand()
      {
         this.SetBitmap("rupturedisk");
         this.SetCaptionKey("MenuItemPaletteRuptureDisk");
         this.RequiresProject = true;
      }

      #endregion

      #region Public Methods

      public override void OnClick()
      {
         this.ExecuteCommand(10, (int) 
            DocumentTypes.RuptureDisk);
      }
      #endregion
   }
}
