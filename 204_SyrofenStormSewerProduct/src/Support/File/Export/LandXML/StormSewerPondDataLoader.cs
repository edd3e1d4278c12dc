/*
 * Registers pond data for the LandXML export from the physical and geometry alternatives. Geometry
 * and volume type are read without a unit. The elevation and depth fields of the volume-function,
 * pipe-volume and storage-chamber definitions are read in the export's elevation unit, and the
 * library entries are left empty. A public helper converts a single value using the elevation
 * unit.
 */
using System;
using Syrofen.Support.LandXML.Data;
using Syrofen.Support.LandXML.Import;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Domain.LibraryObjects;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
    public class StormSewerPondDataLoader : NodeDataLoader
    {
        #region Constructors
        public StormSewerPondDataLoader(IDomainDataSet dataSet, UnitsLandXmlElement units, Boolean hasResults, String calcEngine)
            : base(dataSet, units, hasResults, calcEngine)
        {

        }
        #endregion

        #region Protected Methods
        protected override void InitializeFieldsAndReaders()
        {
            int physicalAltID = GetAlternativeID(AlternativeType.PhysicalAlternative);
            // Geometry is read with this geometry alternative ID and UnitIndex.None; every other
            // field uses the physical alternative ID.
            int geometryAltID = GetAlternativeID(AlternativeType.HmiDataSetGeometryAlternative);

            //Default - Geometry
            AddDictionary(DomainElementType.PondElementManager, AlternativeType.HmiDataSetGeometryAlternative, "HMIGeometry", geometryAltID, UnitConversionManager.UnitIndex.None);

            //Physical - VolumeType
            AddDictionary(DomainElementType.PondElementManager, AlternativeType.PhysicalAlternative, "VolumeType", physicalAltID, UnitConversionManager.UnitIndex.None);

            //Physical - VolumeFunction - Pond Invert
            AddDictionary(DomainElementType.PondElementManager, AlternativeType.PhysicalAlternative, "VolumeFunctionType_PondInvertElevation", physicalAltID, Units.ElevationUnit);

            //Physical - VolumeFunction - Max Pond Depth
            AddDictionary(DomainElementType.PondElementManager, AlternativeType.PhysicalAlternative, "VolumeFunctionType_PondMaxDepth", physicalAltID, Units.ElevationUnit);

            //Physical - PipeVolume 
            AddDictionary(DomainElementType.PondElementManager, AlternativeType.PhysicalAlternative, "PipeVolumeType_UpstreamInvert", physicalAltID, Units.ElevationUnit);
            // The fields of every volume definition are registered next to VolumeType, so each one
            // is present whatever type a pond uses.
            AddDictionary(DomainElementType.PondElementManager, AlternativeType.PhysicalAlternative, "PipeVolumeType_DownstreamInvert", physicalAltID, Units.ElevationUnit);
            AddDictionary(DomainElementType.PondElementManager, AlternativeType.PhysicalAlternative, "PipeVolumeType_PipeDiameter", physicalAltID, Units.ElevationUnit);
            
            //Physical - Storage Chamber
            AddDictionary(DomainElementType.PondElementManager, AlternativeType.PhysicalAlternative, "StorageChamberSystemType_StorageSystemElevation", physicalAltID, Units.ElevationUnit);

            //Physical - Library
            this.AddNullDictionary<String>("LibraryItem", String.Empty);
            // Both library fields are null dictionaries holding String.Empty, not values read from
            // the model.
            this.AddNullDictionary<String>("LibraryItemDescription", String.Empty);

            // The node point unit uses the linear unit, although the geometry itself was read with
            // UnitIndex.None.
            base.NodePointUnit = UnitConversionManager.Current.UnitAt(Units.LinearUnit);
        }

        /// <summary>
        /// Takes the Unit for the export's elevation unit and calls its ConvertFrom with val and
        /// Unit.Feet, so the result depends on which elevation unit the export uses.
        /// </summary>
        public double ConvertToElevationWorkingUnit(double val)
        {
            Syrofen.Support.Units.Unit from = UnitConversionManager.Current.UnitAt(Units.ElevationUnit);
            return from.ConvertFrom(val, Syrofen.Support.Units.Unit.Feet);
        }
        #endregion

    }
}
