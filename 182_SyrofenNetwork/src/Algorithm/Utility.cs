/*
 * Copies a native id list, in order, into a new HmIDCollection, then clears and deletes the native
 * list; a null list gives an empty collection.
 */
using Syrofen.Support.Support;

namespace Syrofen.Network.Algorithm
{
	/// <summary>
	/// Summary description for Utility.
	/// </summary>
	unsafe public class Utility
	{
		public Utility()
		{
		}
	   		
		public static unsafe HmIDCollection ConvertIdListToIDCollection(CIdList *ids)
		{
			HmIDCollection tmp = new HmIDCollection();
			if(ids!=null)
			{
				int count = ids->size();

				for(int i=0;i<count;i++)
				{
					tmp.Add((*ids)[i] );
				}
				ids->clear();
				CIdList.Delete(ids);
			}

			return tmp;
		}
	}
}
