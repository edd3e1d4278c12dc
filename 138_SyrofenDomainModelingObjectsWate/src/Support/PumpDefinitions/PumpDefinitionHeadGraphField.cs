/*
 * Implements IUnitizedField for a pump curve's head series in feet. It mirrors the flow graph
 * field: SetValues stores a whole array that GetHead returns, and SetValue records single points
 * by id for GetDoubleValue and GetValues. SetValues with Modify discards the per-id heads, so the
 * array has to be set before the points are written one by one.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions
{
    public class PumpDefinitionHeadGraphField : IUnitizedField
    {
        #region Data Members
        /// <summary>
        /// Per-id heads. Missing ids read back as NaN.
        /// </summary>
        private IDictionary<int, double> m_head;
        /// <summary>
        /// Id of the last head written by SetValue. It starts at 0.
        /// </summary>
        private int m_intLastId;
        /// <summary>
        /// Array from the last SetValues call, or null before any such call.
        /// </summary>
        private double[] m_doubleHead;
        #endregion

        #region Constructors
        /// <summary>
        /// count is only the starting capacity of the dictionary.
        /// </summary>
        public PumpDefinitionHeadGraphField(int count)
        {
            m_head = new Dictionary<int, double>(count);
        }
        #endregion
        #region Helper Methods
        #region IField Members

        public double GetDoubleValue(int id)
        {
            if (!Head.ContainsKey(id))
            {
                return Double.NaN;
            }
            return Head[id];
        }

        public object GetValue(int id)
        {
            return GetDoubleValue(id);
        }

        /// <summary>
        /// Returns all stored heads, whatever ids are requested.
        /// </summary>
        public System.Collections.IDictionary GetValues(HmIDCollection ids)
        {

            return (System.Collections.IDictionary)Head;
        }

        public System.Collections.IDictionary GetValues()
        {
            return (System.Collections.IDictionary)Head;
        }

        /// <summary>
        /// Hands out the stored array itself, not a copy.
        /// </summary>
        public double[] GetHead()
        {
            return m_doubleHead;
        }

        /// <summary>
        /// Non-array values are ignored. Modify also resets the per-id heads to an empty
        /// dictionary.
        /// </summary>
        public void SetValues(SetValuesOperation operation, object value)
        {
            if (value is double[])
            {
                m_doubleHead = (double[])value;
                if (operation == SetValuesOperation.Modify)
                {
                    m_head = new Dictionary<int, double>(m_doubleHead.Length);
                }
            }
        }

        /// <summary>
        /// Values that are not doubles, such as a boxed int, are skipped without error and leave
        /// LastId unchanged.
        /// </summary>
        public void SetValue(int id, object value)
        {
            if (!(value is double))
            {
                return;
            }
            m_intLastId = id;
            Head[id] = (double)value;
        }

        /// <summary>
        /// Fixed at feet. The setter does nothing.
        /// </summary>
        public UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get
            {
                return UnitConversionManager.UnitIndex.Feet;
            }
            set
            {
            }
        }

        public UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get
            {
                return UnitConversionManager.UnitIndex.Feet;
            }
        }

        #endregion

        #region IField Members

        /// <summary>
        /// Always 0 for this field.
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
                return "PumpDefinitionHeadGraphField";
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
                // Resolved from the fixed Name through the current text manager.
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
        private IDictionary<int, double> Head
        {
            get { return m_head; }
        }

        public int LastId
        {
            get { return m_intLastId; }
        }

        #endregion
    }
}
