using System.IO;

namespace Syrofen.MX.Import
{
   /// <summary>
   /// The start of an MX drainage import: from the model file the user picked (.mmd), the file
   /// that stands for the MX project. The import form (204's MXImporterFormModel) lists the
   /// project's drainage schemes in the MXDRAINAGE folder beside that file and reads the style
   /// folders from it. Its caller is 204's ImportLandXMLAction.
   /// </summary>
   public class MXDrainageImporter
   {
      /// <summary>
      /// The full path of the picked model file, which sits in the MX project folder; an empty
      /// name gives an empty string.
      /// </summary>
      public string GetSchemeFile(string modelFile)
      {
         if (string.IsNullOrEmpty(modelFile))
            return string.Empty;
         return Path.GetFullPath(modelFile);
      }
   }
}
