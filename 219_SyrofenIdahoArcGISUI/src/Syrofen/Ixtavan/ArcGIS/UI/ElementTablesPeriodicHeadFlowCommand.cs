/*
 * Element-table menu command at position 23 of ElementTablesMenu, the last position there that
 * starts a group. A click passes 10 and DocumentTypes.PeriodicHeadFlowTable, cast to int, to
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
   [Guid("05E848D4-7617-4fca-9478-DBD675808560")]
   [ComVisible(true)]
   [ProgId("Syrofen.Ixtavan.ArcGIS.UI.ElementTablesPeriodicHeadFlowCommand")]
   public class ElementTablesPeriodicHeadFlowCommand : ParentCommandBase
   {
      #region Constructors

      /// <summary>
      /// Sets the bitmap and caption keys and flags the command as needing a project.
      /// </summary>
      public ElementTablesPeriodicHeadFlowCommand()
      {
         this.SetBitmap("periodicheadflow");
         this.SetCaptionKey("MenuItemPalettePeriodic");
         this.RequiresProject = true;
      }

      #endregion

      #region Public Methods

      public override void OnClick()
      {
         this.ExecuteCommand(10, (int) 
            DocumentTypes.PeriodicHeadFlowTable);
      }
      #endregion
   }
}
