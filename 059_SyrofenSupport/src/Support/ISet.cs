/*
 * Defines a set over ICollection whose single and bulk add and remove calls each return a bool.
 */
using System.Collections;

namespace Syrofen.Support.Support
   {
   public interface ISet : ICollection
      {
      bool Add       (object aobject);
      bool AddAll    (ICollection aicollection);
      void Clear     ();
      bool Contains  (object aobject);
      bool Remove    (object aobject);
      bool RemoveAll (ICollection aicollection);
      }
   }
