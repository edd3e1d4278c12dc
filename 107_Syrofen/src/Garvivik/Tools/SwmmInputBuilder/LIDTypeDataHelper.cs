/*
 * Holds the field mappings for an LID type, split into six layers: surface, soil, drain, pavement,
 * storage and drainage mat. Each Add method wraps a domain field name, its SWMM label and its unit
 * in an entry and appends it to that layer's list. Lists keep insertion order and accept
 * duplicates. The properties return the lists themselves, so an adapter can iterate a layer's
 * entries in the order they were registered when it writes that layer's values.
 */
using System.Collections.Generic;

using Syrofen.Support.Units;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    class LIDTypeDataHelper
    {
        private List<LIDTypeDataHelperEntry> _SurfaceFields = new List<LIDTypeDataHelperEntry>();
        private List<LIDTypeDataHelperEntry> _SoilFields = new List<LIDTypeDataHelperEntry>();
        private List<LIDTypeDataHelperEntry> _DrainFields = new List<LIDTypeDataHelperEntry>();
        private List<LIDTypeDataHelperEntry> _PavementFields = new List<LIDTypeDataHelperEntry>();
        private List<LIDTypeDataHelperEntry> _StorageFields = new List<LIDTypeDataHelperEntry>();
        private List<LIDTypeDataHelperEntry> _DrainageMatFields = new List<LIDTypeDataHelperEntry>();

        #region Methods

        public void AddSurfaceFields(string field, string swmmLabel, Unit unit)
        {
            AddToList(_SurfaceFields, field, swmmLabel, unit);
        }
        public void AddSoilField(string field, string swmmLabel, Unit unit)
        {
            AddToList(_SoilFields, field, swmmLabel, unit);
        }
        public void AddDrainField(string field, string swmmLabel, Unit unit)
        {
            AddToList(_DrainFields, field, swmmLabel, unit);
        }
        public void AddPavement(string field, string swmmLabel, Unit unit)
        {
            AddToList(_PavementFields, field, swmmLabel, unit);
        }
        public void AddStorage(string field, string swmmLabel, Unit unit)
        {
            AddToList(_StorageFields, field, swmmLabel, unit);
        }
        public void AddDrainageMatField(string field, string swmmLabel, Unit unit)
        {
            AddToList(_DrainageMatFields, field, swmmLabel, unit);
        }

        /// <summary>
        /// Shared by every Add method, so all six layers build their entries the same way.
        /// </summary>
        private void AddToList(List<LIDTypeDataHelperEntry> list, string field, string swmmLabel, Unit unit)
        {
            LIDTypeDataHelperEntry e = new LIDTypeDataHelperEntry(field, swmmLabel, unit);

            list.Add(e);
        }

        #endregion
        #region Properties

        /// <summary>
        /// Returns the live list, not a copy, so changes made by a caller are seen by every later
        /// reader.
        /// </summary>
        public List<LIDTypeDataHelperEntry> SurfaceFields
        {
            get { return _SurfaceFields; }
        }
        public List<LIDTypeDataHelperEntry> SoilFields
        {
            get { return _SoilFields; }
        }
        public List<LIDTypeDataHelperEntry> DrainFields
        {
            get { return _DrainFields; }
        }
        public List<LIDTypeDataHelperEntry> PavementFields
        {
            get { return _PavementFields; }
        }
        public List<LIDTypeDataHelperEntry> StorageFields
        {
            get { return _StorageFields; }
        }
        public List<LIDTypeDataHelperEntry> DrainageMatFields
        {
            get { return _DrainageMatFields; }
        }

        #endregion

    }

    /// <summary>
    /// Pairs a domain field name with the SWMM label it maps to and the unit its value is in. All
    /// three are set once in the constructor and are read-only afterwards.
    /// </summary>
    class LIDTypeDataHelperEntry
    {
        private string _FieldName;
        private string _SwmmLabel;
        private Unit _Unit;

        public LIDTypeDataHelperEntry(string fieldName, string swmmLabel, Unit unit)
        {
            _FieldName = fieldName;
            _SwmmLabel = swmmLabel;
            _Unit = unit;
        }

        public string FieldName
        {
            get { return _FieldName; }
        }
        public string SwmmLabel
        {
            get { return _SwmmLabel; }
        }
        public Unit Unit
        {
            get { return _Unit; }
        }
    }
}
