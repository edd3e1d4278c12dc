/*
 * Wraps a list of chamber levels as a graph field, so the level-volume graph model can plot them
 * on its bottom axis. The constructor stores the levels in a table keyed by position, and
 * GetValues returns that table. The label is looked up from the text manager under the constant
 * name "StorageChamberDepth", and the values are declared as feet of the real data type.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Support.Components.Hydraulics
{
    /// <summary>
    /// This is an implementation of the <see cref="IUnitizedField"/> class
    /// created so a <see cref="StorageChamberLevelVolumeGraphModel"/> can be created.
    /// </summary>
    public class StorageChamberLevelField : IUnitizedField
    {
        #region Private Members

        /// <summary>
        /// Key i holds the i-th level, so the table lines up with the volume field built from the
        /// same sampling, where key i holds the volume at that level.
        /// </summary>
        private Hashtable _vals;

        /// <summary>
        /// Starts at feet to match StorageUnitIndex; assigning a new unit only records it and does
        /// not rescale the stored levels.
        /// </summary>
        private UnitConversionManager.UnitIndex _workingUnit = UnitConversionManager.UnitIndex.Feet;

        #endregion 

        public StorageChamberLevelField(List<double> levels)
        {
            InitailizeValues(levels);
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
        /// Returns the internal table without copying it, so a caller's changes show up for every
        /// later caller.
        /// </summary>
        public IDictionary GetValues()
        {
            return _vals;
        }

        public double GetDoubleValue(int id)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Fixed at feet regardless of the working unit.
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
                // The display text comes from the current text manager keyed by Name, so changing
                // the label means changing that text entry.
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
                return "StorageChamberDepth";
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
        /// Each index becomes a key; for example, levels (0, 0.05, 0.1) become {0: 0, 1: 0.05, 2:
        /// 0.1}. An empty list gives an empty table, and a null list throws when Count is read.
        /// </summary>
        private void InitailizeValues(List<double> levels)
        {
            _vals = new Hashtable();
            for (int i = 0; i < levels.Count; i++)
            {
                _vals.Add(i, levels[i]);
            }
        }
    }
}
