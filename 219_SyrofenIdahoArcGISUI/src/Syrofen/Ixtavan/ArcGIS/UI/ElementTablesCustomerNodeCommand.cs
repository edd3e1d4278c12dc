/*
 * Element-table menu command for DocumentTypes.CustomerNode, listed at position 8 of
 * ElementTablesMenu. A click hands 10 and that member's integer value to the inherited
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
   [Guid("C5DE4471-13AD-438C-BDD1-713125C10A2D")]
   [ComVisible(true)]
   [ProgId("Syrofen.Ixtavan.ArcGIS.UI.ElementTablesCustomerNodeCommand")]
   public class ElementTablesCustomerNodeCommand : ParentCommandBase
   {
      #region Constructors

      /// <summary>
      /// Sets the bitmap and caption keys and flags the command as needing a project.
      /// </summary>
      public ElementTablesCustomerNodeCommand()
      {
         this.SetBitmap("customer");
         this.SetCaptionKey("MenuItemPaletteCustomerNode");
         this.RequiresProject = true;
      }

      #endregion

      #region Public Methods

      public override void OnClick()
      {
         this.ExecuteCommand(10, (int) DocumentTypes.CustomerNode);
      }
      #endregion
   }
}
