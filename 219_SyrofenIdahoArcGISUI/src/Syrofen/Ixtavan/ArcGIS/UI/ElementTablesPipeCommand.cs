/*
 * Element-table menu command for DocumentTypes.Pipe, at position 2 of ElementTablesMenu, where it
 * starts a group. A click calls the inherited ExecuteCommand with 10 and that member cast to int.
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
   [Guid("26B2AA14-90D1-43ad-B529-6408B6C8B1A0")]
   [ComVisible(true)]
   [ProgId("Syrofen.Ixtavan.ArcGIS.UI.ElementTablesPipeCommand")]
   public class ElementTablesPipeCommand : ParentCommandBase
   {
      #region Constructors

      /// <summary>
      /// Sets the bitmap and caption keys and flags the command as needing a project.
      /// </summary>
      public ElementTablesPipeCommand()
      {
         this.SetBitmap("pressurepipe");
         this.SetCaptionKey("SBEPalettePressurePipe");
         this.RequiresProject = true;
      }

      #endregion

      #region Public Methods

      public override void OnClick()
      {
         this.ExecuteCommand(10, 
            (int) DocumentTypes.Pipe);
      }
      #endregion
   }
}
