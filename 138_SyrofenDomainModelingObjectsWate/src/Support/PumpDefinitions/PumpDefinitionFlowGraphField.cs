/*
 * Implements IUnitizedField for a pump curve's flow series, with its name, type and unit fixed. A
 * whole array is stored through SetValues and read back through GetFlow, while single points are
 * stored through SetValue and read by id through GetDoubleValue, GetValue and GetValues. The two
 * stores are independent: SetValues with Modify empties the per-id values, so a caller that wants
 * both must call SetValues first and then SetValue for each index.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions
{
    /// <summary>
    /// Holds the generated flow series twice: as an array set in bulk and as an id-to-value
    /// dictionary filled one point at a time. The unit is always cubic feet per second.
    /// </summary>
    public class PumpDefinitionFlowGraphField : IUnitizedField
    {
        #region Data Members
        /// <summary>
        /// Per-id flows. Ids not present here read back as NaN.
        /// </summary>
        private IDictionary<int, double> m_Flow;
        /// <summary>
        /// Id passed to the most recent successful SetValue call. It starts at 0.
        /// </summary>
        private int m_intLastId;
        /// <summary>
        /// Array from the last SetValues call. It stays null until that call is made.
        /// </summary>
        private double[] m_doubleFlow;
        #endregion

        #region Constructors
        /// <summary>
        /// count only sizes the dictionary's initial capacity and adds no entries.
        /// </summary>
        public PumpDefinitionFlowGraphField(int count)
        {
            m_Flow = new Dictionary<int, double>(count);
        }
        #endregion
        #region Helper Methods
        #region IField Members

        public double GetDoubleValue(int id)
        {
            if (!Flow.ContainsKey(id))
            {
                return Double.NaN;
            }
            return Flow[id];
        }

        public object GetValue(int id)
        {
            return GetDoubleValue(id);
        }

        /// <summary>
        /// The ids argument is ignored. The whole dictionary is returned, not a copy.
        /// </summary>
        public System.Collections.IDictionary GetValues(HmIDCollection ids)
        {

            return (System.Collections.IDictionary)Flow;
        }

        public System.Collections.IDictionary GetValues()
        {
            return (System.Collections.IDictionary)Flow;
        }

        /// <summary>
        /// Returns the stored array itself, so writing to its elements changes what later GetFlow
        /// calls return but not the per-id values.
        /// </summary>
        public double[] GetFlow()
        {
            return m_doubleFlow;
        }

        /// <summary>
        /// Anything other than a double[] is ignored. Modify also replaces the per-id values with
        /// an empty dictionary, while any other operation keeps them.
        /// </summary>
        public void SetValues(SetValuesOperation operation, object value)
        {
            if (value is double[])
            {
                m_doubleFlow = (double[])value;
                if (operation == SetValuesOperation.Modify)
                {
                    m_Flow = new Dictionary<int, double>(m_doubleFlow.Length);
                }
            }
        }

        /// <summary>
        /// Only a boxed double is accepted. Other types, including a boxed int, are dropped without
        /// error, and LastId is left unchanged.
        /// </summary>
        public void SetValue(int id, object value)
        {
            if (!(value is double))
            {
                return;
            }
            m_intLastId = id;
            Flow[id] = (double)value;
        }

        /// <summary>
        /// Always cubic feet per second. Assignments are ignored.
        /// </summary>
        public UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get
            {
                return UnitConversionManager.UnitIndex.CubicFeetPerSecond;
            }
            set
            {
            }
        }

        public UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get
            {
                return UnitConversionManager.UnitIndex.CubicFeetPerSecond;
            }
        }

        #endregion

        #region IField Members

        /// <summary>
        /// Always 0, whatever ids the values are stored under.
        /// </summary>
        public int Id
        {
            get { return 0; }
        }

        public string Notes
        {
            get
            {
                return String.Empty;
            }
            set
            {

            }
        }

        public string Name
        {
            get
            {
                return "PumpDefinitionFlowGraphField";
            }
        }

        public FieldDataType FieldDataType
        {
            get { return FieldDataType.Real; }
        }

        public string Label
        {
            get
            {
                // Looked up by the fixed Name through the current text manager.
                return TextManager.Current[Name];
            }
            set
            {
            }
        }

        public string Category
        {
            get
            {
                return string.Empty;
            }
            set
            {

            }
        }

        public object DefaultValue
        {
            get { return 0.0; }
        }

        #endregion

        #endregion Implementation
        #region Properties
        private IDictionary<int, double> Flow
        {
            get { return m_Flow; }
        }

        public int LastId
        {
            get { return m_intLastId; }
        }

        #endregion
    }
}
