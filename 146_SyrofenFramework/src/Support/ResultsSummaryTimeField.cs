/*
 * Exposes the time-step array as a real-valued field in seconds, where each value's id is its
 * time-step index. Single and bulk reads index the array directly. The working unit can be changed
 * while storage stays in seconds.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Support
{
    public class ResultsSummaryTimeField : IUnitizedField
    {
        private double[] m_doubleTimeStepsInSeconds;
        private string m_stringNotes = string.Empty;
        private UnitConversionManager.UnitIndex m_workingUnit = UnitConversionManager.UnitIndex.Seconds;

        public ResultsSummaryTimeField(double[] timeStepsInSeconds)
        {
            m_doubleTimeStepsInSeconds = timeStepsInSeconds;
        }

        public object GetValue(int id)
        {
            return GetDoubleValue(id);
        }

        public double GetDoubleValue(int id)
        {
            // The id is a plain array index, so an id outside 0 to Length-1 throws
            // IndexOutOfRangeException.
            return TimeStepsInSeconds[id];
        }

        /// <summary>
        /// Maps each requested id to its time in seconds; an id listed twice makes Hashtable.Add
        /// throw.
        /// </summary>
        public IDictionary GetValues(HmIDCollection ids)
        {
            IDictionary map = new Hashtable(ids.Count);

            for (int i = 0; i < ids.Count; i++)
            {
                map.Add(ids[i], TimeStepsInSeconds[ids[i]]);
            }

            return map;
        }

        /// <summary>
        /// Keys are the indexes as boxed ints: steps {0, 60, 120} map 0 to 0, 1 to 60 and 2 to 120.
        /// </summary>
        public IDictionary GetValues()
        {
            IDictionary map = new Hashtable(TimeStepsInSeconds.Length);

            for (int i = 0; i < TimeStepsInSeconds.Length; i++)
            {
                map.Add(i, TimeStepsInSeconds[i]);
            }

            return map;
        }

        /// <summary>
        /// Values are still returned in seconds whatever this is set to, because this class
        /// converts nothing.
        /// </summary>
        public UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get { return m_workingUnit; }
            set { m_workingUnit = value; }
        }

        public UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get { return UnitConversionManager.UnitIndex.Seconds; }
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
            get { return "ResultsSummaryTimeField"; }
        }

        public FieldDataType FieldDataType
        {
            get { return FieldDataType.Real; }
        }

        /// <summary>
        /// Each read looks the label up by the fixed Name; values assigned to Label and Category
        /// are discarded.
        /// </summary>
        public string Label
        {
            get { return TextManager.Current[Name]; }
            set { }
        }

        public string Category
        {
            get { return TextManager.Current["ResultsSummaryCategory"]; }
            set { }
        }

        private double[] TimeStepsInSeconds
        {
            get { return m_doubleTimeStepsInSeconds; }
        }
    }
}
