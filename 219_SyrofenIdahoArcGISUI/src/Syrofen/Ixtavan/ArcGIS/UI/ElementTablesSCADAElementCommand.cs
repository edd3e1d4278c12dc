/*
 * Element-table menu command for DocumentTypes.ScadaElement, at position 10 of ElementTablesMenu,
 * alone in its own group. A click passes 10 and the enum's integer value to ExecuteCommand.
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
   [Guid("626F30DA-CA49-4469-8AE0-949FABCE5772")]
   [ComVisible(true)]
   [ProgId("Syrofen.Ixtavan.ArcGIS.UI.ElementTablesSCADAElementCommand")]
   public class ElementTablesSCADAElementCommand : ParentCommandBase
   {
      #region Constructors

      /// <summary>
      /// Sets the bitmap and caption keys and flags the command as needing a project.
      /// </summary>
      public ElementTablesSCADAElementCommand()
      {
         this.SetBitmap("scadaelement");
         this.SetCaptionKey("MenuItemPaletteScadaElement");
         this.RequiresProject = true;
      }

      #endregion

      #region Public Methods

      public override void OnClick()
      {
         this.ExecuteCommand(10, (int) 
            DocumentTypes.ScadaElement);
      }
      #endregion
   }
}
