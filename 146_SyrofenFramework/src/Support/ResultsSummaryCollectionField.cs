/*
 * Presents a set of time-variant result fields as a single collection-typed field whose value is a
 * list manager built over the given time steps. Fields added through AddField are kept locally and
 * reach the manager only when SetValue passes them to its Initialize, which registers them beside
 * the manager's own time column. GetValue, DefaultValue and GetEmptyCollectionFieldListManager
 * each return that same manager instance.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Support
{
    public class ResultsSummaryCollectionField : IResultsSummaryCollectionField
    {
        private string m_stringNotes = string.Empty;
        /// <summary>
        /// Label and Category are looked up through TextManager once, at construction, and keep
        /// those values unless they are set.
        /// </summary>
        private string m_stringLabel = TextManager.Current["ResultsSummaryCollectionField"];
        private string m_stringCategory = TextManager.Current["ResultsSummaryCategory"];
        private IResultsSummaryCollectionFieldListManager m_collectionResults;
        private double[] m_doubleTimeStepsInSeconds;
        private FieldCollection m_collectionFields;

        /// <summary>
        /// capacity only presizes the field collection; the manager is built here from the same
        /// time-step array reference.
        /// </summary>
        public ResultsSummaryCollectionField(double[] timeStepsInSeconds, int capacity)
        {
            m_collectionFields = new FieldCollection(capacity);
            m_doubleTimeStepsInSeconds = timeStepsInSeconds;
            InitializeCollectionManager();
        }

        public ICollectionFieldListManager GetEmptyCollectionFieldListManager()
        {
            return (ICollectionFieldListManager)(GetValue(0));
        }

        /// <summary>
        /// The id is ignored, so every id returns the single list manager.
        /// </summary>
        public object GetValue(int id)
        {
            return ResultsSummaryCollection;
        }

        public System.Collections.IDictionary GetValues(HmIDCollection ids)
        {
            throw new System.NotSupportedException("GetValues(HmIDCollection) not supported for ICollectionField");
        }

        public System.Collections.IDictionary GetValues()
        {
            throw new System.NotSupportedException("GetValues() not supported for ICollectionField");
        }

        public void AddField(IResultTimeVariantField timeVariantResultField)
        {
            Fields.Add(timeVariantResultField);
        }

        public void RemoveField(IResultTimeVariantField field)
        {
            Fields.Remove(field);
        }

        public void SetValues(SetValuesOperation operation, object value)
        {
            throw new System.NotSupportedException("SetValues(SetValuesOperation, object) not supported for this field.");
        }

        /// <summary>
        /// Ignores id and value and registers the current fields with the manager. Because the
        /// manager adds each name to a Hashtable, calling this twice with the same fields throws on
        /// the repeated names.
        /// </summary>
        public void SetValue(int id, object value)
        {
            ResultsSummaryCollection.Initialize(Fields);
        }

        public bool HasResults
        {
            get
            {
                // Needs more than one time step, so a null array or a single step counts as having
                // no results.
                return TimeStepsInSeconds != null && TimeStepsInSeconds.Length > 1;
            }
        }

        public int Id
        {
            get { return 0; }
        }

        public string Notes
        {
            get { return m_stringNotes; }
            set { m_stringNotes = value; }
        }

        public string Name
        {
            get { return "ResultsSummaryCollectionField"; }
        }

        public FieldDataType FieldDataType
        {
            get { return FieldDataType.Collection; }
        }

        public string Label
        {
            get { return m_stringLabel; }
            set { m_stringLabel = value; }
        }

        public string Category
        {
            get { return m_stringCategory; }
            set { m_stringCategory = value; }
        }

        public double[] TimeStepsInSeconds
        {
            get { return m_doubleTimeStepsInSeconds; }
        }

        public int FieldCount
        {
            get { return Fields.Count; }
        }

        public IResultTimeVariantField this[int index]
        {
            // Casts the stored field back to IResultTimeVariantField, the type that AddField
            // accepts.
            get { return (IResultTimeVariantField)Fields[index]; }
        }

        public object DefaultValue
        {
            get { return GetValue(0); }
        }

        private void InitializeCollectionManager()
        {
            m_collectionResults = new ResultsSummaryCollectionFieldListManager(TimeStepsInSeconds);
        }

        private FieldCollection Fields
        {
            get { return m_collectionFields; }
        }

        private IResultsSummaryCollectionFieldListManager ResultsSummaryCollection
        {
            get { return m_collectionResults; }
        }
    }
}
