/*
 * Models a projection parameter as a quantity paired with a parameter type, and supplies the
 * static helpers that make parameter types, parameters and value limitations. Each helper asks the
 * optional object factory for an instance first and falls back to a built-in class when there is
 * no factory or it returns null. Parameter types are first sought from the optional provider, and
 * otherwise are made and then filled by SRSPredefinedProjectionParameterTypes. IsEqualTo compares
 * parameters by type id and value, not by type object, so parameters built from different type
 * instances can still be equal.
 */
using System.Collections;
using System.IO;
using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>
    /// A projection parameter: a quantity of a projection parameter type. Its static helpers are the one way the
    /// projection methods get their parameter types (from a provider, else from the predefined table) and make
    /// their default parameters (through the object factory when one is given).
    /// </summary>
    public class SRSCartographicProjectionParameter : CQuantity, IOgcCartographicProjectionParameter
    {
        /// <summary>
        /// Set by SetParameterType before the quantity part is told, so it holds the new type even
        /// when SetQuantityType returns false; IsComplete, IsEqualTo and PrintState read only this
        /// field.
        /// </summary>
        private IOgcCartographicProjectionParameterType m_type;

        public IOgcCartographicProjectionParameterType ParameterType
        {
            // Goes through the virtual accessors, so an override of GetParameterType or
            // SetParameterType is seen here too; the setter drops the bool result.
            get { return GetParameterType(); }
            set { SetParameterType(value); }
        }

        public virtual IOgcCartographicProjectionParameterType GetParameterType() { return m_type; }

        public virtual bool SetParameterType(IOgcCartographicProjectionParameterType type)
        {
            m_type = type;
            // The result is whatever the quantity part reports for accepting the type, not a check
            // on m_type.
            return SetQuantityType(type);
        }

        public virtual bool IsEqualTo(IOgcCartographicProjectionParameter parameter)
        {
            // Both sides need a type, so two untyped parameters are not equal. Example: two
            // parameters typed False_easting with value 500000 are equal even when their type
            // objects differ, while a False_northing of 500000 is not. Values are compared through
            // NumericUtilities with a tolerance of 1e-12.
            return parameter != null && parameter.GetParameterType() != null && m_type != null
                && parameter.GetParameterType().GetAuthorityIndependentID() == m_type.GetAuthorityIndependentID()
                && NumericUtilities.AreEqualWithinTolerance(parameter.GetValue(), GetValue(), 1e-12);
        }

        /// <summary>
        /// Because of 'new', a call made through a CQuantity reference reaches the base IsComplete
        /// and not this one.
        /// </summary>
        public new bool IsComplete() { return IsComplete(null); }

        public new bool IsComplete(ArrayList errors)
        {
            // Only the type is required; the value is not checked.
            if (m_type != null)
                return true;
            if (errors != null)
                errors.Add("Projection parameter has no type");
            return false;
        }

        public void PrintState(TextWriter output) { PrintState(output, "", true); }

        public void PrintState(TextWriter output, string offset, bool recursive)
        {
            // Writes one line such as "False_easting = 500000", or "? = 0" when there is no type;
            // offset is put in front of the line.
            output.WriteLine(offset + (m_type == null ? "?" : m_type.GetAuthorityIndependentID().ToString()) + " = " + GetValue());
        }

        /// <summary>
        /// The lookup order is the provider, then the object factory, then a new
        /// SRSCartographicProjectionParameterType. A type made here is a fresh object on each call
        /// unless the provider answers.
        /// </summary>
        public static IOgcCartographicProjectionParameterType GetParameterType(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID id)
        {
            // A type the provider returns is used exactly as it is and is not refilled from the
            // predefined table.
            IOgcCartographicProjectionParameterType type = paramTypeProvider == null ? null : paramTypeProvider.GetProjectionParameterTypeByAuthorityIndependentID(id);
            if (type != null)
                return type;
            type = objectFactory == null ? null : objectFactory.CreateCartographicProjectionParameterType();
            if (type == null)
                type = new SRSCartographicProjectionParameterType();
            // When the table has no entry for the id (Construct returns false), the type still
            // gets the id; for SRSCartographicProjectionParameterType, that also gives it a name
            // if it has none.
            if (!SRSPredefinedProjectionParameterTypes.Construct(type, id, objectFactory))
                type.SetAuthorityIndependentID(id);
            return type;
        }

        public static IOgcCartographicProjectionParameter CreateParameter(IOgcSRSObjectFactory objectFactory, IOgcCartographicProjectionParameterType type, double value)
        {
            IOgcCartographicProjectionParameter parameter = objectFactory == null ? null : objectFactory.CreateCartographicProjectionParameter();
            if (parameter == null)
                parameter = new SRSCartographicProjectionParameter();
            // The type is set before the value; neither setter's bool result is looked at.
            parameter.SetParameterType(type);
            parameter.SetValue(value);
            return parameter;
        }
    }

    public static class Module1
    {
        public static IOgcIntegerValueLimitation CreateIntegerValueLimitation(IOgcSRSObjectFactory objectFactory, int minimum, int maximum)
        {
            // The factory receives the limits when it creates the limitation; the fallback sets
            // them afterwards. Neither path here checks that minimum <= maximum.
            IOgcIntegerValueLimitation limitation = objectFactory == null ? null : objectFactory.CreateIntegerValueLimitation(minimum, maximum);
            if (limitation == null)
            {
                limitation = new CIntegerValueLimitation();
                limitation.MinimumValue = minimum;
                limitation.MaximumValue = maximum;
            }
            return limitation;
        }
    }

    public static class SRSPredefinedParameterTypes
    {
        public static IOgcCartographicProjectionParameterType GetCentralMeridian(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory)
        {
            // The central meridian is taken as Longitude_of_natural_origin. A method whose
            // parameter is the longitude of a false origin or of a projection centre needs a
            // different id.
            return SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin);
        }

        public static IOgcCartographicProjectionParameterType GetLatitudeOfOrigin(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory)
        {
            return SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin);
        }

        public static IOgcCartographicProjectionParameterType GetScaleFactor(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory)
        {
            return SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Scale_factor_at_natural_origin);
        }

        public static IOgcCartographicProjectionParameterType GetFalseEasting(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory)
        {
            return SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_easting);
        }

        public static IOgcCartographicProjectionParameterType GetFalseNorthing(ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory)
        {
            return SRSCartographicProjectionParameter.GetParameterType(paramTypeProvider, objectFactory, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_northing);
        }
    }

    public static class SRSGlobalFunctions
    {
        public static IOgcDoubleValueLimitation CreateAngleRangeValueLimitation(IOgcSRSObjectFactory objectFactory, double minimum, double maximum)
        {
            // Unlike the integer helper, the factory makes an empty limitation and the limits are
            // set afterwards, while the fallback constructor takes them directly.
            IOgcDoubleValueLimitation limitation = objectFactory == null ? null : objectFactory.CreateDoubleValueLimitation();
            if (limitation == null)
                return new CDoubleValueLimitation(minimum, maximum);
            limitation.MinimumValue = minimum;
            limitation.MaximumValue = maximum;
            return limitation;
        }
    }
}
