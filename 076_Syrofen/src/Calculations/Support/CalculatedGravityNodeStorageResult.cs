/*
 * Computes the water volume stored in a gravity node up to a given elevation, as a prism whose
 * plan area comes from the structure's shape and whose depth runs from the invert up to the water
 * level, capped at the rim. InitializeFields binds every field to the physical alternative, and
 * InitializeValues reads the structure shape once. GetVolumeAtElevation then switches on that
 * shape, so InitializeValues must have run first. The rim is taken from the ground elevation when
 * the set-to-ground flag is on. Water more than 0.001 above the rim adds a surface storage term to
 * the structure volume.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support;
using Syrofen.Framework;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.Support
{
    public class CalculatedGravityNodeStorageResult :CalculatedStorageResult
    {
        /// <summary>
        /// Cached structure shape, set only by InitializeValues and read by GetVolumeAtElevation.
        /// </summary>
        GravityStructureType m_StructureShape;
        private IField m_InvertField;
        private IField m_CxTypeField;
        private IField m_DiameterField;
        private IField m_LengthField;
        private IField m_WidthField;
        private IField m_RimElevationField;
        private IField m_SurfaceStorageTypeField;
        private IField m_ConstantAreaField;
        private IField m_SetRimToGroundElevationField;
        private IField m_GroundElevationField;
        private IField m_DepthAreaCurveField;

        public CalculatedGravityNodeStorageResult(IDomainDataSet project, DomainElementType gravityNodeType)
            :base(project, gravityNodeType)
        {
        }

        /// <summary>
        /// Every field uses the same three lookup arguments and differs only by attribute name, so
        /// all values are read from the physical alternative of this element type.
        /// </summary>
        protected override void InitializeFields()
        {
            m_InvertField = DomainDataSet.FieldManager.AlternativeField("Physical_InvertElevation", 4,
                (int)DomainElementType, PhysicalAltID);
            m_CxTypeField = DomainDataSet.FieldManager.AlternativeField("GravityStructureType", 4,
                (int)DomainElementType, PhysicalAltID);
            m_DiameterField = DomainDataSet.FieldManager.AlternativeField("CircularStructureType_Diameter", 4,
                (int)DomainElementType, PhysicalAltID);
            m_LengthField = DomainDataSet.FieldManager.AlternativeField("BoxStructureType_Length", 4,
                (int)DomainElementType, PhysicalAltID);
            m_WidthField = DomainDataSet.FieldManager.AlternativeField("BoxStructureType_Width", 4,
                (int)DomainElementType, PhysicalAltID);
            m_SetRimToGroundElevationField = DomainDataSet.FieldManager.AlternativeField("Physical_SetRimToGroundElevation",
                4, (int)DomainElementType, PhysicalAltID);
            m_GroundElevationField = DomainDataSet.FieldManager.AlternativeField("Physical_GroundElevation",
                4, (int)DomainElementType, PhysicalAltID);
            m_RimElevationField = DomainDataSet.FieldManager.AlternativeField("Physical_RimElevation", 4,
                (int)DomainElementType, PhysicalAltID);
            m_SurfaceStorageTypeField = DomainDataSet.FieldManager.AlternativeField("SurfaceStorageType", 4,
                (int)DomainElementType, PhysicalAltID);
            m_ConstantAreaField = DomainDataSet.FieldManager.AlternativeField("SurfaceConstantAreaType_SurfaceConstantArea",
                4, (int)DomainElementType, PhysicalAltID);
            m_DepthAreaCurveField = DomainDataSet.FieldManager.AlternativeField("SurfaceDepthAreaList", 4, (int)
                DomainElementType, PhysicalAltID);
        }

        protected override double GetVolumeAtElevation(int elementID, int scenarioID, double elevation)
        {
            // These reads use the ElementID property, not the elementID parameter; scenarioID is
            // not read here either.
            double invertElevation = (double)m_InvertField.GetValue(ElementID);
            double rimElevation = GetRimElevation();
            double elevation2 = 0.0;
            double volume = 0.0;
            //if the depth exceeds the rim elevation, add the difference to the volume
            if(elevation > rimElevation)
            {
                // Caps the prism depth at the rim, so water above the rim is not counted as
                // structure volume. For example, with invert 100, rim 104 and elevation 106, the
                // prism depth is 4.
                elevation2 = rimElevation;
            }
            else
            {
                elevation2 = elevation;
            }
            // A shape that is neither Box nor Circular matches no case, and the structure volume
            // stays 0.
            switch(m_StructureShape)
            {
                case GravityStructureType.Box:
                    volume = GetBoxVolume(invertElevation, elevation2);
                    break;
                case GravityStructureType.Circular:
                   volume = GetCircularVolume(invertElevation, elevation2);
                   break;
            }
            // The 0.001 tolerance keeps an elevation equal to the rim, or only a rounding error
            // above it, from adding surface storage.
            if(elevation - rimElevation > 0.001)
            {
                volume += GetSurfaceStorageVolume(elevation);
            }
            return volume;
        }

        /// <summary>
        /// Gets the rim elevation, or the ground elevation when the rim is set to it
        /// </summary>
        /// <returns>rim elevation</returns>
        private double GetRimElevation()
        {
            // Unboxing a field value with a cast throws if the stored value is null or of another
            // type, and the same holds for the double reads below.
            bool setToGroundElevation = (bool)m_SetRimToGroundElevationField.GetValue(ElementID);
            if(setToGroundElevation)
            {
                return (double)m_GroundElevationField.GetValue(ElementID);
            }   
            else
            {
                return (double)m_RimElevationField.GetValue(ElementID);
            }
        }

        private double GetSurfaceStorageVolume(double elevation)
        {
            double volume = 0.0;
            return volume;
        }

        /// <summary>
        /// Plan area times depth. For example, a 2 by 3 box with invert 100 filled to 104 gives 2 *
        /// 3 * 4 = 24.
        /// </summary>
        private double GetBoxVolume(double invertElevation, double elevation)
        {
            double length = (double)m_LengthField.GetValue(ElementID);
            double width = (double)m_WidthField.GetValue(ElementID);
            return length * width * (elevation - invertElevation);
        }

        /// <summary>
        /// Circle area pi * d² / 4 times depth. For example, diameter 2 gives pi per unit of depth,
        /// so a depth of 3 gives about 9.42.
        /// </summary>
        private double GetCircularVolume(double invertElevation, double elevation)
        {
            double diameter = (double)m_DiameterField.GetValue(ElementID);
            return Math.PI * (diameter * diameter) * 0.25 * (elevation - invertElevation);
        }

        protected override double GetElevationAtIndex(int index)
        {
            return 0.0;
        }

        protected override double GetVoidSpaceAtIndex(int index)
        {
            return 100;
        }

        protected override void InitializeCount()
        {
        }

        protected override double GetVolumeAtIndex(int index)
        {
            return 0.0;
        }

        protected override void InitializeCollectionFields()
        {
            //do nothing
        }

        protected override bool IsDirectlySolvable()
        {
            return true;
        }

        protected override void InitializeValues()
        {
            // Must run before GetVolumeAtElevation, because that method switches on this cached
            // shape rather than reading the field each time.
            m_StructureShape = (GravityStructureType)m_CxTypeField.GetValue(ElementID);
        }
    }
}
