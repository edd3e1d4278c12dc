/*
 * Holds a 3D point for the EC geometry schema as three coordinates and three scale factors. These
 * are stored in plain fields and reached through virtual properties, OGC-style Get/Set methods and
 * the string indexer. The indexer hands out wrappers that reach those same properties by
 * reflection. Every constructor ends in the six-argument one, which picks the ECPoint property and
 * zeroes the scales. Points are ordered by X, then Y, then Z within a tolerance, and a point
 * serves as its own bounding box.
 */
using System;


using System.ComponentModel;


using System.Reflection;




using Bentley.Collections;


using Bentley.ECObjects;

using Bentley.ECObjects.Instance;

using Bentley.ECObjects.Schema;

using Bentley.ECObjects.XML;

using Bentley.Ogc.Geometry;

using Bentley.Ogc.SpatialReferenceSystems;

using Bentley.Geospatial.SpatialReferenceSystems;



namespace Bentley.EngineeringContent.Geometry

{
/// <summary>

/// A 3D Point

/// </summary>

[Serializable]

public class ECPointValue : ECStructGeometryValue, 

    IOgcPoint, IComparable

    {

    //////////////////////////////////////////////////////////////////////////

    // Protected Members

    //////////////////////////////////////////////////////////////////////////

    private double m_x;

    private double m_y;

    private double m_z;

    private double m_xScale;

    private double m_yScale;

    private double m_zScale;



    /// <summary>
    /// Only X, Y and Z feed the hash, so points that differ only in their scale factors hash alike.
    /// </summary>
    public override int GetHashCode()

        {

        return m_x.GetHashCode() ^ m_y.GetHashCode() ^ m_z.GetHashCode();

        }



    /// <summary>
    /// A single point is its own bounding box, so both corners return this same instance rather
    /// than a copy, and changing a returned corner changes the point.
    /// </summary>
    public override IOgcPoint LowerLeft

            {

            get 

                { 

                return this;

                }

            }



    public override IOgcPoint UpperRight

            {

            get 

                { 

                return this;

                }

            }



    //////////////////////////////////////////////////////////////////////////

    // Public Members

    //////////////////////////////////////////////////////////////////////////

    public virtual double X

        { 

        get { return m_x; }

        set { m_x = value; }

        }

    public virtual double Y

        { 

        get { return m_y; }

        set { m_y = value; }

        }

    public virtual double Z

        { 

        get { return m_z; }

        set { m_z = value; }

        }



    public virtual double XScale

        { 

        get { return m_xScale; }

        set { m_xScale = value; }

        }

    public virtual double YScale

        { 

        get { return m_yScale; }

        set { m_yScale = value; }

        }

    public virtual double ZScale

        { 

        get { return m_zScale; }

        set { m_zScale = value; }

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

            // Names are matched case-sensitively, and any other name leaves value null without
            // calling the base indexer. Each call builds a new wrapper bound to the public
            // property of that name, which is found on the runtime type of this instance.
            if (String.Compare(propertyName,"X") == 0)

                {

                value = new ECDoubleValueUsingPropertyInfo(new ECProperty("X", ECObjects.ECObjects.DoubleType), this, this, this.GetType().GetProperty("X"));

                }

            else if (String.Compare(propertyName,"Y") == 0)

                {

                value = new ECDoubleValueUsingPropertyInfo(new ECProperty("Y", ECObjects.ECObjects.DoubleType), this, this, this.GetType().GetProperty("Y"));

                }

            else if (String.Compare(propertyName,"Z") == 0)

                {

                value = new ECDoubleValueUsingPropertyInfo(new ECProperty("Z", ECObjects.ECObjects.DoubleType), this, this, this.GetType().GetProperty("Z"));

                }

            else if (String.Compare(propertyName,"XScale") == 0)

                {

                value = new ECDoubleValueUsingPropertyInfo(new ECProperty("XScale", ECObjects.ECObjects.DoubleType), this, this, this.GetType().GetProperty("XScale"));

                }

            else if (String.Compare(propertyName,"YScale") == 0)

                {

                value = new ECDoubleValueUsingPropertyInfo(new ECProperty("YScale", ECObjects.ECObjects.DoubleType), this, this, this.GetType().GetProperty("YScale"));

                }

            else if (String.Compare(propertyName,"ZScale") == 0)

                {

                value = new ECDoubleValueUsingPropertyInfo(new ECProperty("ZScale", ECObjects.ECObjects.DoubleType), this, this, this.GetType().GetProperty("ZScale"));

                }

            return value;

            }

        }



    ///<summary>

    /// Default constructor.  Initializes coordinates to 0,0,0.

    ///</summary>

    public ECPointValue () : this (0,0,0)

        { 

        m_xScale = 0;

        m_yScale = 0;

        m_zScale = 0;

        }



    ///<summary>

    /// Construct an instance initialized with the given coordinates.

    ///</summary>

    public ECPointValue (double x, double y, double z) : this (null, null, -1, x, y, z)

        { 

        m_xScale = 0;

        m_yScale = 0;

        m_zScale = 0;

        }



    ///<summary>

    /// Construct an instance given an ECProperty of type ECPoint and the containing ECPropertyValue; initializes 0,0,0

    ///</summary>

    public ECPointValue (IECProperty property, IECValueContainer container, int arrayIndex) : this (property, container, arrayIndex, 0, 0, 0)

        {

        m_xScale = 0;

        m_yScale = 0;

        m_zScale = 0;

        }



    ///<summary>

    /// Construct an instance given an ECProperty of type ECPoint and the containing ECPropertyValue; initializes with the given coordinates

    ///</summary>

    public ECPointValue (IECProperty property, IECValueContainer container, int arrayIndex, double x, double y, double z) : 

        base( property != null && property.Type != null && property.Type is ECPoint ? property : ECPoint.DefaultProperty, container, arrayIndex)

        {

        // The base call above swaps in ECPoint.DefaultProperty when the given property is null,
        // has no type, or is not an ECPoint. The scales always start at zero, so callers such as
        // Clone set them afterwards.
        m_x = x;

        m_y = y;

        m_z = z;

        m_xScale = 0;

        m_yScale = 0;

        m_zScale = 0;

        }



    public double GetX()

        {

        return X;

        }



    public double GetY()

        {

        return Y;

        }



    public double GetZ()

        {

        return Z;

        }



    /// <summary>
    /// Assigns through the virtual property and reports true without condition, as SetY and SetZ
    /// do.
    /// </summary>
    public bool SetX(double value)

        {

        X = value;

        return true;

        }



    public bool SetY(double value)

        {

        Y = value;

        return true;

        }



    public bool SetZ(double value)

        {

        Z = value;

        return true;

        }



    int IComparable.CompareTo(object obj)

        {

        // The argument is cast to IOgcPoint, so a non-point throws InvalidCastException, while
        // null passes the cast and reaches the ArgumentNullException below.
        return this.CompareTo((IOgcPoint)obj);

        }



    public int CompareTo(IOgcPoint otherPoint)

        {

        if (otherPoint == null)

            throw new ArgumentNullException("otherPoint");



        int compare = 0;

        // Each axis difference is scaled by 1e8, clamped to the int range and truncated, so gaps
        // under 1e-8 count as equal and pass the decision to the next axis. For example, X of 1.0
        // against 1.000000005 gives -0.5, truncated to 0, so Y decides. A gap of 3 gives
        // 300000000, and a gap of 100 gives 1e10, which is clamped to int.MaxValue.
        double doubleComp = X - otherPoint.X;

        compare = (int)Math.Max(Math.Min(doubleComp * 100000000, int.MaxValue), int.MinValue);

        if (compare == 0)

            {

            doubleComp = Y - otherPoint.Y;

            compare = (int)Math.Max(Math.Min(doubleComp * 100000000, int.MaxValue), int.MinValue);

            if (compare == 0)

                {

                doubleComp = Z - otherPoint.Z;

                compare = (int)Math.Max(Math.Min(doubleComp * 100000000, int.MaxValue), int.MinValue);

                }

            }

        return compare;

        }



    public override object Clone()

        {

        // The constructor copies the property, container, index and coordinates but zeroes the
        // scales, so the scales are copied after it. The spatial reference and m_extendedData are
        // assigned as they stand.
        ECPointValue clone = new ECPointValue(this.m_property, this.m_container, this.ArrayIndex, this.m_x, this.m_y, this.m_z);

        clone.XScale = this.XScale;

        clone.YScale = this.YScale;

        clone.ZScale = this.ZScale;

        clone.SpatialReference = SpatialReference;

        clone.m_extendedData = this.m_extendedData;

        return clone;

        }



    public virtual IOgc2DCoordinate AddCoordinateVector(IOgc2DVector vector)

        {

        // The result is a detached point on the default ECPoint property: Z is kept, the scales
        // are zero and the spatial reference is not copied.
        return new ECPointValue(X + vector.GetDeltaX(), Y + vector.GetDeltaY(), Z);

        }



    public virtual IOgc2DVector CalculateCoordinateVectorTo(IOgc2DCoordinate point)

        {

        // Gives the 2D offset from this point to the argument, target minus this, and ignores Z.
        return new SRS2DVector(point.X-X, point.Y-Y);

        }



    }

}
