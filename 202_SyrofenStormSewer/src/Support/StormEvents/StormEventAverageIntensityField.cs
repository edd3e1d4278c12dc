/*
 * Supplies a storm event's average rainfall intensity as a read-only real field. Each value is
 * computed through a RainfallReader built over the domain data set. Results are cached per ID on
 * first read and kept until Clear is called, so a caller that changes rainfall data must clear the
 * field to see new values. The storage unit is centimeters per hour, and the working unit starts
 * out equal to it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.StormSewer.Library.StormEvents;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Library;
using Syrofen.Calculations.StormDerivedEngine;


namespace Syrofen.StormSewer.Support.StormEvents
{
    public class StormEventAverageIntensityField : IField, IUnitizedField
    {
        #region Constructor(s)
        public StormEventAverageIntensityField(IDomainDataSet domainDataSet)
        {
            // DomainDataSet must be set first, because the RainfallReader is built from it on the
            // next line.
            DomainDataSet = domainDataSet;
            RainfallReader = new RainfallReader(DomainDataSet);
            Notes = string.Empty;
            Category = string.Empty;
            WorkingUnitIndex = StorageUnitIndex;
        }
        #endregion

        #region Fields
        /// <summary>
        /// Backing store for AverageIntensities, created on first access.
        /// </summary>
        IDictionary<int, double> m_averageIntensities;
        #endregion

        #region Public Methods

        /// <summary>
        /// Empties the cache, so the next GetValue asks the reader again for each ID.
        /// </summary>
        public void Clear()
        {
            AverageIntensities.Clear();
        }

        #endregion

        #region IField Members
        /// <summary>
        /// On a cache miss the reader's result is stored before it is returned. For example, the
        /// first GetValue(7) calls GetAverageIntensityFor(7), and later calls for 7 return that
        /// stored number without reading again.
        /// </summary>
        public object GetValue(int id)
        {
            if (!AverageIntensities.ContainsKey(id))
            {
                AverageIntensities.Add(id, RainfallReader.GetAverageIntensityFor(id));
            }

            return AverageIntensities[id];
        }

        /// <summary>
        /// Unboxes the cached double; the value is not converted to WorkingUnitIndex.
        /// </summary>
        public double GetDoubleValue(int id)
        {
            return (double)GetValue(id);

        }

        /// <summary>
        /// Both GetValues overloads return a new empty table, so values are only available one ID
        /// at a time through GetValue.
        /// </summary>
        public IDictionary GetValues(HmIDCollection ids)
        {
            return new Hashtable();
        }

        public IDictionary GetValues()
        {
            return new Hashtable();
        }

        public int Id
        {
            get { return 88; }
        }

        public string Label
        {
            get { return TextManager.Current[Name]; }
            set { }
        }

        public string Name
        {
            get { return "StormEventAverageIntensityField"; }
        }

        public string Notes
        {
            get;
            set;
        }

        public string Category
        {
            get;
            set;
        }

        public FieldDataType FieldDataType
        {
            get
            {
               return FieldDataType.Real;
            }
        }


        #endregion

        #region IUnitizedField Members

        public UnitConversionManager.UnitIndex StorageUnitIndex
        {
            // The rainfall reader (102) gives its intensities in centimeters per hour.
            get { return UnitConversionManager.UnitIndex.CentimetersPerHour; }
        }

        /// <summary>
        /// Only records the unit. GetValue returns the reader's numbers unchanged.
        /// </summary>
        public UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get;
            set;
        }

        #endregion

        #region Private Poroprties
        private IDomainDataSet DomainDataSet
        {

            get;
            set;
        }

        private IRainfallReader RainfallReader
        {
            get;
            set;

        }

        private IDictionary<int, double> AverageIntensities
        {
            get
            {
                if (m_averageIntensities == null)
                {
                    m_averageIntensities = DictionaryLibrary.NewDictionary<int, double>(101);
                }

                return m_averageIntensities;
            }
        }

        #endregion
    }
}
