/*
 * Common base for the energy cost record reader/writers; it turns a domain element id into the
 * storage id kept in m_intId. The id constructor applies the subclass's GetStorageElementId
 * offset. The storage manager constructor instead sets m_intId to the record kind's
 * StorageElementType value until a lookup replaces it.
 */
using System;
using Syrofen.Support.Storage;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.EnergyCost.ResultsReader
{
    /// <summary>
    /// Write to a database
    /// </summary>
    public abstract class EnergyCostRecordReaderWriterBase : StorageReaderWriter
    {
        private int m_domainElementId;

        public EnergyCostRecordReaderWriterBase(Int32 aintId)
            : base(aintId)
        {
            m_domainElementId = -1;

            m_domainElementId = aintId;
            // GetStorageElementId is virtual and runs before the subclass constructor body, so
            // overrides may rely only on constants, as the offset overrides do.
            m_intId = GetStorageElementId(aintId);
        }

        public EnergyCostRecordReaderWriterBase(IStorageManager storageManager)
            : base(storageManager)
        {
            m_domainElementId = -1;
            
            m_intId = (int)StorageElementType;
        }

        public override bool LazyRead
        {
            get { return true; }
        }


        protected abstract EnergyCostStorageElementType StorageElementType { get; }

        protected virtual int GetStorageElementId(int elementId) { return elementId; }


        protected int DomainElementId { get { return m_domainElementId; } }
    }
}
