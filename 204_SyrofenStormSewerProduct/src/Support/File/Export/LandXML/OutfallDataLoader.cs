/*
 * Supplies outfall data to the LandXML export. When the base loader asks for its fields, it reads
 * two outfall fields from the physical alternative it selects: rim elevation and
 * set-rim-to-ground. It registers each as a dictionary under its field name.
 */
using System;
using Syrofen.Support.LandXML.Data;
using Syrofen.LoadBuilder.StormSewer;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Support.LandXML.Export;
using Syrofen.Support.User;
using Syrofen.Support.LandXML;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Support.LandXML.Import;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
    public class OutfallDataLoader : DomainElementDataLoader
    {
        public OutfallDataLoader(IDomainDataSet dataSet, UnitsLandXmlElement units, bool hasResults, String calcEngine)
            : base(dataSet, units, hasResults, calcEngine)
        {

        }

        protected override void InitializeFieldsAndReaders()
        {
            int physicalAltID = GetAlternativeID(AlternativeType.PhysicalAlternative);

            // The working unit is set before GetValues is called, so the rim elevations are read
            // in the export's elevation unit.
            IUnitizedField outfallRimElev = (IUnitizedField)DomainDataSet.FieldManager.AlternativeField("Physical_RimElevation", (Int32)AlternativeType.PhysicalAlternative, (Int32)DomainElementType.OutfallElementManager, physicalAltID);
            outfallRimElev.WorkingUnitIndex = Units.ElevationUnit;

            // This field is read without a working unit and stored as it is returned.
            IField outfallRimGround = DomainDataSet.FieldManager.AlternativeField("Physical_SetRimToGroundElevation", (Int32)AlternativeType.PhysicalAlternative, (Int32)DomainElementType.OutfallElementManager, physicalAltID);

            AddDictionary("Physical_RimElevation", outfallRimElev.GetValues());
            AddDictionary("Physical_SetRimToGroundElevation", outfallRimGround.GetValues());
        }
    }
}
