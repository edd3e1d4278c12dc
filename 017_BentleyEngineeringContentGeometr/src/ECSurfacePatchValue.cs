/*
 * Base value for a surface patch made of one exterior ring, held as an ECCurveRingValue, and an
 * untyped list of interior rings. The exterior is created once in the constructor and is
 * afterwards updated through ECGeometryValue.Assign rather than replaced. The interiors list is
 * handed out live. The patch's bounding corners come from the exterior alone.
 */
using System;



using System.Collections;


using Bentley.Collections;

using Bentley.Ogc.Geometry;

using Bentley.EngineeringContent.Geometry;


using Bentley.ECObjects.Instance;

using Bentley.ECObjects.Schema;

using Bentley.ECObjects;



namespace Bentley.EngineeringContent.Geometry

{
    /// <summary>

    /// Abstract class for defining surface infill for a boundary polygon (or array of boundary polygons)

    /// </summary>

    [Serializable]

    public abstract class ECSurfacePatchValue : ECStructGeometryValue,IOgcSurfacePatch

        { 

        //////////////////////////////////////////////////////////////////////////

        // Private Members

        //////////////////////////////////////////////////////////////////////////

        private ECCurveRingValue m_exterior;

        private ArrayList m_interiors;



        internal ECSurfacePatchValue () : this (null,null,-1) 

            { 

            }



        /// <summary>

        /// Constructor for subclasses

        /// </summary>

        /// <param name="property"></param>

        /// <param name="container"></param>

        /// <param name="arrayIndex"></param>

        internal ECSurfacePatchValue (IECProperty property, IECValueContainer container, int arrayIndex) : base(property, container, arrayIndex)

            {

            IECProperty exteriorProp = null;

            if (property != null)

                {

                IECClass propClass = property.Type as IECClass;

                if (propClass != null)

                    {

                    // The Exterior definition is taken from the patch's class when the supplied
                    // property's type is a class; otherwise the ring gets a null property.
                    exteriorProp = propClass["Exterior"];

                    }

                }

            m_exterior = new ECCurveRingValue(exteriorProp, this, -1);

            m_interiors = new ArrayList();

            }



        public override IOgcPoint LowerLeft

            { 

            // Interior rings are not consulted, so the corners are those of the exterior ring.
            get 

                { 

                //This will throw if the Exterior is null.. don't prevent this.

                return m_exterior.LowerLeft; 

                }

            }



        public override IOgcPoint UpperRight

            { 

            get 

                { 

                //This will throw if the Exterior is null.. don't prevent this.

                return m_exterior.UpperRight;

                }

            }



        public IOgcCurveRing Exterior

            {

            get { return m_exterior; }

          	set 

			  	{

				// The field is not reassigned: the existing ring and the new value go to
				// ECGeometryValue.Assign, so the indexer's Exterior result remains this same
				// instance.
				ECGeometryValue.Assign(m_exterior, value);

				}

            }



        public IList Interiors

            {

            get { return m_interiors; }

            }



        public override IECPropertyValue this[string propertyName] 

            { 

            get 

                {

                IECPropertyValue value=null;

                if (String.Compare(propertyName,"Exterior") == 0)

                    {

                    value = m_exterior;

                    }

                else if (String.Compare(propertyName,"Interiors") == 0)

                    {

                    // A new wrapper is built on each call, always over the same m_interiors list.
                    // Names other than Exterior and Interiors yield null.
                    value = new ECArrayValueUsingExternalList(ClassDefinition[propertyName], this, -1, m_interiors);

                    }

                return value;

                }

            }

        }

}
