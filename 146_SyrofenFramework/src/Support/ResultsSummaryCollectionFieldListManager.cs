/*
 * Serves a table of result fields over the time steps: rows are time steps and columns are fields
 * looked up by name. The constructor creates a time column and registers it through Initialize,
 * and later Initialize calls add more fields. The row-editing members Add, Insert, Delete and
 * Clear throw NotSupportedException.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Support
{
    public class ResultsSummaryCollectionFieldListManager : IResultsSummaryCollectionFieldListManager
    {
        private FieldCollection m_collectionFields;
        private double[] m_doubleTimeStepsInSeconds;
        private System.Collections.IDictionary m_dictionaryFields;

        public ResultsSummaryCollectionFieldListManager(double[] timeStepsInSeconds)
        {
            m_doubleTimeStepsInSeconds = timeStepsInSeconds;
            IUnitizedField tempField = new ResultsSummaryTimeField(TimeStepsInSeconds);
            FieldCollection tempFieldCollection = new FieldCollection();
            tempFieldCollection.Add(tempField);
            Initialize(tempFieldCollection);
        }

        public IField Field(string name)
        {
            // Hashtable returns null for an unknown key, so an unregistered name yields null
            // instead of an exception.
            return (IField)FieldMap[name];
        }

        public void Clear()
        {
            throw new System.NotSupportedException("Not allowed to clear this collection.");
        }

        public int Insert(int position)
        {
            throw new System.NotSupportedException("Not allowed to insert into this collection.");
        }

        public void Delete(int id)
        {
            throw new System.NotSupportedException("Delete is not supported for this collection.");
        }

        public FieldCollection SupportedFields()
        {
            return Fields;
        }

        public int Add()
        {
            throw new System.NotSupportedException("Add is not supported for this collection.");
        }

        /// <summary>
        /// The first call, made by the constructor, adopts the given collection and creates the
        /// name map; later calls append to that collection. In both cases each name goes into a
        /// Hashtable, so a name already registered, such as the time column's, makes Add throw
        /// ArgumentException.
        /// </summary>
        public void Initialize(FieldCollection fields)
        {
            if (m_collectionFields == null &&
                m_dictionaryFields == null)
            {
                m_collectionFields = fields;
                m_dictionaryFields = new System.Collections.Hashtable(fields.Count);
            }
            else
            {
                Fields.AddRange(fields);
            }

            for (int i = 0; i < fields.Count; i++)
            {
                FieldMap.Add(fields[i].Name, fields[i]);
            }
        }

        /// <summary>
        /// Counts rows, not fields: 5 time steps with 3 fields gives 5, and a null time-step array
        /// gives 0.
        /// </summary>
        public int Count
        {
            get
            {
                // Time series to hold time variant results
                if (TimeStepsInSeconds == null || FieldMap == null)
                {
                    return 0;
                }

                return TimeStepsInSeconds.Length;
            }
        }

        public double[] TimeStepsInSeconds
        {
            get { return m_doubleTimeStepsInSeconds; }
        }

        private FieldCollection Fields
        {
            get { return m_collectionFields; }
        }

        private System.Collections.IDictionary FieldMap
        {
            get { return m_dictionaryFields; }
        }
    }
}
