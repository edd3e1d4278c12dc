/*
 * Produces display text naming the source of the storm event an alternative references. It reads
 * the event identifier and finds the single storm event group row holding it. If that group
 * records both an engineering library Guid and a reference Guid, and the library is available and
 * contains the reference, the text is built from the reference label and the library source. Every
 * other case returns the localized local storm event text, which is cached per event Guid. The
 * connected-source text is built again on each call and is never stored. Clear empties the cache,
 * and bulk reads throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;

namespace Syrofen.StormSewer.Support.StormEvents
{
    public class StormEventSourceField : IField
    {
        private IDomainDataSet m_domainDataSet;
        /// <summary>
        /// Passed to the engineering library service when checking for and fetching a group's
        /// library.
        /// </summary>
        private HmiProductBeta m_product;
        /// <summary>
        /// Holds only the local fallback text, keyed by event Guid.
        /// </summary>
        private IDictionary<Guid, string> m_sources;

        #region Constructors

        public StormEventSourceField(IDomainDataSet domainDataSet, HmiProductBeta product)
        {
            m_domainDataSet = domainDataSet;
            m_product = product;
        }

        #endregion

        #region IField Members

        public void Clear()
        {
            this.Sources.Clear();
        }

        public object GetValue(int id)
        {
            return GetSource(id);
        }

        public IDictionary GetValues(HmIDCollection ids)
        {
            throw new NotSupportedException();
        }

        public IDictionary GetValues()
        {
            throw new NotSupportedException();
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

        public string Name
        {
            get { return "StormEvent_Source"; }
        }

        public FieldDataType FieldDataType
        {
            get { return FieldDataType.Text; }
        }

        public string Label
        {
            get { return TextManager.Current[this.Name]; }
            set { }
        }

        public string Category
        {
            get { return string.Empty; }
            set { }
        }

        #endregion
        #region Public methods

        private string GetSource(int alternativeId)
        {
            //special case for no events rainfall.
            IField storeventIdfield = DomainDataSet.FieldManager.SystemRecordField("SystemStormEventID", "RainfallRunoff");
            object oStormIdObj = storeventIdfield.GetValue(alternativeId);
            Guid guidIDFEvent = GetGuid(oStormIdObj);
            // A cached Guid or Guid.Empty skips the query and goes straight to the cache below.
            if (!Sources.ContainsKey(guidIDFEvent) && guidIDFEvent != Guid.Empty)
            {
                string strStormIDString = (string)oStormIdObj;
                Guid guidStormID = guidIDFEvent;
                
                ISupportElementManager manager = this.DomainDataSet.SupportElementManager(ElementID.StormEventGroup);
                IField stormCollectionField = manager.SupportElementField(PropertyName.StormEventsCollection);
                
                ICollectionFieldListManager stormCollectionFieldListManager = ((ICollectionField)stormCollectionField).GetEmptyCollectionFieldListManager();
                IField filterField = stormCollectionFieldListManager.Field(PropertyName.StormEventsCollection_StormIdentifier);
                
                FilterContextCollection sEFilterCollection = new FilterContextCollection();
                sEFilterCollection.Add(filterField, ComparisonOperator.EqualTo, guidStormID.ToString());

                ICrossElementFieldListManager crossElementListManager =
                    manager.CrossElementFieldListManager(PropertyName.StormEventsCollection, new SortContextCollection(), sEFilterCollection);
                // Exactly one matching row is required; zero or duplicate matches use the local
                // text.
                if(crossElementListManager.Count==1)
                {
                    IField groupIdField = crossElementListManager.Field(PropertyName.ElementID);
                    int nStormEventId = (int) groupIdField.GetValue(0);
                    ISupportElement stormEventGroupElement = 
                        (ISupportElement)manager.Element(nStormEventId);
                    // Both the library Guid and the reference Guid must be set before the library
                    // is consulted.
                    if (stormEventGroupElement.EngineeringLibraryGuid != Guid.Empty &&
                        stormEventGroupElement.EngineeringReferenceGuid != Guid.Empty)
                    {
                        // The library is checked for existence before it is fetched, and the
                        // fetched object is also checked for null.
                        if (EngineeringLibraryService.Exists(stormEventGroupElement.EngineeringLibraryGuid, Product))
                        {
                            IEngineeringLibrary library = EngineeringLibraryService.EngineeringLibrary(stormEventGroupElement.EngineeringLibraryGuid, Product);
                            if(library != null)
                            if (library.IsSourceAvailable() && library.Exists(stormEventGroupElement.EngineeringReferenceGuid))
                            {
                                IEngineeringReference reference = library.GetEngineeringObject(
                                    stormEventGroupElement.EngineeringReferenceGuid);
                                // The text template takes the reference label and the library
                                // source as arguments. The result is not added to Sources, so the
                                // lookup repeats on every call.
                                return TextManager.Current["StormEventSource_ConnectedSource", reference.Label, library.Source];
                            }
                        }
                    }
                }
            }

            // The fallback for every other path, including Guid.Empty, which is cached once and
            // then reused.
            if (!Sources.ContainsKey(guidIDFEvent))
                Sources.Add(guidIDFEvent, TextManager.Current[LOCALSTORMEVENT]);

            return Sources[guidIDFEvent];
        }

        #endregion

        #region Private methods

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
        #endregion

        #region Properties

        private IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
        }

        private HmiProductBeta Product
        {
            get { return m_product; }
        }
        /// <summary>
        /// Dictionary of source strings based on storm event guid.
        /// </summary>
        private IDictionary<Guid, string> Sources
        {
            get
            {
                // Created lazily with an initial capacity of 101.
                if (m_sources == null)
                    m_sources = DictionaryLibrary.NewDictionary<Guid, string>(101);

                return m_sources;
            }
        }
        #endregion

        #region const
        /// <summary>
        /// For localization
        /// </summary>
        private const string LOCALSTORMEVENT = "localstormevent";

        #endregion
    }
}
