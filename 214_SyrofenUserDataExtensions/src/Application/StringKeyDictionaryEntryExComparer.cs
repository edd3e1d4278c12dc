/*
 * Orders DictionaryEntryEx items by casting each Key to string and comparing with
 * string.CompareTo, for IComparer-based sorts.
 */
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.UserDataExtensions.Application
{
  internal class StringKeyDictionaryEntryExComparer : IComparer
  {
    public int Compare(object x, object y)
    {
      //sort by key
      return ((string) ((DictionaryEntryEx) x).Key).CompareTo(((string)((DictionaryEntryEx)y).Key));
    }
  }
}
