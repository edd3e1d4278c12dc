/*
 * Menu command listed first, at position 0, in ElementTablesMenu. Its click calls ExecuteCommand
 * with 10 and the literal integer 53, where the other element-table commands pass a DocumentTypes
 * member cast to int.
 */
namespace Syrofen.Ixtavan.ArcGIS.UI
{
   using System.Runtime.InteropServices;

   using Syrofen.ArcGIS.UI;

   using Microsoft.Win32;

   /// <summary>
   /// Parent Menu Bar Menu Button
   /// </summary>
   [Guid("02DFF9D6-2BC6-4e3b-AF7B-D273D6FD27A4")]
   [ComVisible(true)]
   [ProgId("Syrofen.Ixtavan.ArcGIS.UI.ElementTablesFireFlowReportCommand")]
   public class ElementTablesFireFlowReportCommand : ParentCommandBase
   {
      #region Constructors

      /// <summary>
      /// Sets the bitmap and caption keys and marks the command as needing a project.
      /// </summary>
      public ElementTablesFireFlowReportCommand()
      {
         this.SetBitmap("fireflowreport");
         this.SetCaptionKey("PaletteFireFlowNode");
         this.RequiresProject = true;
      }

      #endregion

      #region Public Methods

      public override void OnClick()
      {
         this.ExecuteCommand(10, 53);
      }
      #endregion
   }
}
