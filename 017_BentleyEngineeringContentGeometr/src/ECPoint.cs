using System;



using System.ComponentModel;







using Bentley.Collections;

using Bentley.ECObjects;

using Bentley.ECObjects.Instance;

using Bentley.ECObjects.Schema;

using Bentley.ECObjects.XML;



namespace Bentley.EngineeringContent.Geometry

{
/// <summary>

/// Represents an ECClass for 3d points

/// </summary>

[Serializable]

public class ECPoint: ECClass

    {

    //////////////////////////////////////////////////////////////////////////

    // Static Public Members

    //////////////////////////////////////////////////////////////////////////

    /// <summary>

    /// Default Name for this class.

    /// This class can be replaced by inheritance or other means (see EC schema) with a type of the same name;

    /// therefore this should only be used when a single instance of the class is required that can also be visible to

    /// other geometry objects.  

    /// 

    /// Example of use: Create a new ECPointValue

    /// ECPointValue value = new ECPointValue(ECPoint.DefaultProperty, null, -1);

    /// 

    /// At deserialization time, the values CreateValue and CreateMemberValue will split off from their 'DefaultInstance'

    ///  counterparts, and will take on the type definition contained in the serialized document.  No special casing to

    ///  handle inheritance and other replacement is then required.

    /// </summary>

    public static string DefaultTypeName      = "ECPoint";

    //Singleton Access

    public static ECPoint DefaultInstance

        { 

        // The default instance is filled lazily from the geometry schema on first use. The schema
        // must therefore contain a class named DefaultTypeName that is an ECPoint, or the cast
        // throws.
        get 

            {

            if (m_defaultInstance == null)

                {

                m_defaultInstance = (ECPoint)GeometrySchemaLocater.GeometrySchema.GetClass(DefaultTypeName);

                }

            return m_defaultInstance;

            }

        }

    public static IECProperty DefaultProperty 

        { 

        get

            {

            if (m_defaultProperty == null)

                {

                // The default property is built once and shared by every ECPointValue created
                // without a valid ECPoint property.
                m_defaultProperty = new ECProperty(DefaultTypeName, DefaultInstance);

                }

            return m_defaultProperty;

            }

        }

    // Helper function used by the schema-based constructor.

    internal ECPoint (IECSchema schema) : this()

        {

        m_schema = schema;

        }



    // The no arg constructor required by testing suites.

    internal ECPoint () : this (DefaultTypeName) { }



    ///<summary>

    /// Constructor with a given name.  May be updated to reflect a different name by overriding the property.

    ///

    /// This is exposed publicly to facilitate serialization; once deserialzed, many extended versions of the presence

    ///  of these classes are sharing a common type, and to get access to the methods overloaded in non-default ways (eg CreateValue).

    ///</summary>

    public ECPoint (string typeName) : base(typeName)

            {

            IECType doubleT  = ECObjects.ECObjects.DoubleType;



            // These six property names must match the names ECPointValue's indexer answers to,
            // because that indexer maps names to CLR properties by reflection.
            Add ( new ECProperty("X", doubleT));

            Add ( new ECProperty("Y", doubleT));

            Add ( new ECProperty("Z", doubleT));

            Add ( new ECProperty("XScale", doubleT));

            Add ( new ECProperty("YScale", doubleT));

            Add ( new ECProperty("ZScale", doubleT));



            m_isCustomAttribute = false;

            m_isDomainClass = false;

            // The class is marked as a struct and is neither a custom attribute nor a domain
            // class.
            m_isStruct = true;



            // The geometry schema is resolved here, so building a point class requires the schema
            // locator to be available.
            m_schema = GeometrySchemaLocater.GeometrySchema;

            }



    public override IECPropertyValue CreateValue(IECProperty property, IECValueContainer container)

        {

        return new ECPointValue(property, container, -1); 

        }



    public override IECPropertyValue CreateArrayMember (IECArrayValue owningArray, int arrayIndex)

        {

        // An array member takes the array's property and uses the array as its container, keeping
        // its index within that array.
        return new ECPointValue (owningArray.Property, owningArray, arrayIndex);

        }

private static ECPoint m_defaultInstance = null;

private static IECProperty m_defaultProperty = null;

    }



}
