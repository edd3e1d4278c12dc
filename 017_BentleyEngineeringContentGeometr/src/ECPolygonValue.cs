using System;



using Bentley.Collections;

using Bentley.ECObjects;

using Bentley.ECObjects.Instance;

using Bentley.ECObjects.Schema;

using Bentley.ECObjects.XML;


using Bentley.Ogc.Geometry;



namespace Bentley.EngineeringContent.Geometry

    {
    /// <summary>

    /// Class for representing a (donut-shaped) region of space; this is a subclass of ECSurfacePatch and has all of its behaviors and methods.

    /// </summary>

    [Serializable]

    public class ECPolygonValue : ECSurfacePatchValue, IOgcPolygon

        {

        ///<summary>

        /// Default constructor.  Uses property of type ECPolygon.

        ///</summary>

        public ECPolygonValue () : this (null,null,-1)

            { 

            }



        ///<summary>

        /// Construct an instance given an ECProperty of type ECPolygon and the containing ECPropertyValue

        ///</summary>

        public ECPolygonValue (IECProperty property, IECValueContainer container, int arrayIndex) : 

            base( property != null && property.Type != null && property.Type is ECPolygon ? property : new ECProperty(ECPolygon.DefaultTypeName, ECPolygon.DefaultInstance), container, arrayIndex) 

            { 

            }



        public override object Clone()

            {

            // The clone keeps the same property, container and index. Its exterior is filled by
            // copying a cloned ring into it through the Exterior setter.
            ECPolygonValue clone = new ECPolygonValue(this.Property, this.Container, this.ArrayIndex);

            clone.SpatialReference = this.SpatialReference;

            clone.Exterior = (this.Exterior as ICloneable).Clone() as IOgcCurveRing;



            foreach (IOgcCurveRing cr in this.Interiors)

                {

                // Each interior ring is cloned individually. Extended data below is shared by
                // reference, not copied.
                clone.Interiors.Add((cr as ICloneable).Clone());

                }

            clone.m_extendedData = m_extendedData;

            return clone;

            }

        }

    }
