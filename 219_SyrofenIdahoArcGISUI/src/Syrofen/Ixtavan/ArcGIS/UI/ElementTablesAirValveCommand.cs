/*
 * Element-table menu command for DocumentTypes.AirValve, listed at position 24 of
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
   [Guid("56BF9A0D-59A4-44fb-B92B-ED6EAB1F4925")]
   [ComVisible(true)]
   [ProgId("Syrofen.Ixtavan.ArcGIS.UI.ElementTablesAirValveCommand")]
   public class ElementTablesAirValveCommand : ParentCommandBase
   {
      #region Constructors

      /// <summary>
      /// Sets the bitmap and caption keys and flags the command as needing a project.
      /// </summary>
      public ElementTablesAirValveCommand()
      {
         this.SetBitmap("airvalve");
         this.SetCaptionKey("MenuItemPaletteAirValve");
         this.RequiresProject = true;
      }

      #endregion

      #region Public Methods

      public override void OnClick()
      {
         this.ExecuteCommand(10, (int) DocumentTypes.AirValve);
      }
      #endregion
   }
}
