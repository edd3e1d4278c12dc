/*
 * Declares a single read-only Label, which IEditLabeled redeclares with a setter.
 */
namespace Syrofen.Support.Support
   {
   public interface ILabeled
      {
      string Label {get ; }
      }
   }
