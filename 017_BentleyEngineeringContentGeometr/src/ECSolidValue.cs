/*
 * Holds a solid as a list of surfaces and exposes that list two ways: as a plain IList and as an
 * EC array value. The surfaces live in one ArrayList, and the EC array wrapper is built over that
 * same list object. LowerLeft and UpperRight compute bounding corners component by component from
 * each surface's own corners. Both throw when the list is empty. The indexer answers only
 * "Surfaces". Clone clones each surface into a value made by the type's CreateValue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.Geometry;
using Bentley.Ogc.Geometry;
using Bentley.Ogc.SpatialReferenceSystems;

using Bentley.Exceptions;

namespace Bentley.EngineeringContent.Geometry
    {
    /// <summary>
    /// IOgcSolid describes any solid whose boundary can be completely described by set of
    /// surfaces.
    /// </summary>
    [System.Serializable]
    public class ECSolidValue : ECStructGeometryValue, IOgcSolid
        {
#region Overrides

        public override IOgcPoint LowerLeft
            {
            get
                {
                // An empty solid has no extent, so an exception is thrown instead of returning the
                // double.MaxValue sentinels set below.
                if (0 == this.Surfaces.Count)
                    throw new InvalidOperationException(Geometry.StringResourceManager.GetString("NoCompositeSurfacesDefined"));

                // Each component starts at double.MaxValue so any real value replaces it. For
                // example, surfaces with lower-left corners (2, 5, 1) and (3, 0, 4) give (2, 0,
                // 1).
                IOgcPoint returnValue = new ECPointValue (null, null, -1);
                returnValue.SpatialReference = this.SpatialReference;
                returnValue.X = double.MaxValue;
                returnValue.Y = double.MaxValue;
                returnValue.Z = double.MaxValue;

                // determine lowers;
                foreach (IOgcCompositeSurface surface in this.Surfaces)
                    {
                    // Each list entry is cast to IOgcCompositeSurface by the foreach, so an entry
                    // of another type throws InvalidCastException. The result mixes components
                    // from different surfaces and need not be a vertex of any one surface.
                    IOgcPoint subordinate = surface.LowerLeft;
                    if (subordinate.X < returnValue.X)
                        returnValue.X = subordinate.X;
                    if (subordinate.Y < returnValue.Y)
                        returnValue.Y = subordinate.Y;
                    if (subordinate.Z < returnValue.Z)
                        returnValue.Z = subordinate.Z;
                    }
                return returnValue;
                }
            }

        public override IOgcPoint UpperRight
            {
            get
                {
                if (0 == this.Surfaces.Count)
                    throw new InvalidOperationException(Geometry.StringResourceManager.GetString("NoCompositeSurfacesDefined"));

                // Mirrors LowerLeft: each component starts at double.MinValue, the most negative
                // double, and keeps the largest value found over all surfaces.
                IOgcPoint returnValue = new ECPointValue (null, null, -1);
                returnValue.SpatialReference = this.SpatialReference;
                returnValue.X = double.MinValue;
                returnValue.Y = double.MinValue;
                returnValue.Z = double.MinValue;

                // determine uppers;
                foreach (IOgcCompositeSurface surface in this.Surfaces)
                    {
                    IOgcPoint subordinate = surface.UpperRight;
                    if (subordinate.X > returnValue.X)
                        returnValue.X = subordinate.X;
                    if (subordinate.Y > returnValue.Y)
                        returnValue.Y = subordinate.Y;
                    if (subordinate.Z > returnValue.Z)
                        returnValue.Z = subordinate.Z;
                    }
                return returnValue;
                }
            }
#endregion

        /// <summary>
        /// The one store of surfaces. Clone and the EC array wrapper both work on this list.
        /// </summary>
        ArrayList m_surfaceList;
        /// <summary>
        /// EC array view over m_surfaceList. Its property is refreshed each time the indexer
        /// returns it.
        /// </summary>
        ECArrayValueUsingExternalList m_surfaces;

        /// <summary>
        /// Returns the backing list itself, not a copy, so adding or removing here changes the
        /// solid directly.
        /// </summary>
        public System.Collections.IList Surfaces
            {
            get
                {
                return this.m_surfaceList;
                }
            }               // Surfaces

        public override IECPropertyValue this[string propertyName]
            {
            get
                {
                IECPropertyValue returnProperty = null;

                // Only "Surfaces", matched case-sensitively, is recognised. Any other name returns
                // null with no fallback to the base indexer.
                if (0 == String.Compare(propertyName, "Surfaces"))
                    {
                    // Points the wrapper at the Surfaces property of the current type. This
                    // matters when the constructor received a null or non-class property and left
                    // the wrapper's property null.
                    if (this.Type is IECClass)
                        m_surfaces.SetProperty(((IECClass) this.Type)["Surfaces"]);
                    returnProperty = m_surfaces;
                    }

                return returnProperty;
                }
            }

        #region Creation

        /// <summary>
        /// Create an ECSolid
        /// </summary>
        public ECSolidValue()
            : this(null, null, -1)
            {
            }

        /// <summary>
        /// For ECStructValue Descendants
        /// </summary>
        public ECSolidValue(IECProperty property, IECValueContainer container, int arrayIndex)
            : base ((property != null && property.Type != null && property.Type is ECSolid) ? property : new ECProperty(ECSolid.DefaultTypeName, ECSolid.DefaultInstance), container, arrayIndex)
            {
            // The list is created before the wrapper so that this.Surfaces is non-null when it is
            // handed over.
            m_surfaceList = new ArrayList();
            IECProperty surfaceProperty = null;
            // The caller's property is tested here, not the one possibly substituted for the base.
            // With a null property, surfaceProperty stays null until the indexer sets it.
            if (property != null && property.Type is IECClass)
                surfaceProperty = ((IECClass) property.Type)["Surfaces"];
            m_surfaces = new ECArrayValueUsingExternalList(surfaceProperty, this, -1, this.Surfaces);
            }

#endregion

        #region ICloneable Members

        public override object Clone()
            {
            // Goes through the type's CreateValue, which for ECSolid passes array index -1, so the
            // clone of an array member is not an array member. The as-cast yields null if the type
            // creates something other than an ECSolidValue.
            ECSolidValue theClone = this.Type.CreateValue(this.Property, this.Container) as ECSolidValue;
            theClone.SpatialReference = this.SpatialReference;
            // Each entry is cast to IOgcSurface and then to ICloneable, so an entry lacking either
            // interface throws. The clone list gets new surface objects rather than shared ones.
            foreach (IOgcSurface mySurface in this.m_surfaceList)
                theClone.m_surfaceList.Add (((ICloneable)mySurface).Clone());

            return theClone;
            }

        #endregion
        }               // class ECSolidValue
    }                   // namespace Bentley.EngineeringContent.Geometry
