/*
 * Wraps a list of storage volumes as a graph field for the left axis of the level-volume graph
 * model. The constructor copies the volumes into a table keyed by position, and GetValues returns
 * that table. The label is looked up from the text manager under the constant name
 * "StorageChamberVolume", and the values are declared as cubic feet of the real data type.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Support.Components.Hydraulics
{
    /// <summary>
    /// An implementation of an <see cref="IUnitizedField"/> which returns the storage volumes
    /// used by a <see cref="StorageChamberLevelVolumeGraphModel"/>.
    /// </summary>
    public class StorageChamberVolumeField : IUnitizedField
    {
        #region Private Members

        /// <summary>
        /// Key i holds the volume at the i-th sampled level, matching the level field's key i, so
        /// the two fields pair up point by point.
        /// </summary>
        private Hashtable _vals;

        /// <summary>
        /// Starts at cubic feet, the same unit StorageUnitIndex reports.
        /// </summary>
        private UnitConversionManager.UnitIndex _workingUnit = UnitConversionManager.UnitIndex.CubicFeet;

        #endregion

        public StorageChamberVolumeField(List<double> volumes)
        {
            InitailizeValues(volumes);
        }

        /// <summary>
        /// Each index becomes a key; for example, volumes (0, 2.5, 6) become {0: 0, 1: 2.5, 2: 6}.
        /// Repeated volumes stay as separate entries, an empty list gives an empty table, and a
        /// null list throws when Count is read.
        /// </summary>
        private void InitailizeValues(List<double> volumes)
        {
            _vals = new Hashtable();
            for (int i = 0; i < volumes.Count; i++)
            {
                _vals.Add(i, volumes[i]);
            }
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
        /// Hands out the internal table rather than a copy, so edits made by the caller change what
        /// later callers see.
        /// </summary>
        public IDictionary GetValues()
        {
            return _vals;
        }

        /// <summary>
        /// Fixed at cubic feet, independent of the working unit.
        /// </summary>
        public UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get
            {
                return UnitConversionManager.UnitIndex.CubicFeet;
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
                throw new System.Exception("The method or operation is not implemented.");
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
                // The text comes from the current text manager keyed by Name, so the shown label
                // changes with that text entry and not with this class.
                return Syrofen.Support.Support.TextManager.Current[Name];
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
                return "StorageChamberVolume";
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
    }
}
