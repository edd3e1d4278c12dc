/*
 * Element-table menu command at position 25 of ElementTablesMenu. A click calls the inherited
 * ExecuteCommand with 10 and DocumentTypes.HydropTank cast to int.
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
   [Guid("D164CA0B-9A58-479a-A5EA-017F99B222B4")]
   [ComVisible(true)]
   [ProgId("Syrofen.Ixtavan.ArcGIS.UI.ElementTablesHydropneumaticTankCommand")]
   public class ElementTablesHydropneumaticTankCommand : ParentCommandBase
   {
      #region Constructors

      /// <summary>
      /// Sets the bitmap and caption keys and marks the command as needing a project before use.
      /// </summary>
      public ElementTablesHydropneumaticTankCommand()
      {
         this.SetBitmap("hydrotank");
         this.SetCaptionKey("MenuItemPaletteHydropneumaticTank");
         this.RequiresProject = true;
      }

      #endregion

      #region Public Methods

      public override void OnClick()
      {
         this.ExecuteCommand(10, (int) DocumentTypes.HydropTank);
      }
      #endregion
   }
}
