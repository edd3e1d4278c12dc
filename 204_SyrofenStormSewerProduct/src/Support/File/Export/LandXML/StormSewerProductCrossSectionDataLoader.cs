/*
 * Node data loader for cross-section nodes. After the base node loader runs, it replaces the
 * ground and invert elevation entries with values read from the cross-section physical alternative
 * in working elevation units, and adds the material. It then adds the cross-section data type and
 * four trapezoid dimensions through one record reader. The channel exporter looks these up by
 * cross-section node ID to build a channel's shape and material. The invert field stays reachable
 * through the public _InvertField after initialization.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.LandXML.Data;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
    /// <summary>
    /// Data Loader for StormSewerProduct Links.
    /// </summary>
    public class StormSewerProductCrossSectionDataLoader : NodeDataLoader
    {

        //needed for midstream cross sections
        public IField _InvertField;

        public StormSewerProductCrossSectionDataLoader(IDomainDataSet dataSet, UnitsLandXmlElement units, bool hasResults, string calcEngine)
            : base(dataSet, units, hasResults, calcEngine)
        {

        }

        protected override void InitializeFieldsAndReaders()
        {
            // The base loader must run first, because the entries removed below are ones it has
            // already added.
            base.InitializeFieldsAndReaders();

            const int XCAlternatvieType = (int)AlternativeType.PhysicalAlternative;
            const int XCType = (int)DomainElementType.CrossSectionNodeElementManager;
            // Key of the physical alternative's table, used by every field and by the reader
            // below.
            int tableKey = GetAlternativeID(AlternativeType.PhysicalAlternative);

            //Override the Physical_GroundElevation added by the NodeDataLoader with a dictionary that does not Ground at zero when empty

            RemoveFromDictionary("Physical_GroundElevation");

            // Ground elevation read in the working elevation unit.
            IField groundField = DomainDataSet.FieldManager.AlternativeField("Physical_GroundElevation", XCAlternatvieType, XCType, tableKey);
            ((IUnitizedField)groundField).WorkingUnitIndex = Units.ElevationUnit;
            IDictionary groundValues = groundField.GetValues();
            AddDictionary("Physical_GroundElevation", groundValues);

            //needed for midstream cross sections
            _InvertField = DomainDataSet.FieldManager.AlternativeField("Physical_InvertElevation", XCAlternatvieType, XCType, tableKey);
            ((IUnitizedField)_InvertField).WorkingUnitIndex = Units.ElevationUnit;

            // The base loader's invert entry is removed so that this key is filled from the
            // cross-section's own field.
            RemoveFromDictionary("Physical_InvertElevation");

            IDictionary invertValues = _InvertField.GetValues();
            AddDictionary("Physical_InvertElevation", invertValues);

            // Material is added without a unit, since it is not converted.
            IField materialField = DomainDataSet.FieldManager.AlternativeField("Physical_Material", XCAlternatvieType, XCType, tableKey);
            IDictionary materialValues = materialField.GetValues();
            AddDictionary("Physical_Material", materialValues);


            // The reader loads exactly these five columns, and each AddDictionary call below takes
            // one of them.
            string[] dataTypes = new string[5]{"CxDataType",
                                                            "TrapizoidalCxType_CxChannelDepth",
                                                            "TrapizoidalCxType_CxRightSideSlope",
                                                            "TrapizoidalCxType_CxLeftSideSlope",
                                                            "TrapizoidalCxType_CxBottomWidth"};

            IAlternativeRecordDataReader reader = GetDomainElementDataReader(AlternativeType.PhysicalAlternative, DomainElementType.CrossSectionNodeElementManager, dataTypes, tableKey);
            // The data type has no unit; channel depth uses height units, the side slopes
            // horizontal-per-vertical, and bottom width width units.
            AddDictionary("CxDataType", reader);
            AddDictionary("TrapizoidalCxType_CxChannelDepth", reader, Units.HeightUnit);
            AddDictionary("TrapizoidalCxType_CxRightSideSlope", reader, UnitConversionManager.UnitIndex.HorizontalPerVertical);
            AddDictionary("TrapizoidalCxType_CxLeftSideSlope", reader, UnitConversionManager.UnitIndex.HorizontalPerVertical);
            AddDictionary("TrapizoidalCxType_CxBottomWidth", reader, Units.WidthUnit);
        }
    }
}
