/*
 * Element-table menu command for DocumentTypes.IsolationValve, listed at position 21 of
 * ElementTablesMenu, where it begins a new group. Clicking it passes 10 and the enum's integer
 * value to ExecuteCommand.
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
   [Guid("5A3FDD0F-CDB3-427e-B49D-54A7DC7BCC93")]
   [ComVisible(true)]
   [ProgId("Syrofen.Ixtavan.ArcGIS.UI.ElementTablesIsolationValveCommand")]
   public class ElementTablesIsolationValveCommand : ParentCommandBase
   {
      #region Constructors

      /// <summary>
      /// Sets the bitmap and caption keys and flags the command as needing a project.
      /// </summary>
      public ElementTablesIsolationValveCommand()
      {
         this.SetBitmap("isolationvalve");
         this.SetCaptionKey("MenuItemPaletteIsolationValve");
         this.RequiresProject = true;
      }

      #endregion

      #region Public Methods

      public override void OnClick()
      {
         this.ExecuteCommand(10, 
            (int) DocumentTypes.IsolationValve);
      }
      #endregion
   }
}
