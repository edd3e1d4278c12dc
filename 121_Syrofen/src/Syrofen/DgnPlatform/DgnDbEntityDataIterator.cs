// The base of the DgnDb element iterators (point, polygon, polyline, text). It walks a native entity
// iterator through Module1's iterator calls, keeps the position, and builds the iterator's field
// collection once, as each iterator lists it.
using System;
using Syrofen.Support.Cad;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.DgnPlatform
{
    /// <summary>
    /// Position is kept on the managed side and only moves forward. MoveNext advances the native
    /// iterator in step with it, and MoveFirst rewinds both.
    /// </summary>
    internal abstract class DgnDbEntityDataIterator : ICADFileDataSet
    {
        internal unsafe DgnDbEntityDataIterator(EntityDataIterator* iterator)
        {
            m_iterator = iterator;
        }

        public abstract CADEntityType EntityType { get; }

        public abstract ICADGeometryData GeometryData { get; }

        /// <summary>
        /// Called lazily, the first time Fields is read, with an empty collection for the subclass
        /// to fill. If it throws, m_fields stays null, and the next read retries with a new
        /// collection.
        /// </summary>
        protected abstract void BuildFieldCollection(DgnDbFieldCollection collection);

        protected unsafe IntPtr NativeIterator
        {
            get { return new IntPtr(m_iterator); }
        }

        public ICADFieldCollection Fields
        {
            get
            {
                if (m_fields == null)
                {
                    DgnDbFieldCollection fields = new DgnDbFieldCollection();
                    BuildFieldCollection(fields);
                    m_fields = fields;
                }
                return m_fields;
            }
        }

        public int Position { get { return m_position; } }

        /// <summary>
        /// Reading IsEOF reads Count, so the first check runs the native count query. A null
        /// iterator gives a Count of 0, which makes IsEOF true at once.
        /// </summary>
        public bool IsEOF { get { return m_position >= Count; } }

        public unsafe int Count
        {
            get
            {
                // -1 marks the count as not yet read. A count of 0 is cached too, and the cached
                // value outlives Dispose. Example: a native count of 5 gives valid positions 0 to
                // 4, and IsEOF becomes true at 5.
                if (m_count < 0)
                    m_count = m_iterator == null ? 0 : Module1.EntityIteratorGetCount(m_iterator);
                return m_count;
            }
        }

        public unsafe bool IsValid
        {
            get { return m_iterator != null && Module1.EntityIteratorIsValid(m_iterator); }
        }

        public unsafe GeometryRectangle Extent
        {
            get
            {
                if (m_iterator == null)
                    return GeometryRectangle.Empty;
                double minX, minY, maxX, maxY;
                Module1.EntityIteratorGetExtents(m_iterator, &minX, &minY, &maxX, &maxY);
                return GeometryRectangle.FromLTRB(minX, minY, maxX, maxY);
            }
        }

        /// <summary>
        /// The unit is meters whatever the source holds.
        /// </summary>
        public Unit UnitOfLength { get { return Unit.Meters; } }

        public bool IsOpen { get { return m_open; } }

        public unsafe void MoveFirst()
        {
            if (m_iterator != null)
                Module1.EntityIteratorReset(m_iterator);
            m_position = 0;
        }

        public unsafe void MoveNext()
        {
            // At EOF the native call is skipped but Position still grows. For example, with Count
            // 3, four MoveNext calls leave Position at 4 and IsEOF true.
            if (m_iterator != null && !IsEOF)
                Module1.EntityIteratorMoveNext(m_iterator);
            m_position++;
        }

        /// <summary>The native iterator is forward only.</summary>
        public void MovePrevious()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Open and Close only toggle the flag. They never touch the native iterator, which reads
        /// the same either way.
        /// </summary>
        public void Open()
        {
            m_open = true;
        }

        public void Close()
        {
            m_open = false;
        }

        public unsafe void Dispose()
        {
            if (m_iterator != null)
            {
                // The field is nulled after the release, so a second Dispose does nothing.
                Module1.EntityIteratorRelease(m_iterator);
                m_iterator = null;
            }
            m_open = false;
        }

        private unsafe EntityDataIterator* m_iterator;
        private DgnDbFieldCollection m_fields;
        private int m_position;
        private int m_count = -1;
        private bool m_open;
    }
}
