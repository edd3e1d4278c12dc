/*
 * Reports the return period of the storm event an alternative references. Results are cached per
 * event Guid, so alternatives sharing an event share one entry. A lookup reads the event
 * identifier from the RainfallRunoff system record and filters the collection rows of all storm
 * event groups to that identifier. It then reads the first row's return event in the working unit.
 * A missing identifier or an empty stored value is cached as NaN. Clear or a change of working
 * unit empties the cache, and bulk reads throw. Subclasses override GetDoubleValue and Name and
 * reuse GetAlternativeReturnPeriod.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Units;




namespace Syrofen.StormSewer.Support.StormEvents
{
    public class StormEventReturnPeriodField : IUnitizedField
    {
        #region Fields

        private IDomainDataSet m_domainDataSet;
        private UnitConversionManager.UnitIndex m_workingUnitIndex;

        /// <summary>
        /// Keyed by event Guid. The Guid.Empty entry holds NaN for alternatives with no event.
        /// </summary>
        private IDictionary<Guid, double> m_returnPeriods = null;

        #endregion

        #region Constructors

        public StormEventReturnPeriodField(IDomainDataSet domainDataSet)
        {
            m_domainDataSet = domainDataSet;
            // Goes through the setter. The dictionary is still null at this point, so nothing is
            // cleared.
            this.WorkingUnitIndex = this.StorageUnitIndex;
        }

        #endregion

        #region IField Members

        /// <summary>
        /// Apart from a unit change, this is the only way to drop entries, so edited storm data is
        /// not reflected until it is called.
        /// </summary>
        public void Clear()
        {
            this.ReturnPeriods.Clear();
        }

        public object GetValue(int id)
        {
            // Boxes GetDoubleValue, so an override of that method also changes what GetValue
            // returns.
            return this.GetDoubleValue(id);
        }

        public IDictionary GetValues(HmIDCollection ids)
        {
            throw new NotSupportedException("GetValues not supported.");
        }

        public IDictionary GetValues()
        {
            throw new NotSupportedException("GetValues not supported.");
        }

        public virtual double GetDoubleValue(int id)
        {
            return this.GetAlternativeReturnPeriod(id);
        }

        public int Id
        {
            get { return 0; }
        }

        public string Notes
        {
            get { return string.Empty; }
            set { }
        }

        public virtual string Name
        {
            get { return "StormEventsCollection_ReturnEvent"; }
        }

        public FieldDataType FieldDataType
        {
            get { return FieldDataType.Real; }
        }

        public string Label
        {
            get { return TextManager.Current[this.Name]; }
            set { }
        }

        public string Category
        {
            get { return TextManager.Current["RainfallCategory"]; }
            set { }
        }

        #endregion
        #region IUnitzedField Members

        public UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get { return m_workingUnitIndex; }
            set 
            {
                // The null check avoids creating the dictionary just to clear it.
                if (m_workingUnitIndex != value && m_returnPeriods != null)
                    m_returnPeriods.Clear();
                m_workingUnitIndex = value;
            }
        }

        public UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get { return UnitConversionManager.UnitIndex.Years; }
        }

        #endregion
        #region Methods

        /// <summary>
        /// Takes an alternative id and returns the cached or newly read return period. The query
        /// runs only for a non-empty Guid that is not yet cached.
        /// </summary>
        protected double GetAlternativeReturnPeriod(int alternativeId)
        {
            //special case for no events rainfall.
            IField storeventIdfield = DomainDataSet.FieldManager.SystemRecordField("SystemStormEventID", "RainfallRunoff");
            object oStormIdObj = storeventIdfield.GetValue(alternativeId);
            Guid guidIDFEvent = GetGuid(oStormIdObj);
            if (guidIDFEvent != Guid.Empty && !ReturnPeriods.ContainsKey(guidIDFEvent))
            {
                string strStormIDString = (string) oStormIdObj;
                Guid guidStormID = guidIDFEvent;

                ISupportElementManager manager = this.DomainDataSet.SupportElementManager(ElementID.StormEventGroup);
                IField stormCollectionField = manager.SupportElementField(PropertyName.StormEventsCollection);

                ICollectionFieldListManager stormCollectionFieldListManager =
                    ((ICollectionField)stormCollectionField).GetEmptyCollectionFieldListManager();
                IField filterField = stormCollectionFieldListManager.Field(PropertyName.StormEventsCollection_StormIdentifier);

                FilterContextCollection sEFilterCollection = new FilterContextCollection();
                sEFilterCollection.Add(filterField, ComparisonOperator.EqualTo, guidStormID.ToString());

                ICrossElementFieldListManager crossElementListManager =
                    manager.CrossElementFieldListManager(PropertyName.StormEventsCollection, new SortContextCollection(), sEFilterCollection);
                // Row 0 is the first row matching the identifier. Setting the unit first makes the
                // value come back in this field's working unit.
                IField curveField = crossElementListManager.Field("StormEventsCollection_ReturnEvent");
                ((IUnitizedField)curveField).WorkingUnitIndex = WorkingUnitIndex;
                // DBNull means no return period is stored. The Guid is then left to be cached as
                // NaN below.
                if (curveField.GetValue(0) != DBNull.Value)
                {
                    
                    this.ReturnPeriods.Add(guidIDFEvent, ((IUnitizedField)curveField).GetDoubleValue(0));
                }
            }

            // An empty identifier and an empty stored value both get NaN, so repeated reads hit
            // the cache.
            if (!this.ReturnPeriods.ContainsKey(guidIDFEvent))
                this.ReturnPeriods.Add(guidIDFEvent, Double.NaN);

            return this.ReturnPeriods[guidIDFEvent];
        }

        #endregion

        #region Properties

        protected IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
        }
        #endregion

        /// <summary>
        /// Null, non-string and blank values give Guid.Empty. Other strings must parse as a Guid.
        /// </summary>
        private Guid GetGuid(object objID)
        {
            if (objID != null && objID is string)
            {
                string strGuid = (string)objID;
                if (strGuid.Trim().Length == 0)
                    return Guid.Empty;
                return new Guid(strGuid);
            }
            return Guid.Empty;
        }

        private IDictionary<Guid, double> ReturnPeriods
        {
            get
            {
                // Created lazily with an initial capacity of 101.
                if(m_returnPeriods == null)
                    m_returnPeriods = DictionaryLibrary.NewDictionary<Guid, double>(101);

                return m_returnPeriods;
            }
        }
    }
}
