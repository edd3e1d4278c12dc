using System;
using System.Collections;

namespace Syrofen.Domain
{
   /// <summary>
   /// Interface for delayed collections.
   /// </summary>
   public interface IHmIDDelayedCollection : ICloneable, IList, IDisposable
   {
      /// <summary>
      /// Adds an item to the collection.
      /// </summary>
      /// <param name="item">The item to add to the collection.</param>
      /// <returns>The position in the collection the item was added to.</returns>
      int Add(int item);

      /// <summary>
      /// Determines whether the given item is in the collection.
      /// </summary>
      /// <param name="item">The item to search for in the collection.</param>
      /// <returns>
      /// True if the given item is in the collection; otherwise, false.
      /// </returns>
      bool Contains(int item);

      /// <summary>
      /// Get the index of a particular item in the collection.
      /// </summary>
      /// <param name="item">The item to search for in the collection.</param>
      /// <returns>The index of the sought item; otherwise, -1.</returns>
      int IndexOf(int item);

      /// <summary>
      /// Sorts the collection.
      /// </summary>
      void Sort();

      /// <summary>
      /// Removes an item from the collection.
      /// </summary>
      /// <param name="item">The item to remove from the collection.</param>
      void Remove(int item);

      /// <summary>
      /// Gets or sets the element at the specified index.
      /// </summary>
      new int this[int index] { get; set; }
   }
}
