/*
 * Orders FieldNameProperties by Label using string.CompareTo; objects of any other type throw
 * InvalidCastException.
 */
using System.Collections;
using Syrofen.Framework.Support;

namespace Syrofen.Mapping.Adapting
{
    internal class StringKeyFieldNamePropertiesComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            return ((FieldNameProperties)x).Label.CompareTo(((FieldNameProperties)y).Label);
        }
    }
}
