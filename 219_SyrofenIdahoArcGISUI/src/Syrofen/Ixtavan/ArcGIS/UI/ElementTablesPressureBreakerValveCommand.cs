/*
 * Element-table menu command for DocumentTypes.PressureBreakerValve, which ElementTablesMenu lists
 * at position 17. A click passes 10 and the enum's integer value to the inherited ExecuteCommand.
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
   [Guid("B90B5803-0C15-457d-9B97-9AF2E128BF20")]
   [ComVisible(true)]
   [ProgId("Syrofen.Ixtavan.ArcGIS.UI.ElementTablesPressureBreakerValveCommand")]
   public class ElementTablesPressureBreakerValveCommand : ParentCommandBase
   {
      #region Constructors

      /// <summary>
      /// Sets the bitmap and caption keys by string and marks the command as needing a project.
      /// </summary>
      public ElementTablesPressureBreakerValveCommand()
      {
         this.SetBitmap("pbv");
         this.SetCaptionKey("MenuItemPalettePressureBreakerValve");
         this.RequiresProject = true;
      }

      #endregion

      #region Public Methods

      public override void OnClick()
      {
         this.ExecuteCommand(10, (int) 
            DocumentTypes.PressureBreakerValve);
      }
      #endregion
   }
}
