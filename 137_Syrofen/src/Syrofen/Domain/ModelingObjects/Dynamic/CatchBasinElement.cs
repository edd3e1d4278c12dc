/*
 * Wraps one catch basin, identified by its Id, as typed properties whose values live in field
 * objects held by its manager. Each getter casts what the field returns for this Id, and each
 * setter passes the new value back. The four factory methods read an enumerated type property and
 * build a matching type object over the same manager and Id. They pick the enumerated member by a
 * fixed index into the field's member list. Coordinates are kept as one point, so setting X or Y
 * rewrites the whole point.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
    /// <summary>
    /// Holds no attribute values itself; all state sits in the manager's fields keyed by Id, so two
    /// instances with the same Id and manager read and write the same data.
    /// </summary>
    public class CatchBasinElement : DomainElementBase
    {
        /// <summary>
        /// Passes everything to the base; no fields are cached here because every property reaches
        /// its field through the manager on each access.
        /// </summary>
        public CatchBasinElement(int id, IDomainElementManager manager, IDomainElementManagerDataBroker domainElementDataBroker)
            : base(id, manager, domainElementDataBroker)
        {
        }

        /// <summary>
        /// Returns a new object on every call, chosen by the current HeadlossMethodType; a value
        /// matching none of the four cases gives null. The member index in each case follows case
        /// order, 0 to 3.
        /// </summary>
        public HeadlossMethodTypeObject HeadlossMethodTypeObject()
        {
            switch (HeadlossMethodType)
            {
                case HeadlossMethodTypeEnum.AbsoluteHeadlossTypeType:
                    // The type object gets the same manager and Id, so its own fields address this
                    // catch basin's values.
                    return new HeadlossMethodTypeObject_AbsoluteHeadlossTypeType((IDomainElementManager)this.Manager, ((IEnumeratedField)CatchBasinElementManager.HeadlossMethodTypeField).GetEnumeratedMembers()[0], this.Id);
                case HeadlossMethodTypeEnum.HEC22HeadlossTypeType:
                    return new HeadlossMethodTypeObject_HEC22HeadlossTypeType((IDomainElementManager)this.Manager, ((IEnumeratedField)CatchBasinElementManager.HeadlossMethodTypeField).GetEnumeratedMembers()[1], this.Id);
                case HeadlossMethodTypeEnum.GenericHeadlossTypeType:
                    return new HeadlossMethodTypeObject_GenericHeadlossTypeType((IDomainElementManager)this.Manager, ((IEnumeratedField)CatchBasinElementManager.HeadlossMethodTypeField).GetEnumeratedMembers()[2], this.Id);
                case HeadlossMethodTypeEnum.StandardHeadlossType:
                    return new HeadlossMethodTypeObject_StandardHeadlossType((IDomainElementManager)this.Manager, ((IEnumeratedField)CatchBasinElementManager.HeadlossMethodTypeField).GetEnumeratedMembers()[3], this.Id);
            }
            // Reached only when HeadlossMethodType holds a value without a case above.
            return null;
        }

        /// <summary>
        /// Same pattern over InletType; four enum values are handled and any other returns null.
        /// The percent-capture case takes member index 4, so index 3 of the inlet field's members
        /// is not used by any case here.
        /// </summary>
        public InletTypeObject InletTypeObject()
        {
            switch (InletType)
            {
                case InletTypeEnum.MaximumCapacityType:
                    return new InletTypeObject_MaximumCapacityType((IDomainElementManager)this.Manager, ((IEnumeratedField)CatchBasinElementManager.InletTypeField).GetEnumeratedMembers()[0], this.Id);
                case InletTypeEnum.HydrologicRatingCurveType:
                    return new InletTypeObject_HydrologicRatingCurveType((IDomainElementManager)this.Manager, ((IEnumeratedField)CatchBasinElementManager.InletTypeField).GetEnumeratedMembers()[1], this.Id);
                case InletTypeEnum.FullCaptureType:
                    return new InletTypeObject_FullCaptureType((IDomainElementManager)this.Manager, ((IEnumeratedField)CatchBasinElementManager.InletTypeField).GetEnumeratedMembers()[2], this.Id);
                case InletTypeEnum.PercentCapture:
                    return new InletTypeObject_PercentCaptureType((IDomainElementManager)this.Manager, ((IEnumeratedField)CatchBasinElementManager.InletTypeField).GetEnumeratedMembers()[4], this.Id);
            }
            return null;
        }

        /// <summary>
        /// UserDefinedType is listed but, like any unmatched value, yields null, so callers must
        /// handle null even for a valid setting.
        /// </summary>
        public GravityStructureTypeObject GravityStructureTypeObject()
        {
            switch (GravityStructureType)
            {
                case GravityStructureType.Circular:
                    // Circular and Box take indices 0 and 1 of the gravity structure field's
                    // members.
                    return new GravityStructureTypeObject_CircularStructureType((IDomainElementManager)this.Manager, ((IEnumeratedField)CatchBasinElementManager.GravityStructureTypeField).GetEnumeratedMembers()[0], this.Id);
                case GravityStructureType.Box:
                    return new GravityStructureTypeObject_BoxStructureType((IDomainElementManager)this.Manager, ((IEnumeratedField)CatchBasinElementManager.GravityStructureTypeField).GetEnumeratedMembers()[1], this.Id);
                case GravityStructureType.UserDefinedType:
                    return null;
            }
            return null;
        }

        /// <summary>
        /// Maps SurfaceStorageType to one of four storage type objects, using member indices 0 to 3
        /// in case order; other values give null.
        /// </summary>
        public SurfaceStorageTypeObject SurfaceStorageTypeObject()
        {
            switch (SurfaceStorageType)
            {
                case SurfaceStorageTypeEnum.DefaultStorageEquationType:
                    // The indices only line up if the field lists its members in this same order.
                    return new SurfaceStorageTypeObject_DefaultStorageEquationType((IDomainElementManager)this.Manager, ((IEnumeratedField)CatchBasinElementManager.SurfaceStorageTypeField).GetEnumeratedMembers()[0], this.Id);
                case SurfaceStorageTypeEnum.SurfaceDepthAreaType:
                    return new SurfaceStorageTypeObject_SurfaceDepthAreaType((IDomainElementManager)this.Manager, ((IEnumeratedField)CatchBasinElementManager.SurfaceStorageTypeField).GetEnumeratedMembers()[1], this.Id);
                case SurfaceStorageTypeEnum.NoStorageType:
                    return new SurfaceStorageTypeObject_NoStorageType((IDomainElementManager)this.Manager, ((IEnumeratedField)CatchBasinElementManager.SurfaceStorageTypeField).GetEnumeratedMembers()[2], this.Id);
                case SurfaceStorageTypeEnum.SurfaceConstantAreaType:
                    return new SurfaceStorageTypeObject_SurfaceConstantAreaType((IDomainElementManager)this.Manager, ((IEnumeratedField)CatchBasinElementManager.SurfaceStorageTypeField).GetEnumeratedMembers()[3], this.Id);
            }
            return null;
        }

        public HeadlossMethodTypeEnum HeadlossMethodType
        {
            get
            {
                // The getter unboxes whatever the field holds for this Id; a null or differently
                // typed stored value makes the cast throw.
                return (HeadlossMethodTypeEnum)CatchBasinElementManager.HeadlossMethodTypeField.GetValue(((ModelingElementBase)this).Id);
            }
            set
            {
                // The explicit object cast boxes the enum value itself, so the field receives the
                // enum type rather than a plain integer.
                CatchBasinElementManager.HeadlossMethodTypeField.SetValue(((ModelingElementBase)this).Id, (object)value);
            }
        }

        /// <summary>
        /// Kept as object with no cast, so the ID passes through in whatever form the field
        /// returns, null included.
        /// </summary>
        public object CatalogGutterType_CatalogGutterID
        {
            get
            {
                return CatchBasinElementManager.CatalogGutterType_CatalogGutterIDField.GetValue(this.Id);
            }
            set
            {
                CatchBasinElementManager.CatalogGutterType_CatalogGutterIDField.SetValue(this.Id, value);
            }
        }

        /// <summary>
        /// Read and written like the other booleans; nothing in this class consults it.
        /// </summary>
        public bool HMIActiveTopologyIsActive
        {
            get
            {
                return (bool)CatchBasinElementManager.HMIActiveTopologyIsActiveField.GetValue(this.Id);
            }
            set
            {
                CatchBasinElementManager.HMIActiveTopologyIsActiveField.SetValue(this.Id, value);
            }
        }

        /// <summary>
        /// A reference cast to the list manager interface, so a null stored value comes back as
        /// null instead of throwing, unlike the value-type properties.
        /// </summary>
        public ICollectionFieldListManager HydologicRatingCurveListItem
        {
            get
            {
                return (ICollectionFieldListManager)CatchBasinElementManager.HydologicRatingCurveListItemField.GetValue(this.Id);
            }
            set
            {
                CatchBasinElementManager.HydologicRatingCurveListItemField.SetValue(this.Id, value);
            }
        }

        public ICollectionFieldListManager InflowList
        {
            get
            {
                return (ICollectionFieldListManager)CatchBasinElementManager.InflowListField.GetValue(this.Id);
            }
            set
            {
                CatchBasinElementManager.InflowListField.SetValue(this.Id, value);
            }
        }

        /// <summary>
        /// This value drives InletTypeObject; changing it changes which type object the next call
        /// builds.
        /// </summary>
        public InletTypeEnum InletType
        {
            get
            {
                return (InletTypeEnum)CatchBasinElementManager.InletTypeField.GetValue(this.Id);
            }
            set
            {
                CatchBasinElementManager.InletTypeField.SetValue(this.Id, value);
            }
        }

        /// <summary>
        /// Not used by InletTypeObject; only InletType selects the inlet type object.
        /// </summary>
        public InletGutterTypeEnum InletGutterType
        {
            get
            {
                return (InletGutterTypeEnum)CatchBasinElementManager.InletGutterTypeField.GetValue(this.Id);
            }
            set
            {
                CatchBasinElementManager.InletGutterTypeField.SetValue(this.Id, value);
            }
        }

        /// <summary>
        /// Ground, invert and rim elevations are independent fields; nothing here keeps them in
        /// order or copies ground to rim when Physical_SetRimToGroundElevation is true.
        /// </summary>
        public double Physical_GroundElevation
        {
            get
            {
                return (double)CatchBasinElementManager.Physical_GroundElevationField.GetValue(this.Id);
            }
            set
            {
                CatchBasinElementManager.Physical_GroundElevationField.SetValue(this.Id, value);
            }
        }

        public double Physical_InvertElevation
        {
            get
            {
                return (double)CatchBasinElementManager.Physical_InvertElevationField.GetValue(this.Id);
            }
            set
            {
                CatchBasinElementManager.Physical_InvertElevationField.SetValue(this.Id, value);
            }
        }

        public double Physical_RimElevation
        {
            get
            {
                return (double)CatchBasinElementManager.Physical_RimElevationField.GetValue(this.Id);
            }
            set
            {
                CatchBasinElementManager.Physical_RimElevationField.SetValue(this.Id, value);
            }
        }

        public double Physical_DitchBottomWidth
        {
            get
            {
                return (double)CatchBasinElementManager.Physical_DitchBottomWidthField.GetValue(this.Id);
            }
            set
            {
                CatchBasinElementManager.Physical_DitchBottomWidthField.SetValue(this.Id, value);
            }
        }

        public double Physical_RoadCrossSlope
        {
            get
            {
                return (double)CatchBasinElementManager.Physical_RoadCrossSlopeField.GetValue(this.Id);
            }
            set
            {
                CatchBasinElementManager.Physical_RoadCrossSlopeField.SetValue(this.Id, value);
            }
        }

        public double Physical_GutterCrossSlope
        {
            get
            {
                return (double)CatchBasinElementManager.Physical_GutterCrossSlopeField.GetValue(this.Id);
            }
            set
            {
                CatchBasinElementManager.Physical_GutterCrossSlopeField.SetValue(this.Id, value);
            }
        }

        public double Physical_GutterWidth
        {
            get
            {
                return (double)CatchBasinElementManager.Physical_GutterWidthField.GetValue(this.Id);
            }
            set
            {
                CatchBasinElementManager.Physical_GutterWidthField.SetValue(this.Id, value);
            }
        }

        public double Physical_MaximumGutterDepth
        {
            get
            {
                return (double)CatchBasinElementManager.Physical_MaximumGutterDepthField.GetValue(this.Id);
            }
            set
            {
                CatchBasinElementManager.Physical_MaximumGutterDepthField.SetValue(this.Id, value);
            }
        }

        /// <summary>
        /// Unboxed to bool, so the field must hold a boolean for this Id.
        /// </summary>
        public bool Physical_DepressedGutter
        {
            get
            {
                return (bool)CatchBasinElementManager.Physical_DepressedGutterField.GetValue(this.Id);
            }
            set
            {
                CatchBasinElementManager.Physical_DepressedGutterField.SetValue(this.Id, value);
            }
        }

        /// <summary>
        /// The side slopes and the parabolic and V-shaped values are stored whatever
        /// GutterShapeType is; no property checks the shape before reading or writing them.
        /// </summary>
        public double GutterShapeType_RightSideSlope
        {
            get
            {
                return (double)CatchBasinElementManager.GutterShapeType_RightSideSlopeField.GetValue(this.Id);
            }
            set
            {
                CatchBasinElementManager.GutterShapeType_RightSideSlopeField.SetValue(this.Id, value);
            }
        }

        public double GutterShapeType_LeftSideSlope
        {
            get
            {
                return (double)CatchBasinElementManager.GutterShapeType_LeftSideSlopeField.GetValue(this.Id);
            }
            set
            {
                CatchBasinElementManager.GutterShapeType_LeftSideSlopeField.SetValue(this.Id, value);
            }
        }

        public GutterShapeTypeEnum GutterShapeType
        {
            get
            {
                return (GutterShapeTypeEnum)CatchBasinElementManager.GutterShapeTypeField.GetValue(this.Id);
            }
            set
            {
                CatchBasinElementManager.GutterShapeTypeField.SetValue(this.Id, value);
            }
        }

        public double ParabolicGutterType_Width
        {
            get
            {
                return (double)CatchBasinElementManager.ParabolicGutterType_WidthField.GetValue(this.Id);
            }
            set
            {
                CatchBasinElementManager.ParabolicGutterType_WidthField.SetValue(this.Id, value);
            }
        }

        public double ParabolicGutterType_Height
        {
            get
            {
                return (double)CatchBasinElementManager.ParabolicGutterType_HeightField.GetValue(this.Id);
            }
            set
            {
                CatchBasinElementManager.ParabolicGutterType_HeightField.SetValue(this.Id, value);
            }
        }

        public double VShapedGutterType_CurbCrossSlope
        {
            get
            {
                return (double)CatchBasinElementManager.VShapedGutterType_CurbCrossSlopeField.GetValue(this.Id);
            }
            set
            {
                CatchBasinElementManager.VShapedGutterType_CurbCrossSlopeField.SetValue(this.Id, value);
            }
        }

        public bool Physical_SetRimToGroundElevation
        {
            get
            {
                return (bool)CatchBasinElementManager.Physical_SetRimToGroundElevationField.GetValue(this.Id);
            }
            set
            {
                CatchBasinElementManager.Physical_SetRimToGroundElevationField.SetValue(this.Id, value);
            }
        }

        /// <summary>
        /// This value drives GravityStructureTypeObject, which returns null for UserDefinedType.
        /// </summary>
        public GravityStructureType GravityStructureType
        {
            get
            {
                return (GravityStructureType)CatchBasinElementManager.GravityStructureTypeField.GetValue(this.Id);
            }
            set
            {
                CatchBasinElementManager.GravityStructureTypeField.SetValue(this.Id, value);
            }
        }

        /// <summary>
        /// A reference cast as for the other list properties; no check ties it to
        /// SurfaceStorageType being SurfaceDepthAreaType.
        /// </summary>
        public ICollectionFieldListManager SurfaceDepthAreaList
        {
            get
            {
                return (ICollectionFieldListManager)CatchBasinElementManager.SurfaceDepthAreaListField.GetValue(this.Id);
            }
            set
            {
                CatchBasinElementManager.SurfaceDepthAreaListField.SetValue(this.Id, value);
            }
        }

        public SurfaceStorageTypeEnum SurfaceStorageType
        {
            get
            {
                return (SurfaceStorageTypeEnum)CatchBasinElementManager.SurfaceStorageTypeField.GetValue(this.Id);
            }
            set
            {
                CatchBasinElementManager.SurfaceStorageTypeField.SetValue(this.Id, value);
            }
        }

        /// <summary>
        /// The treatment name is a separate field; neither accessor consults ApplyTreatment.
        /// </summary>
        public bool WaterQuality_ApplyTreatment
        {
            get
            {
                return (bool)CatchBasinElementManager.WaterQuality_ApplyTreatmentField.GetValue(this.Id);
            }
            set
            {
                CatchBasinElementManager.WaterQuality_ApplyTreatmentField.SetValue(this.Id, value);
            }
        }

        public string WaterQuality_Treatment
        {
            get
            {
                // A cast to string passes null through.
                return (string)CatchBasinElementManager.WaterQuality_TreatmentField.GetValue(this.Id);
            }
            set
            {
                CatchBasinElementManager.WaterQuality_TreatmentField.SetValue(this.Id, value);
            }
        }

        /// <summary>
        /// X and Y share one point field. The setter reads the current Y and writes a new point, so
        /// with the point at (10, 20), setting X to 5 stores (5, 20).
        /// </summary>
        public double X
        {
            get
            {
                // Each read fetches the point again from the field; nothing is cached on the
                // element.
                return CatchBasinElementManager.GeometryField.GetPoint(this.Id).X;
            }
            set
            {
                CatchBasinElementManager.GeometryField.SetPoint(this.Id, new GeometryPoint(value, Y));
            }
        }

        public double Y
        {
            get
            {
                return CatchBasinElementManager.GeometryField.GetPoint(this.Id).Y;
            }
            set
            {
                // Mirrors X: with the point at (5, 20), setting Y to 7 reads X as 5 and stores (5,
                // 7). Setting X and then Y takes two separate writes.
                CatchBasinElementManager.GeometryField.SetPoint(this.Id, new GeometryPoint(X, value));
            }
        }

        /// <summary>
        /// Casts the base Manager on every access; if the element was built with a manager of
        /// another type, every property throws InvalidCastException at first use.
        /// </summary>
        private CatchBasinElementManager CatchBasinElementManager
        {
            get
            {
                return (CatchBasinElementManager)this.Manager;
            }
        }
    }
}
