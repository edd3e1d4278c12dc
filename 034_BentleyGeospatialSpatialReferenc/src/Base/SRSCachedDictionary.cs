/*
 * Lookups combine the dictionaries added here in three ways: single lookups take the first
 * non-null answer in adding order (First), counts are summed over all of them (Count), and index
 * lookups walk the same order, subtracting each dictionary's count (ByIndex). Each added
 * dictionary is kept in m_sources, which these helpers read, and is also passed to the base class,
 * whose lookup GetCoordinateReferenceSystem falls back on. Systems found by key are kept in
 * m_systems.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>
    /// The shared dictionary of spatial reference systems (Instance()): it answers from the dictionaries added
    /// to it, in the order they were added, and keeps each system it finds by its key so that the next lookup of
    /// that key gets the same object. A derived dictionary loads its objects on demand through the Load* hooks
    /// (SRSCachedDictionary.Load.cs), which are asked before the added dictionaries.
    /// </summary>
    public partial class SRSCachedDictionary : SRSComplexDictionary, ISRSTransformationFactoryProvider
    {
        /// <summary>
        /// Set by the first Instance() call and never replaced or cleared afterwards.
        /// </summary>
        private static SRSCachedDictionary s_instance;
        /// <summary>
        /// Adding order decides which dictionary answers first in First and how ByIndex numbers
        /// entries. The same dictionary added twice is kept twice and counted twice.
        /// </summary>
        private readonly List<ISRSDictionary> m_sources = new List<ISRSDictionary>();
        /// <summary>
        /// Separate from the per-type tables in m_loaded, so a system kept here is not seen by
        /// GetProjectedCoordinateReferenceSystem and the other kind-specific lookups.
        /// </summary>
        private readonly Dictionary<string, IOgcCoordinateReferenceSystem> m_systems = new Dictionary<string, IOgcCoordinateReferenceSystem>();

        /// <summary>The program's shared dictionary, made on first use.</summary>
        public static SRSCachedDictionary Instance()
        {
            if (null == s_instance)
                s_instance = new SRSCachedDictionary();
            return s_instance;
        }

        public override bool AddDictionary(ISRSDictionary dictionary)
        {
            // A null dictionary is not kept here, but it is still passed to the base class, and
            // the base's result is returned.
            if (null != dictionary)
                m_sources.Add(dictionary);
            return base.AddDictionary(dictionary);
        }

        /// <summary>A null key finds nothing; a key found once is answered from the cache after.</summary>
        public override IOgcCoordinateReferenceSystem GetCoordinateReferenceSystem(string pi_Key)
        {
            if (null == pi_Key)
                return null;
            IOgcCoordinateReferenceSystem system;
            if (m_systems.TryGetValue(pi_Key, out system))
                return system;
            // A miss is passed to the base class lookup. A null result is not stored, so an
            // unknown key is asked of the base again each time.
            system = base.GetCoordinateReferenceSystem(pi_Key);
            if (null != system)
                m_systems[pi_Key] = system;
            return system;
        }

        // A type kept in the parameter-type cache answers first.
        public override IOgcCartographicProjectionParameterType GetProjectionParameterTypeByAuthorityIndependentID(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID paramID)
        {
            // The added dictionaries are asked only when the local parameter-type cache has
            // nothing for that ID.
            return FindProjectionParameterTypeByAuthorityIndependentIDInCache(paramID) ?? First(d => d.GetProjectionParameterTypeByAuthorityIndependentID(paramID));
        }

        public override IOgcCartographicProjectionMethod GetProjectionMethodByAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID methodID)
        {
            return First(d => d.GetProjectionMethodByAuthorityIndependentID(methodID));
        }

        public override bool GetEquivalentUnits(ArrayList po_pEquivalentUnits, IOgcUnit unit)
        {
            // Every dictionary is asked, not just until the first hit, so each can append to the
            // same list. found is true if any one reported a match, and the list may hold the same
            // unit more than once.
            bool found = false;
            foreach (ISRSDictionary dictionary in m_sources)
                found |= dictionary.GetEquivalentUnits(po_pEquivalentUnits, unit);
            return found;
        }

        public override bool IsDatumKnown(string datumCode)
        {
            // Exists stops at the first dictionary that knows the code, and returns false when
            // none have been added.
            return m_sources.Exists(d => d.IsDatumKnown(datumCode));
        }

        public override bool GetEquivalentEllipsoids(ArrayList po_pEquivalentEllipsoids, IOgcEllipsoid ellipsoid)
        {
            bool found = false;
            foreach (ISRSDictionary dictionary in m_sources)
                found |= dictionary.GetEquivalentEllipsoids(po_pEquivalentEllipsoids, ellipsoid);
            return found;
        }

        public override string PrimaryAuthorityName()
        {
            // Only the first added dictionary names the authority; this is null until a dictionary
            // is added.
            return m_sources.Count > 0 ? m_sources[0].PrimaryAuthorityName() : null;
        }

        public override uint GetNumberOfProjected() { return Count(d => d.GetNumberOfProjected()); }
        public override uint GetNumberOfGeographic() { return Count(d => d.GetNumberOfGeographic()); }
        public override uint GetNumberOfLocal() { return Count(d => d.GetNumberOfLocal()); }
        public override uint GetNumberOfProjectionMethods() { return Count(d => d.GetNumberOfProjectionMethods()); }
        public override uint GetNumberOfUnits() { return Count(d => d.GetNumberOfUnits()); }
        public override uint GetNumberOfProjectionParameterTypes() { return Count(d => d.GetNumberOfProjectionParameterTypes()); }
        public override uint GetNumberOfHorizontalDatums() { return Count(d => d.GetNumberOfHorizontalDatums()); }
        public override uint GetNumberOfEllipsoids() { return Count(d => d.GetNumberOfEllipsoids()); }

        public override IOgcProjectedCoordinateReferenceSystem GetProjectedByIndex(uint pi_Index) { return ByIndex(pi_Index, d => d.GetNumberOfProjected(), (d, i) => d.GetProjectedByIndex(i)); }
        public override IOgcGeographicCoordinateReferenceSystem GetGeographicByIndex(uint pi_Index) { return ByIndex(pi_Index, d => d.GetNumberOfGeographic(), (d, i) => d.GetGeographicByIndex(i)); }
        public override IOgcLocalCoordinateReferenceSystem GetLocalByIndex(uint pi_Index) { return ByIndex(pi_Index, d => d.GetNumberOfLocal(), (d, i) => d.GetLocalByIndex(i)); }
        public override IOgcUnit GetUnitByIndex(uint pi_Index) { return ByIndex(pi_Index, d => d.GetNumberOfUnits(), (d, i) => d.GetUnitByIndex(i)); }
        public override IOgcHorizontalDatum GetHorizontalDatumByIndex(uint index) { return ByIndex(index, d => d.GetNumberOfHorizontalDatums(), (d, i) => d.GetHorizontalDatumByIndex(i)); }
        public override IOgcEllipsoid GetEllipsoidByIndex(uint index) { return ByIndex(index, d => d.GetNumberOfEllipsoids(), (d, i) => d.GetEllipsoidByIndex(i)); }

        private T First<T>(Func<ISRSDictionary, T> lookup) where T : class
        {
            foreach (ISRSDictionary dictionary in m_sources)
            {
                // Dictionaries after the first non-null answer are not asked.
                T found = lookup(dictionary);
                if (null != found)
                    return found;
            }
            return null;
        }

        private uint Count(Func<ISRSDictionary, uint> count)
        {
            uint total = 0;
            foreach (ISRSDictionary dictionary in m_sources)
                total += count(dictionary);
            return total;
        }

        // The index runs over the added dictionaries one after the other.
        private T ByIndex<T>(uint index, Func<ISRSDictionary, uint> count, Func<ISRSDictionary, uint, T> get) where T : class
        {
            // Example: with counts 3 and 5 and index 4, the first dictionary fails 4 < 3, so the
            // index becomes 1, and the second dictionary returns its entry 1.
            foreach (ISRSDictionary dictionary in m_sources)
            {
                uint n = count(dictionary);
                if (index < n)
                    return get(dictionary, index);
                index -= n;
            }
            // An index at or past the summed count returns null, as does any index when no
            // dictionaries have been added.
            return null;
        }
    }
}
