// Stand-in for the maker's EC value enumerators, and a geometry primitive type kept for type tests.
using System;
using System.Collections;
using System.Collections.Generic;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
{
    /// <summary>Enumerates the values of a list of values.</summary>
    public class ECListEnumerator : IEnumerator<IECPropertyValue>
    {
        private readonly IList<IECPropertyValue> m_list;
        private int m_index = -1;

        public ECListEnumerator(IList<IECPropertyValue> list)
        {
            m_list = list;
        }

        public IECPropertyValue Current { get { return m_list[m_index]; } }
        object IEnumerator.Current { get { return Current; } }
        public bool MoveNext() { return ++m_index < m_list.Count; }
        public void Reset() { m_index = -1; }
        public void Dispose() { }
    }

    /// <summary>Enumerates the values of an untyped list, each an IECPropertyValue.</summary>
    public class ECListUntypedEnumerator : IEnumerator<IECPropertyValue>
    {
        private readonly IList m_list;
        private int m_index = -1;

        public ECListUntypedEnumerator(IList list)
        {
            m_list = list;
        }

        public IECPropertyValue Current { get { return (IECPropertyValue)m_list[m_index]; } }
        object IEnumerator.Current { get { return Current; } }
        public bool MoveNext() { return ++m_index < m_list.Count; }
        public void Reset() { m_index = -1; }
        public void Dispose() { }
    }
}

namespace Bentley.ECObjects.Schema
{
    /// <summary>The primitive type of a geometry held as one value.</summary>
    public class ECGeometryType : ECPrimitiveType
    {
        public ECGeometryType(string name)
            : base(name)
        {
        }
    }
}
