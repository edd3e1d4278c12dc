using System;






using Bentley.Collections;



using Bentley.ECObjects;

using Bentley.ECObjects.Instance;

using Bentley.ECObjects.Schema;

using Bentley.ECObjects.XML;






namespace Bentley.EngineeringContent.Geometry

{
/// <summary>

/// Represents an ECClass for a standard polygon footprint

/// </summary>

[Serializable]

public class ECRasterPolygon : ECPolygon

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

    /// Example of use: Create a new ECRasterPolygon

    /// ECRasterPolygonValue value = new ECRasterPolygonValue(ECRasterPolygon.DefultProperty);

    /// 

    /// At deserialization time, the values CreateValue and CreateMemberValue will split off from their 'DefaultInstance'

    ///  counterparts, and will take on the type definition contained in the serialized document.  No special casing to

    ///  handle inheritance and other replacement is then required.

    /// </summary>

    public static string DefaultTypeName      = "ECRasterPolygon";



    /// <summary>
    /// The default instance is filled lazily from the geometry schema, so the schema must hold an
    /// ECRasterPolygon under this name, or the cast throws. It hides, and does not override, the
    /// ECPolygon member of the same name.
    /// </summary>
    public static new ECRasterPolygon DefaultInstance

        { 

        get 

            {

            if (m_defaultInstance == null)

                {

                m_defaultInstance = (ECRasterPolygon)GeometrySchemaLocater.GeometrySchema.GetClass(DefaultTypeName);

                }

            return m_defaultInstance;

            }

        }



    // The special constructor for the bootstrap creation of the schema; embed implicit knowledge of the containing schema

    internal ECRasterPolygon (IECSchema schema) : base(DefaultTypeName, schema)

        {

        }



    // No arg constructor what we expect the serializers to need.

    public ECRasterPolygon () : base(DefaultTypeName, null) { }



    public override IECPropertyValue CreateValue(IECProperty property, IECValueContainer container)

        {

        // Values of this class are ECRasterPolygonValue instances, both standalone and as array
        // members. An array member takes the array's property and uses the array as its container.
        return new ECRasterPolygonValue(property, container, -1); 

        }



    public override IECPropertyValue CreateArrayMember (IECArrayValue owningArray, int arrayIndex)

        {

        return new ECRasterPolygonValue (owningArray.Property, owningArray, arrayIndex);

        }



    private static ECRasterPolygon m_defaultInstance = null;

    }



}
