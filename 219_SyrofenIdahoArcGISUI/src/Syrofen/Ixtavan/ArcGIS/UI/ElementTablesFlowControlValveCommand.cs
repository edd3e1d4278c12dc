/*
 * Element-table menu command for DocumentTypes.FlowControlValve, at position 18 of
 * ElementTablesMenu. A click calls the inherited ExecuteCommand with 10 and the enum value cast to
 * int.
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
   [Guid("D0ED6CFA-94A0-4a16-BE0B-FD06342046A5")]
   [ComVisible(true)]
   [ProgId("Syrofen.Ixtavan.ArcGIS.UI.ElementTablesFlowControlValveCommand")]
   public class ElementTablesFlowControlValveCommand : ParentCommandBase
   {
      #region Constructors

      /// <summary>
      /// Sets the bitmap and caption keys and flags the command as needing a project before use.
      /// </summary>
      public ElementTablesFlowControlValveCommand()
      {
         this.SetBitmap("fcv");
         this.SetCaptionKey("MenuItemPaletteFlowControlValve");
         this.RequiresProject = true;
      }

      #endregion

      #region Public Methods

      public override void OnClick()
      {
         this.ExecuteCommand(10, (int) DocumentTypes.FlowControlValve);
      }
      #endregion
   }
}
