/*
 * Stores curve flows for display and lookup, without touching any data store. Values written with
 * SetValue and the array given to SetValues are stored separately and are never synchronized, so a
 * caller that wants both must write both, as the calculators do. The unit is fixed: the
 * WorkingUnitIndex setter does nothing, so no conversion happens. Descriptive properties return
 * constants or do nothing when set.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions
{
    /// <summary>
    /// Holds graph flows in cubic feet per second twice: by 1-based key through SetValue and as a
    /// 0-based array through SetValues.
    /// </summary>
    public class EfficiencyFlowGraphField : IUnitizedField, IField, IEditField
    {
        /// <summary>
        /// The count only sizes the initial capacity of the Hashtable; it does not limit the number
        /// of keys.
        /// </summary>
        public EfficiencyFlowGraphField(int count)
        {
            m_flow = new Hashtable(count);
        }

        /// <summary>
        /// A key that was never set makes the unboxing cast throw instead of returning the default
        /// value.
        /// </summary>
        public double GetDoubleValue(int id)
        {
            return (double)Flow[id];
        }

        public object GetValue(int id)
        {
            return GetDoubleValue(id);
        }

        /// <summary>
        /// The ids are ignored and the whole live dictionary is returned, so changes to it affect
        /// this field.
        /// </summary>
        public IDictionary GetValues(HmIDCollection ids)
        {
            return Flow;
        }

        public IDictionary GetValues()
        {
            return Flow;
        }

        public double[] GetFlow()
        {
            return m_doubleFlow;
        }

        /// <summary>
        /// The operation is ignored; a double array replaces the stored array by reference, and any
        /// other value is dropped silently.
        /// </summary>
        public void SetValues(SetValuesOperation operation, object value)
        {
            if (value is double[])
            {
                m_doubleFlow = (double[])value;
            }
        }
        /// <summary>
        /// Only a boxed double is accepted; a boxed int or float is ignored, which also leaves
        /// LastId unchanged.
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

        public int Id
        {
            get
            {
                return 0;
            }
        }

        public string Notes
        {
            get
            {
                return string.Empty;
            }
            set
            {
            }
        }

        public string Name
        {
            get
            {
                return "EfficiencyFlowGraphField";
            }
        }

        public FieldDataType FieldDataType
        {
            get
            {
                return FieldDataType.Real;
            }
        }

        /// <summary>
        /// The label is looked up in the text table using the fixed Name as the key.
        /// </summary>
        public string Label
        {
            get
            {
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
            get
            {
                return (double)0;
            }
        }

        public int LastId
        {
            get
            {
                return m_intLastId;
            }

        }

        private IDictionary Flow
        {
            get
            {
                return m_flow;
            }
        }

        #region Private Fields
        IDictionary m_flow = null;
        int m_intLastId = 0;
        double[] m_doubleFlow = null;
        #endregion


    }
}
