/*
 * Gives a constraint definition a read-only Name and nothing else.
 */
namespace Syrofen.Support.Library
   {
   public interface IConstraintDefinition
      {
      string    Name       {get;}
      }
   }
