using System.Collections;

namespace Syrofen.Support.Support
   {
   /// <summary>
   /// Enumerator giving a typed int key.
   /// </summary>
   public interface IHmIDToObjectDictionaryEnumerator : IDictionaryEnumerator
      {
      int Int32Key {get;}
      }
   
   /// <summary>
   /// Dictionary associating an ID to an object.  These objects maintain
   /// reference counts for the IDs they use.
   /// </summary>
   public interface IHmIDToObjectDictionary : IDictionary
      {
      /// <summary>
      /// Typed int key overloads alongside the untyped IDictionary members.
      /// </summary>
      void Add (int key, object value);
      bool Contains (int key);
      object this[int key] {get; set;}
      void Remove (int key);
      IHmIDToObjectDictionaryEnumerator GetEnumerator ();
      }
   }
