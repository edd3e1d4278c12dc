/*
 * Element-table menu command for DocumentTypes.CheckValve, which ElementTablesMenu lists at
 * position 27. Clicking it passes 10 and the enum value, cast to int, to the inherited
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
   [Guid("1C0CE6B5-B084-4f7f-8C6E-C98C60BDAD3A")]
   [ComVisible(true)]
   [ProgId("Syrofen.Ixtavan.ArcGIS.UI.ElementTablesCheckValveCommand")]
   public class ElementTablesCheckValveCommand : ParentCommandBase
   {
      #region Constructors

      /// <summary>
      /// Sets the bitmap and caption keys and marks the command as needing a project.
      /// </summary>
      public ElementTablesCheckValveCommand()
      {
         this.SetBitmap("checkvalve");
         this.SetCaptionKey("MenuItemPaletteHammerCheckValve");
         this.RequiresProject = true;
      }

      #endregion

      #region Public Methods

      public override void OnClick()
      {
         this.ExecuteCommand(10, (int) DocumentTypes.CheckValve);
      }
      #endregion
   }
}
