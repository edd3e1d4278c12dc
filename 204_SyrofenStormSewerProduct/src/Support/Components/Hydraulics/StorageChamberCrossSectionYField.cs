/*
 * Turns a fixed list of vertical cross-section coordinates into a graph field that is plotted on
 * the left axis against the matching X field. Values are copied into a table keyed by list
 * position, and the parameterless GetValues hands that table out unchanged. The field reports the
 * constant name and label "Y", the real data type and feet as its storage unit.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Support.Components.Hydraulics
{
    /// <summary>
    /// An implementation of an <see cref="IUnitizedField"/> which returns the Y values of the cross section.
    /// </summary>
    public class StorageChamberCrossSectionYField : IUnitizedField
    {
        #region Private Members

        /// <summary>
        /// Position-keyed table whose key i holds the i-th Y value, so it lines up entry for entry
        /// with the X field built from a list of the same length.
        /// </summary>
        private Hashtable _vals;

        /// <summary>
        /// Initial working unit is feet, the same as StorageUnitIndex; assigning another unit does
        /// not rescale the stored numbers.
        /// </summary>
        private UnitConversionManager.UnitIndex _workingUnit = UnitConversionManager.UnitIndex.Feet;

        #endregion

        public StorageChamberCrossSectionYField(List<double> yVals)
        {
            InitailizeValues(yVals);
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
        /// Gives out the internal table without copying it, so any change the caller makes is
        /// visible to later callers.
        /// </summary>
        public IDictionary GetValues()
        {
            return _vals;
        }

        /// <summary>
        /// Reported as feet whatever the working unit is set to.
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
                return "Y";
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
                return "Y";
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
        /// Each list index becomes a key in the table. For example, the Y list (0, 1, 1, 0) becomes
        /// {0: 0, 1: 1, 2: 1, 3: 0}, and repeated values stay as separate entries. An empty list
        /// leaves the table empty, and a null list throws when Count is read.
        /// </summary>
        private void InitailizeValues(List<double> yVals)
        {
            _vals = new Hashtable();
            for (int i = 0; i < yVals.Count; i++)
            {
                _vals.Add(i, yVals[i]);
            }
        }
    }
}
