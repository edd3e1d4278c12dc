/*
 * Imports presentation settings from the named XML file and reports the outcome as a bool.
 */
namespace Syrofen.Drawing.Control.Support
{
   public interface IPresentationSettingsHelper
   {
      bool ImportPresentationSettingsXml(string fileName);
   }
}
