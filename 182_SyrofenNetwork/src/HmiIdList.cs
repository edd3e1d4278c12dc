/*
 * Thin wrapper over a native id list. Each member forwards to the native list, and this class
 * never frees the pointer it is given.
 */
using static NativeMethods;

namespace Syrofen.Network
{
	/// <summary>
	/// Summary description for HmiIdList.
	/// </summary>
	public class HmiIdList
	{
		unsafe private CIdList * idList;
		unsafe public HmiIdList(CIdList * idList)
		{
			this.idList = idList;
		}
		
		unsafe public int GetId(int index)
		{
			// The index is passed through unchecked, so the range is whatever the native list
			// accepts.
			return CIdList_GetId(this.idList, index);
		}
			
		unsafe public bool Contains(int id)
		{
			return CIdList_Contains(this.idList, id);
		}
			
		unsafe public int Count
		{
			get
			{
				return CIdList_GetCount(idList);
			}
		}
	}
}
