/*
 * Typed wrapper over CollectionBase that keeps ICommandItem entries in its inner list and casts
 * them back when read by index.
 */
using System.Collections;

namespace Syrofen.Framework.Support
{
	/// <summary>
	/// Maintains a reference-typed collection of CommonCommandItems
	/// </summary>
	public class CommandItemCollection : CollectionBase
	{
		public CommandItemCollection()
		{
		}

		// Indexer
		public ICommandItem this[int aindex]
		{
		   get
		   {
		      return (ICommandItem)List[aindex];
		   }

		   set
		   {
		      List[aindex] = value;
		   }
		}

      /// <summary>
      /// This method accepts only ICommandItem values, which the indexer relies on when it casts on
      /// read.
      /// </summary>
      public void Add(ICommandItem commandItem)
      {
         this.List.Add(commandItem);
      }

      public void Remove(ICommandItem commandItem)
      {
         this.List.Remove(commandItem);
      }
   }
}
