/*
 * Each lookup by code goes through the generic helper Cached. Cached keeps a separate
 * code-to-object table for each requested interface type, so the same code under two kinds, such
 * as a unit and an ellipsoid, never collides. Each public Get* override hands Cached its Load*
 * hook and a call to the base class lookup as the fallback. Only non-null results are kept, so a
 * code that found nothing is tried again on the next call. Projection parameter types also have a
 * second table, keyed by authority-independent ID, which derived dictionaries fill and query
 * through the protected helpers, with a flag they can set once it is filled.
 */
using System;
using System.Collections.Generic;
using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    // The load-on-demand half of the cached dictionary: an object asked for by its code is taken from the
    // cache, else from the derived dictionary's Load* hook for its kind, else from the added dictionaries;
    // what is found is kept by its code. The code caches are filled by the derived dictionary's
    // Load*CodeCache hooks, which PreloadAll runs.
    public partial class SRSCachedDictionary
    {
        /// <summary>
        /// The outer key is the T that Cached was called with, for example typeof(IOgcUnit). The
        /// inner key is the code exactly as passed, compared by the default string comparer, so
        /// codes that differ only in case are kept apart.
        /// </summary>
        private readonly Dictionary<Type, Dictionary<string, object>> m_loaded = new Dictionary<Type, Dictionary<string, object>>();
        /// <summary>
        /// Filled only by AddProjectionParameterTypeToCache and read only by
        /// FindProjectionParameterTypeByAuthorityIndependentIDInCache. It is separate from
        /// m_loaded, so a type loaded by code through GetProjectionParameterType is not found here
        /// unless a derived dictionary also adds it.
        /// </summary>
        private readonly Dictionary<IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID, IOgcCartographicProjectionParameterType> m_parameterTypes = new Dictionary<IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID, IOgcCartographicProjectionParameterType>();
        /// <summary>
        /// False until a derived dictionary calls SetProjectionParameterTypeCodeCacheInitialized.
        /// Nothing here sets it back to false, and only the protected getter reads it.
        /// </summary>
        private bool m_projectionParameterTypeCodeCacheInitialized;

        /// <summary>
        /// load is the derived dictionary's hook and fallback is the base class lookup; the
        /// fallback runs only when load returns null. The table for T is made on the first request
        /// for that type.
        /// </summary>
        private T Cached<T>(string code, Func<string, T> load, Func<string, T> fallback) where T : class
        {
            // A null code returns null before any table is made or any hook runs, which also keeps
            // null out of the Dictionary, where it would throw as a key.
            if (null == code)
                return null;
            Dictionary<string, object> cache;
            if (!m_loaded.TryGetValue(typeof(T), out cache))
                m_loaded[typeof(T)] = cache = new Dictionary<string, object>();
            object kept;
            // A kept object is returned as is, so repeated lookups of one code give the same
            // instance. The cast holds because only results of type T are stored in the table for
            // typeof(T).
            if (cache.TryGetValue(code, out kept))
                return (T)kept;
            // Example: if LoadUnit returns null for a code and the base finds a unit, the base's
            // unit is stored, and the next GetUnit for that code skips both the hook and the base.
            T found = load(code) ?? fallback(code);
            // A null result is not stored, so every lookup of an unknown code costs a hook call
            // and a base call again.
            if (null != found)
                cache[code] = found;
            return found;
        }

        /// <summary>
        /// The fallback lambda calls the base class lookup, not this override, so a miss never
        /// re-enters Cached and cannot recurse.
        /// </summary>
        public override IOgcProjectedCoordinateReferenceSystem GetProjectedCoordinateReferenceSystem(string pi_Key) { return Cached(pi_Key, LoadProjectedCoordinateReferenceSystem, k => base.GetProjectedCoordinateReferenceSystem(k)); }
        public override IOgcGeographicCoordinateReferenceSystem GetGeographicCoordinateReferenceSystem(string pi_Code) { return Cached(pi_Code, LoadGeographicCoordinateReferenceSystem, k => base.GetGeographicCoordinateReferenceSystem(k)); }
        public override IOgcLocalCoordinateReferenceSystem GetLocalCoordinateReferenceSystem(string key) { return Cached(key, LoadLocalCoordinateReferenceSystem, k => base.GetLocalCoordinateReferenceSystem(k)); }
        public override IOgcCartographicProjection GetProjection(string pi_Code) { return Cached(pi_Code, LoadProjection, k => base.GetProjection(k)); }
        public override IOgcCartographicProjectionMethod GetProjectionMethod(string pi_Code) { return Cached(pi_Code, LoadProjectionMethod, k => base.GetProjectionMethod(k)); }
        public override IOgcCartographicProjectionParameterType GetProjectionParameterType(string pi_Code) { return Cached(pi_Code, LoadProjectionParameterType, k => base.GetProjectionParameterType(k)); }
        public override IOgcHorizontalDatum GetHorizontalDatum(string pi_Code) { return Cached(pi_Code, LoadHorizontalDatum, k => base.GetHorizontalDatum(k)); }
        public override IOgcLocalDatum GetLocalDatum(string key) { return Cached(key, LoadLocalDatum, k => base.GetLocalDatum(k)); }
        public override IOgcEllipsoid GetEllipsoid(string pi_Code) { return Cached(pi_Code, LoadEllipsoid, k => base.GetEllipsoid(k)); }
        public override IOgcMeridian GetPrimeMeridian(string pi_Code) { return Cached(pi_Code, LoadPrimeMeridian, k => base.GetPrimeMeridian(k)); }
        public override IOgcUnit GetUnit(string pi_Code) { return Cached(pi_Code, LoadUnit, k => base.GetUnit(k)); }
        public override IOgcCartesianDomain GetCartesianDomain(string pi_Code) { return Cached(pi_Code, LoadCartesianDomain, k => base.GetCartesianDomain(k)); }
        public override IOgcGeographicDomain GetGeographicDomain(string pi_Code) { return Cached(pi_Code, LoadGeographicDomain, k => base.GetGeographicDomain(k)); }
        public override IOgcCoordinateSystemAxis GetCoordinateSystemAxis(string pi_Code) { return Cached(pi_Code, LoadCoordinateSystemAxis, k => base.GetCoordinateSystemAxis(k)); }
        public override IOgcCoordinateSystemKind GetCoordinateSystemKind(string pi_Code) { return Cached(pi_Code, LoadCoordinateSystemKind, k => base.GetCoordinateSystemKind(k)); }
        public override IOgcHorizontalDatumTransformation GetHorizontalDatumTransformation(string pi_Code) { return Cached(pi_Code, LoadHorizontalDatumTransformation, k => base.GetHorizontalDatumTransformation(k)); }
        public override IOgcHorizontalDatumTransformationMethod GetHorizontalDatumTransformationMethod(string pi_Code) { return Cached(pi_Code, LoadHorizontalDatumTransformationMethod, k => base.GetHorizontalDatumTransformationMethod(k)); }
        public override IOgcHorizontalDatumTransformationParameterType GetHorizontalDatumTransformationParameterType(string pi_Code) { return Cached(pi_Code, LoadHorizontalDatumTransformationParameterType, k => base.GetHorizontalDatumTransformationParameterType(k)); }

        // The hooks: this dictionary loads nothing by itself.
        protected virtual IOgcProjectedCoordinateReferenceSystem LoadProjectedCoordinateReferenceSystem(string pi_Code) { return null; }
        protected virtual IOgcGeographicCoordinateReferenceSystem LoadGeographicCoordinateReferenceSystem(string pi_Code) { return null; }
        protected virtual IOgcLocalCoordinateReferenceSystem LoadLocalCoordinateReferenceSystem(string pi_Code) { return null; }
        protected virtual IOgcCartographicProjection LoadProjection(string pi_Code) { return null; }
        protected virtual IOgcCartographicProjectionMethod LoadProjectionMethod(string pi_Code) { return null; }
        protected virtual IOgcCartographicProjectionParameterType LoadProjectionParameterType(string pi_Code) { return null; }
        protected virtual IOgcHorizontalDatum LoadHorizontalDatum(string pi_Code) { return null; }
        protected virtual IOgcLocalDatum LoadLocalDatum(string pi_Code) { return null; }
        protected virtual IOgcEllipsoid LoadEllipsoid(string pi_Code) { return null; }
        protected virtual IOgcMeridian LoadPrimeMeridian(string pi_Code) { return null; }
        protected virtual IOgcUnit LoadUnit(string pi_Code) { return null; }
        protected virtual IOgcCartesianDomain LoadCartesianDomain(string pi_Code) { return null; }
        protected virtual IOgcGeographicDomain LoadGeographicDomain(string pi_Code) { return null; }
        protected virtual IOgcCoordinateSystemAxis LoadCoordinateSystemAxis(string pi_Code) { return null; }
        protected virtual IOgcCoordinateSystemKind LoadCoordinateSystemKind(string pi_Code) { return null; }
        protected virtual IOgcHorizontalDatumTransformation LoadHorizontalDatumTransformation(string pi_Code) { return null; }
        protected virtual IOgcHorizontalDatumTransformationMethod LoadHorizontalDatumTransformationMethod(string pi_Code) { return null; }
        protected virtual IOgcHorizontalDatumTransformationParameterType LoadHorizontalDatumTransformationParameterType(string pi_Code) { return null; }

        /// <summary>
        /// The Load*CodeCache hooks do nothing unless overridden, and in this class they run only
        /// from PreloadAll. Nothing here reads what they fill.
        /// </summary>
        protected virtual void LoadProjectedCodeCache() { }
        protected virtual void LoadGeographicCodeCache() { }
        protected virtual void LoadLocalCodeCache() { }
        protected virtual void LoadProjectionMethodCodeCache() { }
        protected virtual void LoadUnitCodeCache() { }
        protected virtual void LoadProjectionParameterTypeCodeCache() { }

        /// <summary>
        /// A derived dictionary can test this before filling its parameter-type cache, since
        /// PreloadAll may run the fill hook more than once.
        /// </summary>
        protected bool GetProjectionParameterTypeCodeCacheInitialized() { return m_projectionParameterTypeCodeCacheInitialized; }
        protected void SetProjectionParameterTypeCodeCacheInitialized() { m_projectionParameterTypeCodeCacheInitialized = true; }

        /// <summary>Null when no type of that ID has been kept.</summary>
        protected IOgcCartographicProjectionParameterType FindProjectionParameterTypeByAuthorityIndependentIDInCache(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID paramID)
        {
            IOgcCartographicProjectionParameterType type;
            // Misses are not looked up anywhere else; the caller decides what to ask next.
            return m_parameterTypes.TryGetValue(paramID, out type) ? type : null;
        }

        /// <summary>Keeps the type by its authority-independent ID; the first one kept for an ID stays.</summary>
        protected void AddProjectionParameterTypeToCache(IOgcCartographicProjectionParameterType type)
        {
            // The ID is checked first because Dictionary.Add throws on a duplicate key, so a later
            // type with the same ID is dropped, not replaced. A null type is ignored.
            if (null != type && !m_parameterTypes.ContainsKey(type.GetAuthorityIndependentID()))
                m_parameterTypes.Add(type.GetAuthorityIndependentID(), type);
        }

        /// <summary>Fills every code cache; may be called more than once.</summary>
        public virtual bool PreloadAll()
        {
            // The hooks run in this fixed order, and later hooks may rely on what earlier ones
            // filled. The result is true whatever the hooks did, so a derived override that can
            // fail must report that itself.
            LoadProjectedCodeCache();
            LoadGeographicCodeCache();
            LoadLocalCodeCache();
            LoadProjectionMethodCodeCache();
            LoadUnitCodeCache();
            LoadProjectionParameterTypeCodeCache();
            return true;
        }

        /// <summary>The default factory registered with SRSMasterRepository, else the projection-based one.</summary>
        public virtual ISRSCoordinateTransformationFactory GetCoordinateTransformationFactory()
        {
            // When no default factory is registered, each call makes a new projection-based
            // factory, so two calls return different objects.
            return SRSMasterRepository.GetDefaultTransformFactory() ?? new SRSCoordinateTransformationFactory();
        }
    }
}
