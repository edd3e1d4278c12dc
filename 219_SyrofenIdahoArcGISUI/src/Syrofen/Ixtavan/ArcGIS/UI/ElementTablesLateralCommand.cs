/*
 * Element-table menu command for DocumentTypes.Lateral, listed at position 3 of ElementTablesMenu.
 * A click passes 10 and the enum value, cast to int, to the inherited ExecuteCommand.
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
   [Guid("EA29B7E5-C888-47EB-B986-2F13B1D22D36")]
   [ComVisible(true)]
   [ProgId("Syrofen.Ixtavan.ArcGIS.UI.ElementTablesLateralCommand")]
   public class ElementTablesLateralCommand : ParentCommandBase
   {
      #region Constructors

      /// <summary>
      /// Sets the bitmap and caption keys and flags the command as needing a project.
      /// </summary>
      public ElementTablesLateralCommand()
      {
         this.SetBitmap("lateralpipe");
         this.SetCaptionKey("MenuItemPaletteLateral");
         this.RequiresProject = true;
      }

      #endregion

      #region Public Methods

      public override void OnClick()
      {
         this.ExecuteCommand(10, 
            (int) DocumentTypes.Lateral);
      }
      #endregion
   }
}
