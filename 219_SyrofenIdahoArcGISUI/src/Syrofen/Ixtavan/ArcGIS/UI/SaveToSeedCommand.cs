/*
 * Menu command that calls the inherited ExecuteCommand with 193 when clicked. It shares its
 * caption key with ProjectWiseSaveToSeedCommand, which passes 198 instead.
 */
namespace Syrofen.Ixtavan.ArcGIS.UI
{
   using System.Runtime.InteropServices;

   using Syrofen.ArcGIS.UI;

   using Microsoft.Win32;

   /// <summary>
   /// Parent Menu Bar Menu Button
   /// </summary>
   [Guid("6A80BCBF-3FC8-4310-B446-9C09675C4751")]
   [ComVisible(true)]
   [ProgId("Syrofen.Ixtavan.ArcGIS.UI.SaveToSeedCommand")]
   public class SaveToSeedCommand : ParentCommandBase
   {
      #region Constructors

      public SaveToSeedCommand()
      {
         // No bitmap is set, and RequiresProject keeps its default.
         this.SetCaptionKey("FileSaveToSeed");
      }

      #endregion

      #region Public Methods

      public override void OnClick()
      {
         this.ExecuteCommand(193);
      }
      #endregion
   }
}
