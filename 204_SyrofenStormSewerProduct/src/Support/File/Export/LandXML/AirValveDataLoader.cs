/*
 * Registers air valve values for LandXML export as name-keyed dictionaries. Ground and air valve
 * elevations are read from the physical alternative in the export's elevation unit. The library
 * item and its description come from the user-defined extensions alternative.
 */
using Syrofen.Domain;
using Syrofen.StormSewerProduct.Support.File.Export.LandXML;
using Syrofen.Support.LandXML.Data;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
    public class AirValveDataLoader : NodeDataLoader
    {

        public AirValveDataLoader(IDomainDataSet dataSet, Syrofen.Support.LandXML.Data.UnitsLandXmlElement units, bool hasResults, string calcEngine)
            : base(dataSet, units, hasResults, calcEngine)
        {
        }

        /// <summary>
        /// This override does not call base.InitializeFieldsAndReaders, so these four entries are
        /// all it adds. Both elevation fields share the physical alternative record ID.
        /// </summary>
        protected override void InitializeFieldsAndReaders()
        {
            // alt data
            int iRecordId = GetAlternativeID(AlternativeType.PhysicalAlternative);
            // WorkingUnitIndex is set before GetValues so the values come back already converted
            // to the elevation unit.
            IField field = DomainDataSet.FieldManager.AlternativeField(ModelingFieldNames.Airvalve.Physical_GroundElevation, (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.AirValveElementManager, iRecordId);
            ((IUnitizedField)field).WorkingUnitIndex = Units.ElevationUnit;
            var ventElevationValDict = field.GetValues();
            AddDictionary(ModelingFieldNames.Airvalve.Physical_GroundElevation, ventElevationValDict);

            field = DomainDataSet.FieldManager.AlternativeField(ModelingFieldNames.Airvalve.Physical_AirValveElevation, (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.AirValveElementManager, iRecordId);
            ((IUnitizedField)field).WorkingUnitIndex = Units.ElevationUnit;
            var airValveElevationValDict = field.GetValues();
            AddDictionary(ModelingFieldNames.Airvalve.Physical_AirValveElevation, airValveElevationValDict);

            // These go through the checking variant, which takes the element and alternative types
            // rather than a ready-made field.
            AddDictionaryCheckingIfExists(DomainElementType.AirValveElementManager, AlternativeType.HMIUserDefinedExtensionsAlternative, ModelingFieldNames.Airvalve.LibraryItem, string.Empty);
            AddDictionaryCheckingIfExists(DomainElementType.AirValveElementManager, AlternativeType.HMIUserDefinedExtensionsAlternative, ModelingFieldNames.Airvalve.LibraryItemDescription, string.Empty);
        }
    }
}
