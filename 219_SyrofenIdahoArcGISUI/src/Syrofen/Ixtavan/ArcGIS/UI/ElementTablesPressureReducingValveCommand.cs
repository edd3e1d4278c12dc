/*
 * Element-table menu command for DocumentTypes.PressureReducingValve, at position 15 of
 * ElementTablesMenu, where the valve group begins. Clicking it calls ExecuteCommand with 10 and
 * that member cast to int.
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
   [Guid("86251375-5ED8-4a65-B1CA-BA143F11FBCA")]
   [ComVisible(true)]
   [ProgId("Syrofen.Ixtavan.ArcGIS.UI.ElementTablesPressureReducingValveCommand")]
   public class ElementTablesPressureReducingValveCommand : ParentCommandBase
   {
      #region Constructors

      /// <summary>
      /// Sets the bitmap and caption keys and flags the command as needing a project.
      /// </summary>
      public ElementTablesPressureReducingValveCommand()
      {
         this.SetBitmap("prv");
         this.SetCaptionKey("MenuItemPalettePressureReducingValve");
         this.RequiresProject = true;
      }

      #endregion

      #region Public Methods

      public override void OnClick()
      {
         this.ExecuteCommand(10, (int) 
            DocumentTypes.PressureReducingValve);
      }
      #endregion
   }
}
