/*
 * Gives one element type's manager named, cached access to that type's fields, builds its element
 * objects and picks list managers for its cross-element fields. The constructor hands its
 * arguments to DomainElementManagerBase and then runs AssignFields. Each field property, on its
 * first read, resolves its field with DomainElementField using a field name and a second name
 * string, casts the result and keeps it in a private slot. The public value methods read through
 * those properties and return the dictionary that GetValues produces. The two protected overrides
 * supply this type's element objects and its "InflowList" list manager.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.LibraryObjects.Dynamic;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
    #region CatchBasinElementManager

    /// <summary>
    /// Each instance keeps its own set of cached field handles, so two managers never share a
    /// resolved handle. A field is looked up at most once per manager while its cached handle stays
    /// non-null.
    /// </summary>
    public class CatchBasinElementManager
        : DomainElementManagerBase
    {
        #region Fields

        /// <summary>
        /// Cached field handles, each null until its property getter first resolves it. A property
        /// setter can replace a handle or clear it to null, and a cleared handle is looked up again
        /// by name on the next read.
        /// </summary>
        IGeometryPointField geometryfield;
        IEditField headlossmethodtypefield; 
        IEditField m_CatalogGutterType_CatalogGutterIDField; 
        IEditField hmiactivetopologyisactivefield; 
        IEditField hydologicratingcurvelistitemfield; 
        IEditField inflowlistfield; 
        IEditField inlettypefield; 
        IEditField inletguttertypefield; 
        IEditField physical_groundelevationfield; 
        IEditField physical_invertelevationfield; 
        IEditField physical_rimelevationfield; 
        IEditField physical_setrimtogroundelevationfield; 
        /// <summary>
        /// The m_ prefixed slots follow the same lazy-cache rule as the lowercase ones above. The
        /// prefix changes nothing about how they are resolved or reset.
        /// </summary>
        IEditField m_Physical_DepressedGutterField; 
        IEditField m_Physical_MaximumGutterDepthField; 
        IEditField m_Physical_DitchBottomWidthField; 
        IEditField m_Physical_RoadCrossSlopeField; 
        IEditField m_Physical_GutterCrossSlopeField; 
        IEditField m_Physical_GutterWidthField; 
        IEditField m_GutterShapeType_LeftSideSlopeField; 
        IEditField m_GutterShapeTypeField; 
        IEditField m_GutterShapeType_RightSideSlopeField; 
        IEditField m_ParabolicGutterType_WidthField; 
        IEditField m_ParabolicGutterType_HeightField; 
        IEditField m_VShapedGutterType_CurbCrossSlopeField;
        IEditField gravitystructuretypefield; 
        IEditField surfacedeptharealistfield; 
        IEditField surfacestoragetypefield; 
        IEditField waterquality_applytreatmentfield; 
        IEditField waterquality_treatmentfield; 
        #endregion
    
        #region .Ctor

        /// <summary>
        /// The data set, the element type ID and the broker all go straight to the base constructor
        /// first. So by the time AssignFields runs, DomainDataSet, ElementTypeID and
        /// DomainElementManagerDataBroker are available. No field lookup happens during
        /// construction; each one waits for the first property read.
        /// </summary>
        public CatchBasinElementManager(IDomainDataSet domainDataSet
            , Int32 domainElementTypeID
            , Syrofen.Domain.DataObjects.IDomainElementManagerDataBroker domainElementManagerDataBroker
            )
            : base(domainDataSet, domainElementTypeID, domainElementManagerDataBroker)
        {
            // Runs only after base construction has finished. AssignFields assigns none of the
            // cached slots, so every handle is still null when the constructor returns.
            AssignFields();
        }

        #endregion // .Ctor

        #region Public Methods

        /// <summary>
        /// Each of these accessors reads its field through the matching property, so one call is
        /// enough to trigger the lazy lookup if the handle is not cached yet. The result is
        /// whatever IDictionary GetValues builds for that field at the time of the call.
        /// </summary>
        public System.Collections.IDictionary HeadlossMethodTypes()
        {
            // HeadlossMethodTypeField is declared as IEditField, and this call goes through IField
            // to reach GetValues. The other accessors call GetValues directly on their property.
            return ((IField)HeadlossMethodTypeField).GetValues();
        }

        public System.Collections.IDictionary HMIActiveTopologyIsActives()
        {
            return HMIActiveTopologyIsActiveField.GetValues();
        }

        public System.Collections.IDictionary Geometrys()
        {
            // GeometryField has no setter, and its slot is assigned only inside its own getter. So
            // this dictionary always comes from the field resolved by name, never from a handle a
            // caller injected.
            return GeometryField.GetValues();
        }

        public System.Collections.IDictionary InletTypes()
        {
            return InletTypeField.GetValues();
        }

        /// <summary>
        /// The ground, invert and rim elevation accessors each use a separate cached field. Reading
        /// all three therefore makes three independent GetValues calls, not one combined snapshot.
        /// </summary>
        public System.Collections.IDictionary Physical_GroundElevations()
        {
            return Physical_GroundElevationField.GetValues();
        }

        public System.Collections.IDictionary Physical_InvertElevations()
        {
            return Physical_InvertElevationField.GetValues();
        }

        public System.Collections.IDictionary Physical_RimElevations()
        {
            return Physical_RimElevationField.GetValues();
        }

        /// <summary>
        /// Returns only the values of the set-rim-to-ground field. Nothing in this manager applies
        /// that setting to the rim elevations returned by Physical_RimElevations.
        /// </summary>
        public System.Collections.IDictionary Physical_SetRimToGroundElevations()
        {
            return Physical_SetRimToGroundElevationField.GetValues();
        }

        public System.Collections.IDictionary GravityStructureTypes()
        {
            return GravityStructureTypeField.GetValues();
        }

        public System.Collections.IDictionary SurfaceStorageTypes()
        {
            return SurfaceStorageTypeField.GetValues();
        }

        public System.Collections.IDictionary WaterQuality_ApplyTreatments()
        {
            return WaterQuality_ApplyTreatmentField.GetValues();
        }

        /// <summary>
        /// Several fields have no dictionary accessor here, such as InletGutterType, InflowList and
        /// the gutter geometry fields. Callers reach their values through the property handle
        /// itself.
        /// </summary>
        public System.Collections.IDictionary WaterQuality_Treatments()
        {
            return WaterQuality_TreatmentField.GetValues();
        }
        #endregion // Public Methods

        #region Properties

        #region Fields

        /// <summary>
        /// Getter-only. If DomainElementField returns an object that is not an IGeometryPointField,
        /// the explicit cast throws InvalidCastException. If it returns null, the cast passes the
        /// null through, the cache stays empty and the next read repeats the lookup.
        /// </summary>
        public IGeometryPointField GeometryField
        {
            get
            {
                if (geometryfield == null)
                {
                    geometryfield = (IGeometryPointField)DomainElementField(@"HMIGeometry", @"HmiDataSetGeometry");
                }

                return geometryfield;
            }
        }

        /// <summary>
        /// The setter lets callers inject or clear the handle. Assigning null makes the next get
        /// look the field up again by the names below. Assigning any non-null handle makes the
        /// getter return that handle unchanged, without calling DomainElementField.
        /// </summary>
        public IEditField HeadlossMethodTypeField
        {
            set
            {
                headlossmethodtypefield = value;
            }

            get
            {
                if (headlossmethodtypefield == null)
                {
                    // The lookup name is "HeadlossMethod", not the property's
                    // "HeadlossMethodType". Renaming the property must leave this string alone, or
                    // the lookup targets a different field.
                    headlossmethodtypefield = (IEditField)DomainElementField(@"HeadlossMethod", @"Headloss");
                }

                return headlossmethodtypefield;
            }
        }

        public IEditField CatalogGutterType_CatalogGutterIDField
        {
            set
            {
                m_CatalogGutterType_CatalogGutterIDField = value;
            }

            get
            {
                if (m_CatalogGutterType_CatalogGutterIDField == null)
                {
                    // Shares the second argument "Physical" with most properties in this manager.
                    // Only HMIGeometry, Headloss, HMIActiveTopology, InflowList and the two
                    // WaterQuality fields use other strings.
                    m_CatalogGutterType_CatalogGutterIDField = (IEditField)DomainElementField(@"CatalogGutterType_CatalogGutterID", @"Physical");
                }

                return m_CatalogGutterType_CatalogGutterIDField;
            }
        }

        public IEditField HMIActiveTopologyIsActiveField
        {
            set
            {
                hmiactivetopologyisactivefield = value;
            }

            get
            {
                if (hmiactivetopologyisactivefield == null)
                {
                    // Resolved under the second argument "HMIActiveTopology".
                    // HMIActiveTopologyIsActives reads its values through this handle.
                    hmiactivetopologyisactivefield = (IEditField)DomainElementField(@"HMIActiveTopologyIsActive", @"HMIActiveTopology");
                }

                return hmiactivetopologyisactivefield;
            }
        }

        public IEditField HydologicRatingCurveListItemField
        {
            set
            {
                hydologicratingcurvelistitemfield = value;
            }

            get
            {
                if (hydologicratingcurvelistitemfield == null)
                {
                    hydologicratingcurvelistitemfield = (IEditField)DomainElementField(@"HydologicRatingCurveListItem", @"Physical");
                }

                return hydologicratingcurvelistitemfield;
            }
        }

        public IEditField InflowListField
        {
            set
            {
                inflowlistfield = value;
            }

            get
            {
                if (inflowlistfield == null)
                {
                    // Resolved under "InfiltrationAndInflow" rather than "Physical". "InflowList"
                    // is also the name NewCrossElementFieldListManager matches to build
                    // InflowListCrossElementFieldListManager.
                    inflowlistfield = (IEditField)DomainElementField(@"InflowList", @"InfiltrationAndInflow");
                }

                return inflowlistfield;
            }
        }

        public IEditField InletTypeField
        {
            set
            {
                inlettypefield = value;
            }

            get
            {
                if (inlettypefield == null)
                {
                    inlettypefield = (IEditField)DomainElementField(@"InletType", @"Physical");
                }

                return inlettypefield;
            }
        }

        public IEditField InletGutterTypeField
        {
            set
            {
                inletguttertypefield = value;
            }

            get
            {
                if (inletguttertypefield == null)
                {
                    inletguttertypefield = (IEditField)DomainElementField(@"InletGutterType", @"Physical");
                }

                return inletguttertypefield;
            }
        }

        public IEditField Physical_GroundElevationField
        {
            set
            {
                physical_groundelevationfield = value;
            }

            get
            {
                if (physical_groundelevationfield == null)
                {
                    // Worked example: with a null cache, the first read calls
                    // DomainElementField("Physical_GroundElevation", "Physical") once. A second
                    // read returns the stored handle, and Physical_GroundElevations then calls
                    // GetValues on that same handle.
                    physical_groundelevationfield = (IEditField)DomainElementField(@"Physical_GroundElevation", @"Physical");
                }

                return physical_groundelevationfield;
            }
        }

        public IEditField Physical_InvertElevationField
        {
            set
            {
                physical_invertelevationfield = value;
            }

            get
            {
                if (physical_invertelevationfield == null)
                {
                    physical_invertelevationfield = (IEditField)DomainElementField(@"Physical_InvertElevation", @"Physical");
                }

                return physical_invertelevationfield;
            }
        }

        public IEditField Physical_RimElevationField
        {
            set
            {
                physical_rimelevationfield = value;
            }

            get
            {
                if (physical_rimelevationfield == null)
                {
                    physical_rimelevationfield = (IEditField)DomainElementField(@"Physical_RimElevation", @"Physical");
                }

                return physical_rimelevationfield;
            }
        }

        public IEditField Physical_SetRimToGroundElevationField
        {
            set
            {
                physical_setrimtogroundelevationfield = value;
            }

            get
            {
                if (physical_setrimtogroundelevationfield == null)
                {
                    // Resolved independently of the ground and rim fields. Reading this flag
                    // changes neither of them.
                    physical_setrimtogroundelevationfield = (IEditField)DomainElementField(@"Physical_SetRimToGroundElevation", @"Physical");
                }

                return physical_setrimtogroundelevationfield;
            }
        }

        public IEditField Physical_DepressedGutterField
        {
            set
            {
                m_Physical_DepressedGutterField = value;
            }

            get
            {
                if (m_Physical_DepressedGutterField == null)
                {
                    // Same caching contract as the other physical fields. A null result from the
                    // lookup leaves the slot null, so each later read retries the lookup.
                    m_Physical_DepressedGutterField = (IEditField)DomainElementField(@"Physical_DepressedGutter", @"Physical");
                }

                return m_Physical_DepressedGutterField;
            }
        }

        /// <summary>
        /// Left Side Slope of the V or Parabolic GutterShape Type
        /// </summary>
        public IEditField GutterShapeType_LeftSideSlopeField
        {
            set
            {
                m_GutterShapeType_LeftSideSlopeField = value;
            }

            get
            {
                if (m_GutterShapeType_LeftSideSlopeField == null)
                {
                    // Resolved on its own, without reading GutterShapeTypeField. The handle is
                    // available whatever shape value an element holds.
                    m_GutterShapeType_LeftSideSlopeField = (IEditField)DomainElementField(@"GutterShapeType_LeftSideSlope", @"Physical");
                }

                return m_GutterShapeType_LeftSideSlopeField;
            }
        }

        /// <summary>
        /// The GutterShape Type may be V-Shaped or Parabolic.
        /// </summary>
        public IEditField GutterShapeTypeField
        {
            set
            {
                m_GutterShapeTypeField = value;
            }

            get
            {
                if (m_GutterShapeTypeField == null)
                {
                    // The lookup name is "GutterShape", not "GutterShapeType". A rename of the
                    // property or its slot must keep this string unchanged.
                    m_GutterShapeTypeField = (IEditField)DomainElementField(@"GutterShape", @"Physical");
                }

                return m_GutterShapeTypeField;
            }
        }

        /// <summary>
        /// Right Side Slope of the V or Parabolic GutterShape Type
        /// </summary>
        public IEditField GutterShapeType_RightSideSlopeField
        {
            set
            {
                m_GutterShapeType_RightSideSlopeField = value;
            }

            get
            {
                if (m_GutterShapeType_RightSideSlopeField == null)
                {
                    // Mirrors the left-side-slope getter with its own slot. Clearing one of the
                    // two slots does not reset the other.
                    m_GutterShapeType_RightSideSlopeField = (IEditField)DomainElementField(@"GutterShapeType_RightSideSlope", @"Physical");
                }

                return m_GutterShapeType_RightSideSlopeField;
            }
        }

        public IEditField ParabolicGutterType_WidthField
        {
            set
            {
                m_ParabolicGutterType_WidthField = value;
            }

            get
            {
                if (m_ParabolicGutterType_WidthField == null)
                {
                    // The parabolic width and height fields are cached separately. Injecting a
                    // handle for one through its setter leaves the other on the normal lookup
                    // path.
                    m_ParabolicGutterType_WidthField = (IEditField)DomainElementField(@"ParabolicGutterType_Width", @"Physical");
                }

                return m_ParabolicGutterType_WidthField;
            }
        }

        public IEditField ParabolicGutterType_HeightField
        {
            set
            {
                m_ParabolicGutterType_HeightField = value;
            }

            get
            {
                if (m_ParabolicGutterType_HeightField == null)
                {
                    m_ParabolicGutterType_HeightField = (IEditField)DomainElementField(@"ParabolicGutterType_Height", @"Physical");
                }

                return m_ParabolicGutterType_HeightField;
            }
        }

        public IEditField VShapedGutterType_CurbCrossSlopeField
        {
            set
            {
                m_VShapedGutterType_CurbCrossSlopeField = value;
            }

            get
            {
                if (m_VShapedGutterType_CurbCrossSlopeField == null)
                {
                    // Resolved regardless of the current gutter shape. The V-shaped prefix is only
                    // part of the lookup name and gates nothing here.
                    m_VShapedGutterType_CurbCrossSlopeField = (IEditField)DomainElementField(@"VShapedGutterType_CurbCrossSlope", @"Physical");
                }

                return m_VShapedGutterType_CurbCrossSlopeField;
            }
        }

        public IEditField Physical_MaximumGutterDepthField
        {
            set
            {
                m_Physical_MaximumGutterDepthField = value;
            }

            get
            {
                if (m_Physical_MaximumGutterDepthField == null)
                {
                    // Like every handle in this manager, this one is resolved lazily. An exception
                    // from DomainElementField or from the cast surfaces at the first read, not at
                    // construction.
                    m_Physical_MaximumGutterDepthField = (IEditField)DomainElementField(@"Physical_MaximumGutterDepth", @"Physical");
                }

                return m_Physical_MaximumGutterDepthField;
            }
        }

        public IEditField Physical_DitchBottomWidthField
        {
            set
            {
                m_Physical_DitchBottomWidthField = value;
            }

            get
            {
                if (m_Physical_DitchBottomWidthField == null)
                {
                    // Each remaining physical property (ditch bottom width, road and gutter cross
                    // slope, gutter width) follows the same null-check, lookup, cast and store
                    // sequence.
                    m_Physical_DitchBottomWidthField = (IEditField)DomainElementField(@"Physical_DitchBottomWidth", @"Physical");
                }

                return m_Physical_DitchBottomWidthField;
            }
        }

        public IEditField Physical_RoadCrossSlopeField
        {
            set
            {
                m_Physical_RoadCrossSlopeField = value;
            }

            get
            {
                if (m_Physical_RoadCrossSlopeField == null)
                {
                    m_Physical_RoadCrossSlopeField = (IEditField)DomainElementField(@"Physical_RoadCrossSlope", @"Physical");
                }

                return m_Physical_RoadCrossSlopeField;
            }
        }

        public IEditField Physical_GutterCrossSlopeField
        {
            set
            {
                m_Physical_GutterCrossSlopeField = value;
            }

            get
            {
                if (m_Physical_GutterCrossSlopeField == null)
                {
                    m_Physical_GutterCrossSlopeField = (IEditField)DomainElementField(@"Physical_GutterCrossSlope", @"Physical");
                }

                return m_Physical_GutterCrossSlopeField;
            }
        }

        public IEditField Physical_GutterWidthField
        {
            set
            {
                m_Physical_GutterWidthField = value;
            }

            get
            {
                if (m_Physical_GutterWidthField == null)
                {
                    m_Physical_GutterWidthField = (IEditField)DomainElementField(@"Physical_GutterWidth", @"Physical");
                }

                return m_Physical_GutterWidthField;
            }
        }

        public IEditField GravityStructureTypeField
        {
            set
            {
                gravitystructuretypefield = value;
            }

            get
            {
                if (gravitystructuretypefield == null)
                {
                    // GravityStructureTypes reads its values through this handle, so injecting a
                    // handle here changes what that method returns.
                    gravitystructuretypefield = (IEditField)DomainElementField(@"GravityStructureType", @"Physical");
                }

                return gravitystructuretypefield;
            }
        }

        public IEditField SurfaceDepthAreaListField
        {
            set
            {
                surfacedeptharealistfield = value;
            }

            get
            {
                if (surfacedeptharealistfield == null)
                {
                    // Resolved under "Physical" like the storage type field. The two handles are
                    // cached in separate slots.
                    surfacedeptharealistfield = (IEditField)DomainElementField(@"SurfaceDepthAreaList", @"Physical");
                }

                return surfacedeptharealistfield;
            }
        }

        public IEditField SurfaceStorageTypeField
        {
            set
            {
                surfacestoragetypefield = value;
            }

            get
            {
                if (surfacestoragetypefield == null)
                {
                    // SurfaceStorageTypes returns this field's values through the cached handle.
                    surfacestoragetypefield = (IEditField)DomainElementField(@"SurfaceStorageType", @"Physical");
                }

                return surfacestoragetypefield;
            }
        }

        public IEditField WaterQuality_ApplyTreatmentField
        {
            set
            {
                waterquality_applytreatmentfield = value;
            }

            get
            {
                if (waterquality_applytreatmentfield == null)
                {
                    // Uses "WaterQuality" as the second argument, as does
                    // WaterQuality_TreatmentField. The apply flag and the treatment are still
                    // resolved and cached separately.
                    waterquality_applytreatmentfield = (IEditField)DomainElementField(@"WaterQuality_ApplyTreatment", @"WaterQuality");
                }

                return waterquality_applytreatmentfield;
            }
        }

        public IEditField WaterQuality_TreatmentField
        {
            set
            {
                waterquality_treatmentfield = value;
            }

            get
            {
                if (waterquality_treatmentfield == null)
                {
                    waterquality_treatmentfield = (IEditField)DomainElementField(@"WaterQuality_Treatment", @"WaterQuality");
                }

                return waterquality_treatmentfield;
            }
        }
        #endregion // Fields
        #endregion // Properties
        #region Protected Methods

        /// <summary>
        /// Each call constructs a new CatchBasinElement for the given ID, passing this manager and
        /// its data broker. Two calls with the same aid therefore yield two distinct objects.
        /// </summary>
        protected override IModelingElement NewModelingElement(Int32 aid)
        {
            return new CatchBasinElement(aid, this, this.DomainElementManagerDataBroker);
        }
        /// <summary>
        /// Chooses a list manager by the field type's name. If Name is null, the string switch
        /// falls to default, so the base implementation handles it as it handles every name other
        /// than "InflowList".
        /// </summary>
        protected override ICrossElementFieldListManager NewCrossElementFieldListManager(IFieldType fieldType, ICrossElementFieldListManagerDataBroker broker)
        {
            switch (fieldType.Name)
            {
                case @"InflowList":
                    // Passes the ElementID field type looked up for ModelingElementType.All,
                    // together with this manager's ElementTypeID. If that lookup returns something
                    // other than an IDomainField, the cast throws InvalidCastException.
                    return new InflowListCrossElementFieldListManager(this.DomainDataSet, fieldType, ((IDomainField)this.DomainDataSet.FieldManager.ModelingElementField(@"ElementID", Syrofen.Domain.ModelingElementType.All, 0)).FieldType, broker, ElementTypeID);
                default:
                    // Any other field name keeps the base class behavior unchanged.
                    return base.NewCrossElementFieldListManager(fieldType, broker);
            }
        }
        #endregion // Protected Methods
        #region Private Methods
        /// <summary>
        /// Called once, from the constructor. It assigns no cached slot, so every handle stays null
        /// until its property is first read.
        /// </summary>
        void AssignFields()
        {
        }
        #endregion // Private Methods
    }
    #endregion // CatchBasinElementManager
}
