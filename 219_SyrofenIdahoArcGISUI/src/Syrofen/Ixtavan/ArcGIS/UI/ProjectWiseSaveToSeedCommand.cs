/*
 * Menu command that calls the inherited ExecuteCommand with the single value 198 when clicked.
 * Unlike most commands here, it sets no bitmap and leaves RequiresProject unset.
 */
namespace Syrofen.Ixtavan.ArcGIS.UI
{
   using System;
   using System.Runtime.InteropServices;

   using Syrofen.ArcGIS.UI;

   using Microsoft.Win32;

   /// <summary>
   /// Parent Menu Bar Menu Button
   /// </summary>
   [Guid("53C0A025-1B60-4b12-90C6-2C3625F9E3B8")]
   [ComVisible(true)]
   [ProgId("Syrofen.Ixtavan.ArcGIS.UI.ProjectWiseSaveToSeedCommand")]
   public class ProjectWiseSaveToSeedCommand : ParentCommandBase
   {
      #region Constructors

      public ProjectWiseSaveToSeedCommand()
      {
         // Only the caption key is set, and it is the same key SaveToSeedCommand uses.
         this.SetCaptionKey("FileSaveToSeed");
      }

      #endregion

      #region Public Methods

      public override void OnClick()
      {
         this.ExecuteCommand(198);
      }
      #endregion
   }
}
