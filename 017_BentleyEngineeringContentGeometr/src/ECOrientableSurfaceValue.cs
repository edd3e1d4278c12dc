using System;




using System.Reflection;



using Bentley.Collections;

using Bentley.ECObjects;

using Bentley.ECObjects.Instance;

using Bentley.ECObjects.Schema;

using Bentley.ECObjects.XML;

using Bentley.Ogc.Geometry;


using Bentley.Ogc.SpatialReferenceSystems;



namespace Bentley.EngineeringContent.Geometry

{
/// <summary>Represents a contiguous or discontinuous surface either by a number of polygon patches. </summary>

[Serializable]

public class ECOrientableSurfaceValue : ECSurfaceValue,IOgcOrientableSurface

    {

    ///<summary>

    /// Default constructor.  Uses property of type ECOrientableSurface.

    ///</summary>

    public ECOrientableSurfaceValue () : this (null, null, -1)

        { 

        }



    ///<summary>

    /// Construct an instance given an ECProperty of type ECOrientableSurface and the containing ECPropertyValue

    ///</summary>

    public ECOrientableSurfaceValue (IECProperty property, IECValueContainer container, int arrayIndex) : 

        base( property != null && property.Type != null && property.Type is ECOrientableSurface ? property : new ECProperty(ECOrientableSurface.DefaultTypeName, ECOrientableSurface.DefaultInstance), container, arrayIndex)

        {

        }



    //////////////////////////////////////////////////////////////////////////

    // Protected Members

    //////////////////////////////////////////////////////////////////////////

    private int m_orientation;



    //////////////////////////////////////////////////////////////////////////

    // Public Members

    //////////////////////////////////////////////////////////////////////////

    public int Orientation

        {

        // The orientation is a plain integer with no range check, so any int value is stored.
        get { return m_orientation; }

        set { m_orientation = value;}

        }



    /// <summary>

    /// Gets the property whose name corresponds to the argument, or null if one doesn't exist.

    /// If the property isn't currently set, a new instance will be created and added to the collection.

    /// </summary>

    /// <param name="propertyName"></param>

    /// <returns></returns>

    public override IECPropertyValue this[string propertyName] 

        { 

        get 

            {

            IECPropertyValue value=null;

            // "Orientation" is handled here. All other names fall through to the surface indexer,
            // which means "Patches" still resolves.
            if (String.Compare(propertyName,"Orientation") == 0)

                {

                // This value reads and writes the Orientation property through reflection, so a
                // change made through it updates m_orientation directly. Renaming the property
                // would make GetProperty return null.
                value = new ECIntegerValueUsingPropertyInfo(new ECProperty("Orientation", ECObjects.ECObjects.IntegerType), this, this, this.GetType().GetProperty("Orientation"));

                }

            else

                {

                value = base[propertyName];

                }

            return value;

            }

        }

    }

}
