/*
 * A typed CollectionBase list of graph series models. Its indexer and Add cast through the untyped
 * List, and its GetEnumerator hides the base one with an enumerator that returns the series
 * already typed.
 */
using System.Collections;

namespace Syrofen.Framework.Adapting
{
    /// <summary>
    /// The series of a graph model, in drawing order.
    /// </summary>
    public class GraphSeriesModelCollection : CollectionBase
    {
        public IGraphSeriesModel this[int index]
        {
            get { return (IGraphSeriesModel)List[index]; }
            set { List[index] = value; }
        }

        public int Add(IGraphSeriesModel item)
        {
            return List.Add(item);
        }

        /// <summary>
        /// Appends each series of items, in order, to the end of this list.
        /// </summary>
        public void AddRange(GraphSeriesModelCollection items)
        {
            foreach (IGraphSeriesModel item in items)
            {
                List.Add(item);
            }
        }

        /// <summary>
        /// Because this method is declared new, it is used only when the static type is
        /// GraphSeriesModelCollection, as in foreach over such a variable. Through IEnumerable, the
        /// base enumerator is used instead.
        /// </summary>
        public new IModelingElementCollectionEnumerator GetEnumerator()
        {
            return new Enumerator(this);
        }

        public interface IModelingElementCollectionEnumerator
        {
            IGraphSeriesModel Current { get; }
            bool MoveNext();
            void Reset();
        }

        private class Enumerator : IEnumerator, IModelingElementCollectionEnumerator
        {
            private readonly IEnumerator m_inner;

            public Enumerator(GraphSeriesModelCollection collection)
            {
                // Wraps the enumerator of InnerList, the ArrayList behind List.
                m_inner = ((IEnumerable)collection.InnerList).GetEnumerator();
            }

            public IGraphSeriesModel Current
            {
                // The cast throws InvalidCastException if a stored element is not an
                // IGraphSeriesModel.
                get { return (IGraphSeriesModel)m_inner.Current; }
            }

            object IEnumerator.Current
            {
                get { return m_inner.Current; }
            }

            public bool MoveNext()
            {
                return m_inner.MoveNext();
            }

            public void Reset()
            {
                m_inner.Reset();
            }
        }
    }
}
