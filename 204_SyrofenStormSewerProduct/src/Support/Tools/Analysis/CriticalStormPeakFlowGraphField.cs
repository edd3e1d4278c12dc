/*
 * Holds one double per integer ID in a dictionary, so the critical storm analyzers can pass
 * computed values to the graph framework as a field. Values are kept in the storage unit given at
 * construction: SetValue converts from the working unit and the getters convert back. Changing
 * WorkingUnitIndex therefore changes what is read without touching what is stored. SetData and
 * GetData treat the IDs as array positions 0 to n-1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Support.Tools.Analysis
{
    public class CriticalStormPeakFlowGraphField : IGraphField
    {
        #region Constructors

        /// <summary>
        /// The label is the text looked up under the name. The working unit starts equal to the
        /// storage unit, so no conversion happens until it is changed.
        /// </summary>
        public CriticalStormPeakFlowGraphField(int id, string name, UnitConversionManager.UnitIndex storageUnit)
        {
            Id = id;
            Name = name;
            Label = TextManager.Current[Name];
            StorageUnitIndex = storageUnit;
            WorkingUnitIndex = StorageUnitIndex;
            FieldDataType = FieldDataType.Real;
            Notes = string.Empty;
            Category = string.Empty;
            DefaultValue = 0.0;

            GraphData = new Dictionary<int, double>();
        }

        #endregion

        #region Public Methods

        public double GetDoubleValue(int id)
        {
            double returnValue;

            // An ID with no stored value reads as NaN rather than throwing.
            if (!GraphData.TryGetValue(id, out returnValue))
            {
                return Double.NaN;
            }

            if (StorageUnitIndex != WorkingUnitIndex)
            {
                Unit storageUnit = UnitConversionManager.Current.UnitAt(StorageUnitIndex);
                Unit workingUnit = UnitConversionManager.Current.UnitAt(WorkingUnitIndex);
                returnValue = workingUnit.ConvertFrom(returnValue, storageUnit);
            }

            return returnValue;
        }

        public object GetValue(int id)
        {
            return GetDoubleValue(id);
        }

        public IDictionary GetValues()
        {
            // Gathers every stored key so that all values come back converted to the working unit.
            HmIDCollection ids = new HmIDCollection(GraphData.Count);

            foreach (KeyValuePair<int, double> kvp in GraphData)
            {
                ids.Add(kvp.Key);
            }

            return GetValues(ids);
        }

        public IDictionary GetValues(HmIDCollection ids)
        {
            IDictionary returnCollection = new Hashtable();

            for (int i = 0; i < ids.Count; i++)
            {
                // Adding to a Hashtable throws on a repeated key, so a duplicate ID in ids fails
                // here.
                returnCollection.Add(ids[i], GetDoubleValue(ids[i]));
            }

            return returnCollection;
        }

        /// <summary>
        /// Replaces all data with keys 0 to length-1. Unlike SetValue, it stores the values as
        /// given, with no unit conversion.
        /// </summary>
        public void SetData(double[] values)
        {
            GraphData.Clear();

            for (int i = 0; i < values.Length; ++i)
            {
                GraphData.Add(i, values[i]);
            }
        }

        public double[] GetData()
        {
            double[] data = new double[GraphData.Count];

            // Reads positions 0 to Count-1 in the working unit. With keys {0, 2}, Count is 2, so
            // the result is [value at 0, NaN] and key 2 is left out.
            for (int i = 0; i < GraphData.Count; ++i)
            {
                data[i] = GetDoubleValue(i);
            }

            return data;
        }

        #endregion

        #region IEditField Members

        public void SetValue(int id, object value)
        {
            // The value must be a boxed double; a boxed int or any other type makes this cast
            // throw.
            double doubleValue = (double)value;

            if (StorageUnitIndex != WorkingUnitIndex)
            {
                Unit storageUnit = UnitConversionManager.Current.UnitAt(StorageUnitIndex);
                Unit workingUnit = UnitConversionManager.Current.UnitAt(WorkingUnitIndex);
                doubleValue = storageUnit.ConvertFrom(doubleValue, workingUnit);
            }

            // Overwrites any value already held for the ID.
            GraphData[id] = doubleValue;
        }

        public void SetValues(SetValuesOperation operation, object value)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Properties

        public int Id { get; private set; }
        public string Name { get; private set; }
        public string Label { get; set; }
        public string Notes { get; set; }
        public string Category { get; set; }
        public FieldDataType FieldDataType { get; private set; }
        public UnitConversionManager.UnitIndex WorkingUnitIndex { get; set; }
        public UnitConversionManager.UnitIndex StorageUnitIndex { get; private set; }
        public object DefaultValue { get; private set; }

        private IDictionary<int, double> GraphData { get; set; }

        #endregion
    }
}
