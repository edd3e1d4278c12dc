/*
 * Element-table menu command at position 12 of ElementTablesMenu. A click calls the inherited
 * ExecuteCommand with 10 and DocumentTypes.VariableSpeedPumpBattery cast to int.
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
   [Guid("C9B6FC64-B5F9-445a-B631-4B32C4B8D970")]
   [ComVisible(true)]
   [ProgId("Syrofen.Ixtavan.ArcGIS.UI.ElementTablesPumpBatteryCommand")]
   public class ElementTablesPumpBatteryCommand : ParentCommandBase
   {
      #region Constructors

      /// <summary>
      /// Sets the bitmap and caption keys and flags the command as needing a project before it can
      /// be used.
      /// </summary>
      public ElementTablesPumpBatteryCommand()
      {
         this.SetBitmap("variablespeedpumpbattery");
         this.SetCaptionKey("MenuItemPaletteVariableSpeedPumpBattery");
         this.RequiresProject = true;
      }

      #endregion

      #region Public Methods

      public override void OnClick()
      {
         this.ExecuteCommand(10, (int) 
            DocumentTypes.VariableSpeedPumpBattery);
      }
      #endregion
   }
}
