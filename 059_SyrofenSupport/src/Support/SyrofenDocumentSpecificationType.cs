/*
 * Lists the kinds of document specification; Local is 0, the default value.
 */
namespace Syrofen.Support.Support
   {
   public enum SyrofenDocumentSpecificationType
      {
      Local,
      ProjectWise,
      Multifile,
      Invalid,
      PWCS
      }
   }
