/*
 * Disposes every entry of a cache. The dictionary form disposes each value and then clears the
 * dictionary. The list form skips null items and leaves its items in place.
 */
using System;
using System.Collections;

namespace Syrofen.Domain.DaoInterop
{
	class InteropLibrary
	{
		public static void ReleaseCache(IDictionary cache)
		{
			IDictionaryEnumerator enumerator=null;
			enumerator=cache.GetEnumerator();
			while(enumerator.MoveNext())
			{
				((IDisposable)enumerator.Value).Dispose();
			}
			cache.Clear();
		}

		public static void ReleaseCache(IList cache)
		{
			for(int i=0;i<cache.Count;i++)
			{
				IDisposable itemToDispose=(IDisposable) cache[i];
				if(itemToDispose!=null)
					itemToDispose.Dispose();
			}
		}
	}
}
