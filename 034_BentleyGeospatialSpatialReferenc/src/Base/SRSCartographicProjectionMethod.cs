/*
 * Stores a projection method's id, family, reversibility, formula and example, together with a
 * list of parameter types and a list of default parameters, each matched by the type's
 * authority-independent id. Parameter types are unique by id, and a default is accepted only for a
 * declared type that has no default yet. Types must therefore be added before their defaults,
 * which is the order Construct follows. CompleteWith merges another method's types and defaults
 * into this one when the ids agree, and IsEquivalentTo compares the ids and the sets of types.
 * Every disposal entry point routes to the virtual Dispose(bool).
 */
using System;
using System.Collections;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>
    /// Base of the projection methods: a described object holding the method's id, family, reversibility,
    /// formula and example, its parameter types and its default parameters.
    /// </summary>
    public class SRSCartographicProjectionMethod : CDescribedObject, IOgcCartographicProjectionMethod, IDisposable
    {
        /// <summary>
        /// Starts undefined so that CompleteWith can tell an unset id apart and adopt the other
        /// method's id.
        /// </summary>
        private IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID m_id = IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.UNDEFINED_PROJECTION;
        private IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodFamily m_family;
        private bool m_reversible;
        /// <summary>
        /// Records whether reversibility was ever set, since m_reversible alone cannot tell an
        /// unset false from an explicit false; CompleteWith reads it.
        /// </summary>
        private bool m_reversibleSet;
        private string m_formula;
        private string m_example;
        /// <summary>
        /// Unique by id; AddParameterType refuses a second type with the same id.
        /// </summary>
        private readonly ArrayList m_parameterTypes = new ArrayList();
        /// <summary>
        /// At most one default per declared type id; GetDefaultParameterOfType searches it
        /// linearly.
        /// </summary>
        private readonly ArrayList m_defaultParameters = new ArrayList();

        public SRSCartographicProjectionMethod()
        {
        }

        /// <summary>A method filled in from the predefined methods' table.</summary>
        public SRSCartographicProjectionMethod(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID methodID, ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, bool defaultParameters)
        {
            // When the table cannot build this id, only the id is set, which also names the method
            // after the id if it has no name yet.
            if (!SRSPredefinedProjectionMethods.Construct(this, methodID, paramTypeProvider, objectFactory, defaultParameters))
                SetAuthorityIndependentID(methodID);
        }

        public virtual void Dispose()
        {
            // Each disposal entry point calls Dispose(true); the base version has nothing to
            // release, so any cleanup lives in overrides.
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        protected void _Dispose(bool disposing)
        {
            Dispose(disposing);
        }

        protected void Destroy()
        {
            Dispose(true);
        }

        protected void __ComDispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// The parameter types that the world projections share: central meridian, false easting and false
        /// northing, with zero defaults when asked.
        /// </summary>
        public static void Construct(IOgcCartographicProjectionMethod method, ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, bool defaultParameters)
        {
            // Types go in the order listed; a type the method already has is not added again, and
            // its default is also refused if one exists.
            foreach (IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID id in new[] {
                IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin,
                IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_easting,
                IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_northing })
            {
                IOgcCartographicProjectionParameterType type = GetOrCreateCartographicPrjParamType(paramTypeProvider, objectFactory, id);
                method.AddParameterType(type);
                // The default is accepted only because its type was added just before it; each
                // default value is 0.0.
                if (defaultParameters)
                    method.AddDefaultParameter(CreateCartographicPrjParam(objectFactory, type, 0.0));
            }
        }

        protected static IOgcCartographicProjectionParameterType GetOrCreateCartographicPrjParamType(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID id)
        {
            return SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, id);
        }

        protected static IOgcCartographicProjectionParameter CreateCartographicPrjParam(IOgcSRSObjectFactory objectFactory, IOgcCartographicProjectionParameterType type, double value)
        {
            return SRSCartographicProjectionParameter.CreateParameter(objectFactory, type, value);
        }

        public IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID AuthorityIndependentID
        {
            get { return GetAuthorityIndependentID(); }
            set { SetAuthorityIndependentID(value); }
        }

        public virtual IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID GetAuthorityIndependentID() { return m_id; }

        public virtual bool SetAuthorityIndependentID(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID methodID)
        {
            m_id = methodID;
            // Only an empty name is replaced, by the enum's name such as TransverseMercator; a
            // name that is already set is kept.
            if (string.IsNullOrEmpty(GetName()))
                SetName(methodID.ToString());
            return true;
        }

        public IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodFamily Family
        {
            get { return GetFamily(); }
            set { SetFamily(value); }
        }

        public virtual IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodFamily GetFamily() { return m_family; }

        public virtual bool SetFamily(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodFamily family)
        {
            m_family = family;
            return true;
        }

        public bool Reversible
        {
            get { return IsReversible(); }
            set { SetReversible(value); }
        }

        public virtual bool IsReversible() { return m_reversible; }

        public virtual bool SetReversible(bool reversible)
        {
            m_reversible = reversible;
            // Marks the value as explicit, so CompleteWith will not overwrite it.
            m_reversibleSet = true;
            return true;
        }

        public virtual bool IsReversibleSet() { return m_reversibleSet; }

        public string Formula
        {
            get { return GetFormula(); }
            set { SetFormula(value); }
        }

        public virtual string GetFormula() { return m_formula; }

        public virtual bool SetFormula(string formula)
        {
            m_formula = formula;
            return true;
        }

        public string Example
        {
            get { return GetExample(); }
            set { SetExample(value); }
        }

        public virtual string GetExample() { return m_example; }

        public virtual bool SetExample(string example)
        {
            m_example = example;
            return true;
        }

        public virtual ArrayList GetParameterTypes() { return new ArrayList(m_parameterTypes); }

        public virtual bool HasParameterType(IOgcCartographicProjectionParameterType parameterType)
        {
            // A null type is reported as absent instead of reaching the id lookup.
            return parameterType != null && GetParameterType(parameterType) != null;
        }

        public virtual bool HasParameterType(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID authorityIndependentID)
        {
            return GetParameterType(authorityIndependentID) != null;
        }

        public virtual bool AddParameterType(IOgcCartographicProjectionParameterType parameterType)
        {
            // A duplicate id returns false, so the first type object added for an id is the one
            // that stays.
            if (parameterType == null || HasParameterType(parameterType.GetAuthorityIndependentID()))
                return false;
            m_parameterTypes.Add(parameterType);
            return true;
        }

        public virtual uint CountParameterTypes() { return (uint)m_parameterTypes.Count; }

        public IOgcCartographicProjectionParameterType get_ParameterType(uint index) { return GetParameterType(index); }

        public virtual IOgcCartographicProjectionParameterType GetParameterType(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID authorityIndependentID)
        {
            // Linear scan that returns the first type with a matching id, which is the only one
            // because ids are kept unique.
            foreach (IOgcCartographicProjectionParameterType type in m_parameterTypes)
                if (type.GetAuthorityIndependentID() == authorityIndependentID)
                    return type;
            return null;
        }

        public virtual IOgcCartographicProjectionParameterType GetParameterType(uint index)
        {
            // An out-of-range index gives null rather than throwing.
            return index < m_parameterTypes.Count ? (IOgcCartographicProjectionParameterType)m_parameterTypes[(int)index] : null;
        }

        public virtual IOgcCartographicProjectionParameterType GetParameterType(IOgcCartographicProjectionParameterType parameterType)
        {
            return parameterType == null ? null : GetParameterType(parameterType.GetAuthorityIndependentID());
        }

        public IOgcCartographicProjectionParameter this[uint index] { get { return GetDefaultParameter(index); } }

        public virtual ArrayList GetDefaultParameters() { return new ArrayList(m_defaultParameters); }

        public virtual IOgcCartographicProjectionParameter GetDefaultParameterOfType(IOgcCartographicProjectionParameterType parameterType)
        {
            if (parameterType == null)
                return null;
            // Matches by id and skips defaults that have no type.
            foreach (IOgcCartographicProjectionParameter parameter in m_defaultParameters)
                if (parameter.GetParameterType() != null && parameter.GetParameterType().GetAuthorityIndependentID() == parameterType.GetAuthorityIndependentID())
                    return parameter;
            return null;
        }

        public virtual bool HasDefaultParameterOfType(IOgcCartographicProjectionParameterType parameterType)
        {
            return GetDefaultParameterOfType(parameterType) != null;
        }

        public virtual bool AddDefaultParameter(IOgcCartographicProjectionParameter parameter)
        {
            // Refused when the parameter is null, its type is not declared, or its type already
            // has a default. An existing default is never replaced, unlike a projection's
            // AddParameter.
            if (parameter == null || !HasParameterType(parameter.GetParameterType()) || HasDefaultParameterOfType(parameter.GetParameterType()))
                return false;
            m_defaultParameters.Add(parameter);
            return true;
        }

        public virtual uint CountDefaultParameters() { return (uint)m_defaultParameters.Count; }

        public virtual IOgcCartographicProjectionParameter GetDefaultParameter(uint index)
        {
            return index < m_defaultParameters.Count ? (IOgcCartographicProjectionParameter)m_defaultParameters[(int)index] : null;
        }

        /// <summary>Takes the other method's id, parameter types and (with copyOptionals) defaults that this one lacks.</summary>
        public virtual bool CompleteWith(IOgcCartographicProjectionMethod other, bool copyOptionals, bool deepComplete, ArrayList errors)
        {
            if (other == null)
                return false;
            // An undefined id adopts the other's id. A different defined id returns false before
            // anything changes, and adds a message to errors when errors is given.
            if (m_id == IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.UNDEFINED_PROJECTION)
                SetAuthorityIndependentID(other.GetAuthorityIndependentID());
            else if (m_id != other.GetAuthorityIndependentID())
            {
                if (errors != null)
                    errors.Add("Projection methods differ: " + m_id + " and " + other.GetAuthorityIndependentID());
                return false;
            }
            if (string.IsNullOrEmpty(GetName()))
                SetName(other.GetName());
            // Reversibility is copied only when the other set it explicitly and this method has
            // not.
            if (!m_reversibleSet && other.IsReversibleSet())
                SetReversible(other.IsReversible());
            // AddParameterType drops ids already present, so this method keeps its own type
            // objects and gains only the missing ones.
            foreach (IOgcCartographicProjectionParameterType type in other.GetParameterTypes())
                AddParameterType(type);
            // Defaults come over only with copyOptionals, and existing defaults stay, so another
            // method's default with a different value is not taken.
            if (copyOptionals)
                foreach (IOgcCartographicProjectionParameter parameter in other.GetDefaultParameters())
                    AddDefaultParameter(parameter);
            return true;
        }

        public bool CompleteWith(IOgcCartographicProjectionMethod other, bool copyOptionals, bool deepComplete) { return CompleteWith(other, copyOptionals, deepComplete, null); }

        public bool CompleteWith(IOgcCartographicProjectionMethod other, bool copyOptionals) { return CompleteWith(other, copyOptionals, false, null); }

        public bool CompleteWith(IOgcCartographicProjectionMethod other) { return CompleteWith(other, false, false, null); }

        /// <summary>Equivalent when the ids match and each has every parameter type of the other.</summary>
        public virtual bool IsEquivalentTo(IOgcCartographicProjectionMethod other, ArrayList errors)
        {
            // For methods of this class, where ids are unique, equal counts plus every id of this
            // method found in the other mean both have the same set of ids. Names, defaults and
            // reversibility are not compared.
            bool equivalent = other != null && other.GetAuthorityIndependentID() == m_id && other.CountParameterTypes() == CountParameterTypes();
            if (equivalent)
                foreach (IOgcCartographicProjectionParameterType type in m_parameterTypes)
                    equivalent &= other.HasParameterType(type.GetAuthorityIndependentID());
            // One general message is added, whichever part differs.
            if (!equivalent && errors != null)
                errors.Add("Projection method " + m_id + " differs");
            return equivalent;
        }

        public bool IsEquivalentTo(IOgcCartographicProjectionMethod other) { return IsEquivalentTo(other, null); }
    }
}
