using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Domain.AceDaoInterop
{
	/// <summary>
	/// Static state shared by every caller. Only one bulk load can be in progress at a time, and
	/// Uninitialize should follow each load.
	/// </summary>
	class DaoBulkLoadLibrary
	{
		private static Syrofen.Support.Support.IHmIDToObjectDictionary[] m_objDictionaries = null;
		private static Syrofen.Support.Support.IHmIDToDoubleDictionary[] m_dblDictionaries = null;
		private static Syrofen.Support.Support.HmIDCollection m_ids = null;
		private static bool[] m_blnIsDblDictionary = null;

		public static void Initialize(Syrofen.Support.Support.HmIDCollection ids)
		{
			m_ids = ids;
		}
		/// <summary>
		/// Slot i of the double array or of the object array is filled, never both. The matching
		/// flag in m_blnIsDblDictionary records which one it was.
		/// </summary>
		public static void Initialize(IDictionary[] dictionaries) 
		{
			m_objDictionaries = new Syrofen.Support.Support.IHmIDToObjectDictionary[dictionaries.Length];
			m_dblDictionaries = new Syrofen.Support.Support.IHmIDToDoubleDictionary[dictionaries.Length];
			m_blnIsDblDictionary = new bool[dictionaries.Length];
			for(int i = 0; i < dictionaries.Length; i++)
			{
				// Double dictionaries are checked first, so a dictionary that implements both
				// interfaces is treated as a double dictionary.
				IHmIDToDoubleDictionary dblDictionary = dictionaries[i] as IHmIDToDoubleDictionary;
				if(dblDictionary != null)
				{
					m_dblDictionaries[i] = dblDictionary;
					m_blnIsDblDictionary[i] = true;
				}
				else
				{
					// Anything that is not a double dictionary must be an object dictionary,
					// otherwise this cast throws InvalidCastException.
					IHmIDToObjectDictionary objDictionary = (Syrofen.Support.Support.IHmIDToObjectDictionary) dictionaries[i];
					m_objDictionaries[i] = objDictionary;
					m_blnIsDblDictionary[i] = false;
				}
			}
		}
		/// <summary>
		/// This only drops the references; the dictionaries and ids themselves are left untouched.
		/// </summary>
		public static void Uninitialize()
		{
			m_ids = null;
			m_objDictionaries = null;
			m_dblDictionaries = null;

			m_blnIsDblDictionary=null;
		}

	}

}
