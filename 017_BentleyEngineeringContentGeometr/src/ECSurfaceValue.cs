/*
 * Holds a surface made of a list of surface patches and derives its bounding box from them. The
 * patches live in one ArrayList, exposed directly as Patches and, through the indexer, as an
 * array-value wrapper over that same list. Corner queries combine the corners of all patches axis
 * by axis. Cloning asks the class definition's CreateValue for the copy, then clones each patch
 * into it.
 */
using System;

using System.Collections;

using System.ComponentModel;




using System.Text;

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

    public class ECSurfaceValue : ECStructGeometryValue,IOgcSurface

        {

        // //////////////////////////////////////////////////////////////////////////

        // Protected Members

        // //////////////////////////////////////////////////////////////////////////

        private ArrayList m_patches;



        public override IOgcPoint LowerLeft

            {

            get 

                { 

                // An empty surface has no extent, so both corners throw InvalidOperationException
                // rather than return the sentinel start values.
                if (Patches.Count == 0)

                    {

                    throw new InvalidOperationException(StringResourceManager.GetString("NoSurfacePatchesDefined"));

                    }



                // The corner is a fresh point on the default ECPoint property that carries this
                // surface's spatial reference. It is seeded at Double.MaxValue so that any patch
                // coordinate replaces it.
                IOgcPoint lCorner = new ECPointValue(null,null,-1);

                lCorner.SpatialReference = SpatialReference;

                lCorner.X = Double.MaxValue;

                lCorner.Y = Double.MaxValue;

                lCorner.Z = Double.MaxValue;



                foreach (IOgcSurfacePatch poly in Patches) 

                    {

                    // Each axis is minimised separately, so the result need not be any patch's own
                    // corner. For example, lower-left corners (1,5,0) and (3,2,-1) give (1,2,-1).
                    IOgcPoint poll = poly.LowerLeft;

                    if (poll.X < lCorner.X)

                        {

                        lCorner.X = poll.X;

                        }

                    if (poll.Y < lCorner.Y)

                        {

                        lCorner.Y = poll.Y;

                        }

                    if (poll.Z < lCorner.Z)

                        {

                        lCorner.Z = poll.Z;

                        }

                    }

                return lCorner;

                }

            }



        public override IOgcPoint UpperRight

            {

            get 

                { 

                if (Patches.Count == 0)

                    {

                    throw new InvalidOperationException(StringResourceManager.GetString("NoSurfacePatchesDefined"));

                    }



                IOgcPoint uCorner = new ECPointValue(null,null,-1);

                uCorner.SpatialReference = SpatialReference;

                // Double.MinValue is the most negative double, so any patch coordinate raises it.
                // For example, upper-right corners (4,1,2) and (2,6,0) give (4,6,2).
                uCorner.X = Double.MinValue;

                uCorner.Y = Double.MinValue;

                uCorner.Z = Double.MinValue;



                foreach (IOgcSurfacePatch poly in Patches) 

                    {

                    IOgcPoint polu = poly.UpperRight;

                    if (polu.X > uCorner.X)

                        {

                        uCorner.X = polu.X;

                        }

                    if (polu.Y > uCorner.Y)

                        {

                        uCorner.Y = polu.Y;

                        }

                    if (polu.Z > uCorner.Z)

                        {

                        uCorner.Z = polu.Z;

                        }

                    }

                return uCorner;

                }

            }



        public IList Patches

            {

            get { return m_patches; }

            }



        // //////////////////////////////////////////////////////////////////////////

        // Public Members

        // //////////////////////////////////////////////////////////////////////////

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

                if (String.Compare(propertyName,"Patches") == 0)

                    {

                    // Only the name Patches is recognised, and other names return null without
                    // consulting the base indexer. The wrapper is created on each call over
                    // m_patches itself.
                    value = new ECArrayOfSurfacePatches(ClassDefinition[propertyName], this, -1, m_patches);

                    }

                return value;

                }

            }



        ///<summary>

        /// Default constructor.  Uses property of type ECSurface.

        ///</summary>

        public ECSurfaceValue () : this (null, null, -1)

            { 

            }



        ///<summary>

        /// Construct an instance given an ECProperty of type ECSurface and the containing ECPropertyValue

        ///</summary>

        public ECSurfaceValue (IECProperty property, IECValueContainer container, int arrayIndex) : 

            base( property != null && property.Type != null && property.Type is ECSurface ? property : new ECProperty(ECSurface.DefaultTypeName, ECSurface.DefaultInstance), container, arrayIndex)

            {

            // The patch list starts empty, which leaves both corner properties throwing until a
            // patch is added.
            m_patches = new ArrayList();

            }



        public override object Clone()

            {

            // The copy is whatever value the class definition's CreateValue makes for this
            // property and container; no array index is passed on.
            ECSurfaceValue clone = this.Type.CreateValue(this.Property, this.Container) as ECSurfaceValue;



            clone.SpatialReference = this.SpatialReference;



            foreach (IOgcSurfacePatch patch in m_patches)

                {

                // Each patch is cloned through ICloneable, so the copy gets its own patches, while
                // the spatial reference and m_extendedData are assigned as they stand.
                clone.m_patches.Add((patch as ICloneable).Clone());

                }



            clone.m_extendedData = m_extendedData;

            return clone;

            }

        }

    }
