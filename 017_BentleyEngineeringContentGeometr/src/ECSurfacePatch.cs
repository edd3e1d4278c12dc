using System;





using Bentley.ECObjects;

using Bentley.ECObjects.Schema;

using Bentley.ECObjects.Instance;





namespace Bentley.EngineeringContent.Geometry

{
/// <summary>

/// Abstract class for surface patch (or polygon) in EC.  Defines standard members.

/// </summary>

[Serializable]

public abstract class ECSurfacePatch : ECClass

    {

    /// <summary>

    /// Default Name for this class.

    /// This class can be replaced by inheritance or other means (see EC schema) with a type of the same name;

    /// therefore this should only be used when a single instance of the class is required that can also be visible to

    /// other geometry objects.

    /// 

    /// At deserialization time, the values CreateValue and CreateMemberValue will split off from their 'DefaultInstance'

    ///  counterparts, and will take on the type definition contained in the serialized document.  No special casing to

    ///  handle inheritance and other replacement is then required.

    /// </summary>

    public static string DefaultTypeName      = "ECSurfacePatch";



    //////////////////////////////////////////////////////////////////////////

    // Internal Members

    //////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Constructor used by subclasses
    /// </summary>
    /// <param name="typeName">The type name of the class</param>
    /// <param name="singletonGeometrySchema">Singleton instance of the geometry schema, or null if not loaded from a schema</param>
    internal ECSurfacePatch (string typeName, IECSchema singletonGeometrySchema) : base(typeName) 
        { 
        // Create the constituents of the definition, make use of the 
        // presence (or lack thereof) of the outer schema

        // Member definitions
        IECType curveRingT = null;

        // When a schema is supplied, the ring type comes from that schema, so both this class and
        // its properties belong to it. When no schema is supplied, a new standalone ring class is
        // created for each patch class.
        if (singletonGeometrySchema != null)
            {
            this.m_schema = singletonGeometrySchema;
            // Does not guard against inheritance settings; default singleton types are used.
            // This usage is intended for circumstances where there is only one copy of the schema available only.
            curveRingT = singletonGeometrySchema.GetClass(ECCurveRing.DefaultTypeName);
            }
        else
            {
            curveRingT = new ECCurveRing();
            }

        ECProperty property = null;

        property = new ECProperty("Exterior", curveRingT);
        this.Add(property);

        // Create the array of interiors
        IECArrayType arrayT = new ECArrayType(curveRingT, 0, UInt32.MaxValue);
        property = new ECProperty("Interiors", arrayT);
        this.Add(property);

        m_isCustomAttribute = false;
        m_isDomainClass = false;
        m_isStruct = true;
        }

    }

}
