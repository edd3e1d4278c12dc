/*
 * Turns a fixed list of horizontal cross-section coordinates into a graph field that a
 * cross-section graph model can plot against a matching Y field. The constructor copies the list
 * into a table keyed by position, and the parameterless GetValues returns that table. The field
 * reports the constant name and label "X", the real data type and feet as its storage unit.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Support.Components.Hydraulics
{
    /// <summary>
    /// An implementation of an <see cref="IUnitizedField"/> which returns the X values of the cross section.
    /// </summary>
    public class StorageChamberCrossSectionXField : IUnitizedField
    {
        #region Private Members

        /// <summary>
        /// Maps each zero-based position in the constructor's list to its value, so key 0 holds the
        /// first point; every call to GetValues() returns this same table instance.
        /// </summary>
        private Hashtable _vals;

        /// <summary>
        /// Starts at feet to match StorageUnitIndex; the setter only records the new unit and does
        /// not convert the stored values.
        /// </summary>
        private UnitConversionManager.UnitIndex _workingUnit = UnitConversionManager.UnitIndex.Feet;

        #endregion

        public StorageChamberCrossSectionXField(List<double> xVals)
        {
            InitailizeValues(xVals);
        }

        public double GetDoubleValue(int id)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        public object GetValue(int id)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        public IDictionary GetValues(HmIDCollection ids)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Returns the table itself rather than a copy, so a caller that edits it changes the data
        /// this field reports.
        /// </summary>
        public IDictionary GetValues()
        {
            return _vals;
        }

        /// <summary>
        /// Fixed at feet regardless of WorkingUnitIndex.
        /// </summary>
        public UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get
            {
                return UnitConversionManager.UnitIndex.Feet;
            }
        }

        public UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get
            {
                return _workingUnit;
            }
            set
            {
                _workingUnit = value;
            }
        }

        public string Category
        {
            get
            {
                throw new System.Exception("The method or operation is not implemented.");
            }
            set
            {
                throw new System.Exception("The method or operation is not implemented.");
            }
        }

        public FieldDataType FieldDataType
        {
            get
            {
                return FieldDataType.Real;
            }
        }

        public int Id
        {
            get
            {
                throw new System.Exception("The method or operation is not implemented.");
            }
        }

        public string Label
        {
            get
            {
                return "X";
            }
            set
            {
                throw new System.Exception("The method or operation is not implemented.");
            }
        }

        public string Name
        {
            get
            {
                return "X";
            }
        }

        public string Notes
        {
            get
            {
                throw new System.Exception("The method or operation is not implemented.");
            }
            set
            {
                throw new System.Exception("The method or operation is not implemented.");
            }
        }

        /// <summary>
        /// Keys run from 0 to Count - 1, so duplicate coordinates are kept as separate entries. For
        /// example, the list (-1, -2, 2, 1) becomes {0: -1, 1: -2, 2: 2, 3: 1}. An empty list gives
        /// an empty table, and a null list fails when Count is read.
        /// </summary>
        private void InitailizeValues(List<double> xVals)
        {
            _vals = new Hashtable();
            for (int i = 0; i < xVals.Count; i++)
            {
                _vals.Add(i, xVals[i]);
            }
        }
    }
}
