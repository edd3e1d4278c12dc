/*
 * Element-table menu command for DocumentTypes.DischargeToAtmosphere, which sits at position 29 of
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
   [Guid("2E88E9A0-D60C-4961-9CE5-F1E38621E6E3")]
   [ComVisible(true)]
   [ProgId("Syrofen.Ixtavan.ArcGIS.UI.ElementTablesDischargeToAtmosphereCommand")]
   public class ElementTablesDischargeToAtmosphereCommand : ParentCommandBase
   {
      #region Constructors

      /// <summary>
      /// Sets the bitmap and caption keys by string and flags the command as needing a project.
      /// </summary>
      public ElementTablesDischargeToAtmosphereCommand()
      {
         this.SetBitmap("dischargetoatomsphere");
         this.SetCaptionKey("MenuItemPaletteDischargeToAtmosphere");
         this.RequiresProject = true;
      }

      #endregion

      #region Public Methods

      public override void OnClick()
      {
         this.ExecuteCommand(10, (int) DocumentTypes.DischargeToAtmosphere);
      }
      #endregion
   }
}
