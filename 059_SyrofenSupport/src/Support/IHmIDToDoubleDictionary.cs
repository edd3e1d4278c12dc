using System.Collections;

namespace Syrofen.Support.Support
   {
   /// <summary>
   /// Enumerator giving typed int keys and double values without boxing.
   /// </summary>
   public interface IHmIDToDoubleDictionaryEnumerator : IDictionaryEnumerator
      {
      int Int32Key {get;}
      double DoubleValue {get;}
      }
   
   /// <summary>
   /// Dictionary associating an ID to a double.  These object reference IDs,
   /// and so registering and duplicating extend the reference counting inherent in 
   /// the IDs.
   /// </summary>
   public interface IHmIDToDoubleDictionary : IDictionary
      {
      /// <summary>
      /// Typed int key overloads alongside the untyped IDictionary members.
      /// </summary>
      void Add (int key, double value);
      bool Contains (int key);
      double this[int key] {get; set;}
      void Remove (int key);
      /// <summary>
      /// Typed enumerator that hides the IDictionary GetEnumerator.
      /// </summary>
      IHmIDToDoubleDictionaryEnumerator GetEnumerator ();
      }
   }
