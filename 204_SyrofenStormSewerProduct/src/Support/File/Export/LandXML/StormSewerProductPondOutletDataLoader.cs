/*
 * Node loader for pond outlet structures. After the base setup, it swaps the base ground elevation
 * entry for values read from the pond outlet structure type's physical alternative, converted to
 * the export elevation unit.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.LandXML.Data;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{

    public class StormSewerProductPondOutletDataLoader : NodeDataLoader
    {
        public StormSewerProductPondOutletDataLoader(IDomainDataSet dataSet, UnitsLandXmlElement units, bool hasResults, string calcEngine)
            : base(dataSet, units, hasResults, calcEngine)
        { }

        protected override void InitializeFieldsAndReaders()
        {
            base.InitializeFieldsAndReaders();

            // The base entry is dropped first so the pond-outlet values take its key.
            base.RemoveFromDictionary("Physical_GroundElevation");
            var alternativeID = this.GetAlternativeID(AlternativeType.PhysicalAlternative);            

            var groundField = DomainDataSet.FieldManager.AlternativeField("Physical_GroundElevation",
                (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PondOutletStructureElementManager, alternativeID);
            ((IUnitizedField)groundField).WorkingUnitIndex = this.Units.ElevationUnit;
            // The working unit is set before this read, so the values are in the elevation unit.
            var groundArray = groundField.GetValues();
            AddDictionary("Physical_GroundElevation", groundArray);            
        }
    }
}
