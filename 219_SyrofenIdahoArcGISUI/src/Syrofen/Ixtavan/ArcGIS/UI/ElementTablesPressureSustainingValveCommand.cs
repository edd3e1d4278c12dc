/*
 * Element-table menu command for DocumentTypes.PressureSustainingValve, listed at position 16 of
 * ElementTablesMenu. A click passes 10 and the enum value, cast to int, to the inherited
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
   [Guid("FFF2DE14-C20B-4b74-9B63-F5D42C04B1CB")]
   [ComVisible(true)]
   [ProgId("Syrofen.Ixtavan.ArcGIS.UI.ElementTablesPressureSustainingValveCommand")]
   public class ElementTablesPressureSustainingValveCommand : ParentCommandBase
   {
      #region Constructors

      /// <summary>
      /// Sets the bitmap and caption keys by string and marks the command as needing a project.
      /// </summary>
      public ElementTablesPressureSustainingValveCommand()
      {
         this.SetBitmap("psv");
         this.SetCaptionKey("MenuItemPalettePressureSustainingValve");
         this.RequiresProject = true;
      }

      #endregion

      #region Public Methods

      public override void OnClick()
      {
         this.ExecuteCommand(10, (int) 
            DocumentTypes.PressureSustainingValve);
      }
      #endregion
   }
}
