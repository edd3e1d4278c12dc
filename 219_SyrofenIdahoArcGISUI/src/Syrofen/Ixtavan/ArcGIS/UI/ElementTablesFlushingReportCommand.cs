/*
 * Element-table menu command for DocumentTypes.FlushingReport, which ElementTablesMenu lists at
 * position 1. Clicking it passes 10 and that member's integer value to the inherited
 * ExecuteCommand.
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
   [Guid("7135160B-DD4A-47e7-A23C-704EF7826B45")]
   [ComVisible(true)]
   [ProgId("Syrofen.Ixtavan.ArcGIS.UI.ElementTablesFlushingReportCommand")]
   public class ElementTablesFlushingReportCommand : ParentCommandBase
   {
      #region Constructors

      /// <summary>
      /// Sets the bitmap and caption keys and flags the command as needing a project.
      /// </summary>
      public ElementTablesFlushingReportCommand()
      {
         this.SetBitmap("flushingreportarea");
         this.SetCaptionKey("PaletteFlushing");
         this.RequiresProject = true;
      }

      #endregion

      #region Public Methods

      public override void OnClick()
      {
         this.ExecuteCommand(10, (int) 
            DocumentTypes.FlushingReport);
      }
      #endregion
   }
}
